// Stand-in for the 2D Toolkit sprite plug-in (not the plug-in itself): a sprite keeps its colours and
// has a Renderer on its object, as the plug-in adds one; a text mesh prints its text when committed.
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dSprite : MonoBehaviour {
	public Color color = Color.white;
	public Color color2 = Color.white;
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";

	public void Commit() {
		Engine.Say(transform.path + " shows \"" + text + "\"");
	}
}
