/*
 * Sets a 60 fps target, sets Game.web and, for low-end or web builds, clears
 * Game.everyplayEnabled.
 */
using UnityEngine;

public class ApplicationSettings : MonoBehaviour {
	
	private GameObject epPrefab;

	void Start () 
	{
		Application.targetFrameRate = 60;
		Game.web = true;

		if (Game.lowend || Game.web)
		{
			Game.everyplayEnabled = false;
		}
	}
	
}
