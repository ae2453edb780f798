using UnityEngine;

/// <summary>
/// Places tagged HUD items horizontally in proportion to the screen's aspect ratio and keeps their
/// current local y.
/// </summary>
public class Anchor : MonoBehaviour {

	private Transform t;
	private float y;

	// Use this for initialization
	void Start () {

		float width = Screen.width;
		float height = Screen.height;

		// Scale factor example: on 16:9, aspect ≈ 1.778 and scale ≈ 1.973, so a P1Button lands at
		// x ≈ 13.8. P1 items go to +x and P2 items mirror to -x.
		float aspect = width/height;
		float scale = aspect * 1.11f;

		t = transform;
		y = t.localPosition.y;
		if (t.tag == "P1Button"){
			t.localPosition = new Vector3( 7f*scale, y, 8 );
		} else if (t.tag == "P2Button"){
			t.localPosition = new Vector3( -7f*scale, y, 8 );
		}

		float s = 7.8f;

		if (t.tag == "P1Score"){
			t.localPosition = new Vector3( s*scale, y, 8 );
		} else if (t.tag == "P2Score"){
			t.localPosition = new Vector3( -s*scale, y, 8 );
		}

		// Arrows sit at z 0, while buttons and scores sit at z 8.
		if (t.tag == "P1Arrow"){
			t.localPosition = new Vector3( 7f*scale, y, 0 );
		} else if (t.tag == "P2Arrow"){
			t.localPosition = new Vector3( -7f*scale, y, 0 );
		}

	}
}
