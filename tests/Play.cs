using UnityEngine;
using Xunit;

// the stand-in's scene, time and input are one for all: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play {
	// types the seed, clicks Generate and plays that frame
	public static ChunkManager Generate(ChunkManager manager, string seed) {
		GUI.typed = seed;
		// The click is cleared at the end of the frame, so Generate fires once.
		GUI.clicked = "Generate";
		PlayerLoop.Frame();
		return manager;
	}

	public static void Frames(int count) {
		for(var i = 0; i < count; i++) PlayerLoop.Frame();
	}
}
