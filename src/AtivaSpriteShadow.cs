/*
 * At start, makes every SpriteRenderer here and in children cast and receive shadows.
 */
using UnityEngine;

public class AtivaSpriteShadow : MonoBehaviour {
	// Use this for initialization
	void Start () {
		SpriteRenderer[] children = GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer child in children) {
			child.castShadows = true;
			child.receiveShadows = true;
		}
	}
}
