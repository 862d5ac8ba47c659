using System;
using UnityEngine;

/// <summary>
/// <para>Setting correct vars sprites in sprite sheets</para>
/// <para>Anim index starts from top to bottom index[0] = top row</para>
/// <para>Rows and columns are in amount format there is 2 rows and 2 columns set to 2. Fix for assests being off step by step.</para>
/// </summary>
[Serializable]
public class AnimationProperties {
	public float row;                 //Row in sheet
	public float frames = 1;          //Total frames on the row
	public float delayBetweenFrames = 2.0f; //Frame Speed
}

/// <summary>
/// <para>Setting correct vars for sprites in sprite sheets</para>
/// <para>Anim index starts from top to bottom index[0] = top row</para>
/// <para>Rows and columns are in amount format there is 2 rows and 2 columns set to 2. Fix for assests being off step by step.</para>
/// </summary>
[Serializable]
public class AnimationAssign {
	public int rows = 2;
	public int columns = 2;
	
	public AnimationProperties[] index;   //List of animations on different rows
	
	private int frame;                    //Current frame
	private int currentAnim;              //Current row causing a frame reset
	
	/// <summary>
	/// Returns the UV offset of the current frame and then advances it. Switching to a different
	/// row restarts at frame 0. anim must be a valid index into index.
	/// </summary>
	public virtual Vector2 nextFrame(int anim) {
		AnimationProperties ani = null;
		var x = 0.0f;
		var y = 0.0f;
		
		ani = index[anim]; //Assigns the animation to the proper set of rows
		
		//Resets back to row start
		if(anim != currentAnim) {
			currentAnim = anim;
			frame = 0;
		}
		
		// Uses the frame before the increment. With columns = 4, frame 2 gives x = 0.5.
		x = (0.0f + frame) / columns;  //Columns set in inspector (Amount of frames wide in sheet minus 1)
		// Texture v runs bottom-up, so row 0 is the top row. With rows = 4 and row = 1: y = 1 -
		// 0.25 - 0.25 = 0.5, the lower edge of the second row.
		y = 1.0f - ani.row / rows - 1.0f / rows; //The row is set to the row you wish to get the animation from
		
		frame += 1;
		
		//Checking whether we reached the end of the row, if so it resets the start of the row
		if(frame >= ani.frames)
			frame = 0;
		
		return new Vector2(x,y); //Returns new position for material in Sprite Sheet
	}
}

[Serializable]
public class SpriteC : MonoBehaviour {
	
	// Use this for initialization
	
	public AnimationAssign aniDex;
	
	private float nextUpdate;
	private float delay;
	
	private int ani;
	public virtual void Start () {
		
		//Renderer assigns the correct size of scaling based on amount of tiles in the texture when imported
		GetComponent<Renderer>().material.mainTextureScale = new Vector2((1.0f/aniDex.columns), (1.0f/aniDex.rows));
		// Start must call this, because it sets delay and ani before FixedUpdate first runs.
		switchAnimation(0); //!!This function needs to be called in order to run the sprite!! (Starting order on rows 0 is top row.
	}
	
	//Updates frames by a set speed (Can be changed by adding input for user, set in file basically)
	public virtual void FixedUpdate () {
		//Only update after a set latency (Can alter to correct time with Time.Deltatime)
		if(Time.time > nextUpdate) {
			// Gated on Time.time, so at most one frame advances per call whatever the physics
			// step.
			var nextFrame = aniDex.nextFrame(ani); //assigns new position in material texture
			GetComponent<Renderer>().material.mainTextureOffset = nextFrame; //assigns next frame in sprite sheet
			nextUpdate = Time.time + delay; //delays update of frame by frame speed
		}
	}
	
	//Assigns a new row for animation but also assigns the current update speed of frames
	public virtual void switchAnimation(int anim) {
		// Shows the first frame at once instead of after one delay. This call also advances frame,
		// so FixedUpdate continues from the next frame.
		GetComponent<Renderer>().material.mainTextureOffset = aniDex.nextFrame(anim);
		delay = aniDex.index[anim].delayBetweenFrames; //Change value in inspector for time between frames
		nextUpdate = Time.time + delay; //updating delay between frames
		ani = anim;
	}
	public virtual void OnGUI() {
	}

}
