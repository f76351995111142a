/*
 * Raises OnVolta when something enters the trigger carrying a craft body that reports itself as
 * the local one.
 */
using UnityEngine;

public class Lap : MonoBehaviour {
	public delegate void VoltaDelegate();
	public event VoltaDelegate OnVolta;

	// Only the local craft's crossing counts
	void OnTriggerEnter(Collider c) {
		FauxPlayerGravityBody nave = c.gameObject.GetComponent<FauxPlayerGravityBody>();
		if (nave && nave.isMine() && OnVolta != null) OnVolta();
	}
}
