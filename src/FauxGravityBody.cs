/*
 * Holds an attractor and readies the Rigidbody: awake, built-in gravity off, rotation frozen.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class FauxGravityBody : MonoBehaviour {
	public FauxGravityAttractor m_Attractor;
	
	void Awake() {
		rigidbody.WakeUp();
		rigidbody.useGravity = false;
		rigidbody.freezeRotation = true;
	}
}
