// Plain stand-in for Unity (UnityEngine): the legacy network and master server, in one process.
// No remote game exists here: this process is one peer, and the host plays the other's part. Not the engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }
	public enum NetworkDisconnection { LostConnection, Disconnected }
	public enum MasterServerEvent { RegistrationFailedGameName, RegistrationFailedGameType, RegistrationFailedNoServer, RegistrationSucceeded, HostListReceived }
	public enum ConnectionTesterStatus {
		Error = -2, Undetermined = -1, PublicIPIsConnectable = 2, PublicIPPortBlocked, PublicIPNoServerStarted,
		LimitedNATPunchthroughPortRestricted, LimitedNATPunchthroughSymmetric, NATpunchthroughFullCone, NATpunchthroughAddressRestrictedCone
	}

	public struct NetworkPlayer {
		int id;
		public NetworkPlayer(int id) { this.id = id; }
		public override string ToString() { return id.ToString(); }
	}

	public struct NetworkMessageInfo {}

	public class HostData {
		public string gameType, gameName;
	}

	// Values are read back in the order written
	public class BitStream {
		public bool isWriting;
		List<object> valores = new List<object>();
		int lidos;
		public BitStream(bool isWriting) { this.isWriting = isWriting; }
		/// <summary>A stream that reads what another wrote.</summary>
		public BitStream(BitStream written) { valores = written.valores; }
		public void Serialize(ref Vector3 value) { Serializa(ref value); }
		public void Serialize(ref Quaternion value) { Serializa(ref value); }
		void Serializa<T>(ref T value) {
			if (isWriting) valores.Add(value);
			else value = (T)valores[lidos++];
		}
	}

	public class NetworkView : Behaviour {
		/// <summary>The peer that owns it; the host may set another peer.</summary>
		public NetworkPlayer owner = Network.player;
		public bool isMine { get { return owner.Equals(Network.player); } }
		// All and AllBuffered run here at once; Others has no one to reach here
		public void RPC(string name, RPCMode mode, params object[] args) {
			Network.rpcs.Add(new KeyValuePair<NetworkPlayer, string>(Network.player, name + " " + mode));
			if (mode == RPCMode.All || mode == RPCMode.AllBuffered) Host.Send(gameObject, name, args);
		}
	}

	public static class Network {
		public static bool isServer, isClient;
		public static NetworkPlayer player;
		/// <summary>What the stand-in was asked: the address and port connected to or served on.</summary>
		public static string address;
		public static int port;
		/// <summary>The clients that the server lets in, as InitializeServer was told.</summary>
		public static int maxConnections;
		/// <summary>The RPCs sent, by sender, as "name mode".</summary>
		public static List<KeyValuePair<NetworkPlayer, string>> rpcs = new List<KeyValuePair<NetworkPlayer, string>>();

		internal static void Reset() {
			isServer = isClient = false;
			player = new NetworkPlayer(0);
			address = null;
			port = maxConnections = 0;
			rpcs.Clear();
			MasterServer.hosts.Clear();
		}

		public static bool HavePublicAddress() { return false; }
		public static ConnectionTesterStatus TestConnection() { return ConnectionTesterStatus.Undetermined; }
		public static ConnectionTesterStatus TestConnectionNAT() { return ConnectionTesterStatus.Undetermined; }

		public static void InitializeServer(int connections, int listenPort, bool useNat) {
			isServer = true;
			port = listenPort;
			maxConnections = connections;
			Host.Broadcast("OnServerInitialized");
		}

		public static void Connect(string IP, int remotePort) {
			if (string.IsNullOrEmpty(IP)) { Host.Broadcast("OnFailedToConnect"); return; }
			isClient = true;
			player = new NetworkPlayer(1);
			address = IP;
			port = remotePort;
			Host.Broadcast("OnConnectedToServer");
		}

		public static void Connect(HostData hostData) { Connect(hostData.gameName, 0); }

		public static void Disconnect() {
			isServer = isClient = false;
			Host.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
		}

		// The clone is this peer's before its Awake
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group) {
			GameObject g = Host.Clona((GameObject)prefab, position, rotation);
			foreach (NetworkView v in g.transform.GetComponentsInChildren<NetworkView>()) v.owner = player;
			Host.Acorda(g);
			return g;
		}

		public static void RemoveRPCs(NetworkPlayer playerToRemove) { rpcs.RemoveAll(r => r.Key.Equals(playerToRemove)); }

		public static void DestroyPlayerObjects(NetworkPlayer playerToRemove) {
			foreach (GameObject g in Host.objetos.ToList())
				if (g && g.transform.parent == null && g.GetComponent<NetworkView>() && g.GetComponent<NetworkView>().owner.Equals(playerToRemove)) Object.Destroy(g);
		}
	}

	public static class MasterServer {
		internal static List<HostData> hosts = new List<HostData>();
		static string pedido;

		public static void RegisterHost(string gameTypeName, string gameName) {
			hosts.Add(new HostData { gameType = gameTypeName, gameName = gameName });
			Host.Broadcast("OnMasterServerEvent", MasterServerEvent.RegistrationSucceeded);
		}

		public static void RequestHostList(string gameTypeName) {
			pedido = gameTypeName;
			Host.Broadcast("OnMasterServerEvent", MasterServerEvent.HostListReceived);
		}

		public static HostData[] PollHostList() { return hosts.Where(h => h.gameType == pedido).ToArray(); }
	}
}
