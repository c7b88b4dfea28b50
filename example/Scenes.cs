// Does the editor's part: builds the scene that Application.LoadLevel asks for, as the scene files
// would hold it. Prefabs are built inactive, so they are not in the scene until instantiated.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Each builder creates objects straight into the live scene; a component added to an object in the
/// scene is woken at once, and its Start comes later in the same frame, so fields set right after
/// AddComponent are in place before Start.
/// </summary>
public static class Scenes {
	public static void Build(int level){
		// Level 0 gives the menu and every other index the game, so 1 and any higher number build
		// the same game.
		if(level == 0) Menu(); else Game();
	}

	static void Menu(){
		var best = Label("best");
		var menu = new GameObject("Menu").AddComponent<MainMenu>();
		menu.best = best;
		// Each Press makes a button whose onClick is the given method, and the "click NAME"
		// command finds it by name.
		Press("Start", menu.StartGame);
		Press("Rate", menu.Rate);
	}

	static void Game(){
		// The monster prefabs below list "Player" among their targets, as the player and the
		// allies list "Monster", the monsters' tag.
		var player = new GameObject("Player"){ tag = "Player" };
		var stats = Body(player, 50, 5, "Monster");
		player.AddComponent<CharacterController>();
		var pc = player.AddComponent<PlayerController>();

		// Child adds the offset in world axes, so the rig sits one above the player and the camera
		// one above and two behind the rig.
		var rig = Child("Rig", player.transform, new Vector3(0, 1, 0));
		rig.gameObject.AddComponent<CamController>();
		Child("Camera", rig, new Vector3(0, 1, -2)).gameObject.AddComponent<Camera>();

		// The joystick objects take a RectTransform, so their positions are screen points; the
		// stick starts at (150, 150).
		var area = new GameObject("Joystick", typeof(RectTransform));
		area.AddComponent<MoveVJ>();
		var stick = Child("Stick", area.transform, new Vector3(150, 150), typeof(RectTransform));
		var vj = stick.gameObject.AddComponent<VirtualJoystick>();
		stick.gameObject.AddComponent<Image>();
		var knob = Child("Knob", stick, Vector3.zero, typeof(RectTransform));
		vj.joystickImage = Child("KnobImage", knob, Vector3.zero, typeof(RectTransform)).gameObject.AddComponent<Image>();
		vj.joystickRange = 100;
		new GameObject("Swipe").AddComponent<SwipeRotation>();

		pc.HP_char = new GameObject("HP").AddComponent<Slider>();
		pc.HP_base = new GameObject("Mana").AddComponent<Slider>();
		pc.moneyText = Label("Kills");
		pc.HPText = Label("HPText");
		pc.ManaText = Label("ManaText");
		pc.Friends = Label("Allies");
		// The upgrade levels start as "0"; the other labels start empty, and a printed screen
		// leaves empty texts out.
		pc.UpHPmax = Label("MaxHPLevel", "0");
		pc.UpDmg = Label("DamageLevel", "0");
		pc.UpHPcur = Label("HealLevel", "0");
		pc.footsteps = new[]{ Clip("step1"), Clip("step2") };

		// The Prefab arguments are name, tag, price, health, damage, speed and the tags attacked:
		// a Zombie costs 2, has 10 health, hits for 2 and walks at 2.
		pc.Enemies = new[]{ Prefab("Zombie", "Monster", 2, 10, 2, 2, "Player", "Friend"), Prefab("Ghoul", "Monster", 3, 15, 3, 2.5f, "Player", "Friend") };
		pc.FriendlySkeleton = new[]{ Prefab("Skeleton", "Friend", 10, 15, 3, 3.5f, "Monster"), Prefab("Knight", "Friend", 20, 30, 5, 3.5f, "Monster") };
		// Monster spawns have no parent and stay fixed in the world; the ally spawns hang 1.5 to
		// each side of the player and move with it.
		pc.enemiesSpawns = new[]{ Child("Spawn", null, new Vector3(0, 0, 25)), Child("Spawn", null, new Vector3(25, 0, 0)), Child("Spawn", null, new Vector3(-20, 0, -15)) };
		pc.friendlySpawns = new[]{ Child("Spawn", player.transform, new Vector3(1.5f, 0, 0)), Child("Spawn", player.transform, new Vector3(-1.5f, 0, 0)) };

		pc.skeletons = new[]{ Press("Summon1", () => pc.SpawnFriendly(0)), Press("Summon2", () => pc.SpawnFriendly(1)) };
		// Price1 goes under Summon1 and Price2 under Summon2, one label for each button.
		for(int i = 0; i < pc.skeletons.Length; i++) Label("Price" + (i + 1)).transform.parent = pc.skeletons[i].transform;
		pc.updates = new[]{ Press("MaxHP", pc.UpHealthMax), Press("Damage", pc.UpDamage), Press("Heal", pc.UpHealthCur) };
		// Attack and Roll act once for each click; Run and Block need a press and a release, which
		// Hold relays.
		Press("Attack", stats.Attack);
		Press("Roll", stats.Roll);
		Hold.Make("Run", stats.RunDown, stats.RunUp);
		Hold.Make("Block", stats.BlockDown, stats.BlockUp);
	}

	/// A unit: the attack clip hits at its end, as the game's clips call AttackEvent.
	static Stats Body(GameObject unit, float hp, float damage, params string[] targets){
		unit.AddComponent<Animator>().AddClip("Attack", 0.8f, "AttackEvent");
		unit.AddComponent<AudioSource>();
		var stats = unit.AddComponent<Stats>();
		stats.HP_max = stats.HP_cur = hp;
		stats.damage = damage;
		stats.targets = targets.ToList();
		stats.hits = new[]{ Clip("hit") };
		stats.attack = Clip("swing");
		stats.death = Clip("death");
		return stats;
	}

	static GameObject Prefab(string name, string tag, int price, float hp, float damage, float speed, params string[] targets){
		var unit = new GameObject(name){ tag = tag };
		// Leaving the scene first means none of the components added next is woken and none gets
		// frame messages; Instantiate wakes the copies instead.
		unit.SetActive(false);
		Body(unit, hp, damage, targets);
		var agent = unit.AddComponent<NavMeshAgent>();
		agent.speed = speed;
		agent.stoppingDistance = 1.5f;
		unit.AddComponent<AIController>().price = price;
		// The first collider is the solid body that OverlapSphere finds and GetComponent returns;
		// the second is a trigger of radius 8 that reports what comes within sight.
		unit.AddComponent<Collider>();
		var sight = unit.AddComponent<Collider>();
		sight.isTrigger = true;
		sight.radius = 8;
		return unit;
	}

	/// <summary>
	/// The offset is added to the parent's position without its rotation; the parent is attached
	/// first because the transform keeps local values, and without a parent the offset is the world
	/// position.
	/// </summary>
	static Transform Child(string name, Transform parent, Vector3 localPosition, params Type[] transformType){
		var child = new GameObject(name, transformType).transform;
		if(parent) child.parent = parent;
		child.position = (parent ? parent.position : Vector3.zero) + localPosition;
		return child;
	}

	/// <summary>
	/// A clip holds only its name, which is what a played sound shows.
	/// </summary>
	static AudioClip Clip(string name){ return new AudioClip{ name = name }; }

	static Text Label(string name, string text = ""){
		var label = new GameObject(name).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Button Press(string name, Action onClick){
		var button = new GameObject(name).AddComponent<Button>();
		button.onClick = onClick;
		return button;
	}
}

/// A button held down, as an event trigger in the editor calls a method on press and one on release.
public class Hold : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	Action down, up;

	/// <summary>
	/// No reference is kept: "down NAME" and "up NAME" find the object by name and call its
	/// handlers.
	/// </summary>
	public static void Make(string name, Action down, Action up){
		var hold = new GameObject(name).AddComponent<Hold>();
		hold.down = down;
		hold.up = up;
	}
	public void OnPointerDown(PointerEventData eventData){ down(); }
	public void OnPointerUp(PointerEventData eventData){ up(); }
}
