using UnityEngine;

/// <summary>
/// Helpers shared by several scripts: the purchase loading indicator, a world to screen conversion
/// and extension methods for GameObject and Transform.
/// </summary>
public static class GeneralFunctions {

	private static GameObject loadingIndicator;

	/// <summary>
	/// Shows Resources "Loading/LoadingIndicator" on top of the "PopupCanvas". Only one is shown at
	/// a time.
	/// </summary>
	public static void StartLoadingIndicator()
	{
		// Unity's null check also catches an indicator destroyed with its scene.
		if(loadingIndicator != null) {
			return;
		}

		loadingIndicator = Object.Instantiate(Resources.Load<GameObject>("Loading/LoadingIndicator"));
		loadingIndicator.transform.SetParent(GameObject.Find("PopupCanvas").transform, false);
		loadingIndicator.transform.SetAsLastSibling();
	}

	/// <summary>
	/// Removes the indicator shown by StartLoadingIndicator; does nothing when none is shown.
	/// </summary>
	public static void StopLoadingIndicator()
	{
		if(loadingIndicator != null) {
			Object.Destroy(loadingIndicator);
		}
		loadingIndicator = null;
	}

	/// <summary>
	/// Screen position in pixels of a world point seen through camera, the same space as
	/// Input.mousePosition and touch positions.
	/// </summary>
	public static Vector2 WorldToScreen(Vector3 worldPoint, Camera camera)
	{
		Vector3 screenPoint = camera.WorldToScreenPoint(worldPoint);
		return new Vector2(screenPoint.x, screenPoint.y);
	}

	/// <summary>
	/// Sets the layer of the object and, when includeChildren is true, of all its descendants.
	/// </summary>
	public static void SetLayer(this GameObject gameObject, int layer, bool includeChildren)
	{
		gameObject.layer = layer;
		if(includeChildren) {
			Transform transform = gameObject.transform;
			for(int i = 0; i < transform.childCount; i++) {
				transform.GetChild(i).gameObject.SetLayer(layer, true);
			}
		}
	}

	/// <summary>
	/// Applies a saved transform as local values: position, rotation as Euler angles, and scale,
	/// the same space SerializableTransform.UpdateTransform reads them from.
	/// </summary>
	public static void SetProperties(this Transform transform, SerializableTransform properties)
	{
		transform.localPosition = properties.position;
		transform.localEulerAngles = properties.rotation;
		transform.localScale = properties.scale;
	}
}
