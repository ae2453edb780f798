/*
 * Checks the colour helpers over many draws of the random palette, and the HSV to RGB conversion
 * at one hue in each sextant.
 */
using UnityEngine;
using Xunit;

public class ColorTests {
	[Fact]
	public void RandomColorGivesPaleWarmWallsAndAFaintBlueFloor() {
		// The palette is random, so 200 draws give an out-of-range colour many chances to show.
		for (int i = 0; i < 200; i++) {
			Game.randomColor();
			foreach (Color wall in new[] { Game.rColor, Game.rColor2, Game.rColor3 }) {
				Assert.InRange(wall.b, 0.85f, Mathf.Min(wall.r, wall.g));
				Assert.InRange(Mathf.Max(wall.r, wall.g), wall.b, 1f);
				Assert.Equal(1f, wall.a);
			}
			Color floor = Game.rColor4;
			Assert.InRange(Mathf.Max(floor.r, floor.g), 0f, floor.b);
			Assert.InRange(floor.b, 0.6f, 0.8f);
			Assert.Equal(0.2f, floor.a);
		}
	}

	[Theory]
	[InlineData(30f, 100f, 100f, 1f, 0.5f, 0f)]
	[InlineData(90f, 100f, 100f, 0.5f, 1f, 0f)]
	[InlineData(150f, 100f, 100f, 0f, 1f, 0.5f)]
	[InlineData(210f, 100f, 100f, 0f, 0.5f, 1f)]
	[InlineData(270f, 100f, 100f, 0.5f, 0f, 1f)]
	[InlineData(330f, 100f, 100f, 1f, 0f, 0.5f)]
	[InlineData(120f, 0f, 40f, 0.4f, 0.4f, 0.4f)]
	public void ToColorFollowsTheHueSextant(float h, float s, float v, float r, float g, float b) {
		// Saturation and value are percentages: 30, 100, 100 gives red 1, green 0.5 and blue 0,
		// and zero saturation gives grey at value/100, here 0.4.
		Color c = new ColorHSV(h, s, v).ToColor();
		Assert.Equal(r, c.r, 3);
		Assert.Equal(g, c.g, 3);
		Assert.Equal(b, c.b, 3);
		Assert.Equal(1f, c.a);
	}
}
