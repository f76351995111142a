using System.Linq;
using UnityEngine;
using Xunit;
using static Cena;

// One test a job of shared/JOBS.md
public class JobsTests {
	[Fact]
	public void Splash() {
		// Nivel(0) has already run one frame, and 195 more make 3.92 s with the splash still
		// loaded; 10 further frames (4.12 s) must have switched to level 1, pinning the switch
		// near 4 s.
		Nivel(0);
		Segundos(3.9f);
		Assert.Equal(0, Application.loadedLevel);
		Segundos(0.2f);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void Controls() {
		Nivel(0);
		// Host.Press holds an input, and cInput.GetAxis gives positive minus negative, so W alone
		// makes Vertical 1 and the negative joystick input alone makes Horizontal -1.
		Host.Press("W");
		Host.Press("Joy1 Axis 1-");
		Assert.Equal(1, cInput.GetAxis("Vertical"));
		Assert.Equal(-1, cInput.GetAxis("Horizontal"));
		// With W still held, S adds the negative side, and 1 - 1 gives 0.
		Host.Press("S");
		Assert.Equal(0, cInput.GetAxis("Vertical"));
		Host.Press("Joystick1Button4");
		Host.Press("X");
		Host.Press("Mouse0");
		Assert.True(cInput.GetButton("Dash2") && cInput.GetButton("Jump") && cInput.GetButton("Shoot"));
		Assert.False(cInput.GetButton("Dash"));
		Assert.NotNull(cGUI.cSkin);
		Assert.Equal(1024, cGUI.windowMaxSize.x);
		Assert.Equal(0.77f, cGUI.bgColor.g);
	}

	[Fact]
	public void HostAMatch() {
		NetworkManager netman = Corrida();
		netman.StartServer();
		Host.Run(1);
		Assert.True(Network.isServer);
		Assert.Equal(25001, Network.port);
		Assert.Equal(1, Network.maxConnections);
		Assert.Contains("Servidor Registrado com Sucesso!", Host.log);
		MasterServer.RequestHostList("DVN_RACEND");
		// Single needs exactly one registered host of type DVN_RACEND, and the name's characters
		// after the fourth must parse as a number; for example, RACE42 gives 42.
		int n = int.Parse(MasterServer.PollHostList().Single().gameName.Substring(4));
		Assert.InRange(n, 1, 6999);
		Assert.Null(GameObject.Find("menuCamera"));
		FauxPlayerGravityBody nave = GameObject.Find("Player").GetComponent<FauxPlayerGravityBody>();
		Perto(new Vector3(-38.5f, 6.01f, -0.6f), nave.transform.position);
		Perto(Vector3.right, nave.transform.forward);
		Assert.Same(netman.attrator, nave.m_Attractor);
		Assert.False(nave.transform.Find("SelectionBillboard").gameObject.activeSelf);
		Assert.Equal("Waiting Other Player...", Hud(nave));
	}

	[Fact]
	public void JoinByIP() {
		NetworkManager netman = Corrida();
		netman.setServerIP("localhost");
		netman.ConectaIP();
		Host.Run(1);
		Assert.True(Network.isClient);
		Assert.Equal("localhost", Network.address);
		Assert.Equal(25001, Network.port);
		FauxPlayerGravityBody nave = GameObject.Find("Player").GetComponent<FauxPlayerGravityBody>();
		// A client spawns 3.5 units behind the host spot at -38.5. Because All and AllBuffered
		// RPCs run here at once, the recorded SetRaceStart already has the HUD counting down.
		Perto(new Vector3(-42f, 6.01f, -0.6f), nave.transform.position);
		Assert.True(Rpc("SetRaceStart AllBuffered"));
		Assert.StartsWith("Get Ready!!", Hud(nave));
	}

	[Fact]
	public void HostList() {
		NetworkManager netman = Corrida();
		MasterServer.RegisterHost("DVN_RACEND", "RACE42");
		MasterServer.RegisterHost("OUTRO", "RACE7");
		// PollHostList keeps only hosts whose type matches the last RequestHostList, so OUTRO's
		// RACE7 must not appear.
		netman.RefreshHostList();
		Host.Run(1);
		// GUI.Button adds its text in brackets to Host.screen, so the list drew one status label
		// and one button.
		Assert.Equal(new[] { "Status: Received the game's list from the masterserver", "[RACE42]" }, Host.screen);
		// Host.Click makes that button return true once; Connect(HostData) then uses the game name
		// as the address.
		Host.Click("RACE42");
		Host.Run(1);
		Assert.True(Network.isClient);
		Assert.Equal("RACE42", Network.address);
		Assert.NotNull(GameObject.Find("Player"));
	}

	[Fact]
	public void Countdown() {
		FauxPlayerGravityBody nave = Anfitriao();
		NetworkManager netman = GameObject.Find("Network").GetComponent<NetworkManager>();
		netman.networkView.RPC("SetRaceStart", RPCMode.All);
		Host.Run(1);
		Assert.StartsWith("Get Ready!!", Hud(nave));
		Assert.Contains("Race Starts in 9.9", Hud(nave));
		// One frame plus 495 makes 9.92 s with no race yet; 5 more frames (10.02 s) start it, so
		// the countdown lasts 10 s.
		Segundos(9.9f);
		Assert.False(netman.raceStatus);
		Segundos(0.1f);
		Assert.True(netman.raceStatus);
		Assert.Contains("Iniciou corrida!", Host.log);
		Assert.Equal("GO!!!", Hud(nave));
		Assert.Same(nave.largada, nave.audio.lastPlayed);
	}

	[Fact]
	public void MatchEndOnLeave() {
		FauxPlayerGravityBody nave = Anfitriao();
		FauxPlayerGravityBody outra = Copia(new Vector3(-42f, 6.01f, -0.6f));
		NetworkPlayer outro = new NetworkPlayer(1);
		Network.rpcs.Add(new System.Collections.Generic.KeyValuePair<NetworkPlayer, string>(outro, "SetRaceStart AllBuffered"));
		// The message goes straight to the manager: the other craft, its filed RPC and the server
		// role go at once, while the host's own craft lasts until the next frame, when the menu
		// camera returns.
		Host.Send(GameObject.Find("Network"), "OnPlayerDisconnected", outro);
		Assert.True(outra == null);
		Assert.True(nave != null);
		Assert.False(Network.rpcs.Exists(r => r.Key.Equals(outro)));
		Assert.False(Network.isServer);
		Host.Run(1);
		Assert.True(nave == null);
		Assert.NotNull(GameObject.Find("menuCamera"));
	}

	[Fact]
	public void Drive() {
		FauxPlayerGravityBody nave = Anfitriao();
		// W is held for 50 frames before the race flag is set, and the craft must stay put.
		Host.Press("W");
		Segundos(1);
		Perto(new Vector3(-38.5f, 6.01f, -0.6f), nave.transform.position);
		GameObject.Find("Network").GetComponent<NetworkManager>().raceStatus = true;
		// The velocity after 5 frames must be at least 0.1 and at most half the velocity after 10,
		// so thrust builds up instead of jumping to full speed.
		Host.Run(5);
		float lento = nave.rigidbody.velocity.x;
		Host.Run(5);
		Assert.InRange(lento, 0.1f, nave.rigidbody.velocity.x / 2);
		Segundos(3);
		Assert.InRange(nave.rigidbody.velocity.magnitude, 15, nave.m_MaxSpeed + 4);
		// Facing +x with up +y, a right turn swings forward toward -z, so 25 frames must lower
		// forward.z by more than 0.1.
		Host.Press("D");
		Vector3 antes = nave.transform.forward;
		Segundos(0.5f);
		Assert.True(nave.transform.forward.z < antes.z - 0.1f);
	}

	[Fact]
	public void FauxGravity() {
		FauxPlayerGravityBody nave = Anfitriao();
		// Euler(20, 90, 0) faces the craft along +x, pitched 20 degrees; 75 frames later the
		// attractor must have settled it at height 5.5 with its up along world up.
		nave.transform.rotation = Quaternion.Euler(20, 90, 0);
		GameObject.Find("Network").GetComponent<NetworkManager>().raceStatus = true;
		Segundos(1.5f);
		Assert.Equal(5.5f, nave.transform.position.y, 2);
		Perto(Vector3.up, nave.transform.up);
	}

	[Fact]
	public void GravitySwitchZones() {
		FauxPlayerGravityBody nave = Anfitriao();
		FauxGravitySwitch zona = GameObject.Find("zona").GetComponent<FauxGravitySwitch>();
		FauxGravityAttractor outro = zona.OnExitSetAttractor = new GameObject("outro").AddComponent<FauxGravityAttractor>();
		zona.OnEnterSetAttractor = null;
		nave.transform.position = zona.transform.position;
		// A frame after the craft moves in, Physics.Passo finds a new trigger pair and sends
		// OnTriggerEnter; moving back out sends OnTriggerExit, so each crossing leaves its own
		// mark on m_Attractor.
		Host.Run(1);
		Assert.Null(nave.m_Attractor);
		nave.transform.position = new Vector3(-42f, 6.01f, -0.6f);
		Host.Run(1);
		Assert.Same(outro, nave.m_Attractor);
	}

	[Fact]
	public void LapsAndResult() {
		FauxPlayerGravityBody nave = Anfitriao();
		GameObject.Find("Network").GetComponent<NetworkView>().RPC("SetRaceStart", RPCMode.All);
		// 505 frames take the race past its 10 s countdown.
		Segundos(10.1f);
		for (int volta = 1; volta <= 2; volta++) {
			// Volta gives one frame on the lap line and one off it, a trigger enter then exit; the
			// HUD time must still be under 10 s.
			Volta(nave);
			Assert.StartsWith("Lap: " + volta + "\nTime: 00:00:0", Hud(nave));
		}
		Assert.False(Rpc("Perdeu Others"));
		// The third crossing wins and records Perdeu with mode Others, though Others reaches no
		// peer in this process.
		Volta(nave);
		Assert.Equal("You win!", Hud(nave));
		Assert.True(Rpc("Perdeu Others"));
	}

	[Fact]
	public void DamageAndSpin() {
		FauxPlayerGravityBody nave = Anfitriao();
		Transform modelo = nave.transform.Find("nave");
		// A hit drops the top speed to 4, plays the hit clip and logs.
		nave.SendMessage("DoDamage");
		Assert.Equal(4, nave.m_MaxSpeed, 3);
		Assert.Same(nave.playerHit, nave.audio.lastPlayed);
		Assert.Contains("levou dano", Host.log);
		// After 12 frames the model is mid-spin, with its local up within 0.2 of where Euler(-90,
		// -90, 180) points it.
		Segundos(0.24f);
		Perto(Quaternion.Euler(-90, -90, 180) * Vector3.up, modelo.localRotation * Vector3.up, 0.2f);
		// A second hit and 15 frames bring the model back to Euler(-90, -90, 0); 50 more frames
		// restore the top speed of 20.
		nave.SendMessage("DoDamage");
		Segundos(0.3f);
		Perto(Quaternion.Euler(-90, -90, 0) * Vector3.up, modelo.localRotation * Vector3.up);
		Segundos(1);
		Assert.Equal(20, nave.m_MaxSpeed);
	}

	[Fact]
	public void Turbo() {
		FauxPlayerGravityBody nave = Anfitriao();
		nave.SendMessage("DoTurbo");
		Assert.Equal(30, nave.m_MaxSpeed, 3);
		// The turbo top speed of 30 is gone after 51 frames.
		Segundos(1.02f);
		Assert.Equal(20, nave.m_MaxSpeed);
	}

	[Fact]
	public void Colour() {
		FauxPlayerGravityBody nave = Anfitriao();
		// The colour travels as a Vector3 and, run at once by All, must reach every material with
		// alpha 1.
		nave.networkView.RPC("ChangeColorTo", RPCMode.All, new Vector3(1, 0.5f, 0));
		Assert.All(nave.renderer.materials, m => Assert.Equal(new Color(1, 0.5f, 0, 1), m.color));
	}

	[Fact]
	public void Reset() {
		FauxPlayerGravityBody nave = Anfitriao();
		nave.SendMessage("ResetaGame");
		// The craft remains after 245 frames; 10 more (5.1 s) and it is gone, with level 1
		// reloaded.
		Segundos(4.9f);
		Assert.True(nave != null);
		Segundos(0.2f);
		Assert.True(nave == null);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void Sync() {
		FauxPlayerGravityBody nave = Anfitriao();
		FauxPlayerGravityBody copia = Copia(new Vector3(-42f, 6.01f, -10f));
		Host.Run(50);
		nave.rigidbody.velocity = new Vector3(10, 0, 0);
		// The BitStream copy constructor shares the written values, so the copy reads the host's
		// serialized state back in the order the host wrote it.
		BitStream escrito = new BitStream(true);
		Host.Send(nave.gameObject, "OnSerializeNetworkView", escrito, new NetworkMessageInfo());
		Host.Send(copia.gameObject, "OnSerializeNetworkView", new BitStream(escrito), new NetworkMessageInfo());
		// The host's own velocity is zeroed, so only the copy can show the effect of the 10
		// units/s that was sent.
		nave.rigidbody.velocity = Vector3.zero;
		GameObject.Find("Network").GetComponent<NetworkManager>().raceStatus = true;
		Segundos(0.5f);
		// These numbers fit the copy moving from its start (-42, -10) toward (-28.5, -0.6), the
		// host's sent x of -38.5 carried 1 s at 10 units/s: halfway after 25 frames, and there
		// after 50.
		Perto(new Vector3(-35.25f, 6.01f, -5.3f), copia.transform.position);
		Segundos(0.5f);
		Perto(new Vector3(-28.5f, 6.01f, -0.6f), copia.transform.position);
		Perto(Vector3.right, copia.transform.forward);
	}

	[Fact]
	public void Shoot() {
		FauxPlayerGravityBody nave = Anfitriao();
		// Space is held but the race flag is off, so no bullet may appear.
		Host.Press("Space");
		Host.Run(1);
		Assert.Null(GameObject.Find("bullet"));
		GameObject.Find("Network").GetComponent<NetworkManager>().raceStatus = true;
		Host.Run(1);
		Transform cam = nave.transform.Find("CameraStereo");
		Perto(cam.position + 4 * cam.forward, GameObject.Find("bullet").transform.position);
		Assert.Same(nave.GetComponent<Shoot>().playerShoot, nave.audio.lastPlayed);
		Segundos(0.98f);
		// Over 50 held frames in all, five PlayAudio calls with mode All must be recorded.
		Assert.Equal(5, Network.rpcs.Count(r => r.Value == "PlayAudio All"));
	}

	class Mira : MonoBehaviour {
		public Camera cam;
		void SetCameraCrosshair(Camera c) { cam = c; }
	}

	[Fact]
	public void CrosshairCamera() {
		FauxPlayerGravityBody nave = Anfitriao();
		Mira mira = new GameObject("mira").AddComponent<Mira>();
		// With the listener registered, one frame is enough for the craft to send its stereo
		// camera.
		BaseBehavior.AddListener(mira.gameObject, "SetCameraCrosshair");
		Host.Run(1);
		Assert.Same(nave.transform.Find("CameraStereo").camera, mira.cam);
	}

	[Fact]
	public void Parallax() {
		BGParallax fundo = null;
		Monta(() => {
			GameObject pai = new GameObject("pai");
			fundo = new GameObject("fundo").AddComponent<BGParallax>();
			fundo.transform.parent = pai.transform;
			fundo.transform.localPosition = new Vector3(1, 2, 3);
			fundo.scrollSpeedX = 1;
			fundo.scrollSpeedY = 0.5f;
			fundo.tileSizeX = 64;
			fundo.tileSizeY = 50;
		});
		// The child's local position is checked a frame after each parent move. The x offsets fit
		// Mathf.Repeat(-parentX × scrollSpeedX, tileSizeX): Repeat(-10, 64) = 54 and Repeat(70,
		// 64) = 6.
		fundo.transform.parent.position = new Vector3(10, 100, 0);
		Host.Run(1);
		Perto(new Vector3(1 + 54, 2 - 5, 3), fundo.transform.localPosition);
		fundo.transform.parent.position = new Vector3(-70, 300, 0);
		Host.Run(1);
		Perto(new Vector3(1 + 6, 2 - 25, 3), fundo.transform.localPosition);
	}

	[Fact]
	public void SpriteShadows() {
		Nivel(2);
		Assert.All(GameObject.Find("player").GetComponent<AtivaSpriteShadow>().GetComponentsInChildren<SpriteRenderer>(), s => Assert.True(s.castShadows && s.receiveShadows));
	}

	class Ouvinte : MonoBehaviour {
		public string ultima;
		void PlayerOnCheckPoint() { ultima = "on"; }
		void PlayerOffCheckPoint() { ultima = "off"; }
	}

	[Fact]
	public void Checkpoints() {
		Nivel(2);
		DPEntity player = DPEngine.GetInstance("player");
		Ouvinte ouvinte = new GameObject("ouvinte").AddComponent<Ouvinte>();
		BaseBehavior.AddListener(ouvinte.gameObject, "PlayerOnCheckPoint");
		BaseBehavior.AddListener(ouvinte.gameObject, "PlayerOffCheckPoint");
		Host.Run(1);
		// With the player at no checkpoint, the first frame sends PlayerOffCheckPoint.
		Assert.Equal("off", ouvinte.ultima);
		GameObject cp1 = GameObject.Find("checkpoint1"), cp2 = GameObject.Find("checkpoint2");
		// Near checkpoint1, its santahead is partway grown after 7 frames; 15 frames later it is
		// full size, the animator state is 1 and the sound has played once.
		player.x = 60;
		Host.Run(7);
		Assert.InRange(cp1.transform.Find("santahead").localScale.x, 0.15f, 0.3f);
		Segundos(0.3f);
		Assert.Equal("on", ouvinte.ultima);
		Assert.Equal(1, cp1.transform.GetComponentInChildren<Animator>().GetInteger("state"));
		Assert.Equal(1, cp1.GetComponent<AudioSource>().playCount);
		Assert.Equal(Vector3.one, cp1.transform.Find("santahead").localScale);
		player.x = 200;
		Segundos(0.4f);
		Assert.Equal(0, cp1.transform.GetComponentInChildren<Animator>().GetInteger("state"));
		Assert.Equal(Vector3.zero, cp1.transform.Find("santahead").localScale);
		Assert.Equal(1, cp2.transform.GetComponentInChildren<Animator>().GetInteger("state"));
		player.x = 500;
		// Sent to every listener, ReposicionaJogador moves the player from x 500 back to (200, 33,
		// 0), where checkpoint2 was reached.
		BaseBehavior.MySendMessage("ReposicionaJogador", null, null);
		Assert.Equal(new Vector3(200, 33, 0), player.transform.position);
	}

	[Fact]
	public void StaticImage() {
		DPStaticImage a = null, b = null, c = null;
		Monta(() => {
			Texture2D normal = Niveis.Textura("a_normal", 4, 2, 1), spec = Niveis.Textura("a_spec", 4, 2, 1), mascara = Niveis.Textura("m", 4, 2, 1);
			Color[] px = spec.GetPixels();
			px[5].r = 0.25f;
			spec.SetPixels(px);
			px = mascara.GetPixels();
			px[0].a = 0;
			mascara.SetPixels(px);
			Host.Resource("a_normal", normal);
			Host.Resource("a_spec", spec);
			Host.Resource("c_normal", Niveis.Textura("c_normal", 4, 2, 1));
			c = new GameObject("c").AddComponent<DPStaticImage>();
			c.drawTexture = Niveis.Textura("c", 4, 2, 1);
			c.useNormalMaps = true;
			a = new GameObject("a").AddComponent<DPStaticImage>();
			a.GetComponent<DPEntity>().type = "img";
			a.drawTexture = Niveis.Textura("a_level1", 4, 2, 1);
			a.layer = 3;
			a.maskTexture = mascara;
			b = new GameObject("b").AddComponent<DPStaticImage>();
			b.drawTexture = Niveis.Textura("b", 4, 2, 1);
			b.useNormalMaps = true;
			Niveis.Entidade("ponto", "ponto", 0.2f, 0.2f, 0.5f, 0.5f);
		});
		Mesh mesh = a.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(new Vector3(4, 2, 0.003f), mesh.vertices[3]);
		Assert.Equal(new[] { 0, 2, 1, 2, 3, 1 }, mesh.triangles);
		Material mat = a.renderer.sharedMaterial;
		Assert.Equal("DP/Cutout/Diffuse", mat.shader.name);
		Assert.Same(a.drawTexture, mat.mainTexture);
		// Switching the shader after normal maps are turned on takes one frame.
		a.useNormalMaps = true;
		Host.Run(1);
		Assert.Equal("DP/Cutout/Bumped Specular", a.renderer.sharedMaterial.shader.name);
		Color[] bump = ((Texture2D)a.renderer.sharedMaterial.GetTexture("_BumpMap")).GetPixels();
		// Pixel 5 shows the bump map's alpha taken from the spec map's red.
		Assert.Equal(0.25f, bump[5].a);
		Assert.Equal(0.5f, bump[4].a);
		// b has no b_normal resource, so it gets a single flat pixel of (127, 127, 255).
		Texture2D plano = (Texture2D)b.renderer.sharedMaterial.GetTexture("_BumpMap");
		Assert.Equal(new Color(127 / 255f, 127 / 255f, 1, 1), plano.GetPixels().Single());
		// c has a normal map but no c_spec resource, and every alpha of its bump map is 0.
		Assert.All(((Texture2D)c.renderer.sharedMaterial.GetTexture("_BumpMap")).GetPixels(), p => Assert.Equal(0, p.a));
		DPEntity ponto = DPEngine.GetInstance("ponto");
		// ponto lies over a's pixel 0, which the mask made transparent, so it hits nothing; one
		// unit right it lies over pixel 1 and hits a.
		Assert.Null(ponto.Collide("img", 0.2f, 0.2f));
		Assert.Same(a.GetComponent<DPEntity>(), ponto.Collide("img", 1.2f, 0.2f));
	}

	[Fact]
	public void PathFinding() {
		DPEntity andante = null;
		Monta(() => {
			andante = Niveis.Entidade("andante", "inimigo", 0, 0, 8, 8);
			andante.gameObject.AddComponent<DoPathfind>();
			// The wall is 8 wide and spans y -40 to 40 at x 40, across the straight path from the
			// origin to (80, 0).
			Niveis.Entidade("parede", "solid", 40, -40, 8, 80);
		});
		andante.GetComponent<DoPathfind>().SetTarget(80, 0);
		for (int i = 0; i < 250; i++) {
			Host.Run(1);
			Assert.Null(andante.Collide("solid", andante.x, andante.y));
		}
		Assert.Equal(new Vector3(80, 0, 0), andante.transform.position);
	}

	[Fact]
	public void FollowTheLeader() {
		Monta(() => {
			Niveis.Entidade("player", "player", 0, 0, 16, 32);
			Niveis.Entidade("lider", "inimigo", -100, 0, 12, 12).gameObject.AddComponent<FollowLeader>().isLeader = true;
			Niveis.Entidade("a", "inimigo", -200, 0, 12, 12).gameObject.AddComponent<FollowLeader>();
			Niveis.Entidade("b", "inimigo", -200, 10, 12, 12).gameObject.AddComponent<FollowLeader>();
		});
		DPEntity lider = DPEngine.GetInstance("lider"), a = DPEngine.GetInstance("a"), b = DPEngine.GetInstance("b");
		float ax = a.x, dAB = (a.transform.position - b.transform.position).magnitude;
		Vector3 alvo = DPEngine.GetInstance("player").Center;
		float dPlayer = (alvo - lider.transform.position).magnitude;
		// After 5 frames the leader must be closer to the player, a must have moved right, and a
		// and b must have drawn apart.
		Host.Run(5);
		Assert.True((alvo - lider.transform.position).magnitude < dPlayer);
		Assert.True(a.x > ax);
		Assert.True((a.transform.position - b.transform.position).magnitude > dAB);
	}

	[Fact]
	public void MovingBlock() {
		Nivel(2);
		DPEntity player = DPEngine.GetInstance("player");
		GameObject bloco = GameObject.Find("bloco"), gatilho = GameObject.Find("gatilho");
		Assert.Equal(new Vector3(120, 70, 0), bloco.transform.position);
		player.x = 120;
		// With the player under it, the block leaves y 70, stops at 40 and plays its sound once;
		// once the player leaves, it returns to 70 and plays again.
		Segundos(0.25f);
		Assert.InRange(bloco.transform.position.y, 41, 69);
		Segundos(0.3f);
		Assert.Equal(new Vector3(120, 40, 0), bloco.transform.position);
		Assert.Equal(1, gatilho.GetComponent<AudioSource>().playCount);
		player.x = 0;
		Segundos(0.6f);
		Assert.Equal(new Vector3(120, 70, 0), bloco.transform.position);
		Assert.Equal(2, gatilho.GetComponent<AudioSource>().playCount);
		// Left mid-way, the block turns back from where it stands
		player.x = 120;
		Segundos(0.25f);
		float y = bloco.transform.position.y;
		player.x = 0;
		Host.Run(1);
		// The range allows up to 2 units of upward travel in that one frame.
		Assert.InRange(bloco.transform.position.y, y, y + 2);
	}

	[Fact]
	public void DepthOrder() {
		Nivel(2);
		DPEntity player = DPEngine.GetInstance("player");
		player.y = -40.5f;
		Host.Run(1);
		Assert.Equal(40, player.GetComponent<SpriteRenderer>().sortingOrder);
	}

	[Fact]
	public void StickingArrows() {
		DPEntity outra = null, flecha = null;
		Transform sprite = null;
		Monta(() => {
			DPEntity alvo = Niveis.Entidade("alvo", "alvo", 0, 0, 20, 20);
			sprite = new GameObject("sprite").transform;
			sprite.parent = alvo.transform;
			alvo.gameObject.AddComponent<StickArrow>();
			outra = Niveis.Entidade("outra", "pedra", 5, 5, 4, 4);
			flecha = Niveis.Entidade("flecha", Constantes.playerArrow, 30, 5, 8, 2);
		});
		Assert.Null(outra.transform.parent);
		// At x 15 the 8-wide arrow overlaps the 20-wide target; after a frame its type is cleared
		// and it hangs under the target's sprite child, while the overlapping rock keeps its type
		// and stays unparented.
		flecha.x = 15;
		Host.Run(1);
		Assert.Equal("", flecha.type);
		Assert.Same(sprite, flecha.transform.parent);
		Assert.Equal("pedra", outra.type);
	}

	[Fact]
	public void CpuCraft() {
		FauxPlayerGravityBody nave = Anfitriao();
		nave.IsCPU = true;
		Host.Press("S");
		GameObject.Find("Network").GetComponent<NetworkManager>().raceStatus = true;
		// Despite the held S, the CPU craft must pass 15 units/s along +x within 100 frames and
		// keep a height of 5.5.
		Segundos(2);
		Assert.True(nave.rigidbody.velocity.x > 15);
		Assert.Equal(5.5f, nave.transform.position.y, 2);
	}

	[Fact]
	public void NetworkEvents() {
		NetworkManager netman = Corrida();
		int iniciou = 0, conectou = 0;
		netman.OnInitialized += () => iniciou++;
		netman.StartServer();
		Assert.Equal(1, iniciou);
		netman = Corrida();
		netman.OnConnected += () => conectou++;
		netman.ConectaIP();
		Assert.Equal(1, conectou);
	}
}
