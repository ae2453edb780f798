/*
 * Colours a lamp sprite from the shared Game.rColor, and first rolls a new colour through
 * Game.randomColor if that colour is still white. The object's name picks which shade the sprite
 * gets.
 */
using UnityEngine;

public class LampColor : MonoBehaviour
{
	private Transform t;
	private tk2dSprite s;
	private Material m;

	void Start()
	{
		t = transform;
		m = t.renderer.material;

		float brighten = 0.02f;
		float blueShift = 0.03f;
		float darken = 0.08f;
		if (Game.rColor == Color.white)
		{
			Game.randomColor();
		}
		// The base colour adds 0.02 to red and green. Shade subtracts 0.15 from each channel and
		// shadow subtracts 0.25, and both add back some blue, e.g. a blue of 0.5 gives a shade
		// blue of 0.38.
		Color baseColor = Game.rColor + new Color(brighten, brighten, 0f);
		Color transparentColor = new Color(baseColor.r, baseColor.g, baseColor.b, 0.13f);
		Color darkColor = Game.rColor + new Color(-darken / 2f, -darken / 2f, -darken);
		float shade = 0.15f;
		Color shadeColor = new Color(baseColor.r - shade, baseColor.g - shade, baseColor.b - shade + blueShift, 1f);
		float shadow = 0.25f;
		Color shadowColor = new Color(baseColor.r - shadow, baseColor.g - shadow, baseColor.b - shadow + blueShift * 2f, 1f);
		// Any name other than the six listed leaves the sprite colour as it is.
		if (t.name == "Root" || t.name == "Wire")
		{
			t.GetComponent<tk2dSprite>().color = baseColor;
		}
		else if (t.name == "Stub" || t.name == "RootShadow")
		{
			t.GetComponent<tk2dSprite>().color = shadeColor;
		}
		else if (t.name == "StubShadow" || t.name == "WireShadow")
		{
			t.GetComponent<tk2dSprite>().color = shadowColor;
		}
	}
}
