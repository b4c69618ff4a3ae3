/*
 * Flips a sprite back and forth between sprites[0] and sprites[1] every interval seconds, so
 * sprites needs at least two entries. inverse picks which one is shown first.
 */
using UnityEngine;

public class ThumbTap : MonoBehaviour
{
    public SpriteRenderer spr;
    public Sprite[] sprites;
    public bool inverse;
    public float interval = 0.5f;
    
    void Start()
    {
        if(inverse) Tap0();
        else Tap1();
    }
    
    void Tap0()
    {
        spr.sprite = sprites[0];
        // Tap0 and Tap1 schedule each other, so the loop runs for the object's whole life.
        Invoke("Tap1",interval);
    }
    void Tap1()
    {
        spr.sprite = sprites[1];
        Invoke("Tap0",interval);
    }
}
