/*
 * Holds a group of building children: Update cancels the camera's roll on them, changeMaterial
 * repositions each building and replays its animation, and the gravity methods raise or lower the
 * whole group.
 */
using UnityEngine;

public class Buildings : MonoBehaviour {
	
	private Transform t;
	private Transform cam;

	private Material mat1;
	private Material mat2;
	private Material mat3;
	private Material mat4;

	void Start () {
		t = transform;
		cam = GameObject.Find ("Main Camera").transform;

		mat1 = (Material)Resources.Load("building1");
		mat2 = (Material)Resources.Load("building2");
		mat3 = (Material)Resources.Load("building3");
		mat4 = (Material)Resources.Load("building4");

	}

	public void changeMaterial()
	{
		// Children tagged Rays are skipped; every other child needs a Building component and a
		// Container child whose animation has a clip named after the child.
		foreach (Transform child in t)
		{
			if (child.tag != "Rays")
			{
				Building scr = child.GetComponent<Building>();
				scr.randomPos();

				Transform go = child.FindChild("Container");
				go.animation.Play(child.name);
				foreach (Transform child2 in go)
				{
					if (child2.name == "Combined mesh")
					{
					}
				}
			}
		}
	}

	private Material randomMat()
	{
		Material m = mat1;

		// The int Random.Range excludes 5, so each of the four materials has an even chance.
		int id = UnityEngine.Random.Range(1,5);
		if (id == 1)
		{
			m = mat1;
		}
		else if (id == 2)
		{
			m = mat2;
		}
		else if (id == 3)
		{
			m = mat3;
		}
		else if (id == 4)
		{
			m = mat4;
		}

		return m;
	}

	public void lowGravity(bool low)
	{
		if (low)
		{
			t.localPosition = new Vector3(t.localPosition.x, -16,t.localPosition.z);
		}
		else
		{
			// Turning either mode off zeroes the whole local position, x and z included.
			t.localPosition = Vector3.zero;
		}
	}

	public void hyperGravity(bool hyper)
	{
		if (hyper)
		{
			t.localPosition = new Vector3(t.localPosition.x, 10,t.localPosition.z);
		}
		else
		{
			t.localPosition = Vector3.zero;
		}
	}

	void Update () {
		if (!Game.upsideDown)
		{
			t.rotation = Quaternion.identity;
			t.Rotate(0,0,-cam.localRotation.eulerAngles.z);
		}
	}

}
