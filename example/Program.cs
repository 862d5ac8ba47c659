// Plays Unity's part: lays out the scene, types the seed, clicks Generate on the first frame, holds the keys and plays the frames.
// dotnet run --project example -- SCENE SEED FRAMES [KEY...]
using System;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		var manager = args[0] == "world" ? Scenes.world() : args[0] == "topdown" ? Scenes.topdown() : throw new ArgumentException("the scene is world or topdown");
		GUI.typed = args[1];
		foreach(var key in args.Skip(3)) Input.held.Add(Enum.Parse<KeyCode>(key));
		var frames = int.Parse(args[2]);
		// the click lasts one frame
		GUI.clicked = "Generate";
		for(var frame = 0; frame < frames; frame++) {
			PlayerLoop.Frame();
			if(frame == 0) Console.WriteLine(Scenes.generated(manager) ? "seed " + manager.gen.seed + ", player starts at " + manager.player.position : "no world");
		}
		var chunks = Scenes.chunks(manager);
		Console.WriteLine("live chunks: " + chunks.Length + ", with a collider: " + chunks.Count(f => f.GetComponent<MeshCollider>().sharedMesh != null));
		Console.WriteLine("vertices: " + chunks.Sum(f => f.mesh.vertices.Length) + ", triangles: " + chunks.Sum(f => f.mesh.triangles.Length / 3));
		Console.WriteLine("camera at " + Camera.main.transform.position + ", player at " + manager.player.position);
		if(args[0] == "world") {
			Console.WriteLine("fog " + (RenderSettings.fog ? "on" : "off") + ", colour " + RenderSettings.fogColor + ", density " + RenderSettings.fogDensity);
			Console.WriteLine("ambient light " + RenderSettings.ambientLight + ", background " + Camera.main.backgroundColor);
		} else {
			var material = manager.player.GetComponent<Renderer>().material;
			Console.WriteLine("sprite offset " + material.mainTextureOffset + ", scale " + material.mainTextureScale);
		}
	}
}
