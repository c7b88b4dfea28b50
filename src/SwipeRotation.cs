/*
 * Turns drags on this UI area into camera rotation; release sends a zero delta and clears the
 * RotateB flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SwipeRotation : MonoBehaviour, IDragHandler, IPointerUpHandler {
	CamController CC;
	// Use this for initialization
	void Awake () {
		CC = FindObjectOfType<CamController>();
	}
	
	public virtual void OnDrag(PointerEventData ped) {
		CC.Rotate(ped.delta);
		print("Drag");
	}

	public virtual void OnPointerUp(PointerEventData ped) {
		CC.Rotate(Vector3.zero);
		CC.Anim.SetBool("RotateB",false);
		print("Up");
	}

}
