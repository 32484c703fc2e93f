/*
 * At Start, adds a ConfigurableJoint that ties this object to connectedBody's Rigidbody. It locks
 * all linear motion and rotation about the joint's z axis, and leaves the other two rotation axes
 * free.
 */
using UnityEngine;

public class MakeJoint : MonoBehaviour {

	public GameObject connectedBody;
	public HookProperties hook;

	void Start () {
		ConnectJoint ();
	}
	
	void Update () {
	
	}

	void ConnectJoint()
	{

		ConfigurableJoint joint = gameObject.AddComponent<ConfigurableJoint>();

		joint.axis = new Vector3 (0, 1, 0);		
		joint.secondaryAxis = new Vector3 (1, 0, 0);


		joint.xMotion = ConfigurableJointMotion.Locked;
		joint.yMotion = ConfigurableJointMotion.Locked;
		joint.zMotion = ConfigurableJointMotion.Locked;

		joint.angularZMotion = ConfigurableJointMotion.Locked;

		joint.connectedBody = connectedBody.GetComponent<Rigidbody>();
	}
}
