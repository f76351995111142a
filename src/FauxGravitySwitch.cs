/*
 * A trigger that, when enabled for entering or exiting, sets the m_Attractor of a colliding
 * FauxPlayerGravityBody; other colliders are ignored.
 */
using UnityEngine;
 
public class FauxGravitySwitch : MonoBehaviour {
	public bool OnEnterActive;
	public FauxGravityAttractor OnEnterSetAttractor;
	public bool OnExitActive;
	public FauxGravityAttractor OnExitSetAttractor;

	void OnTriggerEnter(Collider c) {
		if (OnEnterActive) {
			FauxPlayerGravityBody fbody = c.gameObject.GetComponent<FauxPlayerGravityBody>();
			if (fbody) fbody.m_Attractor = OnEnterSetAttractor;
		}
	}
	
	void OnTriggerExit(Collider c) {
		if (OnExitActive) {
			FauxPlayerGravityBody fbody = c.gameObject.GetComponent<FauxPlayerGravityBody>();
			if (fbody) fbody.m_Attractor = OnExitSetAttractor;
		}
	}
}
