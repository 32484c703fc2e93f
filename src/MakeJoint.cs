using UnityEngine;

public class MakeJoint : MonoBehaviour {

	public GameObject connectedBody;
	public HookProperties hook;

	void Start () {
		ConnectJoint ();
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Added at Start, so connectedBody must already have a Rigidbody. All movement is locked.
	/// Rotation about the joint's z axis, which is perpendicular to axis and secondaryAxis, is
	/// locked too. The other two rotations stay free.
	/// </summary>
	void ConnectJoint()
	{

		ConfigurableJoint springJoint = gameObject.AddComponent<ConfigurableJoint>();

		springJoint.axis = new Vector3 (0, 1, 0);		
		springJoint.secondaryAxis = new Vector3 (1, 0, 0);


		springJoint.xMotion = ConfigurableJointMotion.Locked;
		springJoint.yMotion = ConfigurableJointMotion.Locked;
		springJoint.zMotion = ConfigurableJointMotion.Locked;

		springJoint.angularZMotion = ConfigurableJointMotion.Locked;

		springJoint.connectedBody = connectedBody.GetComponent<Rigidbody>();
	}
}
