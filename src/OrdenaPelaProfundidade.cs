using UnityEngine;

public class OrdenaPelaProfundidade : MonoBehaviour {
	
	private DPEntity dpe;
	private SpriteRenderer sp;
	
	// Use this for initialization
	void Start () {
		sp = GetComponent<SpriteRenderer>();
		dpe = GetComponent<DPEntity>();
		if (dpe == null && transform.parent != null) 
			dpe = transform.parent.GetComponent<DPEntity>();
		
	}
	
	// Update is called once per frame
	void Update () {
		// Sprites lower on screen (a smaller bottom) get a higher sorting order and draw in front.
		sp.sortingOrder = (int) -dpe.bottom;
	}
}
