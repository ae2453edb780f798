/*
 * Colors room pieces by object name from Game.rColor, and first generates the palette if rColor is
 * still white. The base is rColor plus 0.01 red and green. BWall and Stripe get the base, Ceiling
 * the base minus 0.1, WindowSeam the base plus 1/8 and WindowSeamB the base plus 1/18. Names with
 * empty branches keep their existing color.
 */
using UnityEngine;

public class WallColor : MonoBehaviour {
	Transform t;
	tk2dSprite s;
	Material m;
	void Start () {
		t = transform;
		m = renderer.material;
		float MR = 0.01f;
		float dB = 0.01f;
		float mDk = 0.02f;
		if (Game.rColor == Color.white) {
			Game.randomColor();
		}
		Color flat = Game.rColor + new Color(MR,MR,0f);
		Color flatT = new Color(flat.r,flat.g,flat.b,(0.13f));
		Color flatLs = Game.rColor + new Color(-mDk/2,-mDk/2,-mDk);
		float bg2dk = 0.15f;
		// BG2 is 0.15 darker, with 0.01 blue added back. For example, rColor.r 0.5 gives a base of
		// 0.51 and BG2 red of 0.36.
		Color flatBG2 = new Color(flat.r - bg2dk, flat.g - bg2dk, flat.b - bg2dk + dB);
		float wallDk = 0.25f;
		Color flatWall = new Color(flat.r - wallDk, flat.g - wallDk, flat.b - wallDk + dB * 2);
		float floorDk = 0.21f;
		Color flatFloor = new Color(flat.r - floorDk, flat.g - floorDk, flat.b - floorDk + dB*2);
		float stripeDk = 0.18f;
		Color flatStripe = new Color(flat.r - stripeDk, flat.g - stripeDk, flat.b - stripeDk + dB*2);
		Color flatFl = Game.rColor3;
		float middleDk = 0.32f;
		Color flatMiddleBlue = new Color(flatFl.r - middleDk, flatFl.g - middleDk,(flatFl.b - middleDk) + (dB*2f));
		if (t.name == "BWall") {
			t.GetComponent<tk2dSprite>().color = flat;
		} else if (t.name == "Ceiling") {
			t.GetComponent<tk2dSprite>().color = flat + new Color (-0.1f,-0.1f,-0.1f);
		} else if (t.name == "WindowSeam") {
			t.GetComponent<tk2dSprite>().color = flat + Color.white/8f;
		} else if (t.name == "WindowSeamB") {
			t.GetComponent<tk2dSprite>().color = flat + Color.white/18f;
		} else if (t.name == "InnerShadow") {
		} else if (t.name == "Stripe") {
			t.GetComponent<tk2dSprite>().color = flat;
		} else if (t.name == "Floor") {
			// The floor gets the base color at alpha 0.13, so it stays mostly see-through.
			t.GetComponent<tk2dSprite>().color = flatT;
		} else if (t.name == "Line") {
		} else if (t.name == "BG2") {
			t.GetComponent<tk2dSprite>().color = flatBG2;
		} else if (t.name == "Wall") {
		} else if (t.name == "WallSeam") {
		} else if (t.name == "WallSeamD") {
		} else if (t.name == "WallSeamDT") {
		}
	}
}
