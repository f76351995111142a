/// <summary>
/// Maps an easing choice to a curve over t: QuadIn gives t squared, and any other value gives t
/// unchanged.
/// </summary>
public enum EasingType { Linear, QuadIn }

public static class Tools {
	public delegate float EaseFunction(float t);

	public static float linear(float t) { return t; }

	public static float quadIn(float t) { return t * t; }

	public static EaseFunction getEase(EasingType tipo) {
		if (tipo == EasingType.QuadIn) return quadIn;
		return linear;
	}
}
