using UnityEngine;

/// <summary>
/// Passes MyButton pointer events on to the input scripts through static events. Each Trigger
/// method checks for null because raising an event with no subscribers would throw.
/// </summary>
public class UserInputManager : MonoBehaviour {

	public static event ButtonDown onButtonDown;
	public static void TriggerButtonDownEvent(GameObject button, int id)
	{
		if(onButtonDown != null)
		{
			onButtonDown(button, id);
		}
	}

	public static event ButtonHover onButtonHover;
	public static void TriggerButtonHoverEvent(GameObject button, int id)
	{
		if(onButtonHover != null)
		{
			onButtonHover(button, id);
		}
	}

	public static event ButtonHoverExit onButtonHoverExit;
	public static void TriggerButtonHoverExitEvent(GameObject button)
	{
		if(onButtonHoverExit != null)
		{
			onButtonHoverExit(button);
		}
	}

	public static event ButtonUp onButtonUp;
	public static void TriggerButtonUpEvent(GameObject button)
	{
		if(onButtonUp != null)
		{
			onButtonUp(button);
		}
	}
}
