/*
 * Once at start, tints each direct child's tk2dSprite a translucent blue with alpha 0.35.
 */
using UnityEngine;

public class RaysColor : MonoBehaviour {
	Transform t;
	void Start () {
		t = transform;
		foreach (Transform child in t) {
			child.GetComponent<tk2dSprite>().color = new Color(0f,0.2f,1f,0.35f);
		}
	}
	
	void Update () {
	
	}
}
