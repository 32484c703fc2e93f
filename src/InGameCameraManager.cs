/*
 * Runs the in-game chase camera and a ring of extra cameras. InitializeCamera must come first: it
 * records the followed target and builds the camera list, with this camera at index 0 and one
 * instantiated camera per mount point after it. It also subscribes to the input and camera-change
 * events, which OnDestroy removes. Move and Rotate do nothing before initialization and are not
 * called from here, so a caller must drive them each frame. Holding the Rotate button lets drags
 * change the orbit angle, and TriggerCameraChangeEvent cycles the enabled camera.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// One entry in the camera ring. hasDriver is passed to CarController when the entry becomes
/// current.
/// </summary>
public class CameraProps{

	public Camera cam;
	public bool hasDriver;
	public string name;

	public CameraProps(Camera _cam,bool _hasDriver,string _name){
		cam = _cam;
		hasDriver = _hasDriver;
		name = _name;
	}
}

public class InGameCameraManager : MonoBehaviour {

	public static event CameraChange onCameraChange;

	public InGameCameraProperties cameraProperties;
	private Vector3 offset;
	private Vector3 wantedOffset;
	private Transform player;

	private bool initialized;
	private bool cameraButtonPressed;

	private int touchId;
	private float deltaX,deltaY;
	private float rotationSpeed = 5f;
	private float heightSpeed = 1.0f;
	private float minHeight = 1f;
	private float maxHeight = 10f;

	private Camera currentCamera;
	private Camera nextCamera;

	private List<CameraProps> cameraList;
	private int cameraNumberOrder;

	public static void TriggerCameraChangeEvent(){
		if (onCameraChange != null) {
			onCameraChange ();
		}
	}

	public void Move(){
		if (initialized) {
			// Starts from a point raised by height above the target and offset by distance along
			// world Z. It then rotates that point about the target by rotation plus the target's
			// yaw, so the camera orbits with the car's heading.
			wantedOffset = new Vector3(player.position.x,player.position.y+cameraProperties.height,player.position.z+cameraProperties.distance); 
			wantedOffset = RotateAroundPoint (wantedOffset, player.position, Quaternion.Euler (new Vector3 (0, cameraProperties.rotation+player.eulerAngles.y, 0)));
			// X and Z close followSpeed of the gap per call and Y only a third of it, so height
			// settles more slowly. With followSpeed 0.3, a 10 unit gap shrinks by 3 horizontally
			// and by 1 vertically.
			offset.x = Mathf.Lerp (offset.x, wantedOffset.x, cameraProperties.followSpeed);
			offset.y = Mathf.Lerp (offset.y, wantedOffset.y, cameraProperties.followSpeed/3);
			offset.z = Mathf.Lerp (offset.z, wantedOffset.z, cameraProperties.followSpeed);
			transform.position = offset;
			transform.LookAt (player.position);
			// Runs after LookAt. Any hit point lies on the line to the target, so the existing
			// orientation still faces it.
			BlockCameraToCrossThruWalls ();
		}
	}

	private void BlockCameraToCrossThruWalls(){
		Ray ray = new Ray (player.position	, transform.position - player.position);
		float distance = Vector3.Distance (player.position, transform.position);
		RaycastHit hit;

		// Casts from the target toward the camera against the Buildings layer only. If a building
		// blocks the line, the camera jumps to the hit point, unless the hit collider is named
		// BodyCollider.
		if (Physics.Raycast (ray, out hit, distance,1<<LayerMask.NameToLayer("Buildings"))) {
			Debug.DrawLine (ray.origin, hit.point, Color.red);
			if(hit.collider.name != "BodyCollider"){
				transform.position = hit.point;
			}
		} else {
			Debug.DrawRay (ray.origin, ray.direction * distance, Color.blue);
		}
	}

	private void ChangeCamera(){

		// Enables the precomputed nextCamera, then advances both pointers. With three entries,
		// starting from index 0 it enables 1 and sets next to 2; starting from 2 it wraps to 0 and
		// sets next to 1.
		currentCamera.enabled = false;
		nextCamera.enabled = true;
		cameraNumberOrder++;

		if (cameraNumberOrder >= cameraList.Count) {
			cameraNumberOrder = 0;
		}
		currentCamera = cameraList [cameraNumberOrder].cam;

		if (cameraNumberOrder + 1 >= cameraList.Count) {
			nextCamera = cameraList[0].cam;
		} else {
			nextCamera = cameraList[cameraNumberOrder+1].cam;
		}
		CarController.TriggerShowHideDriverEvent (cameraList [cameraNumberOrder].hasDriver);
	}

	public void Rotate(){

		if (initialized && cameraButtonPressed) {

			// A touchId of -1 means mouse input. The drag of the finger that pressed Rotate is
			// scaled by screen width, so a full-width drag gives 200.
			if (touchId == -1) {
				deltaX = Input.GetAxis ("Mouse X");
			} else {
				deltaX = 0;
				for (int i = 0; i < Input.touchCount; i++) {
					if (Input.GetTouch (i).fingerId == touchId) {
						deltaX = Input.GetTouch (i).deltaPosition.x * 200f / Screen.width;
					}
				}
			}
			// Height is clamped to the range 1 to 10 units.
			cameraProperties.height += deltaY * heightSpeed;
			if (cameraProperties.height < minHeight) {
				cameraProperties.height = minHeight;
			}
			if (cameraProperties.height > maxHeight) {
				cameraProperties.height = maxHeight;
			}
			// Adds deltaX times 5 degrees, so a full-width touch drag worth 200 turns the orbit by
			// 1000 degrees.
			cameraProperties.rotation += deltaX * rotationSpeed;
		}
	}
		
	public void InitializeCamera(InGameCameraProperties properties,Transform targetToFollow,Transform[] allCameraPositions){
		player = targetToFollow;
		cameraNumberOrder = 0;
		cameraList = new List<CameraProps> ();
		// Index 0 is this component's own camera, marked as having no driver, and it starts as
		// currentCamera.
		cameraList.Add (new CameraProps (GetComponent<Camera> (), false,name));
		cameraProperties = properties;
		currentCamera = cameraList [cameraNumberOrder].cam;
		for (int i = 0; i < allCameraPositions.Length; i++) {
			// Loads each prefab from Resources/Cameras by the mount point's name and parents it
			// there keeping local placement. It stays disabled until the cycle reaches it.
			Camera cam = Instantiate (Resources.Load<GameObject> ("Cameras/" + allCameraPositions [i].name), allCameraPositions [i],false).GetComponent<Camera> ();
			cam.enabled = false;
			cameraList.Add (new CameraProps (cam, true,allCameraPositions[i].name));
		}
		// Needs at least one mount point, because the next camera is read from index 1.
		nextCamera = cameraList [cameraNumberOrder+1].cam;
		initialized = true;

		onCameraChange += ChangeCamera;

		//Taking input from hardcode
		UserInputManager.onButtonDown += Pressed;
		UserInputManager.onButtonHoverExit += Released;
		UserInputManager.onButtonUp += Released;	
	}

	public void AddAditionalCarCameras(Transform[] allCameraPositions){
		Debug.Log ("ADITIONAL CAMERAS" + allCameraPositions.Length);
		for (int i = 0; i < allCameraPositions.Length; i++) {
			// Drops any camera with the same name from the ring before adding its replacement.
			// FirstOrDefault yields null when nothing matches, and removing null leaves the list
			// unchanged.
			cameraList.Remove(cameraList.FirstOrDefault (cam => cam.name == allCameraPositions[i].name));
			Camera cam = Instantiate (Resources.Load<GameObject> ("Cameras/" + allCameraPositions [i].name), allCameraPositions [i],false).GetComponent<Camera> ();
			cam.enabled = false;
			cameraList.Add (new CameraProps (cam, true,allCameraPositions[i].name));
		}
	}

	/// <summary>
	/// Hover exit and button up both end rotation, so sliding off the button counts as a release.
	/// </summary>
	private void Released(GameObject button){
		if (button.name == InterfaceButtons.Rotate.ToString ()) {
			cameraButtonPressed = false;
		}
	}

	private void Pressed(GameObject button,int id){
		if (button.name == InterfaceButtons.Rotate.ToString ()) {
			// Keeps the id of the pressing pointer so that Rotate reads only that finger's drag.
			touchId = id;
			cameraButtonPressed = true;
			print (touchId);
		}
	}
		
	/// <summary>
	/// Moves the point into pivot-relative space, rotates it, and moves it back.
	/// </summary>
	private Vector3 RotateAroundPoint(Vector3 point,Vector3 pivot,Quaternion angle){
		Vector3 dir = point - pivot; 
		dir = angle * dir; 
		dir += pivot; 
		return dir;
	}
		
	private void OnDestroy(){
		UserInputManager.onButtonDown -= Pressed;
		UserInputManager.onButtonHoverExit -= Released;
		UserInputManager.onButtonUp -= Released;
		onCameraChange -= ChangeCamera;
	}
}
