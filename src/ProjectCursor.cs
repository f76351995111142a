using UnityEngine;

public class ProjectCursor : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
		// Uses this object's own camera, so it needs a Camera component on the same GameObject.
		Vector3 pos = this.camera.WorldToScreenPoint (transform.position);
	}
}
