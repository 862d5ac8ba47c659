/*
 * Checks both terrain generators: the 3D heights from noise, the block for each layer of a 3D
 * column, the top-down heights as the 3D ones minus 50 for the same seed, and the top-down tile or
 * block per layer.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// jobs 5 and 6: 3D and top-down terrain
public class TerrainTests {
	/// <summary>
	/// Samples a 60 by 60 grid at steps of 53 in x and 47 in z, 3600 heights.
	/// </summary>
	static int[] Heights(Generator gen) {
		return Enumerable.Range(0, 60).SelectMany(x => Enumerable.Range(0, 60).Select(z => gen.getHeight(x * 53, z * 47))).ToArray();
	}

	[Fact]
	public void The_3D_heights_come_from_layered_noise_around_50() {
		var gen = (originalGenerator)Play.Generate(Scenes.world(), "1234").gen;
		var heights = Heights(gen);
		Assert.InRange(heights.Average(), 35, 55);
		Assert.Contains(heights, h => h > 52);
		Assert.Contains(heights, h => h <= 52);
		gen.seed = 4321;
		Assert.NotEqual(heights, Heights(gen));
	}

	[Theory]
	[InlineData(60, 60, 1)]
	[InlineData(60, 59, 2)]
	[InlineData(60, 0, 2)]
	[InlineData(60, 61, 0)]
	[InlineData(52, 52, 3)]
	[InlineData(52, 0, 3)]
	[InlineData(52, 53, 0)]
	public void The_3D_column_has_block_1_on_top_above_52_block_2_under_it_and_block_3_at_or_below_52(int height, int layer, int block) {
		// With cc 60, layer 60 gives block 1, layers 0 and 59 block 2 and 61 air; with cc 52 the
		// top layer is already block 3.
		Assert.Equal(block, new originalGenerator().populateVoxmap(0, 0, layer, new Check { cc = height }));
	}

	[Fact]
	public void The_top_down_heights_are_the_3D_noise_lowered_around_0() {
		var gen = Play.Generate(Scenes.topdown(), "1234").gen;
		var heights = Heights(gen);
		Assert.Equal(Heights(new originalGenerator { seed = 1234 }).Select(h => h - 50), heights);
		Assert.Contains(heights, h => h <= 0);
		Assert.Contains(heights, h => h > 7);
	}

	[Theory]
	[InlineData(3, 0, 0, 0, 0, 0, 1)]
	[InlineData(0, 0, 0, 0, 0, 0, 6)]
	[InlineData(0, 1, 0, 0, 0, 0, 3)]
	[InlineData(0, 0, 1, 0, 0, 0, 5)]
	[InlineData(0, 1, 0, 0, 1, 0, 16)]
	[InlineData(0, 1, 1, 1, 1, 0, 1)]
	[InlineData(8, 0, 0, 0, 0, 1, 1)]
	[InlineData(7, 0, 0, 0, 0, 1, 0)]
	[InlineData(9, 0, 0, 0, 0, 2, 0)]
	public void The_top_down_layers_are_land_or_a_water_tile_by_its_neighbours_then_blocks_over_7(int cc, int tc, int cl, int cr, int bc, int layer, int tile) {
		// At layer 0 the tile depends on cc and which of tc, cl, cr and bc are set; a layer-1
		// block appears only once cc reaches 8.
		var around = new Check { cc = cc, tc = tc, cl = cl, cr = cr, bc = bc };
		Assert.Equal(tile, new topDown().populateVoxmap(0, 0, layer, around));
	}
}
