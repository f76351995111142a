using UnityEngine;
using System.Collections.Generic;

// Walks its DPEntity along a shortest grid path (A*) around entities of the solid type.
[RequireComponent(typeof(DPEntity))]
public class DPPathfinder : MonoBehaviour {
	public float cellSize = 8;
	public float speed = 50;
	public string solidType = "solid";
	// Cells the search may expand before it gives up.
	public int maxNodes = 2000;

	private static readonly (int x, int y)[] dirs = { (1, 0), (-1, 0), (0, 1), (0, -1) };

	private DPEntity entity;
	// Waypoints from the target back to the next one; UpdatePath takes them from the end.
	private List<Vector3> path = new List<Vector3>();
	private Vector3 origin, target;
	private (int x, int y) goal;

	private void Awake() {
		entity = GetComponent<DPEntity>();
	}

	// Finds a path to (x, y); with none, the path stays empty.
	public void GoTo(float x, float y) {
		path.Clear();
		// Cells are counted from the current position; the goal cell stands exactly at the target.
		origin = new Vector3(entity.x, entity.y, 0);
		target = new Vector3(x, y, 0);
		goal = (Mathf.RoundToInt((x - origin.x) / cellSize), Mathf.RoundToInt((y - origin.y) / cellSize));
		var start = (0, 0);
		if (Blocked(goal)) return;
		if (goal == start) { path.Add(target); return; }

		var from = new Dictionary<(int, int), (int, int)>();
		var cost = new Dictionary<(int, int), int>();
		var open = new PriorityQueue<(int x, int y), int>();
		cost[start] = 0;
		open.Enqueue(start, H(start));
		int expanded = 0;
		while (open.TryDequeue(out var c, out int f)) {
			// Skip stale queue entries.
			if (f > cost[c] + H(c)) continue;
			if (c == goal) {
				for (; c != start; c = from[c]) path.Add(Pos(c));
				return;
			}
			if (++expanded > maxNodes) return;
			foreach (var d in dirs) {
				var n = (c.x + d.x, c.y + d.y);
				int g = cost[c] + 1;
				bool seen = cost.TryGetValue(n, out int old);
				if (seen && old <= g) continue;
				// A blocked cell is tested once and kept at cost 0, so it is never entered.
				if (!seen && Blocked(n)) { cost[n] = 0; continue; }
				cost[n] = g;
				from[n] = c;
				open.Enqueue(n, g + H(n));
			}
		}
	}

	// Moves speed * deltaTime along the path, stopping at the target.
	public void UpdatePath() {
		float step = speed * Time.deltaTime;
		while (path.Count > 0) {
			Vector3 p = path[path.Count - 1];
			float dx = p.x - entity.x, dy = p.y - entity.y;
			float dist = Mathf.Sqrt(dx * dx + dy * dy);
			if (dist > step) {
				entity.MoveBy(dx / dist * step, dy / dist * step);
				return;
			}
			entity.x = p.x;
			entity.y = p.y;
			step -= dist;
			path.RemoveAt(path.Count - 1);
		}
	}

	private int H((int x, int y) c) {
		return Mathf.Abs(goal.x - c.x) + Mathf.Abs(goal.y - c.y);
	}

	private Vector3 Pos((int x, int y) c) {
		if (c == goal) return target;
		return new Vector3(origin.x + c.x * cellSize, origin.y + c.y * cellSize, 0);
	}

	private bool Blocked((int x, int y) c) {
		Vector3 p = Pos(c);
		return entity.Collide(solidType, p.x, p.y) != null;
	}
}
