/*
 * Answers the DoRotateDano message by spinning the model one full turn about its local z axis over
 * 0.5 seconds. The levou flag makes it ignore further requests until the current spin ends.
 */
using UnityEngine;
using System.Collections;

public class RotateModel : MonoBehaviour {

    bool levou = false;
	// Use this for initialization
	void Start () {
	
	}
	
	void DoRotateDano()
	{
        if (levou)
        {
            return;
        }
        levou = true;
	    StartCoroutine(dano());
    }

	IEnumerator dano()
	{
		float time = 0f;
		float timer = 0.5f;
		transform.localRotation = Quaternion.Euler(-90,-90,0);

		while(time < timer)
		{
			time += Time.deltaTime;
			
			float perc = Mathf.Clamp01(time / timer);
			// Z is a linear share of 360 degrees, so at 0.25 seconds perc is 0.5 and the model is
			// at 180.
			transform.localRotation = Quaternion.Euler(-90, -90, Mathf.Lerp(0, 360, perc));
			yield return null;
		}
		// Snapping back to exact zero and then clearing levou re-arms the spin.
		transform.localRotation = Quaternion.Euler(-90, -90, 0);
		levou = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
