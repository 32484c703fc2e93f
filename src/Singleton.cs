/*
 * Gives each MonoBehaviour type T one lazily found scene instance, and destroys the game object of
 * any later duplicate in Awake.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T :  MonoBehaviour{

	private static T instance;
	public static T Instance{

		get{
			if(instance == null){
				instance = (T) FindObjectOfType (typeof(T));
				if(instance == null){
					Debug.LogWarning("An instance of "+ typeof(T) + " is needed in the scene, but there is none.");
				}
			}

			return instance;
		}
	}
	public virtual void Awake(){
		// Reading Instance may cache this object if it is found first; a different cached instance
		// means this one is a duplicate.
		if (Instance != null && Instance != this) {

			DestroyImmediate(gameObject);
		}
	}
}
