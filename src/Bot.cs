/*
 * Drives an AI car along a loop of child transforms named "Waypoint_N". InitializeBot must run
 * first: it resolves the first target, places the car on its waypoint and sets startBot, and until
 * then FixedUpdate does nothing. Each physics step casts a ray between two marker transforms. A
 * Bot or Truck in that span makes the car brake; anything else, or nothing, lets it accelerate and
 * steer toward the target, which advances once the car is near. A collision freezes the body as
 * kinematic until three seconds after contact ends.
 */
using UnityEngine;
using System.Collections;

public class Bot : MonoBehaviour {

	[System.Serializable]
	public class WheelProp{
		public WheelCollider wheelCollider;
		public Transform wheelGraphic;
	}

	public CarProperties engine;
	private Vector3 target;
	private Vector2 target2d;
	private Transform waypoints;
	public Transform startLinecast;
	public Transform finishLinecast;
	private int currentWaypoint;
	private int totalWaypoints;
	private bool startBot;

	private Rigidbody carRigidBody;

	[SerializeField]
	private WheelProp frontLeftWheel;
	[SerializeField]
	private WheelProp frontRightWheel;
	[SerializeField]
	private WheelProp backLeftWheel;
	[SerializeField]
	private WheelProp backRightWheel;
	private bool wasHit;

	/// <summary>
	/// _currentWaypoint is the N of the "Waypoint_N" child the car starts on and targets first.
	/// </summary>
	public void InitializeBot(Transform _waipoints,int _currentWaypoint){
		currentWaypoint = _currentWaypoint;
		waypoints = _waipoints;
		carRigidBody = GetComponent<Rigidbody> ();
		totalWaypoints = waypoints.childCount;
		SelectNextWaypoint ();
		target2d = new Vector2 (target.x, target.z);
		// Lowers the centre of mass one unit below the body's origin, which resists rolling in
		// turns.
		carRigidBody.centerOfMass = new Vector3 (0, -1, 0);
		transform.position = GetStartPosition (currentWaypoint);
		// Faces the following waypoint. GetStartPosition wraps N+1 past the last waypoint to
		// Waypoint_0, so the last start still points along the loop.
		transform.LookAt (GetStartPosition (currentWaypoint+1));
		startBot = true;
	}

	/// <summary>
	/// Finds waypoints by name rather than by child order, so hierarchy order does not matter.
	/// Returns Vector3.zero when no child matches.
	/// </summary>
	private Vector3 GetStartPosition(int waypoint){
		if (waypoint >= totalWaypoints) {
			waypoint = 0;
		}
		for (int i = 0; i < waypoints.childCount; i++) {
			if (waypoints.GetChild (i).name == "Waypoint_" + waypoint) {
				return waypoints.GetChild (i).transform.position;
			}
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Leaves target unchanged if no child is named after currentWaypoint.
	/// </summary>
	private void SelectNextWaypoint(){
		for (int i = 0; i < waypoints.childCount; i++) {
			if (waypoints.GetChild (i).name == "Waypoint_" + currentWaypoint) {
				target = waypoints.GetChild (i).transform.position;
				target2d = new Vector2 (target.x,target.z);
				break;
			}
		}
	}

	void FixedUpdate(){

		if (startBot && !wasHit) {

			// The ray covers exactly the segment between the two markers, so only obstacles within
			// that span count.
			Ray ray = new Ray (startLinecast.position, finishLinecast.position - startLinecast.position);
			float distance = Vector3.Distance (finishLinecast.position, startLinecast.position);
			RaycastHit hit;

			if (Physics.Raycast (ray, out hit, distance)) {
				// Only other bots and trucks cause braking. A hit on any other layer is handled
				// like a clear road.
				if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Bot") || hit.collider.gameObject.layer == LayerMask.NameToLayer("Truck")) {
					Brake ();
					Debug.DrawLine (ray.origin, hit.point, Color.red);
				} else {
					Debug.DrawRay (ray.origin, ray.direction * distance, Color.yellow);
					Accelerate ();
					FollowPath ();
				}
			} else {
				Debug.DrawRay (ray.origin, ray.direction * distance, Color.blue);
				Accelerate ();
				FollowPath ();
			}


			ApplyLocalPositionToVisuals (frontLeftWheel.wheelCollider, frontLeftWheel.wheelGraphic);
			ApplyLocalPositionToVisuals (frontRightWheel.wheelCollider, frontRightWheel.wheelGraphic);
			ApplyLocalPositionToVisuals (backLeftWheel.wheelCollider, backLeftWheel.wheelGraphic);
			ApplyLocalPositionToVisuals (backRightWheel.wheelCollider, backRightWheel.wheelGraphic);
		}
	}

	/// <summary>
	/// Distance is measured on the XZ plane, so height differences do not delay reaching a
	/// waypoint. Within 3 units the index advances and wraps to 0 after the last waypoint.
	/// </summary>
	private void FollowPath(){
		Vector2 pos = new Vector2 (transform.position.x, transform.position.z);
		if (Vector2.Distance (target2d, pos) < 3f) {
			currentWaypoint++;
			if (currentWaypoint >= totalWaypoints) {
				currentWaypoint = 0;
			}
			SelectNextWaypoint ();
		}
		TurnTruckOnMobile ();
	}

	private void Brake(){
		frontLeftWheel.wheelCollider.brakeTorque = engine.maxBrekeTorque;
		frontRightWheel.wheelCollider.brakeTorque = engine.maxBrekeTorque;
		backLeftWheel.wheelCollider.brakeTorque = engine.maxBrekeTorque;
		backRightWheel.wheelCollider.brakeTorque = engine.maxBrekeTorque;
	}

	private void Accelerate(){
		frontLeftWheel.wheelCollider.brakeTorque = 0;
		frontRightWheel.wheelCollider.brakeTorque = 0;
		backLeftWheel.wheelCollider.brakeTorque = 0;
		backRightWheel.wheelCollider.brakeTorque = 0;
		// Torque is cut above maxSpeed and restored below it, so speed hovers around the cap.
		if (carRigidBody.velocity.magnitude < engine.maxSpeed) {
			frontLeftWheel.wheelCollider.motorTorque = engine.maxMotorTorque;
			frontRightWheel.wheelCollider.motorTorque = engine.maxMotorTorque;
			backLeftWheel.wheelCollider.motorTorque = engine.maxMotorTorque;
			backRightWheel.wheelCollider.motorTorque = engine.maxMotorTorque;
		} else {
			frontLeftWheel.wheelCollider.motorTorque = 0;
			frontRightWheel.wheelCollider.motorTorque = 0;
			backLeftWheel.wheelCollider.motorTorque = 0;
			backRightWheel.wheelCollider.motorTorque = 0;
		}
	}

	private void TurnTruckOnMobile(){

		// Moving the target to the car's own height keeps the steering purely horizontal.
		Vector3 relativePoint = transform.InverseTransformPoint (new Vector3(target.x,transform.position.y,target.z));
		// x over magnitude is the sine of the angle to the target. A target 5 units right and 5
		// ahead gives 0.707, so a 30 degree maximum yields about 21.2 degrees; a target straight
		// ahead gives 0.
		float newSteer = engine.maxSteeringAngle * (relativePoint.x / relativePoint.magnitude);
		
		frontLeftWheel.wheelCollider.steerAngle = newSteer;
		frontRightWheel.wheelCollider.steerAngle = newSteer;
	}

	/// <summary>
	/// Copies only the collider's rotation onto the wheel mesh, so spin and steering show while the
	/// mesh keeps its own position.
	/// </summary>
	private void ApplyLocalPositionToVisuals(WheelCollider collider,Transform graphics){
		Vector3 position;
		Quaternion rotation;
		collider.GetWorldPose (out position, out rotation);
		graphics.transform.rotation = rotation;
	}
		
	/// <summary>
	/// Stopping coroutines cancels any pending ResumeBotMove, so an earlier contact's resume cannot
	/// release the car during a new collision.
	/// </summary>
	private void OnCollisionEnter(Collision collision){
		wasHit = true;
		carRigidBody.isKinematic = true;
		StopAllCoroutines ();
	}

	private void OnCollisionExit(Collision collision){
		StartCoroutine (ResumeBotMove ());
	}

	/// <summary>
	/// Three seconds after contact ends, the body returns to physics and FixedUpdate resumes
	/// driving.
	/// </summary>
	IEnumerator ResumeBotMove(){
		yield return new WaitForSeconds (3f);
		carRigidBody.isKinematic = false;
		wasHit = false;
	}
}
