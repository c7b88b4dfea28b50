// Plain stand-in for the Unity engine: the objects, components and frame loop that src/, example/
// and tests/ call, run by Application.Run instead of the editor. It renders and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o){ return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b){ return a ? ReferenceEquals(a, b) : !b; }
		public static bool operator !=(Object a, Object b){ return !(a == b); }

		public static void Destroy(Object o){
			if(o is GameObject g){
				GameObject.scene.Remove(g);
				g.components.ForEach(c => c.destroyed = true);
			}else if(o is Component c){
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}

		/// Copies the prefab's components and their field values onto a new active object, then wakes them.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
			var prefab = (GameObject)original;
			var go = new GameObject(prefab.name + "(Clone)"){ tag = prefab.tag };
			go.transform.position = position;
			go.transform.rotation = rotation;
			foreach(var c in prefab.components.Where(c => !(c is Transform))){
				var copy = (Component)c.MemberwiseClone();
				copy.gameObject = go;
				go.components.Add(copy);
			}
			go.SendMessage("Awake");
			return go;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return GameObject.scene.SelectMany(g => g.components).OfType<T>().ToArray();
		}
		public static T FindObjectOfType<T>() where T : Object {
			return FindObjectsOfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform;

		/// A UI object passes typeof(RectTransform) to get one in place of its Transform.
		public GameObject(string name, params Type[] transformType){
			this.name = name;
			transform = (Transform)Activator.CreateInstance(transformType.FirstOrDefault() ?? typeof(Transform));
			transform.gameObject = this;
			components.Add(transform);
			scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new(){
			var c = new T{ gameObject = this };
			components.Add(c);
			if(scene.Contains(this)) c.Call("Awake");
			return c;
		}
		public T GetComponent<T>() where T : class {
			return components.OfType<T>().FirstOrDefault();
		}
		public T GetComponentInChildren<T>() where T : class {
			return GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}
		/// An inactive object (a prefab) is out of the scene: no messages, and Find does not see it.
		public void SetActive(bool value){
			if(!value) scene.Remove(this);
			else if(!scene.Contains(this)) scene.Add(this);
		}
		public void SendMessage(string method, params object[] args){
			foreach(var c in components.ToArray()) c.Call(method, args);
		}
		public static GameObject Find(string name){ return scene.FirstOrDefault(g => g.name == name); }
		public static GameObject FindGameObjectWithTag(string tag){ return scene.FirstOrDefault(g => g.tag == tag); }
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool started;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }

		/// Calls a message by name, private or not. An exception is logged and the game goes on, as in the engine.
		internal void Call(string method, params object[] args){
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(!this || m == null || m.GetParameters().Length != args.Length) return;
			try { m.Invoke(this, args); }
			catch(TargetInvocationException e){ Console.WriteLine(GetType().Name + "." + method + ": " + e.InnerException.Message); }
		}
	}

	public class MonoBehaviour : Component {
		public static void print(object message){ Console.WriteLine(message); }

		public void StartCoroutine(IEnumerator routine){ new Coroutine{ owner = this, routine = routine }.Begin(); }
		public void StartCoroutine(string method, object arg){
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			new Coroutine{ owner = this, routine = (IEnumerator)m.Invoke(this, new[]{ arg }), method = method }.Begin();
		}
		public void StopCoroutine(string method){ Coroutine.running.RemoveAll(c => c.owner == this && c.method == method); }
	}

	public class Coroutine {
		internal static List<Coroutine> running = new List<Coroutine>();
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		float resume;

		internal void Begin(){ running.Add(this); Step(); }
		/// Runs to the next yield: null waits a frame, WaitForSeconds that long. A destroyed script's routine stops.
		internal void Step(){
			if(!owner || !routine.MoveNext()){ running.Remove(this); return; }
			resume = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0);
		}
		internal static void StepAll(){
			foreach(var c in running.ToArray()) if(Time.time > c.resume) c.Step();
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds){ this.seconds = seconds; }
	}

	public static class Time {
		public static float time, deltaTime;
	}

	public static class Application {
		public static int targetFrameRate;
		/// Set by the program: builds scene i into the empty scene.
		public static Action<int> buildScene;
		public static string openedURL;
		static int? levelToLoad;

		public static void LoadLevel(int index){ levelToLoad = index; }
		public static void OpenURL(string url){
			openedURL = url;
			Console.WriteLine("Open URL: " + url);
		}

		/// Runs frames for that many seconds at targetFrameRate (60 when unset), one frame at least.
		public static void Run(float seconds){
			int fps = targetFrameRate > 0 ? targetFrameRate : 60;
			for(int i = Math.Max(1, (int)Math.Round(seconds * fps)); i > 0; i--) Frame(1f / fps);
		}

		static void Frame(float deltaTime){
			if(levelToLoad != null){
				GameObject.scene.ToList().ForEach(Object.Destroy);
				buildScene(levelToLoad.Value);
				levelToLoad = null;
			}
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach(var c in All().Where(c => !c.started)){
				c.started = true;
				c.Call("Start");
			}
			Send("FixedUpdate");
			Send("Update");
			Coroutine.StepAll();
			Send("LateUpdate");
		}

		static Component[] All(){ return GameObject.scene.SelectMany(g => g.components).ToArray(); }
		static void Send(string method){
			foreach(var c in All().Where(c => c.started)) c.Call(method);
		}
	}

	public static class Screen {
		public static int width, height;
		public static bool fullScreen;
		public static void SetResolution(int width, int height, bool fullScreen){
			Screen.width = width;
			Screen.height = height;
			Screen.fullScreen = fullScreen;
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key){ return values.GetValueOrDefault(key); }
		public static void SetInt(string key, int value){ values[key] = value; }
	}

	public static class Input {
		/// Set by the program from typed input.
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static float GetAxis(string name){ return axes.GetValueOrDefault(name); }
	}

	public class RequireComponent : Attribute { public RequireComponent(Type type){} }
	public class HideInInspector : Attribute {}
	public class Header : Attribute { public Header(string header){} }
}
