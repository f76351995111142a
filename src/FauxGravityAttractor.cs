/*
 * Pulls a FauxGravityBody onto the surface beneath it. Five downward rays sample surface normals:
 * one from the center and four set radius away along right and forward. Their average becomes the
 * body's up. Force m_Gravity times mass is applied along that up, and a body with frozen rotation
 * is slerped to match it.
 */
using UnityEngine;
 
public class FauxGravityAttractor : MonoBehaviour {
	public float m_Gravity = -10;
	private float Damp = 5;
	private float radius = 2.5f;
	
	public void Attract(FauxGravityBody body) {
		Vector3 gravityUp = Vector3.zero;
		
		Transform bodyTransform = body.transform;
		Rigidbody bodyRB = body.rigidbody;

		RaycastHit hit;
		Vector3[] normals = new Vector3[5];
		// A zero entry marks a ray that hit nothing within 20 units, and it is left out of the
		// average.
		for (int i=0; i<5; i++) normals[i] = Vector3.zero;

		float range = 20;

		Vector3 start = bodyTransform.position;
		Vector3 direction = -bodyTransform.up;

		if (Physics.Raycast(start, direction, out hit, range)) {
			normals[0] = hit.normal;
			normals[0].Normalize();
		}
		if (Physics.Raycast(start+radius*body.transform.right, direction, out hit, range)) {
			normals[1] = hit.normal;
			normals[1].Normalize();
		}
		if (Physics.Raycast(start-radius*body.transform.right, direction, out hit, range)) {
			normals[2] = hit.normal;
			normals[2].Normalize();
		}
		if (Physics.Raycast(start+radius*body.transform.forward, direction, out hit, range)) {
			normals[3] = hit.normal;
			normals[3].Normalize();
		}
		if (Physics.Raycast(start-radius*body.transform.forward, direction, out hit, range)) {
			normals[4] = hit.normal;
			normals[4].Normalize();
		}

		int norms = 0;
		Vector3 n = Vector3.zero;
		for (int i=0; i<5; i++) {
			if (normals[i] != Vector3.zero) {
				norms++;
				n += normals[i];
			}
		}
		// Averages the hits; e.g. (0,1,0) and (1,0,0) give (0.5,0.5,0), normalized to about
		// (0.71,0.71,0).
		n /= norms;

		gravityUp = n;
		gravityUp.Normalize();

		Debug.DrawLine(start, start+gravityUp*range, Color.red);

		bodyRB.AddForce(gravityUp * m_Gravity * bodyRB.mass);
		
		if (bodyRB.freezeRotation) {
		Quaternion targetRotation = Quaternion.FromToRotation (bodyTransform.up, gravityUp);
		targetRotation *= bodyTransform.rotation;
		bodyTransform.rotation = Quaternion.Slerp(bodyTransform.rotation, targetRotation, Damp * Time.deltaTime);
		}
	}
}
