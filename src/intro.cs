/*
 * Plays a timed intro. The main camera eases to a fixed y over three seconds, the logo fades out
 * during the fourth second, and scene 1 loads at four seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class intro : MonoBehaviour
{
    public GameObject cafeLogo;

    public virtual void Start()
    {
        Hashtable iTweenOptions = new Hashtable();
        iTweenOptions.Add("y", 2.444103f);
        iTweenOptions.Add("time", 3f);
        iTweenOptions.Add("easetype", "easeInOutQuad");
        iTweenOptions.Add("oncompletetarget", gameObject);
        iTween.MoveTo(Camera.main.gameObject, iTweenOptions);
        // The fade starts as the camera tween ends, and its one-second duration ends just as
        // SkipIntro fires.
        Invoke("FadeCafe", 3f);
        Invoke("SkipIntro", 4f);
    }

    public virtual void FadeCafe()
    {
        Hashtable iTweenOptions = new Hashtable();
        iTweenOptions.Add("alpha", 0f);
        iTweenOptions.Add("time", 1f);
        iTween.FadeTo(cafeLogo, iTweenOptions);
    }

    public virtual void SkipIntro() => Application.LoadLevel(1);
}
