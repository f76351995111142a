using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Cena {
	// A fresh scene built as a level, after one frame
	public static void Monta(Action build) {
		Host.Clear();
		Host.Level(9, build);
		Application.LoadLevel(9);
		Host.Run(1);
	}

	public static void Segundos(float s) { Host.Run((int)Math.Round(s / Time.deltaTime)); }

	public static void Nivel(int n) {
		Host.Clear();
		Niveis.Registra();
		Application.LoadLevel(n);
		Host.Run(1);
	}

	// Splash (cInput set up), then the race level
	public static NetworkManager Corrida() {
		Nivel(0);
		Application.LoadLevel(1);
		Host.Run(1);
		return GameObject.Find("Network").GetComponent<NetworkManager>();
	}

	public static FauxPlayerGravityBody Anfitriao() {
		Corrida().StartServer();
		return GameObject.Find("Player").GetComponent<FauxPlayerGravityBody>();
	}

	// A copy of the craft driven by another peer
	public static FauxPlayerGravityBody Copia(Vector3 pos) {
		GameObject g = (GameObject)Network.Instantiate(GameObject.Find("Network").GetComponent<NetworkManager>().playerPrefab, pos, Quaternion.identity, 0);
		g.GetComponent<NetworkView>().owner = new NetworkPlayer(1);
		return g.GetComponent<FauxPlayerGravityBody>();
	}

	// The craft crosses the lap line and leaves it
	public static void Volta(Component nave) {
		Vector3 linha = GameObject.Find("LapDetector").transform.position;
		nave.transform.position = linha;
		Host.Run(1);
		nave.transform.position = linha + new Vector3(5, 0, 0);
		Host.Run(1);
	}

	public static string Hud(Component nave) { return nave.transform.Find("CameraStereo/UICamera/Notice").GetComponent<TextMesh>().text; }

	public static void Perto(Vector3 esperado, Vector3 visto, float margem = 0.05f) {
		Assert.True((esperado - visto).magnitude < margem, "esperado " + esperado + ", visto " + visto);
	}

	public static bool Rpc(string nomeModo) { return Network.rpcs.Exists(r => r.Value == nomeModo); }
}
