/*
 * Moves the child "bloco" between a rest point and its placed position. The rest point is the
 * placed position plus OrigemOffset. The block moves to its placed position while a "player"-type
 * entity collides with this DPEntity, and back otherwise. Each move eases over time seconds with
 * EasingType, and the audio plays whenever contact starts or ends.
 */
using UnityEngine;

[RequireComponent(typeof(DPEntity))]
public class MoveParaPosicaoQuandoPerto : MonoBehaviour {

	private Vector3 Origem;
	private Vector3 Destino;
	private Vector3 Partida;
	private DPEntity player;
	private bool ativa;
	public EasingType easingType;

	private DPEntity dpe, realBlock;
	private float timer = 4;
	public float time = 3;
	public Vector3 OrigemOffset = Vector3.zero;
	
	private Tools.EaseFunction func = new Tools.EaseFunction(Tools.linear);
	
	private string[] tipos = new string[]{"player"};
	
	// Use this for initialization
	void Start () {
		func = Tools.getEase(easingType);
		realBlock = transform.Find("bloco").GetComponent<DPEntity>();
		dpe = GetComponent<DPEntity>();
		player = DPEngine.GetInstance("player");
		Destino = realBlock.transform.position;
		Origem = Destino + OrigemOffset;
		// The block starts at Origem; Destino is where it sat in the scene.
		realBlock.transform.position = Origem;
		Partida = Origem;
	}
	
	// Update is called once per frame
	void Update () {
		if (player == null) return;
		if (dpe.CollideTypes(tipos, dpe.x, dpe.y) != null) {
			// The timer restarts and the sound plays only when contact starts or ends, not every
			// frame; the block moves on from where it stands then.
			if (!ativa) {
				timer = 0;
				Partida = realBlock.transform.position;
				audio.Play ();
			}
			ativa = true;
		} else { 
			if (ativa) {
				timer = 0;
				Partida = realBlock.transform.position;
				audio.Play ();
			}
			ativa = false;
		}
		
		if (ativa)
			MoveParaDestino();
		else
			MoveParaOrigem();
	}
	
	private void MoveParaDestino() {
		timer += Time.deltaTime;
		// per goes from 0 to 1 over time seconds; e.g. with time 3, 1.5 s in gives 0.5, and past
		// time the block snaps to the end.
		float per = timer/time;
		if (timer > time) {
			realBlock.transform.position = Destino;
			return;
		}
		
		realBlock.transform.position = Vector3.Lerp(Partida, Destino, func(per));
		
	}
	
	private void MoveParaOrigem() {
		timer += Time.deltaTime;
		float per = timer/time;
		if (timer > time) {
			realBlock.transform.position = Origem;
			return;
		}

		realBlock.transform.position = Vector3.Lerp(Partida, Origem, func(per));
	}

	void OnDrawGizmos() {
		// A radius-8 wire sphere marks the rest point.
		Gizmos.DrawWireSphere(transform.Find("bloco").transform.position + OrigemOffset, 8);
	}
}
