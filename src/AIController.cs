/*
 * Steers a NavMeshAgent character toward a chosen target each frame and feeds its local heading to
 * the Animator. Trigger enters and exits keep a list of nearby transforms whose tags appear in
 * Stats.targets, and UpdateTarget picks the nearest of them on those events and every two seconds
 * from Update. With a target inside stopping range, the character turns toward it until within 10
 * degrees and then calls Stats.Attack. Without a target it trails the follow transform, or else
 * heads to mainTarget. Movement stops while stats.staing is anything other than 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(NavMeshAgent))]
public class AIController : MonoBehaviour {
	public Vector3 mainTarget;
	public Transform follow;

	NavMeshAgent NMA;
	/// <summary>
	/// Seconds between periodic target refreshes; next holds the Time.time at which the next
	/// refresh is due.
	/// </summary>
	float updateTime = 2;
	List<Transform> targetsList;
	Transform curTarget;
	float next;
	Stats stats;

	/// <summary>
	/// Walking speed captured in Awake; Update restores it every frame and scales it for running,
	/// so NMA.speed is never the base value.
	/// </summary>
	float speed;

	public int price;
	float angle;
	// Use this for initialization
	void Awake () {
		NMA = GetComponent<NavMeshAgent>();
		targetsList = new List<Transform>();
		stats = GetComponent<Stats>();
		speed = NMA.speed;
		// Monsters start with the player as a target, so they seek it before any trigger contact.
		if(tag=="Monster") targetsList.Add(FindObjectOfType<PlayerController>().transform);

	}
	
	// Update is called once per frame
	void Update () {
		
		if(stats.staing==1){
			NMA.speed = speed;

			Vector3 localTarget = Vector3.zero;
		
			if(curTarget!=null){
				NMA.SetDestination(curTarget.position);
								
				localTarget = curTarget.position - transform.position;
				
				angle = 0;
				// Attack only once arrived and facing within 10 degrees; otherwise a rotation
				// coroutine turns the character first.
				if(NMA.remainingDistance <= NMA.stoppingDistance){
					angle = Mathf.Abs(Vector3.Angle(curTarget.position - transform.position,transform.forward));
					if(angle>10){
						Rotate((curTarget.position - transform.position).normalized);
					}else{
						stats.Attack();
					}
				}
			}else if(follow!=null){
				NMA.SetDestination(follow.position - follow.forward);
				localTarget = follow.position - follow.forward - transform.position;
			}else{
				NMA.SetDestination(mainTarget);
				localTarget = mainTarget - transform.position;
			}
			
			
			// On arrival the blend input is zeroed so the walk animation stops.
			if(NMA.remainingDistance <= NMA.stoppingDistance){
				localTarget = Vector3.zero;
			}


			// More than 6 units away the agent runs at 1.6 times speed, for example 3.5 becomes
			// 5.6.
			if(NMA.remainingDistance > 6){
				stats.Anim.SetBool("Run",true);
				NMA.speed = speed*1.6f;
			}else{
				stats.Anim.SetBool("Run",false);
			}



			// Converts the world offset into the character's own axes, so x drives strafing and z
			// forward motion in the Animator.
			localTarget = transform.InverseTransformDirection(localTarget);
			localTarget.Normalize();
			stats.Anim.SetFloat("Horizontal",localTarget.x);
			stats.Anim.SetFloat("Vertical",localTarget.z);
		}else{
			NMA.speed = 0;

			stats.Anim.SetFloat("Vertical",0);
			stats.Anim.SetFloat("Horizontal",0);
		
		}


		


		if(Time.time > next){
			next = Time.time + updateTime;
			UpdateTarget();
		}
	}


	/// <summary>
	/// Entries whose Stats is gone, or Player-tagged ones without a PlayerController, are pruned;
	/// both happen after a death in Stats.SetDamage. Only targets nearer than 99 units can be
	/// chosen, so curTarget stays null if none qualifies.
	/// </summary>
	void UpdateTarget(){
		if(targetsList.Count>0){
			float minDistance = 99;
			curTarget = null;
			for(int i=0; i<targetsList.Count;i++){
				if(!targetsList[i].GetComponent<Stats>() || (targetsList[i].tag=="Player" && !targetsList[i].GetComponent<PlayerController>())){
					targetsList.Remove(targetsList[i]);
					// Steps back so the element that shifted into the removed slot is still
					// checked.
					i--;
				}else if(Vector3.Distance(transform.position,targetsList[i].position)<minDistance){
					minDistance = Vector3.Distance(transform.position,targetsList[i].position);
					curTarget = targetsList[i];
				}
			}
		}else{
			curTarget = null;
		}

		
	}

	public void Rotate(Vector3 direction){
		// Stops any running turn first, so two coroutines never fight over the rotation.
		StopCoroutine("RotateCoroutine");
		StartCoroutine("RotateCoroutine",direction);
	}
	
	IEnumerator RotateCoroutine(Vector3 direction) {
		direction.y = 0;
		// A purely vertical direction flattens to zero and leaves nothing to face.
		if(direction == Vector3.zero) yield break;
		Quaternion lookRotation = Quaternion.LookRotation(direction);
		Vector3 difference;
	
		do {
			// The lerp factor scales with staing, so at 0 the turn pauses while the loop keeps
			// waiting.
			transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, 20 * stats.staing * Time.deltaTime);
		
			yield return null;
		
			// Two unit vectors differ by a squared length of 0.2 at about 26 degrees, so the loop
			// ends once the character faces roughly that close.
			difference = direction - transform.forward;
		} while(difference.sqrMagnitude > 0.2f);
	}

	void OnTriggerEnter(Collider coll){
		// Only tags listed in stats.targets are tracked, and a transform already in the list is
		// not added twice.
		if(stats.targets.Contains(coll.gameObject.tag) && !targetsList.Contains(coll.transform)){
			targetsList.Add(coll.transform);
		}
		UpdateTarget();
	}

	void OnTriggerExit(Collider coll){
		if(stats.targets.Contains(coll.gameObject.tag) && targetsList.Contains(coll.transform)){
			targetsList.Remove(coll.transform);
		}
		UpdateTarget();
	}
}
