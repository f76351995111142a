// Small replacement for the cInput input asset, written from its callers (InitControl, FauxPlayerGravityBody,
// Shoot); not the asset. Inputs are read from the Unity stand-in's held inputs.
using System.Collections.Generic;
using UnityEngine;

public static class cInput {
	static Dictionary<string, string[]> keys = new Dictionary<string, string[]>();
	static Dictionary<string, string[]> axes = new Dictionary<string, string[]>();

	public static void Init() {
		keys.Clear();
		axes.Clear();
	}

	public static void SetKey(string action, string primary, string secondary) { keys[action] = new string[] { primary, secondary }; }
	public static void SetAxis(string axis, string negativeAction, string positiveAction) { axes[axis] = new string[] { negativeAction, positiveAction }; }

	// True while either input of the action is held
	public static bool GetButton(string action) {
		string[] k;
		return keys.TryGetValue(action, out k) && (Host.Held(k[0]) || Host.Held(k[1]));
	}

	// +1 for the positive action, -1 for the negative, 0 for both or none
	public static float GetAxis(string axis) {
		string[] a;
		if (!axes.TryGetValue(axis, out a)) return 0;
		return (GetButton(a[1]) ? 1 : 0) - (GetButton(a[0]) ? 1 : 0);
	}
}

public static class cGUI {
	public static GUISkin cSkin;
	public static Color bgColor;
	public static Vector2 windowMaxSize;
}
