// Plain stand-in for Unity (UnityEngine): objects, components, scripts and the frame loop. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool va = a, vb = b;
			return va && vb ? ReferenceEquals(a, b) : va == vb;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }
		/// <summary>
		/// Here the object and its children are destroyed and receive OnDestroy at once, unlike
		/// Unity, which finishes destruction at the end of the frame.
		/// </summary>
		public static void Destroy(Object o) { Host.Destroi(o); }
		/// <summary>
		/// The original is cast to GameObject, so passing a component throws here, unlike Unity,
		/// which clones the component's object.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject g = Host.Clona(((GameObject)original), position, rotation);
			Host.Acorda(g);
			return g;
		}
		internal Object Copia() { return (Object)MemberwiseClone(); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type[] tipos;
		public RequireComponent(params Type[] tipos) { this.tipos = tipos; }
	}
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) {} }
	public class ExecuteInEditMode : Attribute {}
	public class RPC : Attribute {}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool ativo = true, naCena;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this, name = name };
			components.Add(transform);
			naCena = !Host.fazendoPrefab;
			if (naCena) Host.objetos.Add(this);
		}
		public bool activeSelf { get { return ativo; } }
		public bool activeInHierarchy { get { return ativo && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// No OnEnable or OnDisable is called here, unlike Unity, which calls them when the active
		/// state changes.
		/// </summary>
		public void SetActive(bool value) { ativo = value; Host.Acorda(this); }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t) {
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in r.tipos) if (GetComponent(req) == null) AddComponent(req);
			Component c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			Host.Acorda(this);
			return c;
		}
		public Component GetComponent(Type t) { return components.FirstOrDefault(c => c && t.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public void SendMessage(string methodName, object value = null) { Host.Send(this, methodName, value); }
		/// <summary>
		/// Only the whole name is matched here, unlike Unity, which follows a name containing '/'
		/// as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Host.objetos.FirstOrDefault(g => g && g.name == name && g.activeInHierarchy); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> lista = new List<T>();
			Junta(transform, lista);
			return lista.ToArray();
		}
		static void Junta<T>(Transform t, List<T> lista) where T : Component {
			if (!t.gameObject.activeInHierarchy) return;
			lista.AddRange(t.gameObject.components.OfType<T>().Where(c => c));
			foreach (Transform f in t.filhos) Junta(f, lista);
		}
		public void SendMessage(string methodName, object value = null) { Host.Send(gameObject, methodName, value); }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform pai;
		internal List<Transform> filhos = new List<Transform>();

		// Setting it keeps the world pose
		public Transform parent {
			get { return pai; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (pai != null) pai.filhos.Remove(this);
				pai = value;
				if (value != null) value.filhos.Add(this);
				position = p;
				rotation = r;
			}
		}
		public Vector3 position {
			// The parent's scale is not applied here, unlike Unity, whose world position includes
			// the parent's scale.
			get { return pai == null ? localPosition : pai.position + pai.rotation * localPosition; }
			set { localPosition = pai == null ? value : Quaternion.Inverse(pai.rotation) * (value - pai.position); }
		}
		public Quaternion rotation {
			get { return pai == null ? localRotation : pai.rotation * localRotation; }
			set { localRotation = pai == null ? value : Quaternion.Inverse(pai.rotation) * value; }
		}
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// "a/b/c", inactive children included
		public Transform Find(string path) {
			Transform t = this;
			foreach (string n in path.Split('/')) {
				t = t.filhos.FirstOrDefault(f => f && f.gameObject.name == n);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
	}

	public class Behaviour : Component {}

	public class MonoBehaviour : Behaviour {
		internal bool acordado, iniciado;
		public void StartCoroutine(IEnumerator routine) { Host.Inicia(this, routine, null); }
		public void StartCoroutine(string methodName) { Host.Inicia(this, (IEnumerator)Host.Chama(this, methodName), methodName); }
		public void StopCoroutine(string methodName) { Host.rotinas.RemoveAll(r => r.dono == this && r.nome == methodName); }
		public void Invoke(string methodName, float time) { Host.Inicia(this, Host.Invoca(this, methodName, time), null); }
	}
}
