/*
 * Moves and zooms the camera around the Board object through the shared Game.cfp target, scaling
 * fieldOfView or orthographicSize from the values read at Start. Without a board it searches each
 * frame and frames a fixed point; during a round it widens as the board rises; after a round it
 * runs a timed slow-motion close-up on Game.ft, then settles on Game.ftGuy.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	private Transform t;
	private Transform b;
	private Camera c;
	private bool isPers;
	private float zoomed = 0f;
	private static float zoomedMax =  1.8f;
	private float os;
	private float fv;

	private Vector3 op;

	private float viewMod = 1f;

	void Start () {

		t = transform;
		if (GameObject.Find("Board"))
		{
			b = GameObject.Find("Board").transform;
		}

		c = t.GetComponent<Camera> ();
		op = t.position;

		if (b != null)
		{
			Game.cfp = new Vector3 (b.position.x,b.position.y,t.position.z);
		}

		if (!c.isOrthoGraphic)
		{
			isPers = true;
			fv = c.fieldOfView;
		} else {
			isPers = false;
			os = c.orthographicSize;
		}
	}
	void Update () {
		
		float lf = 2f;

		if (b!=null){
			if (!Game.roundOver)
			{
				AudioManager.musicSpeed(1f);
				// Refilled every frame of play, so the round-end close-up always lasts about 1.8
				// seconds of deltaTime.
				zoomed = zoomedMax;
				Game.cfp = new Vector3 (b.position.x,b.position.y,t.position.z);

				if (!Game.p1ready || !Game.p2ready)
				{
					if (isPers)
					{
						c.fieldOfView = Mathf.Lerp(c.fieldOfView, fv* 1.3f, (2f * Time.deltaTime));
					}
					else
					{
						c.orthographicSize = Mathf.Lerp(c.orthographicSize, os * 1.3f, (2f * Time.deltaTime));
					}
				}
				else
				{
					// Board height sets the zoom: y = 6.6 gives 1 + 4/20 = 1.2, clamped between 1
					// and 1.3.
					viewMod = Mathf.Clamp(1f+((b.position.y-2.6f)/20f) , 1f,1.3f);
					if (isPers)
					{
						c.fieldOfView = Mathf.Lerp(c.fieldOfView, fv * viewMod, (4f * Time.deltaTime));
					}
					else
					{
						c.orthographicSize = Mathf.Lerp (c.orthographicSize, os*viewMod, (4f * Time.deltaTime));
					}
				}

			}
			else
			{

				c.animation.Stop();

				if (zoomed>0f)
				{
					lf = 3f;

					float am;
					if (Game.p1won)
					{
						am = -5;
					}
					else
					{
						am = 5;
					}
					// Rolls 5 degrees per second, with the direction set by Game.p1won.
					t.Rotate(Vector3.forward * am * Time.deltaTime);

					Game.slomo = true;
					Game.cfp = Game.ft.position;

					if (isPers)
					{

					}
					else
					{
						c.orthographicSize = Mathf.Lerp (c.orthographicSize, os*0.7f, (1.7f*Time.deltaTime));
						// Slows music with the zoom: orthographic size 7 gives 1 - 0.3 * 1.3 =
						// 0.61.
						AudioManager.musicSpeed(1f-((10f-c.orthographicSize)/10f) * 1.3f);
					}
					zoomed-=1f*Time.deltaTime;
				}
				else
				{
					// Once zoomed runs out, slow motion ends and the roll eases back to level.
					t.rotation = Quaternion.Lerp (t.rotation, Quaternion.identity, (10f*Time.deltaTime));
					AudioManager.musicSpeed(1f);

					Game.slomo = false;
					Game.cfp = Game.ftGuy.position;

					if (isPers)
					{
						c.fieldOfView = Mathf.Lerp(c.fieldOfView, fv*0.85f, (0.7f * Time.deltaTime));
					}
					else
					{
						c.orthographicSize = Mathf.Lerp (c.orthographicSize, os*0.85f, (0.7f*Time.deltaTime));

					}
					zoomed-=1f*Time.deltaTime;
				}

			}
		}
		else
		{
			Game.cfp = new Vector3(0,6f,0);
			if (GameObject.Find("Board"))
			{
				b = GameObject.Find("Board").transform;
			}
			if (isPers)
			{
				c.fieldOfView = Mathf.Lerp(c.fieldOfView, fv*1.1f, (0.6f * Time.deltaTime));
			}
			else
			{
				c.orthographicSize = Mathf.Lerp (c.orthographicSize, os*1.1f, (0.6f*Time.deltaTime));
			}


		}

		// Keeps the camera above its target by 1 unit, or 1.5 when upside down; lf makes it follow
		// faster during the close-up.
		float di = 1;
		if (Game.upsideDown)
		{
			di = 1.5f;
		}

		t.position = Vector3.Lerp(t.position,new Vector3(Game.cfp.x, Game.cfp.y+di, t.position.z),(lf * Time.deltaTime));
	}

}
