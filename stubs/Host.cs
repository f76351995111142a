// Plain stand-in for Unity (UnityEngine): the host that plays the engine's part, the scene and the frame loop.
// Not Unity's API: the example and the tests call the public members below to do what Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class Host {
		internal static List<GameObject> objetos = new List<GameObject>();
		internal static bool fazendoPrefab, construindo;
		internal static int quadro, nivelPendente = -1;
		internal static List<Rotina> rotinas = new List<Rotina>();
		static Dictionary<int, Action> niveis = new Dictionary<int, Action>();
		internal static Dictionary<string, Object> recursos = new Dictionary<string, Object>();
		static HashSet<string> seguras = new HashSet<string>();
		internal static HashSet<string> cliques = new HashSet<string>();
		static Dictionary<string, MethodInfo> metodos = new Dictionary<string, MethodInfo>();

		/// <summary>What the GUI showed in the last frame (labels, and buttons as [text]).</summary>
		public static List<string> screen = new List<string>();
		/// <summary>Every Debug.Log line.</summary>
		public static List<string> log = new List<string>();

		public static void Level(int n, Action build) { niveis[n] = build; }
		public static void Press(string input) { seguras.Add(input); }
		public static void Release(string input) { seguras.Remove(input); }
		public static bool Held(string input) { return input != null && seguras.Contains(input); }
		public static void Click(string button) { cliques.Add(button); }
		public static void Resource(string path, Object asset) { recursos[path] = asset; }

		/// <summary>Objects made by make stay out of the scene: no callbacks, Find does not see them.</summary>
		public static GameObject Prefab(Func<GameObject> make) {
			fazendoPrefab = true;
			try { return make(); } finally { fazendoPrefab = false; }
		}

		/// <summary>Empties the scene and resets time, inputs, network and master server.</summary>
		public static void Clear() {
			foreach (GameObject g in objetos.ToList()) Destroi(g);
			objetos.Clear(); rotinas.Clear(); seguras.Clear(); cliques.Clear(); recursos.Clear(); log.Clear(); screen.Clear();
			quadro = 0; Time.time = 0; nivelPendente = -1; Application.loadedLevel = 0;
			Network.Reset();
			Physics.Reset();
		}

		/// <summary>Sends a message, with any number of arguments, to the scripts of an object.</summary>
		public static void Send(GameObject g, string message, params object[] args) {
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
				if (mb) Chama(mb, message, args);
		}

		internal static void Broadcast(string message, params object[] args) {
			foreach (MonoBehaviour mb in Scripts(false)) if (mb) Chama(mb, message, args);
		}

		public static void Run(int frames) {
			for (int i = 0; i < frames; i++) Quadro();
		}

		static void Quadro() {
			if (nivelPendente >= 0) Carrega();
			quadro++;
			// Time advances by a fixed deltaTime per frame here, unlike Unity, which follows real
			// elapsed time.
			Time.time = quadro * Time.deltaTime;
			foreach (MonoBehaviour mb in Scripts(false))
				if (mb && !mb.iniciado) { mb.iniciado = true; Chama(mb, "Start"); }
			// FixedUpdate runs exactly once per frame here, unlike Unity, where it may run zero or
			// several times depending on elapsed time.
			Todos("FixedUpdate");
			Physics.Passo();
			Todos("Update");
			foreach (Rotina r in rotinas.ToList()) {
				if (!rotinas.Contains(r)) continue;
				if (!r.dono) rotinas.Remove(r);
				else if (r.dono.gameObject.activeInHierarchy && quadro >= r.quadro && Time.time + 1e-4f >= r.ate) Passo(r);
			}
			Todos("LateUpdate");
			foreach (GameObject g in objetos.ToList())
				if (g && g.activeInHierarchy && g.GetComponent<Renderer>()) Send(g, "OnWillRenderObject");
			screen.Clear();
			Todos("OnGUI");
		}

		static void Todos(string message) {
			foreach (MonoBehaviour mb in Scripts(true)) if (mb) Chama(mb, message);
		}

		static List<MonoBehaviour> Scripts(bool iniciados) {
			return objetos.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Where(mb => mb && mb.acordado && (mb.iniciado || !iniciados)).ToList();
		}

		static void Carrega() {
			int n = nivelPendente;
			nivelPendente = -1;
			// Every object is destroyed on load here, with no exception for objects that Unity
			// keeps across loads through DontDestroyOnLoad.
			foreach (GameObject g in objetos.ToList()) Destroi(g);
			Application.loadedLevel = n;
			construindo = true;
			try { niveis[n](); } finally { construindo = false; }
			foreach (GameObject g in objetos.ToList()) Acorda(g);
		}

		// Awake for the scripts of an active scene object and its children
		internal static void Acorda(GameObject g) {
			if (construindo || !g.naCena || !g.activeInHierarchy) return;
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
				if (!mb.acordado) { mb.acordado = true; Chama(mb, "Awake"); }
			foreach (Transform f in g.transform.filhos.ToList()) Acorda(f.gameObject);
		}

		internal static void Destroi(Object o) {
			if (!o) return;
			GameObject g = o as GameObject;
			if (g == null) {
				Component c = (Component)o;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour) Chama((MonoBehaviour)c, "OnDestroy");
				return;
			}
			foreach (Transform f in g.transform.filhos.ToList()) Destroi(f.gameObject);
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>()) if (mb.acordado) Chama(mb, "OnDestroy");
			if (g.transform.pai != null) g.transform.pai.filhos.Remove(g.transform);
			objetos.Remove(g);
		}

		// Calls a method of any access with no parameter or one (or as many as given)
		internal static object Chama(MonoBehaviour mb, string nome, params object[] args) {
			string chave = mb.GetType().FullName + "." + nome + args.Length;
			MethodInfo m;
			if (!metodos.TryGetValue(chave, out m)) {
				for (Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == nome && x.GetParameters().Length <= args.Length);
				metodos[chave] = m;
			}
			// A script without the method is skipped silently here, unlike Unity's SendMessage,
			// which by default reports an error when no receiver exists.
			if (m == null) return null;
			try { return m.Invoke(mb, args.Take(m.GetParameters().Length).ToArray()); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		// Clone of a prefab in the scene; references to the prefab's parts point at the clone's parts
		internal static GameObject Clona(GameObject prefab, Vector3 posicao, Quaternion rotacao) {
			Dictionary<Object, Object> mapa = new Dictionary<Object, Object>();
			GameObject g = CopiaArvore(prefab, null, mapa);
			foreach (Component c in mapa.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object v = f.GetValue(c) as Object, novo;
						if (!ReferenceEquals(v, null) && mapa.TryGetValue(v, out novo)) f.SetValue(c, novo);
					}
			g.transform.position = posicao;
			g.transform.rotation = rotacao;
			return g;
		}

		static GameObject CopiaArvore(GameObject p, Transform pai, Dictionary<Object, Object> mapa) {
			GameObject g = new GameObject(p.name) { tag = p.tag, ativo = p.ativo };
			mapa[p] = g;
			mapa[p.transform] = g.transform;
			g.transform.localPosition = p.transform.localPosition;
			g.transform.localRotation = p.transform.localRotation;
			g.transform.localScale = p.transform.localScale;
			g.transform.pai = pai;
			if (pai != null) pai.filhos.Add(g.transform);
			foreach (Component c in p.components.Skip(1)) {
				Component n = (Component)c.Copia();
				n.gameObject = g;
				if (n is MonoBehaviour) ((MonoBehaviour)n).acordado = ((MonoBehaviour)n).iniciado = false;
				g.components.Add(n);
				mapa[c] = n;
			}
			foreach (Transform f in p.transform.filhos) CopiaArvore(f.gameObject, g.transform, mapa);
			return g;
		}

		internal class Rotina {
			public MonoBehaviour dono;
			public string nome;
			public IEnumerator e;
			public int quadro;
			public float ate;
		}

		// Runs to the first yield at once
		internal static void Inicia(MonoBehaviour dono, IEnumerator e, string nome) {
			Rotina r = new Rotina { dono = dono, e = e, nome = nome };
			rotinas.Add(r);
			Passo(r);
		}

		static void Passo(Rotina r) {
			if (!r.e.MoveNext()) { rotinas.Remove(r); return; }
			WaitForSeconds w = r.e.Current as WaitForSeconds;
			r.quadro = quadro + 1;
			// Only WaitForSeconds is honoured here. Any other yielded value, a nested coroutine
			// included, waits one frame, unlike Unity, which waits for a nested coroutine to
			// finish.
			r.ate = w == null ? 0 : Time.time + w.segundos;
		}

		internal static IEnumerator Invoca(MonoBehaviour mb, string nome, float t) {
			yield return new WaitForSeconds(t);
			Chama(mb, nome);
		}
	}
}
