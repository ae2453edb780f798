/*
 * Colors sky pieces from Game.rColor4, and first generates the palette if rColor is still white. A
 * child of "Building" gets the color darkened by 0.25 per channel on its material. "Mist" gets the
 * plain color on its sprite.
 */
using UnityEngine;

public class SkyColor : MonoBehaviour {
	Transform t;
	tk2dSprite s;
	Material m;
	void Start () {
		t = transform;
		m = renderer.material;
		if (Game.rColor == Color.white) {
			Game.randomColor();
		}
		Color c = Game.rColor4;
		float darkenc = .25f;
		Color shadowcc = new Color(c.r - darkenc,c.g - darkenc,c.b - darkenc,1f);
		if (t.parent.name == "Building") {
			m.color = shadowcc;
		} else if (t.name == "Mist") {
			t.GetComponent<tk2dSprite>().color = c;
		}
	}
}
