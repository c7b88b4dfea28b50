/*
 * Each test builds the game scene afresh and plays it through Program.Command, with the same typed
 * commands the console program reads, then checks positions, rotations, HUD texts, button states,
 * Stats and the saved record. A "wait" runs frames at Application's frame rate (60 when unset),
 * and "wait 0" still runs one frame. xUnit makes a new instance for each test, so the constructor
 * runs before every one. The input axes are a static table, so they are cleared there to keep one
 * test's keys out of the next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests {
	PlayerController pc;
	Transform player;

	public GameTests(){
		Input.axes.Clear();
		Play.Scene(1);
		pc = Object.FindObjectOfType<PlayerController>();
		player = pc.transform;
	}

	bool Off(string button){ return !GameObject.Find(button).GetComponent<Button>().interactable; }
	/// <summary>
	/// Instantiate names a copy after its prefab plus "(Clone)", so this finds the enemy prefab a
	/// monster came from; a unit that is not a clone of an enemy prefab makes First throw.
	/// </summary>
	GameObject Prefab(Component monster){ return pc.Enemies.First(e => monster.gameObject.name == e.name + "(Clone)"); }

	[Fact]
	public void KeysMoveAtSpeedRunGoesForwardFasterAndBlockStops(){
		// Walking one second forward covers 6.
		Program.Command("swipe 0 -60000");
		Program.Command("axis Vertical 1");
		Program.Command("wait 1");
		Assert.Equal(6, player.position.z, 1);
		Assert.Contains(player.GetComponent<AudioSource>().played, pc.footsteps);

		Program.Command("down Run");
		Program.Command("wait 1");
		// Running covers 1.6 times the walking distance, so another second adds 9.6, giving 15.6.
		Assert.Equal(6 + 6 * 1.6f, player.position.z, 1);
		Program.Command("axis Horizontal 1");
		// One frame of Horizontal 1 turns the running player to 10 degrees.
		Program.Command("wait 0");
		Assert.Equal(10, player.eulerAngles.y, 1);

		Program.Command("up Run");
		Program.Command("down Block");
		var before = player.position;
		Program.Command("wait 1");
		// Vector3 == allows a tiny difference, so this checks that blocking keeps the player in
		// place.
		Assert.True(before == player.position);
	}

	[Fact]
	public void StickFollowsTheFingerGivesCappedInputAndGoesBack(){
		var stick = Object.FindObjectOfType<VirtualJoystick>();
		var home = stick.GetComponent<RectTransform>().anchoredPosition;
		Program.Command("touch 400 300");
		// The stick jumps to where the finger touches.
		Assert.True(new Vector3(400, 300) == stick.GetComponent<RectTransform>().anchoredPosition);
		Program.Command("drag 425 300");
		Assert.Equal(0.5f, stick.InputDirection.x, 3);
		Program.Command("drag 400 200");
		// A drag 100 below the touch gives exactly one unit backward, the input's cap.
		Assert.True(new Vector3(0, 0, -1) == stick.InputDirection);
		Program.Command("wait 1");
		// Backward through the stick goes at the keys' speed: 6 in one second.
		Assert.Equal(-6, player.position.z, 1);
		Program.Command("release");
		Assert.True(Vector3.zero == stick.InputDirection);
		// The stick goes back to its first place; the Vector2 is widened to a Vector3 for the
		// comparison.
		Assert.True((Vector3)home == stick.GetComponent<RectTransform>().anchoredPosition);
	}

	[Fact]
	public void SwipeTurnsThePlayerTiltsTheRigAndTheCameraFollows(){
		var rig = Object.FindObjectOfType<CamController>().transform;
		var cam = rig.GetChild(0);
		Program.Command("swipe 600 0");
		// A 600-point swipe to the right turns the player 30 degrees.
		Assert.Equal(30, player.eulerAngles.y, 1);
		Program.Command("swipe 0 -600");
		Assert.Equal(10, rig.eulerAngles.x, 1);
		Program.Command("swipe 0 -60000");
		// A far larger downward swipe stops the tilt at 85 degrees.
		Assert.Equal(85, rig.eulerAngles.x, 1);

		Program.Command("wait 2");
		Assert.Equal(2, Vector3.Distance(cam.position, rig.position + rig.up), 1);
		Program.Command("down Run");
		Program.Command("wait 2");
		// The camera's distance from the point one above the rig grows from 2 to 3.6 while
		// running.
		Assert.Equal(3.6f, Vector3.Distance(cam.position, rig.position + rig.up), 1);
	}

	[Fact]
	public void ManaGrowsBelowThirtySlowerWhileRunningAndTheHudShowsIt(){
		pc.money = 10;
		Program.Command("wait 2");
		// The mana grows by one a second below 30: 10 becomes 12 in two seconds.
		Assert.Equal("12/30", Play.Text("ManaText"));
		Assert.Equal("50/50", Play.Text("HPText"));
		Assert.Equal("0", Play.Text("Kills"));
		Program.Command("down Run");
		Program.Command("wait 2.9");
		// Running slows it: 2.9 seconds add only one.
		Assert.Equal("13/30", Play.Text("ManaText"));
		pc.money = 30;
		Program.Command("wait 2");
		// At 30 it stays at 30.
		Assert.Equal("30/30", Play.Text("ManaText"));
	}

	[Fact]
	public void WavesComeEveryTwentyFiveSecondsStrongerAndWithinTheCap(){
		// The huge health keeps the player alive through the waves.
		player.GetComponent<Stats>().HP_max = player.GetComponent<Stats>().HP_cur = 1e6f;
		float Extra(Stats m){ return m.HP_max - Prefab(m).GetComponent<Stats>().HP_max; }
		var monsters = Object.FindObjectsOfType<Stats>().Where(s => s.tag == "Monster").ToList();
		Assert.InRange(monsters.Count, 4, 6);
		Assert.Equal(monsters.Count, pc.monstersCount);
		Assert.All(monsters.Take(3), m => Assert.Equal(0, Extra(m)));
		// At the start, 4 to 6 monsters stand: the first three at their prefab's health, the rest
		// with 5 extra.
		Assert.All(monsters.Skip(3), m => Assert.Equal(5, Extra(m)));

		Program.Command("wait 25.1");
		var wave = Object.FindObjectsOfType<Stats>().Where(s => s.tag == "Monster").Skip(monsters.Count).ToList();
		Assert.InRange(wave.Count, 1, 3);
		// A wave after 25 seconds adds 1 to 3 monsters with 10 extra health.
		Assert.All(wave, m => Assert.Equal(10, Extra(m)));

		pc.maxMonsters = pc.monstersCount;
		Program.Command("wait 25.1");
		// With the cap set to the current count, no wave adds any.
		Assert.Equal(pc.maxMonsters, Object.FindObjectsOfType<Stats>().Count(s => s.tag == "Monster"));
	}

	[Fact]
	public void SummonCostsItsPriceNeedsTheManaAndTheAllyFollows(){
		Assert.Equal("10", Play.Text("Price1"));
		pc.money = 15;
		Program.Command("wait 0.1");
		// The Knight costs 20 and the Skeleton 10, so at 15 mana only the first summon is on.
		Assert.True(Off("Summon2") && !Off("Summon1"));
		pc.SpawnFriendly(1);
		// Asking for the Knight directly with too little mana spends nothing.
		Assert.Equal(16, pc.money);
		Program.Command("click Summon1");
		// The Skeleton's 10 is taken: 16 becomes 6.
		Assert.Equal(6, pc.money);
		var ally = Object.FindObjectsOfType<AIController>().Single(a => a.tag == "Friend");
		// The ally appears at one of the spawns 1.5 to the side of the player.
		Assert.Equal(1.5f, Vector3.Distance(ally.transform.position, player.position), 1);

		Program.Command("axis Vertical 1");
		Program.Command("wait 1");
		Program.Command("axis Vertical 0");
		Program.Command("wait 1");
		// After the player walks and stops, the ally stands within 1.6 of the point one behind the
		// player.
		Assert.InRange(Vector3.Distance(ally.transform.position, player.position - player.forward), 0, 1.6f);

		pc.money = 80;
		pc.maxFriend = 1;
		Program.Command("wait 0.1");
		// With one ally and a cap of one, the summon is off even with 80 mana.
		Assert.True(Off("Summon1"));
	}

	[Fact]
	public void UpgradesRaiseTheirLevelHealUpToMaxAndNeedSixMana(){
		var stats = player.GetComponent<Stats>();
		Assert.True(Off("Heal"));
		Program.Command("click MaxHP");
		Program.Command("click Damage");
		// Each upgrade adds a level: the maximum health goes 50 to 55 and the damage 5 to 6.
		Assert.Equal(55, stats.HP_max);
		Assert.Equal(6, stats.damage);
		Assert.Equal("1", Play.Text("MaxHPLevel"));
		Assert.Equal("1", Play.Text("DamageLevel"));
		Assert.Equal(68, pc.money);

		stats.HP_cur = 40;
		Program.Command("wait 0.1");
		Program.Command("click Heal");
		Assert.Equal(51, stats.HP_cur, 0);
		Program.Command("click Heal");
		// Healing adds 11 at a time (40 to 51) and stops at the maximum, 55.
		Assert.Equal(55, stats.HP_cur);

		pc.money = 4;
		Program.Command("wait 0.1");
		Assert.True(Off("MaxHP") && Off("Damage") && Off("Heal"));
		pc.UpHealthMax();
		pc.UpDamage();
		pc.UpHealthCur();
		// With 4 mana the buttons are off, and direct calls change no level and spend nothing.
		Assert.Equal(5, pc.money);
		Assert.Equal("1", Play.Text("MaxHPLevel"));
	}

	[Fact]
	public void MonstersHuntThePlayerRunningFromAfarThenTurnAndAttack(){
		var monster = Object.FindObjectOfType<AIController>().transform;
		float speed = Prefab(monster).GetComponent<NavMeshAgent>().speed, before = Vector3.Distance(monster.position, player.position);
		Program.Command("wait 1");
		Assert.True(monster.GetComponent<Animator>().GetBool("Run"));
		// From afar a monster runs at 1.6 times its agent's speed.
		Assert.Equal(before - speed * 1.6f, Vector3.Distance(monster.position, player.position), 0.2f);
		monster.rotation = Quaternion.Euler(0, 90, 0);
		monster.position = player.position + new Vector3(0, 0, 10);
		Program.Command("wait 0");
		// Placed 10 ahead of the player while facing sideways, the monster sets Horizontal to 1 as
		// it turns.
		Assert.Equal(1, monster.GetComponent<Animator>().GetFloat("Horizontal"), 2);
		Program.Command("wait 9");
		Assert.InRange(Vector3.Angle(player.position - monster.position, monster.forward), 0, 10);
		// Within 9 seconds it faces the player and has taken more than 5 of its health.
		Assert.True(player.GetComponent<Stats>().HP_cur < 45);
	}

	[Fact]
	public void AlliesTrailThePlayerFightMonstersInSightAndComeBack(){
		var monsters = Object.FindObjectsOfType<Stats>().Where(s => s.tag == "Monster").ToList();
		monsters.Skip(1).ToList().ForEach(m => Object.Destroy(m.gameObject));
		var monster = monsters[0];
		Program.Command("click Summon1");
		var ally = Object.FindObjectsOfType<AIController>().Last().transform;
		Program.Command("wait 1");
		Assert.InRange(Vector3.Distance(ally.position, player.position - player.forward), 0, 1.6f);

		monster.HP_cur = 100;
		// The player has not moved, so the ally trails near (0, 0, -1), and the monster placed 7
		// away is inside its 8-wide trigger of sight; the raised health keeps it alive through the
		// ally's hits.
		monster.transform.position = new Vector3(7, 0, -1);
		Program.Command("wait 2.5");
		Assert.True(monster.HP_cur < 100);
		monster.SetDamage(1000);
		Program.Command("wait 5");
		Assert.InRange(Vector3.Distance(ally.position, player.position - player.forward), 0, 1.6f);
	}

	[Fact]
	public void AttacksHitAheadBlocksTakeAFifthAndTheDeadPayFreeTheirSlotAndStop(){
		var stats = player.GetComponent<Stats>();
		var monster = Object.FindObjectsOfType<Stats>().First(s => s.tag == "Monster");
		monster.transform.position = player.position + player.forward * 1.5f;
		Program.Command("click Attack");
		Program.Command("wait 0.9");
		// The attack clip lasts 0.8 seconds, so after 0.9 the hit of 5 has landed on the monster
		// 1.5 ahead.
		Assert.Equal(monster.HP_max - 5, monster.HP_cur);

		Program.Command("down Block");
		stats.SetDamage(5);
		Assert.Equal(49, stats.HP_cur, 1);
		Program.Command("up Block");
		stats.SetDamage(5);
		// A blocked hit of 5 takes 1 and an open one takes 5: 50 goes to 49, then 44.
		Assert.Equal(44, stats.HP_cur, 1);

		int money = pc.money, count = pc.monstersCount, price = monster.GetComponent<AIController>().price;
		monster.SetDamage(1000);
		Assert.Equal(money + price, pc.money);
		Assert.Equal(count - 1, pc.monstersCount);
		Assert.Equal(1, pc.killedMonsters);
		Assert.False(monster || monster.GetComponent<AIController>() || monster.GetComponent<NavMeshAgent>());
		// The dead monster pays its price, frees its slot and counts as a kill; its components are
		// destroyed, so OverlapSphere no longer finds its body.
		Assert.DoesNotContain(Physics.OverlapSphere(monster.transform.position, 0), c => c.gameObject == monster.gameObject);
		var where = monster.transform.position;
		Program.Command("wait 1");
		Assert.True(where == monster.transform.position);

		Program.Command("click Summon1");
		Program.Command("wait 0.1");
		Object.FindObjectsOfType<Stats>().Last().SetDamage(1000);
		// A dead ally frees its slot too.
		Assert.Equal(0, pc.friendCount);
	}

	[Fact]
	public void ThePlayersDeathSavesABetterRecordAndTheMenuShowsItFourSecondsLater(){
		PlayerPrefs.SetInt("best", 0);
		Object.FindObjectsOfType<Stats>().First(s => s.tag == "Monster").SetDamage(1000);
		player.GetComponent<Stats>().SetDamage(1000);
		Assert.Equal("0/50", Play.Text("HPText"));
		// The better record is saved at the moment of death.
		Assert.Equal(1, PlayerPrefs.GetInt("best"));
		Program.Command("wait 3.9");
		Assert.NotNull(GameObject.Find("HPText"));
		Program.Command("wait 0.2");
		// The menu replaces the game between 3.9 and 4.1 seconds later and shows the saved record.
		Assert.Equal(" Your  best:  1", Play.Text("best"));
	}
}
