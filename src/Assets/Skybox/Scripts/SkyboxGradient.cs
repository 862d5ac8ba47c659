/*
 * Builds a vertical sky gradient from the `colors` stops into three procedural textures and
 * assigns them to the scene's skybox material. `Start` creates the textures, calls `UpdateSkybox`
 * to paint them and can save them as PNG files. Each pixel's viewing angle from straight up,
 * divided by PI, picks a colour via `MultiColorLerp`. The colour at 0.5 becomes `horizon`, which
 * can also drive the fog colour.
 */
using System;
using UnityEngine;
using System.IO;

[Serializable]
public class ColorStop { 
	[Range(-1.0f,1.0f)]
	public float curve;
	[Range(0.0f,1.0f)]
	public float stop;
	public Color color;

}

[Serializable]
public class SkyboxGradient	: MonoBehaviour {
	public int SIZE = 128;
	public ColorStop[] colors;
	public bool setFog = true;
	public bool updateFog;
	public bool saveSkybox;
	
	private float CENTER;
	private Texture2D top;
	private Texture2D bottom;
	private Texture2D side;
	private Color currentFogColor;
	
	private Color horizon;
	
	// Use this for initialization
	public virtual void Start () {
		// Middle pixel coordinate. For example, SIZE 128 gives 63.5.
		CENTER = (SIZE - 1.0f) / 2.0f ;
		// Forces every stop to be fully opaque, whatever alpha was set in the inspector.
		for(var i = 0; i < colors.Length;i++) colors[i].color.a = 1;
		// Create textures and set them to wrap
		top = new Texture2D(SIZE,SIZE);
		bottom = new Texture2D(SIZE,SIZE);
		side = new Texture2D(SIZE,SIZE);
		side.wrapMode = TextureWrapMode.Clamp;
		top.wrapMode = TextureWrapMode.Clamp;
		bottom.wrapMode = TextureWrapMode.Clamp;
		
		
		// If there is no skybox material assigned in the render settings, create a new one
		if(RenderSettings.skybox == null)
			RenderSettings.skybox = new Material(Shader.Find("RenderFX/Skybox"));
		
		// Get the skybox material from the render settings and assigning the three textures
		var tempSkybox = RenderSettings.skybox;
		tempSkybox.SetTexture("_UpTex",top);
		tempSkybox.SetTexture("_DownTex",bottom);
		tempSkybox.SetTexture("_FrontTex",side);
		// A single side texture serves all four walls, because the gradient depends only on
		// height.
		tempSkybox.SetTexture("_BackTex",side);
		tempSkybox.SetTexture("_LeftTex",side);
		tempSkybox.SetTexture("_RightTex",side);
		
		// Refresh the render at start
		UpdateSkybox();
		
		//calling makePNG function
		if(saveSkybox){
		makePNG("side",side);
		makePNG("bottom",bottom);
		makePNG("top",top);
		}
		currentFogColor = horizon;
	}
	
	public virtual void Update() {
		// Reapplies the fog colour every frame. `horizon` changes only when `UpdateSkybox` runs.
		if(setFog && updateFog)
			RenderSettings.fogColor = horizon;
	}
	
	
	float WeightedCurve(float val,float curve) {
	  // With curve 0, exp is 1 and the result equals val. Positive curves lift the midpoint and
	  // negative curves lower it.
	  var exp = Mathf.Exp(-curve);
	  return Mathf.Pow(1.0f - Mathf.Pow(1.0f - val,exp),1.0f/exp);  
	}
	
	Color MultiColorLerp(float val) {
	  if(val < colors[0].stop) return colors[0].color;
	  
	  for(var i = 1; i < colors.Length;i++) {
			if(colors[i].stop >= val) {
			  // Rescales val to 0..1 between the two stops around it, assuming stops ascend. For
			  // example, stops 0 and 0.5 with val 0.25 give 0.5.
			  val = (val - colors[i-1].stop) / (colors[i].stop - colors[i-1].stop);
			  return Color.Lerp(colors[i-1].color,colors[i].color,WeightedCurve(val,colors[i].curve));
			}
		}
	  return colors[colors.Length-1].color;
	}
	
	//method to update the skybox texture:
	public virtual void UpdateSkybox() {
		float y = 0.0f;
		float v = 0.0f;
		// Squared distance from the cube centre to each face plane.
		float paraY = (CENTER + 0.25f);
		paraY = paraY * paraY;
		float d = 0.0f;
        float len = 0.0f;
		int a;
        int b;
        int b2;
        Color c;

		// Make sides
		horizon = MultiColorLerp(0.5f);
		// Each pass paints column a and its mirror b, so half the loop covers the whole face.
		for( a = 0; a < CENTER;a++) {
			y = a - CENTER;
			d = y*y;
			b = SIZE - a - 1;
			
			// Set Pixels
			for( b2 = 0; b2 < SIZE;b2++) {
				v =  b2 - CENTER;
				len = Mathf.Sqrt(d + paraY + v*v );
				// Angle from straight up: top rows map near 0, the middle row maps to 0.5 (the
				// horizon) and bottom rows map near 1.
				float i = Mathf.Acos( v/len );
				
				c = MultiColorLerp(i / Mathf.PI);

				side.SetPixel(a,b2,c);
				side.SetPixel(b,b2,c);
				
				// On the top face, the angle is measured from the face centre, so it reaches only
				// about 0.3 at the corners.
				i = Mathf.Acos( Mathf.Sqrt(paraY)/len );
				
				c = MultiColorLerp(i / Mathf.PI);
				
				top.SetPixel(a,b2,c);
				top.SetPixel(b,b2,c);

				// The bottom face reuses the top angle, mirrored toward the far end of the
				// gradient.
				c = MultiColorLerp(1.0f - i / Mathf.PI);

				bottom.SetPixel(a,b2,c);				
				bottom.SetPixel(b,b2,c);
			}
		}

		//Apply Changes
		side.Apply();
		top.Apply();
		bottom.Apply();
		
		if(setFog)
			RenderSettings.fogColor = horizon;
	}
	
	public virtual void makePNG(string name, Texture2D tex){
		byte[] _bytes = tex.EncodeToPNG();
		// The file is written one folder above the data path, as name.png.
		var p = new FileStream(Application.dataPath+"/../"+name+".png", FileMode.OpenOrCreate);
		p.Write(_bytes,0,_bytes.Length);
		p.Close();
	}
}
