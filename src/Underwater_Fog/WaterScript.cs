/*
 * Switches the scene's render settings between saved surface values and an underwater look, driven
 * by this camera object's height. Start records fog, skybox, ambient and optional directional
 * light colours. Each Update either restores them at or above underwaterLevel, or, below it,
 * blends fog, ambient, light and camera background toward darker values as the object sinks toward
 * deepestLevel.
 */
using UnityEngine;
using System;

[System.Serializable]
public class water : MonoBehaviour {
	public float underwaterLevel = 50.8f;
	public float deepestLevel = 20;
	public Color ambientColor = new Color(35f/255f,36f/255f,84f/255f,1);
	public Light directionalLight;
	public Color LightingColor = new Color(40f/255f,49f/255f,56f/255f,1);
	
	private bool defaultFog;
	private Color defaultFogColor;
	private float defaultFogDensity;
	private Material defaultSkybox;
	private Color defaultLighting;
	private Color defaultAmbient;
	private Material noSkybox;
	
	public void Start() {
		// store the default fog values so we can return to them
		defaultFog = RenderSettings.fog;
		defaultFogColor = RenderSettings.fogColor;
		defaultFogDensity = RenderSettings.fogDensity;
		defaultSkybox = RenderSettings.skybox;
		if(directionalLight != null)
			defaultLighting = directionalLight.color;
		defaultAmbient = RenderSettings.ambientLight;
		// This blue matches the fog colour the underwater blend reaches at alpha 1, just below the
		// surface.
		GetComponent<Camera>().backgroundColor = new Color(0, 0.4f, 0.7f, 1);
	}
	
	public void Update () {
		// check if player has fallen under water level or back above
		if(transform.position.y >= underwaterLevel) {
			RenderSettings.ambientLight = defaultAmbient;
			RenderSettings.fog = defaultFog;
			if(directionalLight != null){ 
				directionalLight.color = defaultLighting;
			}
			RenderSettings.skybox = defaultSkybox;
			// If a SkyboxGradient is attached, its UpdateSkybox is called instead of restoring the
			// saved fog colour.
			if(GetComponent<SkyboxGradient>() == null) { 
				RenderSettings.fogColor = defaultFogColor;
			}else{
				GetComponent<SkyboxGradient>().UpdateSkybox();
			}
			RenderSettings.fogDensity = defaultFogDensity;
		} else {
			// Gives 0 at deepestLevel and 1 at underwaterLevel; with defaults, y 35.8 gives
			// (35.8-20)/30.8 ≈ 0.51, and anything below 20 clamps to 0.
			float alpha = Mathf.Clamp((transform.position.y-deepestLevel)/(underwaterLevel-deepestLevel), 0, 1);
			// a nicer distribution: this pushes the high values higher & low values lower
			alpha = WeightedCurve(alpha, 0.4f);
			Color fColor = Color.Lerp(new Color(0, 0.05f, 0.2f, 1), new Color(0, 0.4f, 0.7f, 0.6f), alpha);
			Color ambientLightCol = Color.Lerp(ambientColor, defaultAmbient, alpha);
			Color tLight = default(Color);
			if(directionalLight != null) {
				tLight = Color.Lerp(LightingColor, defaultLighting, alpha);
			}
			RenderSettings.fog = true;
			RenderSettings.fogColor = fColor;
			RenderSettings.fogDensity = 0.04f;
			RenderSettings.skybox = noSkybox;
			
			GetComponent<Camera>().backgroundColor = fColor;
			RenderSettings.ambientLight = ambientLightCol;
			if(directionalLight != null)
				directionalLight.color = tLight;
		}
	}
	
	// Returns an number from 0 -> 1, given a 0 -> 1 linear input
	private float WeightedCurve(float val, float curve){
		float sub = Mathf.Exp(-curve);
		
		// With curve 0.4, sub = e^-0.4 ≈ 0.67, so the result is (1-(1-val)^0.67)^1.49; inputs 0
		// and 1 map to themselves.
		return Mathf.Pow(1 - Mathf.Pow((1 - val), sub), 1 / sub);
	}
}
