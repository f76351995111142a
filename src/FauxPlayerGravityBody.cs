/*
 * Drives a networked racing craft over attractor-defined surfaces. Awake subscribes to lap, start
 * and pre-start events on the "LapDetector" and "Network" objects, and LateUpdate turns the
 * resulting flags into status text. Once netman.raceStatus is true, FixedUpdate steers the owner's
 * copy and interpolates the other copies from state sent in OnSerializeNetworkView. DoDamage and
 * DoTurbo scale m_MaxSpeed for one second through coroutines that cancel each other.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

[RequireComponent (typeof (Rigidbody))]
public class FauxPlayerGravityBody : FauxGravityBody {
    public AudioClip playerHit;
    public AudioClip largada;
	public float m_MaxSpeed=20;
	public float m_Force=180;
	public float m_JumpSpeed=10;
	public float m_RotateSpeed=50;
	private bool m_Jumping;
	private int m_Grounded;
	public bool IsCPU=false;
	
	private NetworkManager netman;
	private Lap lapman;
	private TextMesh tm;
	private Transform nave;
	private float baseMaxSpeed = 0;
	
	private bool Iniciou = false;
	private bool preStart = false;
	private bool perdeu = false;
	private bool ganhou = false;
	private int voltaNum = 0;
	private float tempo=0;
    private float accel;
    private bool resetou;

	private Vector3 syncStartPosition = Vector3.zero;
	private Vector3 syncEndPosition = Vector3.zero;
	private Quaternion syncStartQuat = Quaternion.identity;
	private Quaternion syncEndQuat = Quaternion.identity;
	private float lastSynchronizationTime = 0.0f;
	private float syncDelay = 0.0f;
	private float syncTime = 0.0f;
	
	public float AccelerationFactor = 3.0f;
	public float DesaccelerationFactor = 1.0f;
	
	void Awake () {
		// This is the value Dano and Turbo restore, so changes made to m_MaxSpeed after Awake are
		// lost when either one ends.
		baseMaxSpeed = m_MaxSpeed;
		rigidbody.WakeUp();
		rigidbody.useGravity = false;
		rigidbody.freezeRotation = true;
		lastSynchronizationTime = Time.time;
		
		netman = GameObject.Find("Network").GetComponent<NetworkManager>();
		lapman = GameObject.Find("LapDetector").GetComponent<Lap>();
		lapman.OnVolta += new Lap.VoltaDelegate(OnLap);
		netman.OnStart += new NetworkManager.ReceStartDelegate(OnStart);
		netman.OnPreStart += new NetworkManager.ReceStartDelegate(OnPreStart);
		tm = transform.Find("CameraStereo/UICamera/Notice").GetComponent<TextMesh>();

		nave = transform.Find("nave");

		if (networkView.isMine) {
			transform.Find ("CameraStereo").gameObject.SetActive(true);
		}
	}

	void OnStart() {
		preStart = false;
		Iniciou = true;
		tempo = Time.time;
		tm = GameObject.Find ("Notice").GetComponent<TextMesh>();
		audio.PlayOneShot(largada);
	}
	void OnPreStart() {preStart = true;}

	void OnLap() {
		voltaNum++;
		tempo = Time.time;
		// The third lap sets ganhou and makes every other peer run Perdeu.
		if (voltaNum == 3) {
			ganhou = true;
			networkView.RPC("Perdeu",RPCMode.Others);
		}
	}
	
	[RPC]
	void Perdeu() { 
		perdeu = true;
	}
	
	void LateUpdate() {
		string msg=string.Empty;
		// Priority order: the lap and time since the last lap once one is done, then the
		// countdown, then "GO!!!", then waiting. A set perdeu overrides ganhou, and both override
		// the rest.
		if (Iniciou && voltaNum > 0) {
			float t = Time.time - tempo;
			
			TimeSpan interval = TimeSpan.FromSeconds( t );
			// E.g. t = 75.25 s shows "01:15:250".
			string fit = string.Format("{0:D2}:{1:D2}:{2:D3}", interval.Minutes, interval.Seconds, interval.Milliseconds);
			
			msg = "Lap: " + voltaNum + "\nTime: " + fit; 
		}
		else if (preStart) {
			msg = "Get Ready!!\nLeft Stick: Accelerate/Turn\nAny button: Shoot\nHead track: Aim.\nRace Starts in " + (10f-(Time.time - NetworkManager.TempoInicio));
		}
		else if (Iniciou)
		{	msg = "GO!!!"; }
		else
		{	msg = "Waiting Other Player..."; }
		
		if (ganhou)
		{	msg = "You win!"; }
		
		if (perdeu)
		{	msg = "You lose!";  }
		
		tm.text = msg;
	}
	
	public bool isMine() {
		return networkView.isMine;
	}
	
	void OnCollisionEnter(Collision c) {
		// Counts current contacts with GravityObject-tagged colliders; the exit guard keeps the
		// count from going below zero.
		if (c.gameObject.tag=="GravityObject") m_Grounded++;
	}
	
	void OnCollisionExit(Collision c) {
		if (c.gameObject.tag=="GravityObject" && m_Grounded>0) m_Grounded--;
	}

    public static float GetHorizontal()
    {
		return cInput.GetAxis("Horizontal");
    }

    public float GetVertical()
    {
		// accel eases toward the stick, using AccelerationFactor past 0.1 and
		// DesaccelerationFactor near rest. E.g. accel 0, stick 1, factor 3 and deltaTime 0.02 give
		// 0.06 after one call. Each call advances accel.
		if (Mathf.Abs(cInput.GetAxis("Vertical")) > 0.1f) {
			accel = Mathf.Lerp(accel, cInput.GetAxis("Vertical"), AccelerationFactor*Time.deltaTime);
		} else {
			accel = Mathf.Lerp(accel, cInput.GetAxis("Vertical"), DesaccelerationFactor*Time.deltaTime);
		}
        return accel;
    }
	
	public float HorizontalForce {
		get { return GetHorizontal() * m_Force; }
	}
	
	public float VerticalForce {
		get { return GetVertical() * m_Force; }
	}
	
	public bool isJumping() { return m_Jumping; }
	public int  Grounded   { get { return m_Grounded; } } 
	
	void Update() {
	}
	
	void FixedUpdate() {
		// Until raceStatus is true, neither local nor remote copies move.
		if (!netman.raceStatus){ return; }
		if (networkView.isMine) {
			if (IsCPU) CPUControl();
			else PlayerControl();
		} else {
			SyncedMovement();
		}
	}
	
	void CPUControl() {
		// Rotate
		float hor = 0;
		
		if (hor != 0) {
			Vector3 rotation = Quaternion.AngleAxis(m_RotateSpeed*hor*Time.deltaTime, transform.up) * transform.forward;
			transform.rotation = Quaternion.LookRotation(rotation, transform.up);
		}
		
		if (m_Attractor != null) m_Attractor.Attract(this);
		
		if (rigidbody.velocity.magnitude < m_MaxSpeed) {
			rigidbody.AddForce(transform.rotation*Vector3.forward*m_Force);
		}

		rigidbody.AddForce(-rigidbody.velocity*1.8f);
	}
	
	void PlayerControl() {
		// Rotate
		float hor = GetHorizontal();
		if (hor != 0) {
			// Turn rate scales with forward speed over 10, clamped to 1, so at 5 units/s it turns
			// at half rate; reverse flips steering when moving backward.
			float coeff = (Vector3.Dot(rigidbody.velocity, transform.forward) * transform.forward).magnitude;
			coeff = Mathf.Clamp01(Mathf.Abs(coeff/10));
			
			float reverse = Vector3.Dot(rigidbody.velocity, transform.forward) < 0 ? -1 : 1;
			Vector3 rotation = Quaternion.AngleAxis(reverse*coeff*m_RotateSpeed*hor*Time.deltaTime, transform.up) * transform.forward;
			transform.rotation = Quaternion.LookRotation(rotation, transform.up);
		}

		if (m_Attractor != null) m_Attractor.Attract(this);
		
		// After a win or loss the craft still turns and is still attracted, but it gets no thrust
		// or drag.
		if (ganhou || perdeu ) return;
		
		if (rigidbody.velocity.magnitude < m_MaxSpeed) {
			rigidbody.AddForce(transform.rotation*Vector3.forward*VerticalForce);
		}
		if (m_Jumping) {
			m_Jumping = false;
		}


		rigidbody.AddForce(-rigidbody.velocity*1.8f);
	}
	
	void ResetaGame() {
		// resetou makes the reload happen once; the coroutine waits 5 seconds and then reloads the
		// current level.
		if (resetou) return;
		if (!resetou) resetou = true;
		StartCoroutine(ResetaCena());
	}
	
    IEnumerator ResetaCena()
    {
        yield return new WaitForSeconds(5.0f);
        Application.LoadLevel(Application.loadedLevel);
    }
	
	void DoDamage() {
		// Only one speed effect stays active at a time. Each effect scales the current m_MaxSpeed
		// but restores baseMaxSpeed; e.g. base 20, turbo 30, then damage gives 6, and 20 after one
		// second.
		StopCoroutine("Dano");
		StopCoroutine("Turbo");
		StartCoroutine("Dano");
	}
	
	IEnumerator Dano() {
		float DanoTime = 1.0f;
		float maxVel = baseMaxSpeed;
		float velMul = 0.2f;
		// Speed drops to 20% for one second and then goes back to baseMaxSpeed, the base speed saved
		// in Awake.
		m_MaxSpeed *= velMul;

		// RPCMode.All plays the hit sound and spin on every peer, this one included.
		networkView.RPC("danoRotate", RPCMode.All);
		Debug.Log ("levou dano");
		yield return new WaitForSeconds(DanoTime);

		m_MaxSpeed = maxVel;
		yield return null;
	}

	[RPC]
	void danoRotate() {
		audio.PlayOneShot(playerHit);
		nave.SendMessage("DoRotateDano");
	}
	
	[RPC]
	void ChangeColorTo(Vector3 color)
	{
		// renderer.materials returns this renderer's own material instances, so only this craft is
		// recolored, with alpha fixed at 1.
		Material[] mats = renderer.materials;
		for(int i = 0; i < mats.Length; ++i)
		{
			mats[i].color = new Color(color.x, color.y, color.z, 1f);
		}
	}
	
	void DoTurbo() {
		StopCoroutine("Dano");
		StopCoroutine("Turbo");
		StartCoroutine("Turbo");
	}
	
	IEnumerator Turbo() {
		float TurboTime = 1.0f;
		float maxVel = baseMaxSpeed;
		float velMul = 1.5f;
		m_MaxSpeed *= velMul;

		yield return new WaitForSeconds(TurboTime);

		m_MaxSpeed = maxVel;
		yield return null;
	}
	
	void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info) {
		Vector3 syncPosition;
		Vector3 syncVelocity;
		Quaternion syncQuat;
		
		// The owner writes position, velocity and rotation, and readers must read them back in the
		// same order.
		if (stream.isWriting) {
			syncPosition = rigidbody.position;
			stream.Serialize(ref syncPosition);
			
			syncVelocity = rigidbody.velocity;
			stream.Serialize(ref syncVelocity);
			
			syncQuat = rigidbody.rotation;
			stream.Serialize (ref syncQuat);
		} else {
			syncPosition = Vector3.zero;
			stream.Serialize(ref syncPosition);
			
			syncVelocity = Vector3.zero;
			stream.Serialize(ref syncVelocity);
			
			syncQuat = Quaternion.identity;
			stream.Serialize (ref syncQuat);
			
			syncTime = 0f;
			// The target is extrapolated over the gap between updates; e.g. position (0,0,0),
			// velocity (10,0,0) and a 0.1 s gap give (1,0,0).
			syncDelay = Time.time - lastSynchronizationTime;
			lastSynchronizationTime = Time.time;
			
			syncEndPosition = syncPosition + syncVelocity * syncDelay;
			syncEndQuat = syncQuat;
			syncStartPosition = rigidbody.position;
			
			syncStartQuat = rigidbody.rotation;
		}
	}
	
	private void SyncedMovement()
	{
		syncTime += Time.deltaTime;
		
		// syncTime/syncDelay goes from 0 to 1 over one update gap. Both Lerps clamp, so the body
		// holds at the target after that.
		rigidbody.position = Vector3.Lerp(syncStartPosition, syncEndPosition, syncTime / syncDelay);
		
		rigidbody.rotation = Quaternion.Lerp(syncStartQuat, syncEndQuat, syncTime/syncDelay);
	}
}
