/*
 * Slides a row of level pages sideways in response to touch swipes or button calls. Update records
 * the first and last touch positions. When the touch ends, a drag that is long enough and mostly
 * horizontal becomes SwipeLeft or SwipeRight. Those methods move SwipeCount between 0 and the last
 * page index, set the start and end positions and the start time, and raise CanSwipe. Update then
 * uses that flag to animate Stage until it reaches the end position.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwipeLevels : MonoBehaviour
{

    public Transform Stage;
    private int page;
    private int SwipeCount;

    private bool CanSwipe;

    private Vector3 StartPos;
    private Vector3 EndPos;
    private float StartTime;
    private float offset;
    public Button left;
    public Button Right;

    private Vector3 fp;   //First touch position
    private Vector3 lp;   //Last touch position
    private float dragDistance;  //minimum distance for a swipe to be registered


    void Start()
    {
        // The arithmetic is done in integers before the float assignment, so a 1920-pixel-high
        // screen gives 15360 / 100 = 153.
        dragDistance = Screen.height * 8 / 100;
        // This is the highest page index; five children give page 4, so SwipeCount runs from 0 to
        // 4.
        page = Stage.childCount - 1;
        Debug.Log($"Stage Child  :  { page}");
        // Page spacing comes from the first two children, so Stage needs at least two of them, and
        // each page is placed one offset further along.
        offset = Stage.GetChild(1).transform.localPosition.x - Stage.GetChild(0).transform.localPosition.x;
        Debug.Log($"Distance bW Objects  :  {offset}");
        StartPos = Stage.localPosition;
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                fp = touch.position;
                lp = touch.position;
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                lp = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended)
            {  //check if the finger is removed from the screen
                lp = touch.position;  //last touch position

                //Check if drag distance is greater than 8% of the screen height
                if (Mathf.Abs(lp.x - fp.x) > dragDistance || Mathf.Abs(lp.y - fp.y) > dragDistance)
                {
                    // Drags that are mostly vertical are ignored, even when they are long enough.
                    if (Mathf.Abs(lp.x - fp.x) > Mathf.Abs(lp.y - fp.y))
                    {
                        if (lp.x > fp.x)
                        {    //Right swipe
                            SwipeRight();
                            Debug.Log("Right Swipe");
                        }
                        else
                        {   //Left swipe
                            SwipeLeft();
                            Debug.Log("Left Swipe");
                        }
                    }
                }
            }
        }

        if (CanSwipe)
        {
            // The factor reaches 1 after 0.25 s and Lerp clamps there, so x lands exactly on
            // EndPos and the check below ends the slide.
            Stage.localPosition = Vector3.Lerp(StartPos, EndPos, (Time.time - StartTime) * 4f);
            if (Stage.localPosition.x == EndPos.x)
            {
                CanSwipe = false;
            }
        }
    }



    public void SwipeLeft()
    {

        if (SwipeCount >= 0 && SwipeCount < page)
        {
            left.interactable = true;
            CanSwipe = true;
            StartTime = Time.time;
            StartPos = new Vector3(Stage.localPosition.x, 0, 0);
            SwipeCount++;
            // Pages slide left, so page n sits at -offset * n; offset 800 and SwipeCount 2 give x
            // = -1600.
            EndPos = new Vector3((offset) * (-SwipeCount), 0, 0);
            Debug.Log($"SwipeLeft  {SwipeCount}");
        }
        else
        {
            Right.interactable = false;
        }
    }


    public void SwipeRight()
    {
        if (SwipeCount >= 1 && SwipeCount <= page)
        {
            Right.interactable = true;
            CanSwipe = true;
            SwipeCount--;
            StartTime = Time.time;
            StartPos = new Vector3(Stage.localPosition.x, 0, 0);
            // As in SwipeLeft, the target is computed from the page number, so an interrupted slide
            // still ends on a page boundary.
            EndPos = new Vector3((offset) * (-SwipeCount), 0, 0);
            Debug.Log($"SwipeRight  ");
        }
        else
        {
            left.interactable = false;
        }
    }
}
