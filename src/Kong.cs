using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Kongregate hook; isKongregate turns true only when OnKongregateAPILoaded is received.
/// </summary>
public class Kong : MonoBehaviour
{

	public Boolean isKongregate;

	/// <summary>
	/// Ignores its arguments, so every stat report is a no-op.
	/// </summary>
	public void report(String name, System.Int32 amount)
	{
	}

	void OnKongregateAPILoaded()
	{
		isKongregate = true;
	}

	private void Awake()
	{
	}
}
