/*
 * Makes the virtual joystick float: a press anywhere on this panel moves the child joystick under
 * the finger and starts it, drags pass through, and release returns it home.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoveVJ : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler {
	VirtualJoystick VJ;
	RectTransform VJ_RT;
	Vector2 VJ_startPosition;
	RectTransform RT;
	// Use this for initialization
	void Start () {
		VJ = GetComponentInChildren<VirtualJoystick>();
		VJ_RT = VJ.GetComponent<RectTransform>();
		VJ_startPosition = VJ_RT.anchoredPosition;
		RT = GetComponent<RectTransform>();
	}
	
	public virtual void OnDrag(PointerEventData ped){
		VJ.OnDrag(ped);
	}
	
	public virtual void OnPointerDown(PointerEventData ped){
		// A second press while the joystick is already held does not move it.
		if(!VJ.touched){
			VJ_RT.anchoredPosition = ped.position;
			VJ.OnPointerDown(ped);
		}
	}
	
	public virtual void OnPointerUp(PointerEventData ped){
		VJ_RT.anchoredPosition = VJ_startPosition;
		VJ.OnPointerUp(ped);
	}
}
