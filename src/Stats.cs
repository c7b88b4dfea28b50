/*
 * Holds health, damage and combat state for the player, monsters and friendly skeletons. Attack
 * starts the animation, and AttackEvent deals damage to target-tagged Stats in a sphere ahead.
 * SetDamage subtracts health and, on death, credits the player, adjusts counters and strips
 * components. staing is read by both controllers to scale movement and turning; BlockDown sets it
 * to 0, BlockUp to 1, and Staing to any value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Stats : MonoBehaviour {
	public float HP_max = 10;
	public float HP_cur;
	[HideInInspector]public float staing = 1;
	[HideInInspector]public Animator Anim;

	public float attackRange = 0.6f;
	public float damage = 5;

	public List<string> targets;

	AudioSource AS;
	public AudioClip[] hits;
	public AudioClip attack;
	public AudioClip death;
	
	// Use this for initialization
	void Start () {
		HP_cur = HP_max;
		Anim = GetComponent<Animator>();
		AS = GetComponent<AudioSource>();
	}
	
	public void SetDamage(float damage){
		// The dead take no more hits, so the death bookkeeping runs once.
		if(HP_cur<=0) return;
		if(Anim.GetBool("Block")){
			// Blocking takes 20% of the hit, so 5 damage becomes 1.
			HP_cur -= damage*0.2f;
			if(staing>0) Anim.SetTrigger("BlockHit");
		}else{
			HP_cur -= damage;
		}

		if(HP_cur<=0){
			Anim.SetBool("Death",true);
			AS.clip = death;
			AS.Play();

			// Player death triggers a reload, a Monster pays its price and lowers the count, and
			// any other tag counts as a friend.
			if(tag=="Player"){
				GetComponent<PlayerController>().HP_char.value = 0;
				GetComponent<PlayerController>().HPText.text = "0/" + HP_max;
				StartCoroutine(Reload());
			}else if(tag=="Monster"){
				FindObjectOfType<PlayerController>().money += GetComponent<AIController>().price;
				FindObjectOfType<PlayerController>().monstersCount--;
				FindObjectOfType<PlayerController>().killedMonsters ++;
			}else{
				FindObjectOfType<PlayerController>().friendCount--;
			}

			if(GetComponent<PlayerController>()) Destroy(GetComponent<PlayerController>());
			Destroy(GetComponent<Collider>());
			// Non-players lose their AI, agent and this Stats, which lets AIController prune them;
			// the player keeps Stats so the Reload coroutine keeps running.
			if(tag!="Player"){

				Destroy(GetComponent<AIController>());
				Destroy(GetComponent<NavMeshAgent>());
				Destroy(this);
			}

		}else{
			if(tag == "Player"){
				if(Random.value<0.3f)  Anim.SetTrigger("Hit");
			}else{
				Anim.SetTrigger("Hit");
				AS.clip = hits[Random.Range(0,hits.Length)];
				AS.Play();
			}
		}
	}

	/// <summary>
	/// Stores the kill count as best if higher, waits four seconds, then loads scene 0.
	/// </summary>
	IEnumerator Reload(){
		if(FindObjectOfType<PlayerController>().killedMonsters> PlayerPrefs.GetInt("best")){
			PlayerPrefs.SetInt("best",FindObjectOfType<PlayerController>().killedMonsters);
		}
		yield return new WaitForSeconds(4);
		Application.LoadLevel(0);
	}

	public void Attack(){
		if(staing>0){
			Anim.SetTrigger("Attack");
			AS.clip = attack;
			AS.Play();
		}
	}
	public void AttackEvent(){
		// The sphere is centred one unit in front of the character.
		Collider[] colliders = Physics.OverlapSphere(transform.position + transform.forward,attackRange);
		if(colliders.Length>0){
			for(int i=0;i<colliders.Length;i++){
				// Skips the attacker's own collider, tags not in targets, and colliders without
				// Stats.
				if(targets.Contains(colliders[i].tag) && colliders[i] != GetComponent<Collider>() && colliders[i].GetComponent<Stats>()){
					colliders[i].gameObject.GetComponent<Stats>().SetDamage(damage);
				}
			}
		}
	}

	public void Roll(){
		if(staing>0){
			Anim.SetTrigger("Roll");
			Anim.SetFloat("Vertical",FindObjectOfType<PlayerController>().direction.z);
			Anim.SetFloat("Horizontal",FindObjectOfType<PlayerController>().direction.x);
		}
	}
	
	public void RunDown(){
		if(staing>0){
			Anim.SetBool("Run",true);
		}
	}
	
	public void RunUp(){
		Anim.SetBool("Run",false);
	}
	
	public void BlockDown(){
		if(staing>0){
			Anim.SetBool("Block",true);
		}
		// staing is zeroed even when the block could not start.
		staing = 0;
	}
	
	public void BlockUp(){
		Anim.SetBool("Block",false);
		staing = 1;
	}

	public void Staing(float mod){
		staing = mod;
	}
}
