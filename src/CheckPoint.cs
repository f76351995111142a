/*
 * Each frame this checks whether this object's entity overlaps an entity of type "checkpoint" and
 * broadcasts PlayerOnCheckPoint or PlayerOffCheckPoint to match. It remembers the last checkpoint
 * touched, switching the old one off and the new one on. When the ReposicionaJogador message
 * arrives, it moves this object above that stored checkpoint.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {
	
	public DPEntity checkpoint;

	DPEntity dpe;

	// Use this for initialization
	void Start () {
		// Registering here is what lets ReposicionaJogador be reached by message name.
		BaseBehavior.AddListener(this.gameObject, "ReposicionaJogador");
		dpe = GetComponent<DPEntity>();
	}

	void ReposicionaJogador()
	{
		if(checkpoint == null)
		{
			Debug.Log ("checkpoint null");
			return;
		}
		// The spawn point sits 33 units above the checkpoint on the y axis.
		this.dpe.transform.position = this.checkpoint.transform.position + new Vector3(0,33,0);
	}

	// Update is called once per frame
	void Update () {
		var dpe_check = dpe.Collide("checkpoint", dpe.x, dpe.y);
		if(dpe_check != null)
		{
			BaseBehavior.MySendMessage ("PlayerOnCheckPoint", null, this);
			// Activation messages fire only when a different checkpoint is touched, not on every
			// frame spent standing on the same one.
			if(this.checkpoint != dpe_check)
			{
				if(this.checkpoint != null)
				{
					this.checkpoint.SendMessage("DesativaCheckPoint");
				}
				this.checkpoint = dpe_check;
				this.checkpoint.SendMessage("AtivaCheckPoint");
			}
		}
		else{
			BaseBehavior.MySendMessage ("PlayerOffCheckPoint", null, this);
		}
	}
}
