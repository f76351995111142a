using UnityEngine;

public class StickArrow : MonoBehaviour {
	DPEntity dpe;
	public Transform container;
	// Use this for initialization
	void Awake () {
		dpe = GetComponent<DPEntity>();
		if(container == null)
		{
			// Falls back to the child named "sprite" when no container is set in the inspector.
			container = transform.FindChild("sprite").transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// A player arrow that hits this object gets its type cleared, so it no longer matches as
		// an arrow, and it is parented under the container so it moves with the target.
		var d = dpe.Collide(Constantes.playerArrow, dpe.x, dpe.y);
		if(d != null)
		{
			d.type = string.Empty;
			d.transform.parent = this.container;
		}
	}
}
