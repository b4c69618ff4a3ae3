/*
 * Slides the Swipe-driven panel into and out of view with iTween tweens of 0.3 s. Its swiping is
 * turned off before hiding and turned on again only once the show tween finishes.
 */
using UnityEngine;
using System.Collections;

public class TreasuresScroll : MonoBehaviour
{
    
    public Swipe SwipeScript;
    public GameObject btnQuit;
    
    public float yShow = -0.4095993f;
    
    
   
    
    void Start()
    {
        
    }
    
    
    public void ShowTreasures()
    {
        // When the tween ends, iTween calls Completed on this object, and that turns swiping back
        // on.
        iTween.MoveTo(SwipeScript.gameObject, new Hashtable { {"y",yShow}, {"time",0.3f}, {"easetype","easeOutQuad"}, {"oncompletetarget",this.gameObject}, {"oncomplete","Completed"} });
    }
    
    public void HideTreasures()
    {
        SwipeScript.isActive = false;
        iTween.MoveTo(SwipeScript.gameObject, new Hashtable { {"y",-7}, {"time",0.3f}, {"easetype","easeInQuad"} });
    }
    
    void Completed()
    {
        SwipeScript.isActive = true;
    }
}
