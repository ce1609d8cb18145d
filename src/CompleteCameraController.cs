/*
 * Follow camera driven by triggerCamera(true). Once triggered, it eases its x and z toward
 * objectToFollow plus the starting offset. It also moves its height from the starting height to
 * CamPos's height and turns toward CamPos's rotation. The Starttime set by triggerCamera drives
 * the timing of both the height change and the rotation.
 */
using UnityEngine;

public class CompleteCameraController : MonoBehaviour
{
    Vector3 offset;
    public GameObject objectToFollow;
    public bool enableCamera;
    public float speed = 1.5f;
    public CPC_CameraPath campath;
    public GameObject camera;
    public Transform CamPos;
    public float CameraYPos;
    public float Currentpos;
    public float Starttime;
    bool setcamera;
    float minY;
    float maxY;
    float journeyLength;
    bool camrotbool;
    // Start is called before the first frame update
    void Start()
    {
        offset = transform.position - objectToFollow.transform.position;
        CameraYPos = CamPos.position.y;
        Currentpos = transform.position.y;
        // Half the starting distance to CamPos; the rotation fraction divides by this value.
        journeyLength = Vector3.Distance(transform.position, CamPos.position);
        journeyLength = journeyLength / 2;
    }

   
    void LateUpdate()
    {
        if (enableCamera)
        {
            float lerpFactor = speed * Time.deltaTime;

            Vector3 storedPos = transform.position + offset;
            storedPos.y = Mathf.Lerp(transform.position.y, objectToFollow.transform.position.y + offset.y, lerpFactor);
            // Lerp clamps t, so the height reaches CameraYPos one second after triggerCamera.
            storedPos.y = Mathf.Lerp(Currentpos, CameraYPos, Time.time - Starttime);
            storedPos.x = Mathf.Lerp(transform.position.x, objectToFollow.transform.position.x + offset.x, lerpFactor);
            storedPos.z = Mathf.Lerp(transform.position.z, objectToFollow.transform.position.z + offset.z, lerpFactor);
            transform.position = storedPos;
        }

        if (camrotbool)
        {
            // A starting distance of 10 gives journeyLength 5, so after two seconds the fraction
            // is 0.2; larger distances turn more slowly.
            float fracJourney = (Time.time - Starttime) *0.5f / journeyLength;
            transform.rotation = Quaternion.Slerp(transform.rotation, CamPos.rotation,fracJourney);
            // Turning stops once the x components of the two rotation quaternions match exactly.
            if (transform.rotation.x == CamPos.rotation.x)
            {
                camrotbool = false;
            }
        }
    }

    public void triggerCamera(bool value)
    {
        Starttime = Time.time;
        enableCamera = value;
        camrotbool = value;
    }
}
