/*
 * Turns a touch inside the axis image into InputDirection (x, z) with length capped at 1, which
 * PlayerController adds to keyboard axes. The knob moves a third of joystickRange along that
 * direction. Pressing brightens the knob and shows the base; release resets all of it. touched
 * tells MoveVJ a press is active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VirtualJoystick : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler {
	public Vector3 InputDirection = Vector3.zero;
	public Image joystickImage;
	public float joystickRange;

	RectTransform axisObject, joystickObject;

	public bool touched;
	// Use this for initialization
	void Start () {
		joystickObject = joystickImage.transform.parent.GetComponent<RectTransform>();
		axisObject = joystickObject.transform.parent.GetComponent<RectTransform>();
		joystickObject.anchoredPosition = Vector3.zero;

		joystickImage.color = new Color(1,1,1,0.1f);
		axisObject.GetComponent<Image>().enabled = false;
	}
	
	public virtual void OnDrag(PointerEventData ped){
		Vector2 position = Vector2.zero;
		// When the point cannot be mapped, the previous direction is kept.
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle(axisObject, ped.position, ped.pressEventCamera, out position)) {
			position.x = position.x / joystickRange;
			position.y = position.y / joystickRange;

			// With joystickRange 150, a local point (45,0) gives x 0.6; at (90,0) it gives 1.2,
			// normalized to 1, placing the knob 50 units out.
			InputDirection.x = position.x * 2;
			InputDirection.z = position.y * 2;
			
			if(InputDirection.magnitude>1)InputDirection.Normalize();
			
			joystickObject.anchoredPosition = new Vector3(InputDirection.x *(joystickRange/3 ), InputDirection.z * (joystickRange/3));
		}
	}

	public virtual void OnPointerDown(PointerEventData ped){
		joystickImage.color = new Color(1,1,1,0.6f);
		axisObject.GetComponent<Image>().enabled = true;
		touched = true;
		OnDrag(ped);
	}

	public virtual void OnPointerUp(PointerEventData ped){
		joystickObject.anchoredPosition = Vector3.zero;

		joystickImage.color = new Color(1,1,1,0.1f);
		axisObject.GetComponent<Image>().enabled = false;
		InputDirection = Vector3.zero;

		touched = false;
	}
}
