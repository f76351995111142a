/*
 * Stores the point given to SetTarget and passes it to GoTo once, on the next Update; UpdatePath
 * then runs every frame.
 */
using UnityEngine;

[RequireComponent(typeof(DPPathfinder))]
[AddComponentMenu("DP2/Do PathFind")]
public class DoPathfind : MonoBehaviour {
	private float targetX, targetY;
	private bool setTarget = false;

	private DPPathfinder find;

	private void Awake() {
		find = GetComponent<DPPathfinder>();
	}

	public void SetTarget(float x, float y) {
		targetX = x; targetY = y;
		setTarget = true;
	}

	public void Update() {
		if (find != null) {
			if (setTarget) {
				setTarget = false;
				find.GoTo(targetX, targetY);
			}
			find.UpdatePath();
		}
	}
}
