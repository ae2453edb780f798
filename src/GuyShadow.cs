/*
 * Moves a shadow along x with a target transform plus a fixed offset, keeping the shadow's
 * starting y and z.
 */
using UnityEngine;

public class GuyShadow : MonoBehaviour {

private Transform t;

private float y;
private float z;

private Transform ft;
private float adder;

void Start () {
 t = transform;
 
 y = t.position.y;
 z = t.position.z;
 if (t.name == "Guy1Shadow") {
  adder = -1f;
  ft = GameObject.Find("Guy1").transform.FindChild("Torso");
 } else if (t.name == "TableShadow") {
  adder = 0f;
  ft = GameObject.Find("Board").transform;
 } else {
  adder = 1f;
  ft = GameObject.Find("Guy2").transform.FindChild("Torso");
 }
}

void Update () {
 t.position = new Vector3(ft.position.x + adder, y, z);
}
}
