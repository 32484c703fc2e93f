/*
 * Drives a set of Animators through their "stop" flag. StartThePlanes releases them one at a time
 * on a coroutine, and AirplanesStop cancels it and stops them all.
 */
using UnityEngine;
using System.Collections;

public class AirplaneManager : MonoBehaviour {

	[SerializeField]
	private Animator[] animator;
	/// <summary>
	/// Stays true after the coroutine finishes, so the planes restart only after AirplanesStop
	/// clears it.
	/// </summary>
	private bool corutineRun;

	public void StartThePlanes(){
		Debug.Log ("START PLANES");
		if (!corutineRun) {
			corutineRun = true;
			StartCoroutine (PlanesStartAnimation ());
		}
	}

	IEnumerator PlanesStartAnimation(){
		for (int i = 0; i < animator.Length; i++) {
			animator [i].SetBool ("stop", false);
			// The int overload of Random.Range excludes its upper bound, so each wait is a whole 3
			// to 6 seconds.
			yield return new WaitForSeconds (Random.Range (3, 7));
		}
	}

	public void AirplanesStop(){
		Debug.Log ("STOP PLANES");
		StopAllCoroutines ();
		for (int i = 0; i < animator.Length; i++) {
			animator [i].SetBool ("stop", true);
		}
		corutineRun = false;
	}
}
