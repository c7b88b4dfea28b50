// The start: loads the main menu, then reads one command a line and prints what the screen shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Program {
	public static void Main(){
		Application.buildScene = Scenes.Build;
		Application.LoadLevel(0);
		Application.Run(0);
		for(string line; (line = Console.ReadLine()) != null; Show()){
			try { Command(line); }
			catch(Exception e){ Console.WriteLine(line + ": " + e.Message); }
		}
	}

	/// wait S; click NAME; down NAME; up NAME; axis NAME V; touch X Y; drag X Y; release; swipe DX DY.
	public static void Command(string line){
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float Number(int i) => float.Parse(words[i]);
		PointerEventData Pointer() => new PointerEventData{ position = new Vector2(Number(1), Number(2)), delta = new Vector2(Number(1), Number(2)) };
		MoveVJ Stick() => UnityEngine.Object.FindObjectOfType<MoveVJ>();
		switch(words.FirstOrDefault()){
			case "wait": Application.Run(Number(1)); break;
			case "click":
				var button = GameObject.Find(words[1]).GetComponent<Button>();
				if(button.interactable) button.onClick();
				break;
			case "down": GameObject.Find(words[1]).GetComponent<IPointerDownHandler>().OnPointerDown(new PointerEventData()); break;
			case "up": GameObject.Find(words[1]).GetComponent<IPointerUpHandler>().OnPointerUp(new PointerEventData()); break;
			case "axis": Input.axes[words[1]] = Number(2); break;
			case "touch": Stick().OnPointerDown(Pointer()); break;
			case "drag": Stick().OnDrag(Pointer()); break;
			case "release": Stick().OnPointerUp(new PointerEventData()); break;
			case "swipe":
				var swipe = UnityEngine.Object.FindObjectOfType<SwipeRotation>();
				swipe.OnDrag(Pointer());
				swipe.OnPointerUp(new PointerEventData());
				break;
		}
	}

	/// The time, each Text that shows something, the buttons that are off; then a line a living unit.
	public static void Show(){
		var texts = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != "").Select(t => t.gameObject.name + ": " + t.text);
		var off = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => !b.interactable).Select(b => b.gameObject.name);
		Console.WriteLine($"t={Time.time:F2} | {string.Join(" | ", texts)} | off: {string.Join(" ", off)}");
		foreach(var unit in UnityEngine.Object.FindObjectsOfType<Stats>()){
			Console.WriteLine($"  {unit.gameObject.name} {unit.transform.position} HP {unit.HP_cur:F1}/{unit.HP_max}");
		}
	}
}
