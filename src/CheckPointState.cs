/*
 * Plays a checkpoint's on and off visuals in response to the AtivaCheckPoint and
 * DesativaCheckPoint messages. Each one sets the Animator's "state" integer and scales the child
 * "santahead" sprite in or out over 0.3 seconds. Each also stops the opposite coroutine by name
 * first, so only one scale animation runs at a time.
 */
using UnityEngine;
using System.Collections;

public class CheckPointState : MonoBehaviour {

	public AudioClip audioCheckPoint;
	
	Animator anim;
	SpriteRenderer head;
	// Use this for initialization
	void Start () {
		anim = GetComponentInChildren<Animator>();
		head = transform.Find("santahead").GetComponent<SpriteRenderer>();
		// The head starts hidden at zero scale until the checkpoint is activated.
		head.transform.localScale = Vector3.zero;
	}

	IEnumerator fadein()
	{
		float time = 0;
		float timer = 0.3f;
		while(time < timer)
		{
			time += Time.deltaTime;
			float perc = time / timer;
			head.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Tools.quadIn(perc));
			yield return null;
		}
		// The last loop step can overshoot 0.3 seconds, so the scale is snapped to exactly one.
		head.transform.localScale = Vector3.one;
	}


	IEnumerator fadeout()
	{
		float time = 0;
		float timer = 0.3f;
		// Shrinking starts from the current scale, so a grow that was cut off halfway shrinks from
		// where it stopped rather than jumping to full size.
		Vector3 scale = head.transform.localScale;
		while(time < timer)
		{
			time += Time.deltaTime;
			float perc = time / timer;
			head.transform.localScale = Vector3.Lerp(scale, Vector3.zero, Tools.quadIn(perc));
			yield return null;
		}
		head.transform.localScale = Vector3.zero;
	}


	void AtivaCheckPoint()
	{
		Debug.Log ("ativou check");
		audio.PlayOneShot(audioCheckPoint);
		anim.SetInteger("state", 1);
		// Stopping a coroutine by string works only because it was started by string as well.
		StopCoroutine ("fadeout");
		StartCoroutine ("fadein");
	}

	void DesativaCheckPoint()
	{
		Debug.Log ("desativou check");
		anim.SetInteger("state", 0);
		StopCoroutine ("fadein");
		StartCoroutine ("fadeout");
	}
}
