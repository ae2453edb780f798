/*
 * Tints and layers the child sprites of one player's body part at start, then flashes them when
 * electrocuted and fades them back. Start picks a palette from the parent's name and a depth
 * pattern from this object's tag. electrocute only arms a timer. Update calls doElectrocute each
 * frame, which saves, flashes, blends back and finally restores each child's colour.
 */
using UnityEngine;

public class GuySprite : MonoBehaviour {
	/// <summary>
	/// Cached in Start and reused by doElectrocute, so Start must run before any shock is shown.
	/// </summary>
	private Transform t;
	/// <summary>
	/// Its name picks the palette, so this object must have a parent.
	/// </summary>
	private Transform p;

	void Start () {
		t = transform;
		p = t.parent;

		// Local z offsets; the Guy2 branch uses the same sizes with signs flipped, so the two
		// players stack in opposite directions.
		float shadowDist = .15f;
		float shadowOffset = .3f;
		float particlePos = .6f;
		float particlePos2 = .7f;

		// A parent named anything other than Guy1 or Guy2 gets no tint or offsets at all.
		if(p.name == "Guy1") {
			float r = 40f;
			float g = 170f;
			float b = 255f;
			
			float darkAmount = .1f;
			float darkAmount2 = .29f;
			float darkAmount3 = .015f;
			float darkAmount4 = .025f;
			
			// For these inputs goodColor is about (0.172, 0.682, 1.0) and winnerColor about
			// (0.057, 0.567, 0.925), the darker shade given to Back sprites.
			Color goodColor = new Color(r/255f+darkAmount3, g/255f+darkAmount3, b/255f, 1f);
			Color winnerColor = new Color(r/255f-darkAmount, g/255f-darkAmount, b/255f-darkAmount+darkAmount4, 1f);
			Color shadowColor = new Color(0/255f, 99/255f, 163/255f, 1f);

			if(t.tag == "Front") {			// Applies only to the front sprites
				// Children are matched by name: the two particles get fixed depths, Shadow sits at
				// shadowOffset, and every other child must carry a tk2dSprite.
				foreach(Transform child in t) {
					if(child.name == "Particle1"){
						child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, particlePos);
					} else if(child.name == "Particle2"){
						child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, particlePos2);
					} else if(child.name != "Shadow") {
						child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, -shadowDist);
						
						child.GetComponent<tk2dSprite>().color = goodColor;
					} else if(child.name == "Shadow") {
						child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, shadowOffset);
						child.GetComponent<tk2dSprite>().color = shadowColor;
					}
				}
			} else if(t.tag == "Back") {	// Affects only the back sprites
				foreach(Transform child in t) {
					if(child.name == "Particle1"){
						child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, particlePos);
					} else if(child.name == "Particle2"){
						child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, particlePos2);
					} else if(child.name != "Shadow") {
						child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, shadowDist);
						
						child.GetComponent<tk2dSprite>().color = winnerColor;
					} else if(child.name == "Shadow") {
						child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, shadowOffset);
						child.GetComponent<tk2dSprite>().color = shadowColor;
					}
				}
			} else {						// Applies to the body-part sprites
				// Body parts keep their authored depth; only the shadow is moved, and all other
				// children are tinted.
				foreach(Transform child in t) {
					if(child.name != "Shadow") {
						child.GetComponent<tk2dSprite>().color = goodColor;
					} else if(child.name == "Shadow") {
						child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, shadowOffset);
						child.GetComponent<tk2dSprite>().color = shadowColor;
					}
				}
			}
			
		} else if(p.name == "Guy2") {
			float r = 255f;
			float g = 100f;
			float b = 0f;
			
			float darkAmount = .10f;
			float darkAmount2 = .22f;
			float darkAmount3 = .03f;
			float darkAmount4 = .02f;
			
			// Same derivation as Guy1, applied to an orange base.
			Color goodColor = new Color(r/255f+darkAmount3, g/255f+darkAmount3, b/255f, 1f);
			Color winnerColor = new Color(r/255f-darkAmount, g/255f-darkAmount, b/255f-darkAmount+darkAmount4, 1f);
			Color shadowColor = new Color(175/255f, 59/255f, 0/255f, 1f);
			
			if(t.tag == "Front") {
				foreach(Transform child in t) {
					if(child.name == "Particle1"){
						child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, -particlePos);
					} else if(child.name == "Particle2"){
						child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, -particlePos2);
					} else if(child.name != "Shadow") {
						child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, shadowDist);
						
						child.GetComponent<tk2dSprite>().color = goodColor;
					} else if(child.name == "Shadow") {
						child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, -shadowOffset);
						child.GetComponent<tk2dSprite>().color = shadowColor;
					}
				}
			} else if(t.tag == "Back") {	// Affects only the back sprites
				foreach(Transform child in t) {
					if(child.name == "Particle1"){
						child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, -particlePos);
					} else if(child.name == "Particle2"){
						child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, -particlePos2);
					} else if(child.name != "Shadow") {
						child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, -shadowDist);
						
						child.GetComponent<tk2dSprite>().color = winnerColor;
					} else if(child.name == "Shadow") {
						child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, -shadowOffset);
						child.GetComponent<tk2dSprite>().color = shadowColor;
					}
				}
			} else {
				foreach(Transform child in t) {
					if(child.name != "Shadow") {
						child.GetComponent<tk2dSprite>().color = goodColor;
					} else if(child.name == "Shadow") {
						child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, -shadowOffset);
						child.GetComponent<tk2dSprite>().color = shadowColor;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Calling this mid-shock restarts the countdown without flashing again, since
	/// electrocutedBefore is already set.
	/// </summary>
	public void electrocute() {
		timeElectrocuted = timeElectrocutedMax;
	}
	
	private static float timeElectrocutedMax = 3f;
	private bool electrocutedBefore;
	
	/// <summary>
	/// Counts down at 1.3 per second, so a full shock lasts about 3 / 1.3 ≈ 2.3 seconds.
	/// </summary>
	private float timeElectrocuted;
	private void doElectrocute() {
		if(timeElectrocuted > 0) {
			timeElectrocuted -= 1.3f*Time.deltaTime;

			// The colour is saved into color2 only once per shock, so a repeated electrocute
			// cannot overwrite it with the flash colour.
			if(!electrocutedBefore) {
				foreach(Transform child in t) {
					child.GetComponent<tk2dSprite>().color2 = child.GetComponent<tk2dSprite>().color;

					if(child.name != "Shadow") {
						if(t.tag == "Back") {
							child.GetComponent<tk2dSprite>().color = new Color(.97f, .82f, .95f, 1f);
						} else {
							child.GetComponent<tk2dSprite>().color = new Color(.992f, .92f, .982f, 1f);
						}
					} else {
						child.GetComponent<tk2dSprite>().color = new Color(1f, .7f, .95f, 1f);
					}
				}
				electrocutedBefore = true;
			} else if(timeElectrocuted < timeElectrocutedMax-1f) {
				foreach(Transform child in t) {
					child.GetComponent<tk2dSprite>().color = Color.Lerp(child.GetComponent<tk2dSprite>().color, child.GetComponent<tk2dSprite>().color2, 1.8f*Time.deltaTime);
				}
			}
		} else {
			// Snaps to the saved colour, because the lerp alone never lands exactly; clearing the
			// flag lets the next shock save colours afresh.
			if(electrocutedBefore) {
				foreach(Transform child in t) {
					child.GetComponent<tk2dSprite>().color = child.GetComponent<tk2dSprite>().color2;
				}
				electrocutedBefore = false;
			}
		}
	}
	
	void Update () {
		doElectrocute();
	}
}
