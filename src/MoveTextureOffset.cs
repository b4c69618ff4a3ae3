/*
 * Scrolls the main texture horizontally by scrollSpeed per second, wrapping the offset back to 0
 * once it reaches 1.
 */
using UnityEngine;

[System.Serializable]
public class MoveTextureOffset : MonoBehaviour {
 
    public float scrollSpeed = 0.5f;
 
    public float delta;
 
    public virtual void Start()
    {
    }
 
    public virtual void Update() 
    {
        float offset = Time.deltaTime * scrollSpeed;
        delta += offset;
        if(delta >= 1)
            delta = 0;
        renderer.material.SetTextureOffset ("_MainTex", new Vector2(delta, 0));
    }
}
