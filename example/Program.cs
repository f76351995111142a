/*
 * Runs the game headless. In platform mode it loads level 2 and scripts a player walk; otherwise
 * it goes through the splash to the race level and either hosts or joins. Joga runs 50 frames per
 * counted second and prints the GUI text plus the HUD line, but only when they differ from the
 * last printed line kept in tela.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part (levels, inputs, frames) and prints what the screen would show.
/// </summary>
public static class Program {
	static string tela = "";

	public static void Main(string[] args) {
		// A first argument of "platform" or "join" picks that mode, and any other value, or none,
		// hosts.
		string modo = args.Length > 0 ? args[0] : "host";
		Niveis.Registra();
		if (modo == "platform") {
			Application.LoadLevel(2);
			Plataforma();
			return;
		}
		// Splash, then the race level
		Application.LoadLevel(0);
		while (Application.loadedLevel != 1) Host.Run(1);
		Host.Run(1);
		NetworkManager netman = GameObject.Find("Network").GetComponent<NetworkManager>();
		if (modo == "join") {
			netman.setServerIP(args.Length > 1 ? args[1] : "");
			// The second argument is the server IP, and every later argument is held down as an
			// input before connecting.
			foreach (string tecla in args.Skip(2)) Host.Press(tecla);
			netman.ConectaIP();
			Joga(60, null);
		} else {
			netman.StartServer();
			Joga(20, null);
		}
	}

	// Plays the seconds, printing once a second
	static void Joga(int segundos, Action cadaQuadro) {
		for (int s = 0; s < segundos; s++) {
			// The per-frame action runs before each frame, so it sees the state the previous frame
			// left.
			for (int q = 0; q < 50; q++) {
				if (cadaQuadro != null) cadaQuadro();
				Host.Run(1);
			}
			GameObject notice = GameObject.Find("Notice");
			// The HUD text is added only while Notice is active; its line breaks become " / " to
			// keep one line.
			string agora = string.Join(" | ", notice ? Host.screen.Append("HUD: " + notice.GetComponent<TextMesh>().text.Replace("\n", " / ")) : Host.screen);
			if (agora != tela) Console.WriteLine("{0,7:0.00}  {1}", Time.time, agora);
			tela = agora;
		}
	}

	static void Plataforma() {
		// GetInstance only finds entities that have run Awake, which the host does after building
		// a loaded level inside a frame.
		Host.Run(1);
		DPEntity player = DPEngine.GetInstance("player"), flecha = DPEngine.GetInstance("flecha");
		int quadro = 0;
		Joga(20, () => {
			quadro++;
			// The player walks right for 7 s and back for 5 s, then falls into a pit
			if (quadro <= 350) player.MoveBy(40 * Time.deltaTime, 0);
			else if (quadro <= 600) player.MoveBy(-40 * Time.deltaTime, 0);
			else if (quadro == 601) BaseBehavior.MySendMessage("ReposicionaJogador", null, null);
			if (flecha.type == Constantes.playerArrow) flecha.MoveBy(20 * Time.deltaTime, 0);
			if (quadro % 50 == 0) {
				// An enemy that has been destroyed no longer passes the null test and prints as
				// "-".
				string inimigos = string.Join(" ", new[] { "inimigo1", "inimigo2", "inimigo3" }.Select(n => { DPEntity e = DPEngine.GetInstance(n); return e ? n + " " + e.transform.position : n + " -"; }));
				Console.WriteLine("{0,7:0.00}  player {1}  bloco {2}  {3}  flecha em {4}", Time.time, player.transform.position,
					GameObject.Find("bloco").transform.position, inimigos, flecha.transform.parent ? flecha.transform.parent.name : "-");
			}
		});
	}
}
