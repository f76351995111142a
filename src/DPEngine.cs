using System.Collections.Generic;

// Keeps the live DPEntity instances (each adds itself in Awake and removes itself in OnDestroy).
public static class DPEngine {
	public static readonly List<DPEntity> entities = new List<DPEntity>();

	// The entity whose GameObject has this name, or null.
	public static DPEntity GetInstance(string name) {
		foreach (DPEntity e in entities) {
			if (e != null && e.gameObject.name == name) return e;
		}
		return null;
	}
}
