/*
 * Makes this transform trail a target on x and y with Mathf.SmoothDamp, then clamps it into a box.
 * Start records the starting position and picks a screen-aspect bucket, ratioId. That bucket
 * selects per-aspect horizontal limits when limitXMins has entries.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SmoothFollow2D : MonoBehaviour {

	public Transform target;
	public float smoothTime = 0.3f;

	// cached transform
	private Transform thisTransform;
	private Vector2 velocity;

	public float[] limitXMins;
	public float[] limitXMaxs;

	public float limitXMin = -5;
	public float limitXMax = 5;

	public float limitYMin = -5;
	public float limitYMax = 5;

	public bool canFollow = true;

	private Vector3 initialPos;

	public int ratioId;

	public virtual void Start () {
		// cache the Transform for optimization
		thisTransform = transform;
		initialPos = transform.position;	
		
		// Aspect buckets: 4:3 (1.33) is 0, 3:2 (1.5) is 1, 16:10 (1.6) is 2 and 16:9 (1.78) is 3.
		// A ratio of 1.9 or wider leaves ratioId as set in the inspector.
		float xRatio = Screen.width*1.0f/Screen.height*1.0f;
		if(xRatio < 1.4f)
			ratioId = 0;
		else if(xRatio < 1.55f)
			ratioId = 1;
		else if(xRatio < 1.75f)
			ratioId = 2;
		else if(xRatio < 1.9f)
			ratioId = 3;
		
	}

	public virtual void CanFollow(bool follow){
		canFollow = follow;
	}

	public virtual void MoveToInitialPos(){
		Hashtable args = new Hashtable();
		args.Add("position", initialPos);
		args.Add("time", 1f);
		args.Add("easetype", "easeInOutQuad");
		// Tweens the main camera, not necessarily this object, back over one second to the
		// position this object had in Start.
		iTween.MoveTo(Camera.main.gameObject, args);
	}

	// Smooth damping in Update function
	public virtual void Update () {
		if(canFollow){
			// Limit horizontal movement
			if(!float.IsNaN(thisTransform.position.x)){
				Vector3 pos = thisTransform.position;
				pos.x = Mathf.SmoothDamp(thisTransform.position.x, target.position.x, ref velocity.x, smoothTime);
				thisTransform.position = pos;
				
				// With an empty limitXMins the fixed limits apply; otherwise both arrays need an
				// entry at ratioId.
				if(limitXMins.Length == 0){
					pos = thisTransform.position;
					pos.x = Mathf.Clamp(thisTransform.position.x, limitXMin, limitXMax);
					thisTransform.position = pos;
				}
				else{
					pos = thisTransform.position;
					pos.x = Mathf.Clamp(thisTransform.position.x, limitXMins[ratioId], limitXMaxs[ratioId]);
					thisTransform.position = pos;		
				}
			}

			// Limit vertical movement
			if(!float.IsNaN(thisTransform.position.y)){
				Vector3 pos = thisTransform.position;
				pos.y = Mathf.SmoothDamp(thisTransform.position.y, target.position.y, ref velocity.y, smoothTime);
				thisTransform.position = pos;
				
				pos = thisTransform.position;
				pos.y = Mathf.Clamp(thisTransform.position.y, limitYMin, limitYMax);
				thisTransform.position = pos;
			}
		}
	}
}
