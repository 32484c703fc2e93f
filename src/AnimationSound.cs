/*
 * Plays a given sound effect unless the current level has ended.
 */
using UnityEngine;

public class AnimationSound : MonoBehaviour {
	
	public void PlaySound(SoundNames sound){
		if (!LevelManager.Instance.LevelIsEnded ()) {
			GameManager.Instance.SoundLoader.AddFxSound (sound,false);
		}
	}
}
