using UnityEngine;

/// <summary>
/// Kongregate hook; isKongregate turns true only when OnKongregateAPILoaded is received.
/// </summary>
public class Kong : MonoBehaviour
{

	public bool isKongregate;

	/// <summary>
	/// Submits the stat to the portal once its API has loaded; before that a report sends nothing.
	/// </summary>
	public void report(string name, int amount)
	{
		if (isKongregate)
		{
			Application.ExternalCall("kongregate.stats.submit", name, amount);
		}
	}

	void OnKongregateAPILoaded()
	{
		isKongregate = true;
	}

	/// <summary>
	/// Asks the page, where it has the portal's support script, to load the API and answer this
	/// object with OnKongregateAPILoaded.
	/// </summary>
	private void Awake()
	{
		Application.ExternalEval("if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('" + gameObject.name + "', 'OnKongregateAPILoaded'); };");
	}
}
