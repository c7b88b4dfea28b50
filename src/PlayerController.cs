/*
 * Handles player movement and also acts as game manager. Keyboard axes plus the virtual joystick
 * move the CharacterController relative to the camera's yaw. Enemy waves spawn every 25 seconds
 * with stats that grow per wave, and money buys friendly skeletons and upgrades. LateUpdate
 * refreshes the HUD, and FixedUpdate enables or disables buttons. Stats.SetDamage reports deaths
 * back by changing money, monstersCount, friendCount and killedMonsters.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour {
	public Vector3 direction;

	public float speed_move = 6;
	public float speed_rotate = 10;

	public int maxMonsters = 15;
	public int maxFriend = 15;
	public int money = 80;

	CharacterController ChC;
	Animator Anim;

	Transform cam;
	VirtualJoystick VJ;
	
	Stats stats;
	[Header("Game Manager")]
	public Slider HP_char;
	public Slider HP_base;
	public Text moneyText;
	public Button[] skeletons;
	public Button[] updates;
	public Text HPText;
	public Text ManaText;
	
	float next;
	public GameObject[] FriendlySkeleton;
	public GameObject[] Enemies;
	public Transform[] friendlySpawns;
	public Transform[] enemiesSpawns;
	public int monstersCount;
	public int friendCount;
	public int killedMonsters;
	float WaveTime = 25;
	float nextWave;
	
	/// <summary>
	/// Bonuses added to every enemy spawned; SpawnEnemies raises them after each call.
	/// </summary>
	float hp_mod = 0;
	float dmg_mod = 0;
	int priceMod = 0;
	int priceCounter = 0;

	AudioSource AS;
	public AudioClip[] footsteps;
	public AudioClip[] hits;
	float stepNext = 0.5f;

	public Text UpHPmax;
	public Text UpHPcur;
	public Text UpDmg;

	public Text Friends;

	void Awake(){
		Application.targetFrameRate = 60;
		Screen.SetResolution(1280,800,true);
	}
	// Use this for initialization
	void Start () {
		ChC = GetComponent<CharacterController>();
		Anim = GetComponent<Animator>();

		cam = FindObjectOfType<CamController>().transform;
		VJ = FindObjectOfType<VirtualJoystick>();
		stats = GetComponent<Stats>();
		AS = GetComponent<AudioSource>();

		SpawnEnemies(3);

		for(int i = 0; i<skeletons.Length;i++){
			skeletons[i].GetComponentInChildren<Text>().text = FriendlySkeleton[i].GetComponent<AIController>().price.ToString();
		}
	}

	public void Footstep(){
		// The && binds before ||: walking steps play every 0.6 s, but while running one plays once
		// 0.25 s have passed.
		if(Time.time > stepNext || Time.time > stepNext-0.35f && Anim.GetBool("Run")){
			stepNext = Time.time + 0.6f;
			AS.clip = footsteps[Random.Range(0,footsteps.Length)];
			AS.Play();
		}
	}
	
	void SpawnEnemies(int count = 1){
		for(int i=0; i<count;i++){
			// The cap is checked per enemy, but the bonuses below grow even when nothing spawned.
			if(monstersCount<maxMonsters){
				Transform curentSpawn = enemiesSpawns[Random.Range(0,enemiesSpawns.Length)];

				GameObject go = Instantiate(Enemies[Random.Range(0,Enemies.Length)],curentSpawn.position,curentSpawn.rotation) as GameObject;
				go.GetComponent<Stats>().HP_max += hp_mod;
				go.GetComponent<Stats>().HP_cur = go.GetComponent<Stats>().HP_max;
				go.GetComponent<Stats>().damage += dmg_mod;
				go.GetComponent<AIController>().price += priceMod;

				monstersCount++;
			}
		}
		// priceMod rises on every other call, starting with the first, so after n calls it equals
		// n/2 rounded up.
		if(priceCounter%2==0){
			priceMod ++;
		}
		hp_mod +=5;
		dmg_mod += 1;
		priceCounter++;
	}

	public void SpawnFriendly(int index){
		// A purchase needs both the price and a free slot; the new skeleton then trails the
		// player.
		if(money>=FriendlySkeleton[index].GetComponent<AIController>().price && friendCount<maxFriend){
			Transform curentSpawn = friendlySpawns[Random.Range(0,friendlySpawns.Length)];
			GameObject go = Instantiate(FriendlySkeleton[index],curentSpawn.position,curentSpawn.rotation) as GameObject;
			go.GetComponent<AIController>().follow = transform;
			money -= FriendlySkeleton[index].GetComponent<AIController>().price;
			friendCount++;
		}
	}

	public void UpHealthMax(){
		if(money>=6){
			stats.HP_max += 5;
			money-=6;
			// The label doubles as the upgrade count and must hold an integer for int.Parse.
			UpHPmax.text = (int.Parse(UpHPmax.text)+1).ToString();
		}
	}

	public void UpHealthCur(){
		if(money>=6){
			// The heal grows with damage upgrades read from the UpDmg label; for example "2" heals
			// 5+3*3=14, capped at HP_max.
			stats.HP_cur += 5+3*(int.Parse(UpDmg.text)+1);
			if(stats.HP_cur >= stats.HP_max) stats.HP_cur = stats.HP_max;
			money-=6;
		}
	}

	public void UpDamage(){
		if(money>=6){
			stats.damage++;
			money-=6;
			UpDmg.text = (int.Parse(UpDmg.text)+1).ToString();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Passive income up to 30: one per 1.5 s, or one per 3 s while running.
		if(Time.time > next && money < 30){
			next = Time.time + (Anim.GetBool("Run")?3:1.5f);
			money += 1;
		}

		if(Time.time > nextWave){
			nextWave = Time.time + WaveTime;
			// The integer Range excludes its maximum, so waves start at 1 to 3 enemies; for
			// example, priceMod 10 gives 1 to 5.
			SpawnEnemies(Random.Range(1,4+priceMod/5));
		}
		
		direction.z = Input.GetAxis ("Vertical") + VJ.InputDirection.z;
		
		// While running, horizontal input turns the player instead of strafing, backward input is
		// clamped out, and speed rises by 1.6.
		if(Anim.GetBool("Run")){
			direction.x = 0;
			transform.Rotate(new Vector3(0 , (Input.GetAxis ("Horizontal") + VJ.InputDirection.x), 0)*speed_rotate);
			direction.z = Mathf.Clamp01(direction.z);
			direction *= 1.6f;
		}else{
			direction.x = Input.GetAxis ("Horizontal") + VJ.InputDirection.x;
			if(direction.magnitude>1) direction.Normalize();
		}

		Anim.SetFloat("Horizontal", Mathf.Lerp(Anim.GetFloat("Horizontal"),direction.x,0.3f));
		Anim.SetFloat("Vertical", Mathf.Lerp(Anim.GetFloat("Vertical"),direction.z,0.3f));


		if(ChC.isGrounded){
			direction.y = 0;
			// With staing at 0, as while blocking, grounded movement is zeroed.
			direction = direction * stats.staing;
			if(direction != Vector3.zero){
				Footstep();
			}
		}else{
			// In the air a constant downward push replaces gravity.
			direction.y = -1;
		}
		// Input is taken relative to the camera rig's heading, so its pitch does not tilt the movement.
		direction = Quaternion.Euler(0, cam.eulerAngles.y, 0) * direction;

		if(!Anim.GetBool("Block")){
			ChC.Move(direction * speed_move * Time.deltaTime);
		}

		if(stats.HP_cur<stats.HP_max){
			// Regenerates 0.5 HP per second up to HP_max.
			stats.HP_cur = Mathf.Min(stats.HP_cur + Time.deltaTime*0.5f, stats.HP_max);
		}

	}

	void LateUpdate(){
		HP_char.value = stats.HP_cur/stats.HP_max;
		// This slider shows money against the cap of 30, and moneyText shows the kill count.
		HP_base.value = money/30.0f;
		moneyText.text = killedMonsters.ToString();
		HPText.text = ((int)stats.HP_cur).ToString() + "/" + stats.HP_max.ToString();
		ManaText.text = money.ToString() + "/" + 30;

		Friends.text = friendCount.ToString();
	}

	void FixedUpdate () {
		for(int i=0;i<skeletons.Length;i++){
			// Button i is paired with FriendlySkeleton[i], so that array needs at least as many
			// entries as skeletons.
			if(FriendlySkeleton[i].GetComponent<AIController>().price<=money && friendCount<maxFriend){
				skeletons[i].interactable = true;
			}else{
				skeletons[i].interactable = false;
			}
		}


		for(int i=0;i<updates.Length;i++){
			// The && binds first: every upgrade is off below 6 money, and the button at index 2 is
			// also off at full health.
			if(i==2   && stats.HP_cur== stats.HP_max   || money<6){
				updates[i].interactable = false;
			}else{
				updates[i].interactable = true;
			}
		}
	}
}
