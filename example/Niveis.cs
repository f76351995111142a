/*
 * Registers three numbered level builders with the host and, when a level loads, creates all its
 * objects and components in code: a menu for level 0, a networked race track for level 1 and a
 * pixel-space platform scene for level 2. Objeto is the base helper the other builders use. Caixa
 * adds box colliders, Entidade adds DPEntity bodies and Textura makes flat textures. The race
 * level gives the manager a craft template from Nave, built inside Host.Prefab so it stays out of
 * the scene until cloned.
 */
using UnityEngine;

/// <summary>
/// The levels, built in code since scenes are not written: 0 splash, 1 race, 2 platform.
/// </summary>
public static class Niveis {
	/// <summary>
	/// The host's loader looks up the builder by level number, so this must run before any level
	/// loads; a number with no registered builder fails at load time.
	/// </summary>
	public static void Registra() {
		Host.Level(0, Splash);
		Host.Level(1, Corrida);
		Host.Level(2, Plataforma);
	}

	static GameObject Objeto(string nome, Vector3 pos, Transform pai = null) {
		GameObject g = new GameObject(nome);
		// The parent is set before the position, and position is written in world space, so pos is
		// a world coordinate whether or not a parent is given.
		g.transform.parent = pai;
		g.transform.position = pos;
		return g;
	}

	static void Splash() {
		Objeto("menu", Vector3.zero).AddComponent<menu2>();
		Objeto("controles", Vector3.zero).AddComponent<InitControl>().guiSkin = new GUISkin();
	}

	/// <summary>
	/// The size is the collider's full extent. With gatilho set, the box is a trigger that reports
	/// entries instead of blocking.
	/// </summary>
	public static GameObject Caixa(string nome, Vector3 pos, Vector3 tamanho, bool gatilho) {
		GameObject g = Objeto(nome, pos);
		BoxCollider c = g.AddComponent<BoxCollider>();
		c.size = tamanho;
		c.isTrigger = gatilho;
		return g;
	}

	static void Corrida() {
		GameObject rede = Objeto("Network", Vector3.zero);
		rede.AddComponent<NetworkView>();
		NetworkManager netman = rede.AddComponent<NetworkManager>();
		Objeto("menuCamera", Vector3.zero).AddComponent<Camera>();
		// The slab is centred at (-30, 4, -20) with size 200 x 2 x 200, so it spans x -130 to 70
		// and z -120 to 80, with its top face at y 5.
		Caixa("pista", new Vector3(-30, 4, -20), new Vector3(200, 2, 200), false).tag = "GravityObject";
		netman.attrator = Objeto("attractor", Vector3.zero).AddComponent<FauxGravityAttractor>();
		// The lap line crosses the track ahead of the start slots
		Caixa("LapDetector", new Vector3(-30, 7, -2), new Vector3(1, 6, 12), true).AddComponent<Lap>();
		FauxGravitySwitch zona = Caixa("zona", new Vector3(-40, 7, -40), new Vector3(10, 6, 10), true).AddComponent<FauxGravitySwitch>();
		// Entering and leaving the zone are both switched on, and both are given the manager's one
		// attractor.
		zona.OnEnterActive = zona.OnExitActive = true;
		zona.OnEnterSetAttractor = zona.OnExitSetAttractor = netman.attrator;
		// Nave runs inside Host.Prefab, so the craft and its children get no Awake or Start, and
		// GameObject.Find cannot see them until the template is cloned.
		netman.playerPrefab = Host.Prefab(Nave);
	}

	public static GameObject Nave() {
		GameObject g = Objeto("Player", Vector3.zero);
		g.AddComponent<BoxCollider>().size = new Vector3(2, 1, 3);
		g.AddComponent<NetworkView>();
		g.AddComponent<AudioSource>();
		g.AddComponent<MeshRenderer>().materials = new Material[] { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Diffuse")) };
		FauxPlayerGravityBody corpo = g.AddComponent<FauxPlayerGravityBody>();
		corpo.playerHit = new AudioClip();
		corpo.largada = new AudioClip();
		GameObject cam = Objeto("CameraStereo", new Vector3(0, 2, -6), g.transform);
		// The camera starts inactive, so its scripts and the Notice text below it stay asleep.
		// Program's GameObject.Find("Notice") only finds the HUD once this camera is activated.
		cam.SetActive(false);
		cam.AddComponent<Camera>();
		cam.AddComponent<SetCameraMira>();
		cam.AddComponent<ProjectCursor>();
		Objeto("Notice", Vector3.zero, Objeto("UICamera", Vector3.zero, cam.transform).transform).AddComponent<TextMesh>();
		Objeto("nave", Vector3.zero, g.transform).AddComponent<RotateModel>();
		Objeto("SelectionBillboard", Vector3.zero, g.transform);
		Shoot tiro = g.AddComponent<Shoot>();
		tiro.playerShoot = new AudioClip();
		// The bullet template is not parented to the craft, so cloning the craft does not copy it.
		// Every clone's Shoot keeps pointing at this one out-of-scene object.
		tiro.bulletPrefab = Objeto("bullet", Vector3.zero);
		// This camera is part of the craft's tree, so a clone's CameraTransf is remapped to the
		// clone's own camera.
		tiro.CameraTransf = cam.transform;
		return g;
	}

	/// <summary>
	/// x and y set the lower-left corner in pixel units at z 0. Width and height size the box used
	/// when no mask is set.
	/// </summary>
	public static DPEntity Entidade(string nome, string tipo, float x, float y, float w, float h, Transform pai = null) {
		DPEntity e = Objeto(nome, new Vector3(x, y, 0), pai).AddComponent<DPEntity>();
		e.type = tipo;
		e.width = w;
		e.height = h;
		return e;
	}

	public static Texture2D Textura(string nome, int w, int h, float alfa) {
		Texture2D t = new Texture2D(w, h, TextureFormat.ARGB32, false);
		t.name = nome;
		Color[] c = t.GetPixels();
		for (int i = 0; i < c.Length; i++) c[i] = new Color(0.5f, 0.5f, 1, alfa);
		t.SetPixels(c);
		return t;
	}

	static void Plataforma() {
		DPEntity player = Entidade("player", "player", 0, 0, 16, 32);
		player.gameObject.AddComponent<CheckPoint>();
		player.gameObject.AddComponent<SpriteRenderer>();
		player.gameObject.AddComponent<OrdenaPelaProfundidade>();
		player.gameObject.AddComponent<AtivaSpriteShadow>();
		Objeto("sombra1", Vector3.zero, player.transform).AddComponent<SpriteRenderer>();
		Objeto("sombra2", Vector3.zero, player.transform).AddComponent<SpriteRenderer>();
		// The background is a child of the player at z 10, so it moves with the player.
		BGParallax fundo = Objeto("fundo", new Vector3(0, 0, 10), player.transform).AddComponent<BGParallax>();
		fundo.scrollSpeedX = 0.5f;
		fundo.scrollSpeedY = 0.2f;
		fundo.tileSizeX = 64;
		fundo.tileSizeY = 50;

		for (int i = 0; i < 2; i++) {
			// The two checkpoints stand at x 60 and x 200 (60 + 140 * i).
			DPEntity cp = Entidade("checkpoint" + (i + 1), "checkpoint", 60 + 140 * i, 0, 16, 16);
			cp.gameObject.AddComponent<AudioSource>();
			cp.gameObject.AddComponent<CheckPointState>().audioCheckPoint = new AudioClip();
			Objeto("santahead", cp.transform.position, cp.transform).AddComponent<SpriteRenderer>();
			Objeto("anim", cp.transform.position, cp.transform).AddComponent<Animator>();
		}

		DPEntity gatilho = Entidade("gatilho", "gatilho", 120, 0, 20, 20);
		gatilho.gameObject.AddComponent<AudioSource>();
		// The solid block is a child of the trigger, 40 px above it, so it moves wherever the
		// trigger is moved.
		Entidade("bloco", "solid", 120, 40, 20, 10, gatilho.transform);
		MoveParaPosicaoQuandoPerto move = gatilho.gameObject.AddComponent<MoveParaPosicaoQuandoPerto>();
		move.OrigemOffset = new Vector3(0, 30, 0);
		move.time = 0.5f;

		// The wall's shape is its mask: solid but for a notch at its foot
		Texture2D mascara = Textura("mascara", 16, 64, 1);
		Color[] px = mascara.GetPixels();
		// Rows run bottom first, so indices 0 to 7 are the left half of the 16-pixel bottom row;
		// clearing their alpha cuts the notch.
		for (int i = 0; i < 8; i++) px[i].a = 0;
		mascara.SetPixels(px);
		Host.Resource("parede_normal", Textura("parede_normal", 16, 64, 1));
		DPEntity parede = Entidade("parede", "solid", -70, -24, 0, 0);
		// The host defers Awake while a level is being built, so the fields set after AddComponent
		// are already in place when Awake runs.
		DPStaticImage imagem = parede.gameObject.AddComponent<DPStaticImage>();
		imagem.drawTexture = Textura("parede_level2", 16, 64, 1);
		imagem.maskTexture = mascara;
		imagem.useNormalMaps = true;

		for (int i = 0; i < 3; i++) {
			// The three enemies stand at (-150, 0), (-170, 10) and (-190, 20), and only the first
			// is the leader.
			FollowLeader f = Entidade("inimigo" + (i + 1), "inimigo", -150 - 20 * i, 10 * i, 12, 12).gameObject.AddComponent<FollowLeader>();
			f.isLeader = i == 0;
		}

		Entidade("alvo", "alvo", 300, 20, 20, 20).gameObject.AddComponent<StickArrow>();
		// Find works during the build because the new alvo object is already in the scene and
		// active.
		Objeto("sprite", new Vector3(300, 20, 0), GameObject.Find("alvo").transform);
		Entidade("flecha", Constantes.playerArrow, 240, 30, 8, 2);
	}
}
