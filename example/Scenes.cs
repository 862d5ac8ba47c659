// The two scenes, laid out in code as Unity's editor would hold them; no art: the materials have no texture.
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the two scenes the host can run and returns the ChunkManager that Program drives. Each
/// starts with PlayerLoop.Clear, then mainCamera makes a camera tagged MainCamera, a chunk prefab
/// with MeshFilter, Renderer and MeshCollider, and a generator of the chosen type, and wires them
/// into the manager. world keeps the camera as the player and adds moveCam, SkyboxGradient and
/// water to it. topdown builds a sprite player with 17 animation rows and hangs the camera above
/// it. chunks and generated read state back for the report.
/// </summary>
public static class Scenes {
	public static ChunkManager world() {
		PlayerLoop.Clear();
		// blocks 1 to 3 in a 2 by 2 atlas: sides, top, bottom
		var manager = mainCamera<originalGenerator>(53, new TextureAssign { index = new[] {
			sides(cell(1, 0), cell(0, 0), cell(0, 1)),
			sides(cell(0, 1), cell(0, 1), cell(0, 1)),
			sides(cell(1, 1), cell(1, 1), cell(1, 1)) } });
		var camera = manager.gameObject;
		camera.AddComponent<moveCam>();
		var sky = camera.AddComponent<SkyboxGradient>();
		sky.colors = new[] {
			new ColorStop { stop = 0, color = new Color(0.2f, 0.4f, 0.9f, 1) },
			new ColorStop { stop = 0.5f, color = new Color(0.9f, 0.9f, 1, 1) },
			new ColorStop { stop = 1, curve = 0.5f, color = new Color(0.2f, 0.15f, 0.1f, 1) } };
		sky.saveSkybox = true;
		camera.AddComponent<water>().directionalLight = new GameObject("Directional Light").AddComponent<Light>();
		return manager;
	}

	public static ChunkManager topdown() {
		PlayerLoop.Clear();
		var player = new GameObject("Player");
		player.AddComponent<Renderer>().material = new Material(Shader.Find("Sprites/Default"));
		var rows = new AnimationProperties[17];
		for(var i = 0; i < rows.Length; i++) rows[i] = new AnimationProperties { row = i, frames = 4, delayBetweenFrames = 0.1f };
		player.AddComponent<SpriteC>().aniDex = new AnimationAssign { rows = 17, columns = 4, index = rows };
		player.AddComponent<CharacterController>();
		player.AddComponent<mainControl>();
		// 16 tiles in a 4 by 4 atlas
		var tiles = new TexturePosition[16];
		// Tile i lies at column i % 4 and row i / 4, so tile 6 is cell(2, 1) and tile 15 is
		// cell(3, 3).
		for(var i = 0; i < tiles.Length; i++) tiles[i] = cell(i % 4, i / 4);
		var manager = mainCamera<topDown>(1, new TextureAssign { topDown = true, rows = 4, columns = 4, topDownIndex = tiles });
		manager.player = player.transform;
		// Parenting the camera to the player makes it move with the player, held 10 units up in
		// the player's local space.
		manager.transform.parent = player.transform;
		manager.transform.localPosition = new Vector3(0, 10, 0);
		return manager;
	}

	static ChunkManager mainCamera<T>(int startHeight, TextureAssign blockIndex) where T : Generator, new() {
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		var chunk = new GameObject("chunk");
		chunk.AddComponent<MeshFilter>();
		chunk.AddComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));
		chunk.AddComponent<MeshCollider>();
		var manager = camera.AddComponent<ChunkManager>();
		manager.chunk = chunk.transform;
		manager.gen = new GameObject("Generator").AddComponent<T>();
		manager.gen.blockIndex = blockIndex;
		// The player defaults to the camera itself, which world keeps; topdown overwrites it with
		// the sprite object once this returns.
		manager.player = camera.transform;
		manager.startHeight = startHeight;
		return manager;
	}

	static TexturePosition cell(float x, float y) {
		return new TexturePosition { x = x, y = y };
	}

	static Sides sides(TexturePosition side, TexturePosition top, TexturePosition bottom) {
		// All four side faces share one atlas cell, so only the top and bottom can differ.
		return new Sides { front = side, back = side, left = side, right = side, top = top, bottom = bottom };
	}

	// the chunks made from the prefab that are still in the scene
	public static MeshFilter[] chunks(ChunkManager manager) {
		// The prefab carries a MeshFilter too, so it is left out by its transform and only the
		// copies are counted.
		return Object.FindObjectsOfType<MeshFilter>().Where(f => f.transform != manager.chunk).ToArray();
	}

	// what the inspector shows of the seed field once Generate has taken it
	public static bool generated(ChunkManager manager) {
		// If the field is renamed, GetField gives null and this line throws.
		return (bool)typeof(ChunkManager).GetField("seedSelected", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
	}
}
