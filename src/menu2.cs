using UnityEngine;
using System.Collections;

public class menu2 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(mymenu());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator mymenu()
	{
		// Splash screen: after 4 seconds it loads the next scene in build order.
		yield return new WaitForSeconds(4f);
		yield return null;
		Application.LoadLevel(Application.loadedLevel+1);
	}
}
