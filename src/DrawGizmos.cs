/*
 * Draws a unit cube gizmo in the editor at this object and at each of its children.
 */
using UnityEngine;

public class DrawGizmos : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
	
	}

	void OnDrawGizmos()
	{
		Transform[] spawnPoints = this.gameObject.GetComponentsInChildren<Transform>();

		foreach (Transform p in spawnPoints)
			Gizmos.DrawCube (p.position,Vector3.one);
	}
}
