// Plain stand-in for Unity (UnityEngine): bodies and axis-aligned boxes, rays, contacts and triggers. Not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true, freezeRotation;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>
		/// The body is empty: Passo moves every active body each step, so there is nothing to wake.
		/// </summary>
		public void WakeUp() {}
		public void AddForce(Vector3 force) { velocity += force / mass * Time.deltaTime; }
	}

	// Axis-aligned box around the object's position
	public class Collider : Component {
		public Vector3 center, size = Vector3.one;
		public bool isTrigger;
		/// <summary>
		/// The box ignores the object's rotation and scale, unlike a Unity BoxCollider, which turns
		/// and scales with its transform.
		/// </summary>
		internal Vector3 min { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 max { get { return transform.position + center + size * 0.5f; } }
	}
	public class BoxCollider : Collider {}

	public class Collision {
		public GameObject gameObject;
	}

	public struct RaycastHit {
		public Vector3 normal;
		public float distance;
	}

	public static class Physics {
		static HashSet<Tuple<Collider, Collider>> contatos = new HashSet<Tuple<Collider, Collider>>(), gatilhos = new HashSet<Tuple<Collider, Collider>>();
		const float pele = 0.01f;

		internal static void Reset() { contatos.Clear(); gatilhos.Clear(); }

		static List<T> Ativos<T>() where T : Component {
			return Host.objetos.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
		}

		// Nearest non-trigger box along the ray; boxes that hold the origin are ignored
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit { distance = float.MaxValue };
			Vector3 d = direction.normalized;
			foreach (Collider c in Ativos<Collider>()) {
				// Triggers are always skipped here, whereas Unity's Raycast hits triggers by
				// default (Physics.queriesHitTriggers).
				if (c.isTrigger || Dentro(origin, c.min, c.max, 0)) continue;
				float perto = 0, longe = distance;
				int eixo = -1;
				for (int i = 0; i < 3 && perto <= longe; i++) {
					if (Math.Abs(d[i]) < 1e-6f) {
						if (origin[i] < c.min[i] || origin[i] > c.max[i]) longe = -1;
						continue;
					}
					float t1 = (c.min[i] - origin[i]) / d[i], t2 = (c.max[i] - origin[i]) / d[i];
					if (Math.Min(t1, t2) > perto) { perto = Math.Min(t1, t2); eixo = i; }
					longe = Math.Min(longe, Math.Max(t1, t2));
				}
				if (eixo < 0 || perto > longe || perto >= hitInfo.distance) continue;
				Vector3 n = Vector3.zero;
				if (eixo == 0) n.x = -Math.Sign(d.x); else if (eixo == 1) n.y = -Math.Sign(d.y); else n.z = -Math.Sign(d.z);
				hitInfo = new RaycastHit { normal = n, distance = perto };
			}
			return hitInfo.distance < float.MaxValue;
		}

		static bool Dentro(Vector3 p, Vector3 min, Vector3 max, float m) {
			for (int i = 0; i < 3; i++) if (p[i] <= min[i] - m || p[i] >= max[i] + m) return false;
			return true;
		}

		static bool Sobrepoe(Collider a, Collider b, float m) {
			for (int i = 0; i < 3; i++) if (a.max[i] <= b.min[i] - m || a.min[i] >= b.max[i] + m) return false;
			return true;
		}

		// Bodies move by their velocity, are pushed out of solid boxes, then contacts and triggers are told
		internal static void Passo() {
			List<Collider> caixas = Ativos<Collider>();
			HashSet<Tuple<Collider, Collider>> novosContatos = new HashSet<Tuple<Collider, Collider>>(), novosGatilhos = new HashSet<Tuple<Collider, Collider>>();
			foreach (Rigidbody rb in Ativos<Rigidbody>()) {
				// Bodies move by velocity alone: Passo adds no gravity, whatever useGravity holds.
				rb.position += rb.velocity * Time.deltaTime;
				Collider meu = rb.GetComponent<Collider>();
				if (meu == null) continue;
				foreach (Collider c in caixas) {
					if (c.gameObject == rb.gameObject) continue;
					if (!c.isTrigger && Sobrepoe(meu, c, 0)) Empurra(rb, meu, c);
					HashSet<Tuple<Collider, Collider>> pares = c.isTrigger ? novosGatilhos : novosContatos;
					// Two bodies make one pair
					if (Sobrepoe(meu, c, c.isTrigger ? 0 : pele) && !pares.Contains(Tuple.Create(c, meu))) pares.Add(Tuple.Create(meu, c));
				}
			}
			foreach (var p in novosGatilhos.Except(gatilhos)) { Host.Send(p.Item1.gameObject, "OnTriggerEnter", p.Item2); Host.Send(p.Item2.gameObject, "OnTriggerEnter", p.Item1); }
			foreach (var p in gatilhos.Except(novosGatilhos)) if (p.Item1 && p.Item2) { Host.Send(p.Item1.gameObject, "OnTriggerExit", p.Item2); Host.Send(p.Item2.gameObject, "OnTriggerExit", p.Item1); }
			foreach (var p in novosContatos.Except(contatos)) Avisa("OnCollisionEnter", p);
			foreach (var p in contatos.Except(novosContatos)) if (p.Item1 && p.Item2) Avisa("OnCollisionExit", p);
			contatos = novosContatos;
			gatilhos = novosGatilhos;
		}

		static void Avisa(string mensagem, Tuple<Collider, Collider> p) {
			Host.Send(p.Item1.gameObject, mensagem, new Collision { gameObject = p.Item2.gameObject });
			Host.Send(p.Item2.gameObject, mensagem, new Collision { gameObject = p.Item1.gameObject });
		}

		// Out along the shortest axis, losing the velocity into the box
		static void Empurra(Rigidbody rb, Collider a, Collider b) {
			int eixo = 0;
			float menor = float.MaxValue, sinal = 1;
			for (int i = 0; i < 3; i++) {
				float baixo = a.max[i] - b.min[i], cima = b.max[i] - a.min[i];
				if (Math.Min(baixo, cima) < menor) { menor = Math.Min(baixo, cima); eixo = i; sinal = baixo < cima ? -1 : 1; }
			}
			Vector3 d = Vector3.zero, v = rb.velocity;
			if (eixo == 0) { d.x = sinal * menor; if (v.x * sinal < 0) v.x = 0; }
			else if (eixo == 1) { d.y = sinal * menor; if (v.y * sinal < 0) v.y = 0; }
			else { d.z = sinal * menor; if (v.z * sinal < 0) v.z = 0; }
			rb.position += d;
			rb.velocity = v;
		}
	}
}
