// Stand-in for the Lumos analytics service (not the service itself): an event is printed, not sent.
using UnityEngine;

public static class Lumos {
	public static void Event(string name) {
		Engine.Say("analytics event \"" + name + "\"");
	}
}
