/*
 * Shows collected drops against the total, which is the number of objects tagged "drop" found at
 * start. It also moves itself horizontally to suit the screen's aspect ratio.
 */
using UnityEngine;

public class TotalCoins : MonoBehaviour
{
    public int nDrops = 0;
    
    private int maxDrops;
    
    public SpriteText dropTxt;
    
    
    void Start()
    {
        GameObject[] drops = GameObject.FindGameObjectsWithTag("drop");
        maxDrops = drops.Length;
        
        // The "00" format pads to two digits, so 5 of 12 reads "05/12". Counts of 100 or more show
        // all their digits.
        dropTxt.text = nDrops.ToString("00")+"/"+maxDrops.ToString("00");
        dropTxt.SetColor(dropTxt.color);
        
         float screenRatio = (float)Screen.width/Screen.height;
        
         Vector3 localPos = transform.localPosition;
         // Example: 1920x1080 gives about 1.78, so x becomes 5.53601. At a ratio of 1.9 or more,
         // the position set in the editor is kept.
         if(screenRatio < 1.4f) { localPos.x = 4.0716f; transform.localPosition = localPos; }
        else if(screenRatio < 1.55f) { localPos.x = 4.627066f; transform.localPosition = localPos; }
        else if(screenRatio < 1.75f) { localPos.x = 4.955296f; transform.localPosition = localPos; }
        else if(screenRatio < 1.9f) { localPos.x = 5.53601f; transform.localPosition = localPos; }
        
    }
    
    void AddDrop(int n)
    {
        // Nothing caps the count at maxDrops.
        nDrops+= n;
        
        dropTxt.text = nDrops.ToString("00")+"/"+maxDrops.ToString("00");
        dropTxt.SetColor(dropTxt.color);
    }
    
   
    
}
