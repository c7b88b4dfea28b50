// Plain stand-in for the Unity engine's built-in components: transforms, animation, sound, and the
// straight-line physics and navigation that the game needs. The ground is the plane y = 0.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Transform : Component {
		internal Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		/// Keeps the local position and rotation, so set the parent before placing a child.
		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value.children.Add(this);
			}
		}
		public Vector3 position {
			get { return parent ? parent.position + parent.rotation * localPosition : localPosition; }
			set { localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value; }
		}
		public Quaternion rotation {
			get { return parent ? parent.rotation * localRotation : localRotation; }
			set { localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value; }
		}
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;

		/// Turns about its own axes.
		public void Rotate(Vector3 eulers){ localRotation = localRotation * Quaternion.Euler(eulers); }
		public Vector3 TransformDirection(Vector3 direction){ return rotation * direction; }
		public Vector3 InverseTransformDirection(Vector3 direction){ return Quaternion.Inverse(rotation) * direction; }
		public Transform GetChild(int index){ return children[index]; }
	}

	/// On the screen-space canvas a UI object's position is in screen points.
	public class RectTransform : Transform {
		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = value; }
		}
	}

	public static class RectTransformUtility {
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint){
			localPoint = screenPoint - rect.position;
			return true;
		}
	}

	public class Camera : Component {}
	public class AudioClip : Object {}

	public class AudioSource : Component {
		public AudioClip clip;
		public AudioClip played;
		public void Play(){ played = clip; }
	}

	/// Bools, floats and triggers share one table. A trigger with a clip plays it, unless a clip is
	/// playing, and the clip's event is sent to the object when it ends.
	public class Animator : Component {
		Dictionary<string, float> parameters;
		Dictionary<string, (float length, string endEvent)> clips = new Dictionary<string, (float, string)>();
		string playing;
		float left;

		void Awake(){ parameters = new Dictionary<string, float>(); }

		public bool GetBool(string name){ return GetFloat(name) != 0; }
		public void SetBool(string name, bool value){ SetFloat(name, value ? 1 : 0); }
		public float GetFloat(string name){ return parameters.GetValueOrDefault(name); }
		public void SetFloat(string name, float value){ parameters[name] = value; }
		public void SetTrigger(string name){
			SetBool(name, true);
			if(playing == null && clips.ContainsKey(name)){
				playing = name;
				left = clips[name].length;
			}
		}
		/// Set by the scene, as the clips and their events are in the editor.
		public void AddClip(string trigger, float length, string endEvent){ clips[trigger] = (length, endEvent); }

		void Update(){
			if(playing != null && (left -= Time.deltaTime) <= 0){
				SetBool(playing, false);
				var endEvent = clips[playing].endEvent;
				playing = null;
				gameObject.SendMessage(endEvent);
			}
		}
	}

	/// A sphere of a radius. A trigger tells its object of the other colliders that come into it or leave it.
	public class Collider : Component {
		public float radius = 0.5f;
		public bool isTrigger;
		HashSet<Collider> inside;

		void Awake(){ inside = new HashSet<Collider>(); }

		void FixedUpdate(){
			if(!isTrigger) return;
			var now = Physics.OverlapSphere(transform.position, radius).Where(c => c.gameObject != gameObject).ToList();
			foreach(var c in now.Where(inside.Add)) gameObject.SendMessage("OnTriggerEnter", c);
			foreach(var c in inside.Except(now).ToList()){
				inside.Remove(c);
				if(c) gameObject.SendMessage("OnTriggerExit", c);
			}
		}
	}

	public class CharacterController : Collider {
		public bool isGrounded => transform.position.y <= 0;
		public void Move(Vector3 motion){
			var position = transform.position + motion;
			position.y = Math.Max(position.y, 0);
			transform.position = position;
		}
	}

	public static class Physics {
		/// The colliders that are not triggers and reach into the sphere.
		public static Collider[] OverlapSphere(Vector3 position, float radius){
			return Object.FindObjectsOfType<Collider>().Where(c => !c.isTrigger && Vector3.Distance(c.transform.position, position) < radius + c.radius).ToArray();
		}
	}

	/// Walks straight to its destination, there being no obstacles, and stops at stoppingDistance.
	public class NavMeshAgent : Component {
		public float speed = 3.5f;
		public float stoppingDistance;
		Vector3 destination;

		void Awake(){ destination = transform.position; }

		public float remainingDistance => Vector3.Distance(transform.position, destination);
		public void SetDestination(Vector3 target){ destination = target; }

		void Update(){
			float step = Math.Min(speed * Time.deltaTime, remainingDistance - stoppingDistance);
			if(step > 0) transform.position = transform.position + (destination - transform.position).normalized * step;
		}
	}
}
