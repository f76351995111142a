/*
 * Runs a two-player race over Unity's legacy networking and master server. The host starts a
 * server, registers it under a fixed type name plus a random suffix and spawns its player. Clients
 * either request the host list, which OnGUI shows as one join button per host while unconnected,
 * or connect straight to an IP. A connecting client spawns its own player and sends a buffered
 * SetRaceStart RPC to everyone. That RPC starts a 10 second countdown before raceStatus turns true
 * and OnStart fires. A disconnect reloads the current level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NetworkManager : MonoBehaviour {
	private const string typeName = "DVN_RACEND";
	private string gameName = "RACE";
	/// <summary>
	/// Both sizes start as fractions but are turned into pixel sizes from the screen dimensions in
	/// Awake and OnGUI.
	/// </summary>
	private float btnWidth = 0.2f;
	private float btnHeight = 0.1f;

	private const int serverPort = 25001;
	/// <summary>
	/// One connection means the server accepts a single client, so a race has two players.
	/// </summary>
	private const int maxConnections = 1;
	public GameObject playerPrefab;

	private HostData[] hostList;
	public GUISkin estilo;
	public FauxGravityAttractor attrator;
	public string IPtoConnect = "127.0.0.1";

    public delegate void NetManEvent();

    public delegate void ReceStartDelegate();
    public event ReceStartDelegate OnStart;
    public event ReceStartDelegate OnPreStart;
    public event NetManEvent OnInitialized;
    public event NetManEvent OnConnected;

    /// <summary>
    /// Other components, such as the shooting script, read this flag to allow input only while the
    /// race is on.
    /// </summary>
    public bool raceStatus = false;

    /// <summary>
    /// This is static, so it outlives level reloads, which is why Awake resets it to zero.
    /// </summary>
    public static float TempoInicio = 0;

    /// <summary>
    /// These test fields are read and written only by TestConnection.
    /// </summary>
    private bool doneTesting;
    private bool probingPublicIP;
    private bool useNat;
    private float timer;
    private string testStatus = "Testing network connection capabilities.";
    private string testMessage = "Test in progress";
    private string shouldEnableNatMessage = string.Empty;
    private ConnectionTesterStatus connectionTestResult = ConnectionTesterStatus.Undetermined;


    void Awake()
    {
        btnWidth = 0.2f * Screen.width;
        btnHeight = 0.1f * Screen.height;
        NetworkManager.TempoInicio = 0;
    }

    public void setServerIP(string s)
    {
        IPtoConnect = s;
    }

    string status = string.Empty;
    void OnGUI()
    {
        // The sizes are recomputed on every GUI pass so the layout follows window resizes.
        btnWidth = 0.2f * Screen.width;
        btnHeight = 0.1f * Screen.height;

        if (!Network.isClient && !Network.isServer)
        {
            GUILayout.Label("Status: " + status);

            if (hostList != null)
            {
                for (int i = 0; i < hostList.Length; i++)
                {
                    // Buttons sit at 60% of the screen width and stack down by 1.1 button heights
                    // each. On a 600 pixel tall screen btnHeight is 60, so host 0 sits at y 60 and
                    // host 1 at y 126.
                    if (GUI.Button(new Rect(btnWidth * 3f, (btnHeight + ((btnHeight * 1.1f) * i)), btnWidth, btnHeight), hostList[i].gameName))
                        JoinServer(hostList[i]);
                }
            }
        }
    }

    public void ConectaIP()
    {
        Network.Connect(IPtoConnect, serverPort);
    }

    public void RefreshHostList()
    {
        MasterServer.RequestHostList(typeName);
    }

    private void JoinServer(HostData hostData)
    {
        Network.Connect(hostData);
    }

    void OnMasterServerEvent(MasterServerEvent mse)
    {
        switch (mse)
        {
            case (MasterServerEvent.RegistrationSucceeded):
                Debug.Log("Servidor Registrado com Sucesso!");
                status = "Servidor Registrado com Sucesso!";
                break;
            case (MasterServerEvent.RegistrationFailedGameName):
                Debug.Log("Falha ao registrar o GameName");
                status = "Falha ao registrar o GameName";
                break;
            case (MasterServerEvent.RegistrationFailedGameType):
                Debug.Log("Falha ao registrar o GameType");
                status = "Falha ao registrar o GameType";
                break;
            case (MasterServerEvent.RegistrationFailedNoServer):
                Debug.Log("Falha ao registrar - sem servidor");
                status = "Falha ao registrar - sem servidor";
                break;
            case (MasterServerEvent.HostListReceived):
                Debug.Log("Recebeu lista de host");
                status = "Received the game's list from the masterserver";
                // The host list is polled only after this event, so the GUI shows no buttons until
                // it has arrived.
                hostList = MasterServer.PollHostList();
                break;
        }
    }

	public void StartServer()
	{
		// NAT punchthrough is switched on when the machine has no public address.
		Network.InitializeServer(maxConnections, serverPort, !Network.HavePublicAddress());
	}

	void OnServerInitialized()
	{
        Debug.Log("Servidor Iniciado");
		// The integer Range excludes its upper bound, so names run from "RACE1" to "RACE6999".
		MasterServer.RegisterHost(typeName, gameName + Random.Range(1, 7000));
		// The host spawns at x -38.5, and the joining client spawns at x -42 in SpawnPlayer2, so
		// the two cars do not overlap.
		SpawnPlayer();
		if (OnInitialized != null) OnInitialized();
	}

    void OnConnectedToServer()
	{
		Debug.Log("Cliente connectado!");
		SpawnPlayer2();
		if (OnConnected != null) OnConnected();
	}

	void OnPlayerDisconnected(NetworkPlayer player)
	{
		Debug.Log("Clean up after player " + player);
		// The leaving player's buffered RPCs and network-instantiated objects are removed before
		// the session is closed.
		Network.RemoveRPCs(player);
		Network.DestroyPlayerObjects(player);
		Network.Disconnect();
		
	}

	/// <summary>
	/// Waits two seconds and then reloads the current scene.
	/// </summary>
	IEnumerator resetaserv()
	{
		yield return new WaitForSeconds(2f);
		Application.LoadLevel(Application.loadedLevel);
	}

	void OnDisconnectedFromServer (NetworkDisconnection info) {
		Application.LoadLevel(Application.loadedLevel);
	}

	private void SpawnPlayer()
	{
		// The menu camera is turned off so the spawned player's view takes over.
		GameObject.Find("menuCamera").SetActive(false);
		GameObject g = Network.Instantiate(playerPrefab, new Vector3(-38.5f, 6.01f, -0.6f), Quaternion.Euler(0,90,0), 0) as GameObject;
		g.GetComponent<FauxPlayerGravityBody>().m_Attractor = attrator;
		g.transform.Find("SelectionBillboard").gameObject.SetActive(false);
	}

	private void SpawnPlayer2()
	{
		GameObject.Find("menuCamera").SetActive(false);
		GameObject g = Network.Instantiate(playerPrefab, new Vector3(-42f, 6.01f, -0.6f), Quaternion.Euler(0,90,0), 0) as GameObject;
		g.GetComponent<FauxPlayerGravityBody>().m_Attractor = attrator;
		g.transform.Find("SelectionBillboard").gameObject.SetActive(false);
		// AllBuffered runs the RPC on every peer, the sender included, and keeps it in the buffer
		// so later joiners receive it too.
		networkView.RPC("SetRaceStart", RPCMode.AllBuffered);
	}
	
	[RPC]
	private void SetRaceStart()
	{
		StartCoroutine(Countdown());
		// Each peer stamps its own local Time.time when the RPC arrives, which is 10 seconds
		// before the race actually begins.
		NetworkManager.TempoInicio = Time.time;
	}

	IEnumerator Countdown()
	{

		// OnPreStart fires at once so listeners can show the countdown, and OnStart fires after
		// the wait.
		if (OnPreStart != null)
		{
			OnPreStart();
		}
		yield return new WaitForSeconds(10f);
		Debug.Log ("Iniciou corrida!");
		raceStatus = true;
		if (OnStart != null)
		{
			OnStart();
		}
	}

	[RPC]
	private void SetRaceEnd()
	{
		// Clearing the flag blocks race input again, for example shooting.
		raceStatus = false;
	}

	/// <summary>
	/// Metodo para teste da conexão
	/// </summary>
    private void TestConnection()
    {
        // Start/Poll the connection test and store the results
        connectionTestResult = Network.TestConnection();
        // The test has to be polled: an Undetermined result leaves doneTesting false, so the
        // caller keeps calling until a final state arrives.
        switch (connectionTestResult)
        {
            case ConnectionTesterStatus.Error:
                testMessage = "Problem determining NAT capabilities";
                doneTesting = true;
                break;

            case ConnectionTesterStatus.Undetermined:
                testMessage = "Undetermined NAT capabilities";
                doneTesting = false;
                break;

            case ConnectionTesterStatus.PublicIPIsConnectable:
                testMessage = "Directly connectable public IP address.";
                useNat = false;
                doneTesting = true;
                break;

            // This case is a bit special as we now need to check if we can 
            // circumvent the blocking by using NAT punchthrough
            case ConnectionTesterStatus.PublicIPPortBlocked:
                testMessage = "Non-connectable public IP address (port " +
                    serverPort + " blocked), running a server is impossible.";
                useNat = false;
                // If no NAT punchthrough test has been performed on this public      
                // IP, force a test
                if (!probingPublicIP)
                {
                    // The first time the port is found blocked, a NAT test is started and a 10
                    // second deadline is set. Later calls that still see the port blocked after
                    // that deadline give up and settle on using NAT.
                    connectionTestResult = Network.TestConnectionNAT();
                    probingPublicIP = true;
                    testStatus = "Testing if blocked public IP can be circumvented";
                    timer = Time.time + 10;
                }
                // NAT punchthrough test was performed but we still get blocked
                else if (Time.time > timer)
                {
                    probingPublicIP = false;        // reset
                    useNat = true;
                    doneTesting = true;
                }
                break;

            // This case and the default leave doneTesting as it was, so neither one ends the test.
            case ConnectionTesterStatus.PublicIPNoServerStarted:
                testMessage = "Public IP address but server not initialized, " +
                    "it must be started to check server accessibility. Restart " +
                    "connection test when ready.";
                break;

            case ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted:
                testMessage = "Limited NAT punchthrough capabilities. Cannot " +
                    "connect to all types of NAT servers. Running a server " +
                    "is ill advised as not everyone can connect.";
                useNat = true;
                doneTesting = true;
                break;

            case ConnectionTesterStatus.LimitedNATPunchthroughSymmetric:
                testMessage = "Limited NAT punchthrough capabilities. Cannot " +
                    "connect to all types of NAT servers. Running a server " +
                    "is ill advised as not everyone can connect.";
                useNat = true;
                doneTesting = true;
                break;

            case ConnectionTesterStatus.NATpunchthroughAddressRestrictedCone:
            case ConnectionTesterStatus.NATpunchthroughFullCone:
                testMessage = "NAT punchthrough capable. Can connect to all " +
                    "servers and receive connections from all clients. Enabling " +
                    "NAT punchthrough functionality.";
                useNat = true;
                doneTesting = true;
                break;

            default:
                testMessage = "Error in test routine, got " + connectionTestResult;
                break;
        }
        // Once testing has finished, the NAT advice and the status text are fixed from useNat.
        if (doneTesting)
        {
            if (useNat)
                shouldEnableNatMessage = "When starting a server the NAT " +
                    "punchthrough feature should be enabled (useNat parameter)";
            else
                shouldEnableNatMessage = "NAT punchthrough not needed";

            testStatus = "Done testing";
        }
    }

    // Make sure we can connect with what we get
    bool CanConnectTo(ConnectionTesterStatus type1, ConnectionTesterStatus type2)
    {
        // Port restricted NAT on one side and symmetric NAT on the other
        if ((type1 == ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted &&
                type2 == ConnectionTesterStatus.LimitedNATPunchthroughSymmetric) ||
            (type2 == ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted &&
                type1 == ConnectionTesterStatus.LimitedNATPunchthroughSymmetric))
            return false;
        // Check for invalid NAT combinations
        if ((type1 == ConnectionTesterStatus.LimitedNATPunchthroughSymmetric &&
                type2 == ConnectionTesterStatus.LimitedNATPunchthroughSymmetric))
            return false;
        // no problematic combination detected
        return true;
    }
}
