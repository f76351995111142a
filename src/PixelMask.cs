using UnityEngine;

// The solid pixels (alpha above 0) of a texture, standing at an entity's x, y plus an offset.
public class PixelMask {
	// Bounds of the solid pixels relative to the entity, offset included (right and top exclusive).
	public readonly int left, bottom, right, top;

	private readonly int offsetX, offsetY, w;
	private readonly bool[] solid;

	public PixelMask(Texture2D texture, int offsetX, int offsetY) {
		this.offsetX = offsetX;
		this.offsetY = offsetY;
		w = texture.width;
		// Pixels run bottom row first: index = row * width + col.
		Color[] pixels = texture.GetPixels();
		solid = new bool[pixels.Length];
		int minX = w, minY = pixels.Length, maxX = -1, maxY = -1;
		for (int i = 0; i < pixels.Length; i++) {
			if (pixels[i].a <= 0) continue;
			solid[i] = true;
			int col = i % w, row = i / w;
			minX = Mathf.Min(minX, col); maxX = Mathf.Max(maxX, col);
			minY = Mathf.Min(minY, row); maxY = Mathf.Max(maxY, row);
		}
		// No solid pixel: empty bounds.
		if (maxX < 0) { minX = 0; minY = 0; }
		left = offsetX + minX; right = offsetX + maxX + 1;
		bottom = offsetY + minY; top = offsetY + maxY + 1;
	}

	// Whether a solid pixel of this mask at (x, y) overlaps the box [l, r) x [b, t).
	public bool Overlaps(float x, float y, float l, float b, float r, float t) {
		return Hit(x, y, l, b, r, t, null, 0, 0);
	}

	// Whether this mask at (x, y) and other at (otherX, otherY) share a solid pixel.
	public bool Overlaps(float x, float y, PixelMask other, float otherX, float otherY) {
		return Hit(x, y, otherX + other.left, otherY + other.bottom, otherX + other.right, otherY + other.top, other, otherX, otherY);
	}

	// Visits only the pixel cells [x+u, x+u+1) x [y+v, y+v+1) inside both the solid bounds and
	// the box (none when they do not meet); with other set, a cell must also hit other's pixels.
	private bool Hit(float x, float y, float l, float b, float r, float t, PixelMask other, float otherX, float otherY) {
		int u0 = Mathf.Max(left, Mathf.FloorToInt(l - x)), u1 = Mathf.Min(right, (int)System.Math.Ceiling(r - x));
		int v0 = Mathf.Max(bottom, Mathf.FloorToInt(b - y)), v1 = Mathf.Min(top, (int)System.Math.Ceiling(t - y));
		for (int v = v0; v < v1; v++) {
			for (int u = u0; u < u1; u++) {
				if (!solid[(v - offsetY) * w + u - offsetX]) continue;
				if (other == null || other.Overlaps(otherX, otherY, x + u, y + v, x + u + 1, y + v + 1)) return true;
			}
		}
		return false;
	}
}
