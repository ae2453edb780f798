/*
 * Deactivates this object and its children at startup whenever Game.web is true.
 */
using UnityEngine;

public class DisableIfWeb : MonoBehaviour {
 void Start () {
     if (Game.web) {
         gameObject.SetActiveRecursively(false);
     }
 }
}
