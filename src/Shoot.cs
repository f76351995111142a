/*
 * Lets the local owner fire once the race has started. Any of three buttons sends a PlayAudio RPC
 * to all peers and network-instantiates a bullet 4 units ahead of the camera. Firing is then
 * blocked until podeAtirar runs 0.2 seconds later.
 */
using UnityEngine;

public class Shoot : MonoBehaviour {

	public AudioClip playerShoot;
	public GameObject bulletPrefab;
	public Transform bulluetOrigin;
	public Transform CameraTransf;
	NetworkManager netman;
	private bool canShoot = true;
	// Use this for initialization
	void Start () 
	{
		// This needs a scene object named "Network" that carries the NetworkManager.
		netman = GameObject.Find("Network").GetComponent<NetworkManager>();
	}
	
	// Update is called once per frame
	void Update () {
		if(!netman.raceStatus)
			return;
		// Only the owning peer's instance reads input, so a remote copy never fires.
		if(!networkView.isMine)
			return;
		if(canShoot)
		{
			if(cInput.GetButton("Dash") || cInput.GetButton ("Jump") || cInput.GetButton ("Dash2"))
			{
				networkView.RPC("PlayAudio", RPCMode.All);
				canShoot = false;
				// Spawning 4 units along the camera's forward axis places the bullet in front of
				// the shooter.
				Network.Instantiate(bulletPrefab, CameraTransf.transform.position + 4*CameraTransf.transform.forward,
				                        CameraTransf.rotation, 0);
				Invoke("podeAtirar", 0.2f);
			}
		}
	}
	[RPC]
	void PlayAudio()
	{
		audio.PlayOneShot(playerShoot);
	}
	void podeAtirar()
	{
		canShoot = true;	
}
}
