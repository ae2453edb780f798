/*
 * Deactivates this object and its children at startup when Game.lowend is set.
 */
using UnityEngine;

public class DisableIfLowend2 : MonoBehaviour {
 void Start () {
     if (Game.lowend) {
         gameObject.SetActiveRecursively(false);
     }
 }
}
