/*
 * Scrolls this object along one axis, X or Y depending on isY, by dragging with the mouse or a
 * single touch, and carries on after a quick flick. Each frame the pointer's world position is
 * compared with the previous frame's. While the button is held the object follows that change.
 * After a release within 0.2 s, the diff2 momentum decays each frame. The position is then clamped
 * to xMin..xMax on the chosen axis. Other scripts can pause all of this by clearing isActive.
 */
using UnityEngine;

public class Swipe : MonoBehaviour
{
    private Vector3 currentPos;
    private Vector3 lastPos;
    private Vector3 initialPos;
    private float minDist = 0.2f;
    public bool isY;
    public bool dragging;
    public float timeMouseDown;
    public float timeMouseUp;
    public Vector3 distance;
    public Vector3 posDifference;
    public Vector3 pos0;
    public Vector3 diff2;
    public float xMin;
    public float xMax;
    public bool isActive=true; 
    
    void  Start ()
    {
        pos0 = transform.position;
    }
    
    
    void  Update (){ 

        // While the info panel is flagged open in level 2, scrolling is frozen, and so is any
        // momentum.
        if(Application.loadedLevel == 2 && PlayerPrefs.GetInt("InfoOpenned") == 1) return; 

        if (isActive)
        { 
            Vector3 currentDiff = Vector3.zero;
            lastPos = currentPos;
            currentPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            
            // When a touch starts, the previous position is set to the current one so that the
            // jump from the last touch point gives a zero delta.
            if (Input.touchCount == 1)
            if (Input.GetTouch(0).phase == TouchPhase.Began) lastPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            
            currentDiff = currentPos - lastPos;

	        if (Input.GetMouseButtonDown (0))
            {
                // A new press cancels any flick momentum that is still running.
                diff2 = Vector3.zero;
                timeMouseDown = Time.time;
                initialPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                dragging = true;
            }

            if (!dragging)
            {
                // Momentum loses a tenth each frame. Example: with diff2.x = 0.2 the steps are
                // 0.18, 0.162 and so on, about 1.8 units in total.
                Vector3 normalizedDiff2 = diff2/10;
                
                diff2 -= normalizedDiff2;
                
                if (isY) transform.position = new Vector3(transform.position.x, (transform.position.y) - diff2.y, transform.position.z);
                else transform.position = new Vector3((transform.position.x) - diff2.x, transform.position.y, transform.position.z);
                
            }
            
            

	        else if (Input.GetMouseButton (0))
            {
              
                
               if(isY) transform.position = new Vector3(transform.position.x, (transform.position.y) + currentDiff.y, transform.position.z);
               else transform.position = new Vector3((transform.position.x) + currentDiff.x, transform.position.y, transform.position.z);
            }
		
		// A press shorter than 0.2 s counts as a flick. A tenth of the whole drag becomes the
		// starting momentum, subtracted so the object keeps moving the same way as the finger.
		if (Input.GetMouseButtonUp (0)){
			dragging = false;
            lastPos = currentPos;
            timeMouseUp = Time.time;
            float deltaMouse = timeMouseUp - timeMouseDown;

            if (deltaMouse < 0.2f)
            {
                diff2 = (initialPos - Camera.main.ScreenToWorldPoint(Input.mousePosition))*0.1f;
            } 
		}

            

            // xMin and xMax also serve as the limits on Y when isY is set.
            if (isY) transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, xMin, xMax), transform.position.z);
            else transform.position = new Vector3(Mathf.Clamp(transform.position.x, xMin, xMax), transform.position.y, transform.position.z);
        }
    }
}
