/*
 * Keeps a camera behind a pivot rig. Rotate, fed swipe deltas, pitches the rig and yaws the
 * player, and LateUpdate eases the child camera toward a point behind the rig, further back while
 * running.
 */
using UnityEngine;

public class CamController : MonoBehaviour {
	Transform target;
	PlayerController Player;
	Transform cam;
	[HideInInspector]public Animator Anim;

	float rotX, rotY;

	public float speedX = 3;
	public float speedY = 1;

	public float distance = 2;

	public float yMin = -40;
	public float yMax = 85;

	// Use this for initialization
	void Start () {
		target = GameObject.FindGameObjectWithTag("Player").transform;
		Player = target.GetComponent<PlayerController>();
		Anim = target.GetComponent<Animator>();
		cam = transform.GetChild(0);
	}

	void LateUpdate(){
		// Closes 10% of the remaining gap each frame; while Run is set the distance of 2 becomes
		// 3.6.
		cam.position = Vector3.Lerp(cam.position,transform.position + transform.up - cam.forward * distance * (Anim.GetBool("Run")?1.8f:1), 0.1f);
	}

	public void Rotate(Vector3 angle){
		rotX = angle.x * speedX * Time.deltaTime;
		// rotX is a per-call turn, while rotY accumulates pitch and is held within yMin to yMax.
		rotY -= angle.y * speedY * Time.deltaTime;

		rotY = Mathf.Clamp(rotY,yMin,yMax);

		if(angle.x == 0){
			Anim.SetBool("RotateB",false);
		}

		transform.eulerAngles = new Vector3(rotY,transform.eulerAngles.y);
		if(!Anim.GetBool("Death")) target.transform.Rotate(new Vector3(0, rotX, 0));

	}
}
