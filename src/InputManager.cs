/*
 * Declares a component whose Start and Update do nothing.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class InputManager : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
}
