using UnityEngine;

public class RotateStar : MonoBehaviour {//Rotates stars indefinitely
	Transform t;		//This object's Transform
	int dir;			//Variable Direction
	float speed;		//Variable Speed (Number)
	void Start () {		//Start is called on the frame when a script is enabled just before any of the Update methods are called the first time.
		
		//Assigns values once
		t = transform;	//the variable Transform, aka t, now becomes (refers to) this object's Transform
		
		// Needs a parent. Stars under Star1 spin the opposite way to all others, at 15 degrees per
		// second.
		if (t.parent.name == "Star1") {		//If t's parent's GameObject's name is "Star1", then...
			dir = -1;	//Direction = -1
		} else {
			dir = 1;	//In any other case, Direction = 1
		}
		speed = 15f;	//Speed = 15
	}
	
	void Update () {	
		t.Rotate(Vector3.forward * dir * speed * Time.deltaTime);
	}
}
