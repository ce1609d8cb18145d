/*
 * Drives the level map camera along z. It lerps to the player marker plus a fixed offset and
 * follows one-finger vertical drags. After a quick vertical swipe it keeps sliding, with its speed
 * decaying to zero. ActivateCamera retargets the lerp when another level is picked. Lerping and
 * easing run every frame, but touch input is read only while the map is enabled.
 */
using UnityEngine;

public class cameradragger : MonoBehaviour
{
    public static cameradragger instance;
    public float dragSpeed;
    private Vector2 dragOrigin;
    public Transform Player;
    Vector3 playerpos;
    Vector3 Camerapos;
    bool isCameraLerping = true;
    bool isGetPlayerPos = true;
    /// <summary>
    /// Keeps the camera 40 units above and 34 behind the target.
    /// </summary>
    Vector3 offset = new Vector3(0, 40, -34);
    bool iseasing = false;
    Vector3 fp;
    Vector3 lp;
    float dragDistance;
    float EaseSpeed = 3;
    float maxSwipeTime = 0.25f;
    float easeDirection;
    /// <summary>
    /// Shared by the lerp and by swipe timing: a touch start resets it, which also restarts the
    /// lerp's ramp.
    /// </summary>
    float startTime;
    float swipeTime;
    bool dragging;
    bool startcall = true;
    Vector3 currentPosition;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        isCameraLerping = true;
        startTime = Time.time;

        // Integer division, so a 1920-pixel-high screen gives a swipe threshold of 19 pixels.
        dragDistance = Screen.height / 100;
  
    }

    
    void Update()
    {
        if (isGetPlayerPos)
        {
            // Only the first target comes from LevelSelectionPlayer; after ActivateCamera,
            // startcall is false and the passed position is kept.
            if (startcall)
            {
                playerpos = LevelSelectionPlayer.instance.getplayerposition();
            }
            isGetPlayerPos = false;
            isCameraLerping = true;
        }

        if (isCameraLerping)
        {
            // The fraction grows by 0.08 per second from startTime and is applied from the current
            // position, so the camera closes in faster over time until it is within 0.1.
            transform.position = Vector3.Lerp(transform.position, playerpos + offset, (Time.time - startTime) * 0.08f);
            if (Vector3.Distance(transform.position, playerpos + offset) < 0.1f)
            {
                isCameraLerping = false;
            }
        }

        // Runs only inside the z range from -25 to 1050. EaseSpeed falls by 0.05 per frame from 3,
        // so a glide lasts about 60 frames.
        if(iseasing&&EaseSpeed>0 && transform.position.z>-25f && transform.position.z< 1050)
        {
            // swipeTime is positive, so easeDirection decides the sign: a finger moving up gives
            // -1 and z decreases, matching the drag direction.
            float x = ((swipeTime/2)*easeDirection )> 0f ? -1 : 1;

            Vector3 EasePos = new Vector3(0f, 0f, x * EaseSpeed );
            transform.Translate(EasePos, Space.World);
            EaseSpeed -= 0.05f;
        }

        if (!LevelSelectionPlayer.ismapenable)
        {
            return;
        }

        if (Input.touchCount == 1)
        {
            Touch touch = Input.touches[0];
            if (touch.phase == TouchPhase.Began)
            {
                dragOrigin = touch.position;
                currentPosition = transform.position;
                fp = touch.position;
                lp = touch.position;
                startTime = Time.time;
                dragging = true;
                iseasing = false;
            }

            if (dragging && touch.phase == TouchPhase.Moved)
            {
                Vector3 distance = Camera.main.ScreenToViewportPoint(touch.position - dragOrigin);
                easeDirection = distance.y;
                // Works in viewport units: dragging up half the screen height moves z back 50 from
                // where the touch began, clamped to -25 through 1050.
                Vector3 pos = new Vector3(0f, 0f, -distance.y * 100);
                Vector3 storedPos = currentPosition + pos;
                storedPos.z = Mathf.Clamp(storedPos.z, -25, 1050);
                transform.position = storedPos;
                lp = touch.position;
            }

            if (dragging)
            {
                if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
                {
                    swipeTime = Time.time - startTime;
                    dragging = false;
                    lp = touch.position;
                    //If the touch swiped
                    if (Mathf.Abs(lp.x - fp.x) > dragDistance || Mathf.Abs(lp.y - fp.y) > dragDistance)
                    {
                        if (Mathf.Abs(lp.x - fp.x) > Mathf.Abs(lp.y - fp.y))
                        {
                            //Horizontal swipes are ignored
                        }
                       
                        else if (lp.y > fp.y && swipeTime<maxSwipeTime)
                        {
                            //swipe up

                            iseasing = true;
                            EaseSpeed = 3;
                            isCameraLerping = false;
                        }
                        else if (lp.y > fp.y && swipeTime > maxSwipeTime)
                        {
                            //swipe up
                            // nothing
                        }
                        else if (swipeTime < maxSwipeTime)
                        {
                            // Any quick swipe that is neither horizontal nor upward is downward,
                            // and it glides with the opposite sign; slow downward swipes do
                            // nothing.
                            iseasing = true;
                            EaseSpeed = 3;
                            isCameraLerping = false;
                        }

                         
                        
                    }
                    
                    else
                    {
                        //It's a tap
                    }
                }
            }
        }
        else
        {
            // Zero touches or several touches cancel the drag, so no swipe is classified.
            dragging = false;
        }
    }

    public void ActivateCamera(Vector3 PlayerPos)
    {
        playerpos = PlayerPos;
        // x is zeroed so the camera tracks only the new target's y and z; the next Update restarts
        // the lerp.
        playerpos.x = 0;
        startcall = false;
        isGetPlayerPos = true;
        startTime = Time.time;
    }
}
