using UnityEngine;

// A pixel-space body: a width x height box at x, y (its lower-left corner), or the solid pixels
// of a mask when one is set. One world unit is one pixel.
public class DPEntity : MonoBehaviour {
	public string type;
	public float width;
	public float height;
	public PixelMask mask;

	public float x {
		get { return transform.position.x; }
		set { Vector3 p = transform.position; p.x = value; transform.position = p; }
	}

	public float y {
		get { return transform.position.y; }
		set { Vector3 p = transform.position; p.y = value; transform.position = p; }
	}

	// Lowest edge of the shape.
	public float bottom {
		get { return mask != null ? y + mask.bottom : y; }
	}

	// Middle of the shape, at the transform's z.
	public Vector3 Center {
		get {
			Vector3 p = transform.position;
			if (mask != null) return new Vector3(p.x + (mask.left + mask.right) / 2f, p.y + (mask.bottom + mask.top) / 2f, p.z);
			return new Vector3(p.x + width / 2, p.y + height / 2, p.z);
		}
	}

	private void Awake() {
		DPEngine.entities.Add(this);
	}

	private void OnDestroy() {
		DPEngine.entities.Remove(this);
	}

	// First other live, active entity of this type overlapping this one as if it stood at x, y.
	public DPEntity Collide(string type, float x, float y) {
		foreach (DPEntity e in DPEngine.entities) {
			if (e == this || e == null || e.type != type || !e.gameObject.activeInHierarchy) continue;
			if (Overlaps(x, y, e)) return e;
		}
		return null;
	}

	// Same as Collide, for any of the types.
	public DPEntity CollideTypes(string[] types, float x, float y) {
		foreach (string t in types) {
			DPEntity e = Collide(t, x, y);
			if (e != null) return e;
		}
		return null;
	}

	// Plain move, without collision.
	public void MoveBy(float x, float y) {
		transform.position += new Vector3(x, y, 0);
	}

	private bool Overlaps(float x, float y, DPEntity o) {
		float ox = o.x, oy = o.y;
		if (mask == null && o.mask == null)
			return x < ox + o.width && ox < x + width && y < oy + o.height && oy < y + height;
		if (mask == null) return o.mask.Overlaps(ox, oy, x, y, x + width, y + height);
		if (o.mask == null) return mask.Overlaps(x, y, ox, oy, ox + o.width, oy + o.height);
		return mask.Overlaps(x, y, o.mask, ox, oy);
	}
}
