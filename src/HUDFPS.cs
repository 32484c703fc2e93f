using UnityEngine;

// Attach this to a GameObject to make a frames/second indicator.
//
// It calculates frames/second over each updateInterval,
// so the display does not keep changing wildly.
//
// It is also fairly accurate at very low FPS counts (<10).
// We do this not by simply counting frames per interval, but
// by accumulating FPS for each frame. This way we end up with
// correct overall FPS even if the interval renders something like
// 5.5 frames.
 
public class HUDFPS : MonoBehaviour
{
	/// <summary>
	/// Seconds between readouts.
	/// </summary>
	public float updateInterval = 0.5f;

	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	public static string displayFPS;

	public GUIStyle aaa;
	void Start()
	{

		timeleft = updateInterval;  
	}
	
	void Update()
	{

		timeleft -= Time.unscaledDeltaTime;
		// Adds this frame's rate; timeScale scales it, so the readout shows 0 while the game is
		// paused.
		accum += Time.timeScale/Time.unscaledDeltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			displayFPS = string.Format("{0:F2} FPS",fps);

			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}

	private void OnGUI(){
		// Draws in the bottom-left corner, sized one tenth of the screen in each direction.
		GUI.Label (new Rect (0, Screen.height-Screen.height/10, Screen.width/10, Screen.height/10), displayFPS, aaa);

	}
}
