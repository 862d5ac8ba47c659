/*
 * Checks the world scene's gradient skybox and underwater fog: skybox textures are compared with
 * the saved colour stops, and the camera is taken below the water to watch fog, ambient light and
 * the directional light change and then return.
 */
using System.IO;
using UnityEngine;
using Xunit;

// jobs 9 and 10: the gradient skybox and the underwater fog
public class SceneryTests {
	/// <summary>
	/// Compares red, green and blue within the tolerance, ignoring alpha.
	/// </summary>
	static void Near(Color expected, Color actual, float tolerance) {
		Assert.InRange(actual.r, expected.r - tolerance, expected.r + tolerance);
		Assert.InRange(actual.g, expected.g - tolerance, expected.g + tolerance);
		Assert.InRange(actual.b, expected.b - tolerance, expected.b + tolerance);
	}

	[Fact]
	public void The_skybox_is_drawn_from_the_colour_stops_saved_and_the_fog_takes_the_horizon() {
		var sky = Scenes.world().GetComponent<SkyboxGradient>();
		var folder = Path.Combine(Application.dataPath, "..");
		// The PNGs beside the data folder are deleted first so the last assert proves this frame
		// wrote them.
		foreach(var name in new[] { "side", "top", "bottom" }) File.Delete(Path.Combine(folder, name + ".png"));
		Play.Frames(1);
		var skybox = RenderSettings.skybox;
		Assert.Equal("RenderFX/Skybox", skybox.shader.name);
		// Stop 0 is read at the up texture's corner, stop 1 at the front texture's left edge at
		// height 64, stop 2 at the down texture with the loosest tolerance.
		Near(sky.colors[0].color, ((Texture2D)skybox.GetTexture("_UpTex")).GetPixel(63, 63), 0.01f);
		Near(sky.colors[1].color, ((Texture2D)skybox.GetTexture("_FrontTex")).GetPixel(0, 64), 0.02f);
		Near(sky.colors[2].color, ((Texture2D)skybox.GetTexture("_DownTex")).GetPixel(63, 63), 0.1f);
		Near(sky.colors[1].color, RenderSettings.fogColor, 0.0001f);
		foreach(var name in new[] { "side", "top", "bottom" }) Assert.True(File.Exists(Path.Combine(folder, name + ".png")));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void A_skybox_material_already_set_is_kept_and_updateFog_holds_the_fog_at_the_horizon(bool updateFog) {
		var camera = Scenes.world();
		var material = new Material(Shader.Find("Skybox/6 Sided"));
		RenderSettings.skybox = material;
		camera.GetComponent<SkyboxGradient>().updateFog = updateFog;
		// the water refreshes the skybox itself
		Object.Destroy(camera.GetComponent<water>());
		Play.Frames(1);
		Assert.Same(material, RenderSettings.skybox);
		Assert.NotNull(material.GetTexture("_UpTex"));
		var horizon = RenderSettings.fogColor;
		// Painting the fog red shows whether updateFog puts the horizon colour back on the next
		// frame.
		RenderSettings.fogColor = new Color(1, 0, 0, 1);
		Play.Frames(1);
		Assert.Equal(updateFog ? horizon : new Color(1, 0, 0, 1), RenderSettings.fogColor);
	}

	[Fact]
	public void Under_the_water_level_the_fog_closes_in_and_darkens_with_depth() {
		var camera = Scenes.world();
		// Holding LeftShift lowers the camera: fog is off after 28 frames and on after 29, at 0.04
		// with no skybox, and 40 frames deeper its blue has fallen.
		Input.held.Add(KeyCode.LeftShift);
		Play.Frames(28);
		Assert.False(RenderSettings.fog);
		Play.Frames(1);
		Assert.True(RenderSettings.fog);
		Assert.Equal(0.04f, RenderSettings.fogDensity);
		Assert.Null(RenderSettings.skybox);
		Assert.Equal(RenderSettings.fogColor, camera.GetComponent<Camera>().backgroundColor);
		var shallow = RenderSettings.fogColor;
		Play.Frames(40);
		Assert.True(RenderSettings.fogColor.b < shallow.b);
	}

	[Fact]
	public void At_the_deepest_the_water_colours_are_whole_and_back_above_the_saved_settings_return() {
		var camera = Scenes.world();
		var move = camera.GetComponent<moveCam>();
		var water = camera.GetComponent<water>();
		Play.Frames(1);
		var skybox = RenderSettings.skybox;
		var horizon = RenderSettings.fogColor;
		var ambient = RenderSettings.ambientLight;
		var density = RenderSettings.fogDensity;
		var light = water.directionalLight.color;
		// Setting ypos moves the camera at once: at 10 the water colours apply in full, and at 65
		// every value saved in the first frame is back.
		move.ypos = 10;
		Play.Frames(1);
		Assert.Equal(new Color(0, 0.05f, 0.2f, 1), RenderSettings.fogColor);
		Assert.Equal(water.ambientColor, RenderSettings.ambientLight);
		Assert.Equal(water.LightingColor, water.directionalLight.color);
		move.ypos = 65;
		Play.Frames(1);
		Assert.False(RenderSettings.fog);
		Assert.Equal(density, RenderSettings.fogDensity);
		Assert.Same(skybox, RenderSettings.skybox);
		Assert.Equal(horizon, RenderSettings.fogColor);
		Assert.Equal(ambient, RenderSettings.ambientLight);
		Assert.Equal(light, water.directionalLight.color);
	}
}
