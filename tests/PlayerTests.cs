/*
 * Holds keys and plays frames to check the top-down player's movement and sprite rows, the sprite
 * sheet's stepping, and the world scene's free camera.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// jobs 7, 8 and 11: the top-down player, its sprite sheet and the free camera
public class PlayerTests {
	// the animation row that the sprite's offset shows: 17 rows
	static int Row(Transform player) {
		// Inverts offset.y = 1 - (row + 1) / 17: row 5 has y 1 - 6/17, so (6/17) * 17 - 1 = 5;
		// rounding absorbs float error.
		return (int)System.Math.Round((1 - player.GetComponent<Renderer>().material.mainTextureOffset.y) * 17 - 1);
	}

	[Fact]
	public void The_player_walks_with_the_axes_then_idles_sits_and_sleeps() {
		var player = Play.Generate(Scenes.topdown(), "1234").player;
		var control = player.GetComponent<mainControl>();
		// Short sit and sleep times bring the idle rows within frames: row 1 on the first idle
		// frame, 9 after four, 12 after seven.
		control.sitTime = 3;
		control.sleepTime = 6;
		var start = player.position;
		Input.held.Add(KeyCode.D);
		Play.Frames(10);
		Assert.Equal(start.x - 10 * control.speed * Time.deltaTime, player.position.x, 3);
		Assert.Equal(start.z, player.position.z);
		Assert.Equal(5, Row(player));
		Input.held.Clear();
		Play.Frames(1);
		Assert.Equal(1, Row(player));
		Play.Frames(3);
		Assert.Equal(9, Row(player));
		Play.Frames(3);
		Assert.Equal(12, Row(player));
	}

	[Fact]
	public void The_player_swims_where_the_four_heights_around_are_0_or_less() {
		var manager = Play.Generate(Scenes.topdown(), "1234");
		var gen = manager.gen;
		// Searches upwards from 2 for an x where the sampled heights are 0 or less; one frame of W
		// there must show row 16.
		var x = Enumerable.Range(2, 100000).First(i => gen.getHeight(i - 1, -1) <= 0 && gen.getHeight(i - 1, 0) <= 0 && gen.getHeight(i - 2, 0) <= 0);
		manager.player.position = new Vector3(x, 1.5f, 0);
		Input.held.Add(KeyCode.W);
		Play.Frames(1);
		Assert.Equal(16, Row(manager.player));
		Assert.Equal(-manager.player.GetComponent<mainControl>().speed * Time.deltaTime, manager.player.position.z, 3);
	}

	[Fact]
	public void The_sprite_steps_through_the_frames_of_its_row_every_delay() {
		var player = Scenes.topdown().player;
		var material = player.GetComponent<Renderer>().material;
		var offsets = new List<Vector2>();
		for(var i = 0; i < 30; i++) {
			PlayerLoop.Frame();
			offsets.Add(material.mainTextureOffset);
		}
		Assert.Equal(new Vector2(0.25f, 1f / 17), material.mainTextureScale);
		Assert.Single(offsets.Select(o => o.y).Distinct());
		// runs of one frame each, 0.1 s long: five or six frames of 0.02 s
		var runs = new List<(float x, int frames)>();
		foreach(var o in offsets)
			if(runs.Count > 0 && runs[runs.Count - 1].x == o.x) runs[runs.Count - 1] = (o.x, runs[runs.Count - 1].frames + 1);
			else runs.Add((o.x, 1));
		// x steps through four columns of 0.25 and wraps from 0.75 to 0; the runs after the first
		// last 5 or 6 frames.
		Assert.Equal(new[] { 0, 0.25f, 0.5f, 0.75f, 0 }, runs.Take(5).Select(r => r.x));
		Assert.All(runs.Skip(1).Take(4), r => Assert.InRange(r.frames, 5, 6));
	}

	[Fact]
	public void A_new_row_starts_at_its_first_frame_and_a_row_wraps_after_its_last() {
		var sheet = Scenes.topdown().player.GetComponent<SpriteC>().aniDex;
		// Switching to row 5 restarts at x 0 with y 1 - 6/17, and three steps later wraps to 0.
		Assert.Equal(0, sheet.nextFrame(0).x);
		Assert.Equal(0.25f, sheet.nextFrame(0).x);
		Assert.Equal(new Vector2(0, 1 - 5f / 17 - 1f / 17), sheet.nextFrame(5));
		Assert.Equal(0.25f, sheet.nextFrame(5).x);
		Assert.Equal(0.5f, sheet.nextFrame(5).x);
		Assert.Equal(0.75f, sheet.nextFrame(5).x);
		Assert.Equal(0, sheet.nextFrame(5).x);
	}

	[Fact]
	public void The_free_camera_moves_with_the_keys_and_holds_its_height_at_ypos() {
		var camera = Scenes.world().transform;
		Input.held.UnionWith(new[] { KeyCode.W, KeyCode.D, KeyCode.Space });
		Play.Frames(10);
		// Ten frames of W, D and Space end at (10, 70, 10); four of S, A and LeftShift take 4 off
		// x and z but 2 off the height.
		Assert.Equal(new Vector3(10, 70, 10), camera.position);
		Input.held.Clear();
		Input.held.UnionWith(new[] { KeyCode.S, KeyCode.A, KeyCode.LeftShift });
		Play.Frames(4);
		Assert.Equal(new Vector3(6, 68, 6), camera.position);
	}
}
