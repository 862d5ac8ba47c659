/*
 * Drives both chunk scenes through the stub player loop and checks world generation: the seed read
 * from the GUI field, where the player starts, how chunks stream in and are destroyed as the table
 * moves, and the chunk meshes. Most tests begin with Play.Generate and then read Scenes.chunks;
 * the last ones call the generator directly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// jobs 1 to 4: seed and world start, chunk streaming, re-centring, chunk meshing
public class ChunkTests {
	/// <summary>
	/// x is walked in steps of 30 from 0: the start is the first such x whose height reaches
	/// startHeight, every earlier one must fall short, and the first chunk built a frame later sits
	/// at that x with z 0.
	/// </summary>
	[Theory]
	[InlineData("world")]
	[InlineData("topdown")]
	public void Generate_starts_the_player_at_the_first_x_that_reaches_startHeight(string scene) {
		var manager = Play.Generate(scene == "world" ? Scenes.world() : Scenes.topdown(), "1234");
		var gen = manager.gen;
		var start = manager.player.position;
		Assert.Equal(1234, gen.seed);
		Assert.Equal(0, start.x % 30);
		Assert.True(gen.getHeight((int)start.x, 0) >= manager.startHeight);
		for(var x = 0; x < start.x; x += 30) Assert.True(gen.getHeight(x, 0) < manager.startHeight);
		Assert.Equal(scene == "world" ? gen.getHeight((int)start.x, 0) + 15 : 1.5f, start.y);
		Play.Frames(1);
		Assert.Equal(new Vector3(start.x, 0, 0), Scenes.chunks(manager).Single().transform.position);
	}

	[Fact]
	public void The_seed_field_keeps_nine_characters_and_an_empty_one_draws_a_random_seed() {
		// Only nine characters are read, so "1234567890" gives 123456789; an empty field still
		// generates, with a seed from -10000 to 9999.
		Assert.Equal(123456789, Play.Generate(Scenes.world(), "1234567890").gen.seed);
		var manager = Play.Generate(Scenes.world(), "");
		Assert.True(Scenes.generated(manager));
		Assert.InRange(manager.gen.seed, -10000, 9999);
	}

	[Fact]
	public void A_seed_that_is_not_a_number_is_logged_and_makes_no_world() {
		// PlayerLoop.Call writes the script's FormatException to the console, so stdout is
		// redirected to read it and restored in finally for later tests.
		var stdout = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try {
			var manager = Play.Generate(Scenes.world(), "abc");
			Play.Frames(3);
			Assert.Contains("FormatException", log.ToString());
			Assert.False(Scenes.generated(manager));
			Assert.Empty(Scenes.chunks(manager));
		} finally {
			Console.SetOut(stdout);
		}
	}

	[Fact]
	public void Chunks_stream_in_a_few_a_frame_and_the_near_ones_take_their_mesh_as_collider() {
		var manager = Play.Generate(Scenes.world(), "1234");
		var center = manager.player.position.x;
		// chunksPerFrame 1: one, and one more while the frame has room
		var added = new int[40];
		for(var i = 0; i < added.Length; i++) {
			var before = Scenes.chunks(manager).Length;
			PlayerLoop.Frame();
			added[i] = Scenes.chunks(manager).Length - before;
		}
		Assert.All(added, n => Assert.InRange(n, 0, 2));
		Assert.Contains(2, added);
		var chunks = Scenes.chunks(manager);
		// At most two chunks arrive a frame; after 40 frames more than 13 exist, all on the 30
		// grid around the start, and only those within 60 on both axes may share their mesh as
		// collider.
		Assert.True(chunks.Length > 13);
		Assert.All(chunks, c => Assert.NotEmpty(c.mesh.triangles));
		foreach(var chunk in chunks) {
			var p = chunk.transform.position;
			var collider = chunk.GetComponent<MeshCollider>().sharedMesh;
			Assert.Equal(0, (p.x - center) % 30);
			Assert.Equal(0, p.z % 30);
			if(Math.Abs(p.x - center) > 60 || Math.Abs(p.z) > 60) Assert.Null(collider);
			else if(collider != null) Assert.Same(chunk.mesh, collider);
		}
		Assert.Contains(chunks, c => c.GetComponent<MeshCollider>().sharedMesh != null);
		Assert.Contains(chunks, c => Math.Abs(c.transform.position.z) > 60);
	}

	[Theory]
	[InlineData(KeyCode.W, 0, 1)]
	[InlineData(KeyCode.S, 0, -1)]
	[InlineData(KeyCode.A, -1, 0)]
	[InlineData(KeyCode.D, 1, 0)]
	public void A_chunk_width_away_the_table_shifts_and_the_chunks_that_fall_off_are_destroyed(KeyCode key, int dx, int dz) {
		var manager = Scenes.world();
		// loop 2 gives a table from offset -60 to +30 on each axis, 4 by 4, so 16 chunks once 60
		// frames have filled it.
		manager.loop = 2;
		Play.Generate(manager, "1234");
		Play.Frames(60);
		var before = Scenes.chunks(manager);
		Assert.Equal(16, before.Length);
		var x0 = manager.player.position.x + dx * 30;
		var z0 = dz * 30;
		// Thirty frames of one key are expected to carry the table centre a chunk width along its
		// axis; old chunks inside the new bounds must still test true and the rest false.
		Input.held.Add(key);
		Play.Frames(30);
		Input.held.Clear();
		Play.Frames(30);
		Func<Vector3, bool> inTable = p => p.x >= x0 - 60 && p.x <= x0 + 30 && p.z >= z0 - 60 && p.z <= z0 + 30;
		var after = Scenes.chunks(manager);
		Assert.Equal(16, after.Length);
		Assert.All(after, c => Assert.True(inTable(c.transform.position)));
		Assert.All(before, c => Assert.Equal(inTable(c.transform.position), (bool)c));
	}

	[Fact]
	public void The_same_seed_gives_the_same_chunk_mesh() {
		Func<string, Mesh> first = seed => {
			var manager = Play.Generate(Scenes.world(), seed);
			Play.Frames(1);
			return Scenes.chunks(manager).Single().mesh;
		};
		var a = first("1234");
		var b = first("1234");
		Assert.NotEmpty(a.vertices);
		Assert.Equal(a.vertices, b.vertices);
		Assert.Equal(a.uv, b.uv);
		Assert.Equal(a.triangles, b.triangles);
		// Each face is four vertices and two triangles, so indices are vertices / 4 * 6.
		Assert.Equal(a.vertices.Length / 4 * 6, a.triangles.Length);
		Assert.NotEqual(a.vertices, first("4321").vertices);
	}

	/// <summary>
	/// populateVoxmap's third argument is the vertical layer, so dy raises the second block while
	/// dz moves it along y.
	/// </summary>
	class Blocks : Generator {
		public int dx, dz, dy;

		// a block at (5, 5, 0) and one more at the offset asked
		public override int populateVoxmap(int x, int y, int z, Check h) {
			return (x == 5 && y == 5 && z == 0) || (x == 5 + dx && y == 5 + dz && z == dy) ? 1 : 0;
		}
	}

	/// <summary>
	/// One block shows 6 faces; a neighbour on any axis hides one face of each, 12 - 2 = 10; a
	/// diagonal one hides none, 12.
	/// </summary>
	[Theory]
	[InlineData(0, 0, 0, 6)]
	[InlineData(1, 0, 0, 10)]
	[InlineData(0, 1, 0, 10)]
	[InlineData(0, 0, 1, 10)]
	[InlineData(1, 1, 0, 12)]
	public void A_face_is_made_only_beside_air(int dx, int dz, int dy, int faces) {
		var gen = new Blocks { dx = dx, dz = dz, dy = dy, blockIndex = Scenes.world().gen.blockIndex };
		var mesh = new Mesh();
		gen.generateChunk(Vector3.zero, mesh, new Vector3(8, 8, 8), 0);
		Assert.Equal(faces * 4, mesh.vertices.Length);
		Assert.Equal(faces * 6, mesh.triangles.Length);
	}

	[Fact]
	public void UVs_come_from_the_block_cell_of_each_side_or_from_the_top_down_tile() {
		// block 1: sides at cell (1, 0), top at (0, 0), bottom at (0, 1) of a 2 by 2 atlas
		var atlas = Scenes.world().gen.blockIndex;
		Assert.Equal(new Vector2(1, 1), atlas.getVector(1, 1, 0, 0));
		Assert.Equal(new Vector2(0.5f, 1), atlas.getVector(1, 1, 0, 5));
		Assert.Equal(new Vector2(0, 0), atlas.getVector(0, 0, 0, 4));
		// tile 5 at cell (1, 1) of a 4 by 4 atlas, whatever the side
		var tiles = Scenes.topdown().gen.blockIndex;
		Assert.Equal(new Vector2(0.25f, 0.5f), tiles.getVector(0, 0, 5, 0));
		Assert.Equal(new Vector2(0.25f, 0.5f), tiles.getVector(0, 0, 5, 5));
	}
}
