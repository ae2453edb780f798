using UnityEngine;

/// <summary>
/// Each frame copies the public field a into the sprite's alpha and keeps its RGB, so a controls
/// opacity.
/// </summary>
public class White : MonoBehaviour {
	public float a;
	tk2dSprite s;
	void Start () {
		s = transform.GetComponent<tk2dSprite>();
	}
	
	void Update () {
		s.color = new Color(s.color.r,s.color.g,s.color.b,a);
	}
}
