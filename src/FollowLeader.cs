/*
 * Groups followers around one leader, with a static list holding every instance. While the
 * "player" entity is within MaxDistanceToPlayer, the leader pathfinds to a point
 * MinDistanceToPlayer short of it. Other instances move straight toward the leader when farther
 * than DistanceToLeader, and are pushed away from neighbors closer than DistanceToNeighbor.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(DoPathfind))]
[AddComponentMenu("DP2/Follow Leader")]
public class FollowLeader : MonoBehaviour {
	public FollowLeader Leader;
	
	public bool isLeader;
	public float MaxDistanceToPlayer = 300;
	public float MinDistanceToPlayer = 80;
	public float DistanceToLeader = 50;
	public float DistanceToNeighbor = 50;
	public float Velocity = 50;
	
	private DPEntity entity;
	private DoPathfind path;
	
	// Lista com todos os FollowLeader presentes
	private static List<FollowLeader> objs = new List<FollowLeader>();

	private void OnDestroy() {
		objs.Remove(this);
		
		// A destroyed leader is replaced by the first remaining entry, and every other entry
		// points Leader at it.
		if (isLeader && objs.Count > 0) {
			objs[0].isLeader = true;
			UpdateLeader(objs[0]);
		}
		if (objs.Count < 1) objs.Clear();
	}
	
	private void Awake() {
		entity = GetComponent<DPEntity>();
		path = GetComponent<DoPathfind>();
		objs.Add(this);
	}
	
	private void UpdateLeader(FollowLeader leader) {
		foreach (FollowLeader obj in objs) {
			if (this != obj) {
				obj.Leader = leader;
			}
		}
	}
	
	private void Start (){
		if (isLeader) {
			UpdateLeader(this);
		}
	}
	
	private void Update (){
		if (isLeader) {
			Vector3 target = DPEngine.GetInstance("player").Center;
			Vector3 myPos = transform.position;
			
			Vector3 distance = target - myPos;
			Vector3 normal = -distance.normalized;
			
			if (Mathf.Floor(distance.magnitude) < MaxDistanceToPlayer) {
				// The target is the player position pulled back toward this object and floored;
				// e.g. player (100,0), self (0,0) and 80 give (20,0).
				path.SetTarget(target.x + Mathf.Floor(normal.x*MinDistanceToPlayer), target.y + Mathf.Floor(normal.y*MinDistanceToPlayer));
				return;
			}
		} else {
			// not leader
			if (Leader == null) return;
			
			Vector3 distance = Leader.transform.position - transform.position;
			
			// far away from leader
			if (distance.magnitude > DistanceToLeader) {
				Vector3 vLeader = distance.normalized;
				Vector3 vPersonal = Vector3.zero;
					
				foreach (FollowLeader obj in objs) {
					if (obj == this) continue;

					Vector3 dist = obj.transform.position - transform.position;
					
					// too close to others
					if (dist.magnitude < DistanceToNeighbor) {
						vPersonal += -dist.normalized;
					}
				}
				// Both directions are unit length, or zero when no neighbor is close, so the move
				// is scaled by Velocity per second.
				vPersonal.Normalize();
				
				Vector3 move = (vLeader+vPersonal)*Velocity * Time.deltaTime;
				entity.MoveBy(move.x, move.y);
			}
		}
	}
}
