/*
 * At start, caches this object's sprite and the Player on the object named "Guy1".
 */
using UnityEngine;

public class StaminaBar : MonoBehaviour {
	Transform t;
	tk2dSprite s;
	Player player;
	void Start () {
		t = transform;
		s = t.GetComponent<tk2dSprite>();
		player = GameObject.Find("Guy1").GetComponent<Player>();
	}
}
