/*
 * Draws a lock-on marker that flies out from the main camera toward the target given to SetTarget,
 * spinning as it goes and shrinking as it closes in. Once it is within 1 unit it switches from
 * "follow" to "attatch": it then sits on the target and faces the camera at a fixed size.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockOnn : MonoBehaviour
{


private	Vector3 currentScale = new Vector3(.3f, .3f, .3f);
private	float lockOnScale;
private	float rotateSpeed;
private	float scaleSpeed;
private	string state;
private	float theSpeed;
private	GameObject theTarget;
	
	//*************************************
	public LockOnn () 
	{
		//pre start
		theSpeed = 25;
		rotateSpeed = 180;
		state = "follow";
		scaleSpeed = .05f;
		lockOnScale = .5f;
	}

	//*************************************
	void Start () 
	{
		transform.position =(GameObject.FindWithTag ("MainCamera")).transform.position;
	}

	//***********************************
	void Update ()
	{
		LockOnMovement();	
	}

	//*************************************
	void LockOnMovement()
	{
		// Following needs a target and a visible Renderer on it; otherwise the marker stays where
		// it is that frame.
		if(state == "follow" && theTarget != null && theTarget.GetComponent<Renderer>().isVisible == true)
		{
			transform.LookAt(theTarget.transform.position, transform.up);
			transform.Rotate(0, 0,  rotateSpeed * Time.deltaTime);
			transform.Translate( 0, 0,  (theSpeed) * Time.deltaTime);
			float dist = Vector3.Distance(theTarget.transform.position, transform.position);
			// Scale equals the remaining distance, e.g. 3 units away gives scale 3, so the marker
			// shrinks as it closes in.
			Shrink(dist);
			if(dist < 1)
			{
				// The state never returns to "follow" in this code.
				state = "attatch";
			}		
		}
		if(state == "attatch")
		{
			transform.LookAt((GameObject.FindWithTag ("MainCamera")).transform.position, transform.up);
			transform.position = theTarget.transform.position;
			transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
			Vector3 tScale = new Vector3(lockOnScale, lockOnScale, lockOnScale);
			transform.localScale = tScale;	
		}
	}
	
	//*************************************
	public void SetTarget(GameObject newTarget)
	{
		theTarget = newTarget;
	}
	
	//*************************************
	void Shrink(float dist)
	{
		Vector3 newScale = new Vector3(dist,dist,dist);	
		transform.localScale = newScale;
	}		
					
}
