/*
 * Loads each circuit prefab from Resources and spawns that circuit's bots spread evenly over its
 * waypoint children.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotManager : MonoBehaviour {

	internal void InitializeBots(List<Circuit> circuits)
	{
		for (int i = 0; i < circuits.Count; i++) {
			Debug.Log ("Circuits" + circuits [i].circuit);
			GameObject circuit = Instantiate (Resources.Load<GameObject> ("Circuits/" + circuits [i].circuit));
			int numOfBots = circuits [i].bots.Count;
			int numOfWaypoints = circuit.transform.childCount;
			int waypointDif = 0;

			for (int j = 0; j < numOfBots; j++) {
				GameObject bot = Instantiate (Resources.Load<GameObject> ("Bot/" + circuits [i].bots [j]));
				Bot botScript = bot.GetComponent<Bot> ();
				botScript.InitializeBot (circuit.transform,waypointDif);
				// Uses an integer step: 10 waypoints and 3 bots give a step of 3, so the bots
				// start at waypoints 0, 3 and 6. A circuit with no bots skips this loop, so the
				// division never sees zero.
				waypointDif += numOfWaypoints / numOfBots;
			}
		}
	}
}
