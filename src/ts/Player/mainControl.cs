/*
 * Drives a sprite character from raw axis input. Each Update picks a facing direction, samples
 * terrain heights from the main camera's ChunkManager generator around the position, chooses an
 * animation index, and moves the CharacterController. Start must run first so spriteControl and
 * gen are set.
 */
using UnityEngine;
using System;


[System.Serializable]
public class mainControl : MonoBehaviour {
	
	private SpriteC spriteControl;
	private Generator gen;
	
	public float speed = 6.0f;
	public float jumpSpeed = 8.0f;
	public float gravity = 20.0f;
	
	private Vector3 moveDirection = Vector3.zero;
	private int currentAnimation;
	private int direction;
	private int dx;
	private int dy;
	private int pdx = 0;
	private int pdy = 1;
	private int ldx = 0;
	private int ldy = 1;
	private int hu;
	private int hl;
	private int hr;
	private int hd;
	private int timer = 0;
	
	public int sitTime = 1000;
	public int sleepTime = 2000;
	
	public void Start () {
		this.spriteControl = this.transform.GetComponent<SpriteC>();
		this.gen = Camera.main.GetComponent<ChunkManager>().gen;
	}
	
	public void Update () {
		CharacterController controller = GetComponent<CharacterController>();
		
		// Axes are negated, so right gives dx -1 (direction 1) and up gives dy -1 (direction 3).
		this.dx = (int)(-Input.GetAxisRaw("Horizontal"));
		this.dy = (int)(-Input.GetAxisRaw("Vertical"));
		
		// Facing follows an axis only when it changed or the other axis is idle, so a held
		// diagonal keeps its earlier facing; vertical is checked second and wins when both change
		// in one frame.
		if (this.dx != this.pdx || this.dy == 0) {
			if(this.dx == 1) this.direction = 2;
			if(this.dx == -1) this.direction = 1;
			this.pdx = this.dx;
		}
		if(this.dy != this.pdy || this.dx == 0) {
			if(this.dy == 1) this.direction = 0;
			if(this.dy == -1) this.direction = 3;
			this.pdy = this.dy;
		}
		
		if(this.dx != 0) this.ldx = this.dx;
		if(this.dy != 0) this.ldy = this.dy;
		
		int animation;
		
		hu = gen.getHeight((int)Mathf.Floor(this.transform.position.x - 1), (int)Mathf.Floor(this.transform.position.z - 1));
		hd = gen.getHeight((int)Mathf.Floor(this.transform.position.x - 1), (int)Mathf.Floor(this.transform.position.z));
		hl = gen.getHeight((int)Mathf.Floor(this.transform.position.x - 2), (int)Mathf.Floor(this.transform.position.z));
		hr = gen.getHeight((int)Mathf.Floor(this.transform.position.x - 0.5f), (int)Mathf.Floor(this.transform.position.z));
		// If all four samples are 0 or below, 13+direction takes priority over idle and walking.
		if(hu <= 0 && hd <= 0 && hl <= 0 && hr <= 0) animation = 13 + this.direction;
		else if(this.dx == 0 && this.dy == 0) {
			// The timer counts Update calls: with defaults, frames 0-999 give direction, 1000-1999
			// give 8+direction, later frames give 12.
			if(this.timer < this.sitTime) animation = this.direction;
			else if(this.timer < this.sleepTime) animation = 8 + this.direction;
			else animation = 12;
			this.timer += 1;
		}
		else {
			animation = 4 + this.direction;
			this.timer = 0;
		}
		
		// switchAnimation runs only when the index changes, not every frame.
		if(animation != this.currentAnimation){
			this.currentAnimation = animation;
			this.spriteControl.switchAnimation(animation);
		}
		
		moveDirection = new Vector3(this.dx, 0, this.dy);
		// Input is rotated into world space by the object's orientation, then scaled by speed and
		// deltaTime.
		moveDirection = transform.TransformDirection(moveDirection);
		moveDirection *= speed;
		
		controller.Move(moveDirection * Time.deltaTime);
	}
	
	public void OnGUI(){
	}
}
