/*
 * Moves the object as a free camera each FixedUpdate: W/S and A/D translate along local forward
 * and right, while Space and LeftShift change a stored ypos that overrides height.
 */
using UnityEngine;
using System;

[System.Serializable]
public class moveCam : MonoBehaviour {
	public float speed = 1.0f;
	public float ypos = 65;
	
	public void FixedUpdate() {
		float f = 0;
		float r = 0;
		
		if(Input.GetKey(KeyCode.W)) f += 1 * speed;
		if(Input.GetKey(KeyCode.S)) f -= 1 * speed;
		if(Input.GetKey(KeyCode.A)) r -= 1 * speed;
		if(Input.GetKey(KeyCode.D)) r += 1 * speed;
		if(Input.GetKey(KeyCode.Space)) this.ypos += 0.5f * speed;
		if(Input.GetKey(KeyCode.LeftShift)) this.ypos -= 0.5f * speed;
		
		transform.Translate(r, 0, f);
		transform.position = new Vector3(transform.position.x, this.ypos, transform.position.z);
	}
}
