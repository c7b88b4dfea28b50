// Plain stand-in for the Unity engine's UI and pointer events: they hold values and draw nothing.
using System;

namespace UnityEngine.UI {
	public class Text : Component { public string text = ""; }
	public class Slider : Component { public float value; }
	public class Image : Component {
		public Color color;
		public bool enabled = true;
	}
	public class Button : Component {
		public bool interactable = true;
		/// Wired by the scene, as in the editor.
		public Action onClick;
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData {
		public Vector2 position, delta;
		public Camera pressEventCamera;
	}
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
