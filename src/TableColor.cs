/*
 * Colors table parts by object name from a fixed near-white base: white/1.1 plus 0.08 red and
 * green, so red is about 0.989. Top stays white. Legs are 0.25 darker with 0.05 more blue, so red
 * is about 0.739. LegSprite adds 0.1 back. "Shadow" is 0.40 darker with 0.10 more blue.
 */
using UnityEngine;

public class TableColor : MonoBehaviour {
	Transform t;
	tk2dSprite s;
	void Start () {
		t = transform;
		float MR = 0.08f;
		float dB = 0.05f;
		float mDk = 0.08f;
		if (Game.rColor2 == Color.white) {
			Game.randomColor();
		}
		float minFlat = 0.20f;
		Color flat = Color.white/1.1f + new Color(MR,MR,0f);
		Color flatT = new Color(flat.r,flat.g,flat.b,(0.13f));
		Color flatLs = flat + new Color(-mDk,-mDk,0f);
		float bg2dk = 0.25f;
		Color flatLegs = new Color(flat.r - (bg2dk), flat.g - (bg2dk), (flat.b - (bg2dk)) + dB, 1f);
		float mUnderDk = 0.40f;
		Color flatMiddleUnder = new Color(flat.r - mUnderDk, flat.g - mUnderDk,(flat.b - mUnderDk) + (dB*2f), 1f);
		if (t.name == "Top") {//Table's Tabletop
			t.GetComponent<tk2dSprite>().color = Color.white;
		} else if (t.name == "LegSprite") {
			t.GetComponent<tk2dSprite>().color = flatLegs + Color.white/10f;
		} else if (t.name == "LegBackSprite" || t.name == "FixedShadow") {
			t.GetComponent<tk2dSprite>().color = flatLegs;
		} else if (t.name == "Shadow") {
			t.GetComponent<tk2dSprite>().color = flatMiddleUnder;
		}
	}
}
