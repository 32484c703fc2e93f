using UnityEngine;

/// <summary>
/// Removes its own object one second after it spawns.
/// </summary>
public class Sparks : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Destroy (this.gameObject, 1f);
	}
}
