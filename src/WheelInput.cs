/*
 * Produces driving input from an on-screen steering wheel plus accelerate, brake and reverse
 * buttons. While the wheel is held, the pointer's angle around the wheel centre is compared with
 * the previous frame's angle and the difference is added to the wheel rotation, clamped to one
 * turn either way; once released, the wheel springs back to zero. Steering is that rotation
 * divided by the maximum, and the wheel graphic turns to match. InitializeInput finds the wheel
 * and its screen centre only once, so later angles assume the wheel stays where it was.
 */
using UnityEngine;

public class WheelInput : IUserInput
{
    public GameObject wheelGraphic;
    private Vector2 centerOfWheel;
    private bool wheelPressed;
    private bool isFirstTouch;
    /// <summary>
    /// 360 degrees each way, so steerPercent reaches ±1 after a full turn of the wheel.
    /// </summary>
    private float maxSteerWheelRotation = 360f;
    private float deltaAngle;
    private float acceleration = 1f;
    private Vector2 initialPosition;
    private float oldAngle;
    private Vector2 actualTouch;
    private float actualAngle;
    /// <summary>
    /// Return speed in degrees per second: from a full turn the wheel is back at centre in 360 /
    /// 300 = 1.2 s.
    /// </summary>
    private float wheelReverseSpeed = 300f;
    /// <summary>
    /// -1 makes GetUserInput follow the mouse position; any other value is matched against touch
    /// finger ids.
    /// </summary>
    private int touchId = -1;
    private bool initialized;
    private bool brake;
    private bool accelerate;
    private float currentSteerWheelRotation;
    private bool accelerationIsPressed;
    private int reverse = 1;
    private InputProperties inputProperties = new InputProperties();

    public void InitializeInput()
    {
        if (!initialized)
        {
            wheelGraphic = GameObject.Find(InterfaceButtons.InterfaceSteeringWheel.ToString());
            // Screen-space centre, computed once with the canvas camera; all later angles are
            // measured around it.
            centerOfWheel = GeneralFunctions.WorldToScreen(wheelGraphic.transform.position, GameObject.Find("CanvasCamera").GetComponent<Camera>());
            
            UserInputManager.onButtonHover += Pressed;
            UserInputManager.onButtonHoverExit += Released;
            UserInputManager.onButtonUp += Click;
            initialized = true;

            LevelManager.TriggerDirectionChangedEvent(reverse);
        }
    }

    void Click(GameObject button)
    {
        if (button.name == InterfaceButtons.Reverse.ToString())
        {
            reverse *= -1;

            LevelManager.TriggerDirectionChangedEvent(reverse);
        }
    }

    void Released(GameObject button)
    {
        if (button.name == InterfaceButtons.InterfaceSteeringWheel.ToString())
        {
            wheelPressed = false;
        }
        if (button.name == InterfaceButtons.Brake.ToString())
        {
            brake = false;
        }
        if (button.name == InterfaceButtons.Accelerate.ToString())
        {
            accelerate = false;
        }
    }

    void Pressed(GameObject button, int id)
    {
        if (button.name == InterfaceButtons.InterfaceSteeringWheel.ToString())
        {
            isFirstTouch = true;
            wheelPressed = true;
            touchId = id;
        }
        if (button.name == InterfaceButtons.Brake.ToString())
        {
            brake = true;
        }
        if (button.name == InterfaceButtons.Accelerate.ToString())
        {
            accelerate = true;
        }
    }

    public InputProperties GetUserInput()
    {
        if (initialized)
        {
            accelerationIsPressed = false;
            if (!wheelPressed)
            {
                RotateWheel();
            }
            else
            {
                if (touchId == -1)
                {
                    WheelPressed(Input.mousePosition);
                }
                else
                {
                    // If no current touch has the stored finger id, the wheel keeps its rotation
                    // this frame.
                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        if (Input.GetTouch(i).fingerId == touchId)
                        {
                            WheelPressed(Input.GetTouch(i).position);
                        }
                    }
                }
            }
            inputProperties.steerPercent = CalculateSteerWheel();
            if (brake)
            {
                inputProperties.brake = true;
            }
            else
            {
                inputProperties.brake = false;
            }
            if (accelerate)
            {
                accelerationIsPressed = true;
                inputProperties.accelerationPercent += reverse * acceleration * Time.deltaTime;
                if (inputProperties.accelerationPercent > 1f)
                {
                    inputProperties.accelerationPercent = 1f;
                }
                if (inputProperties.accelerationPercent < -1f)
                {
                    inputProperties.accelerationPercent = -1f;
                }
            }
            if (!accelerationIsPressed)
            {
                inputProperties.accelerationPercent = 0f;
            }
        }

        return inputProperties;
    }

    private void RotateWheel()
    {
        currentSteerWheelRotation = Mathf.MoveTowards(currentSteerWheelRotation, 0, wheelReverseSpeed * Time.deltaTime);
        wheelGraphic.transform.localEulerAngles = new Vector3(0, 0, -currentSteerWheelRotation);
    }

    private void WheelPressed(Vector2 position)
    {
        if (isFirstTouch)
        {
            initialPosition = position;
            isFirstTouch = false;
            // The first sample only sets the reference, so grabbing the wheel does not turn it.
            oldAngle = Mathf.Atan2(centerOfWheel.y - initialPosition.y, centerOfWheel.x - initialPosition.x) * Mathf.Rad2Deg;
        }

        actualTouch = position;
        // Atan2 of the vector from the pointer to the centre, in degrees; a pointer straight right
        // of centre gives 180, straight above gives -90.
        actualAngle = Mathf.Atan2(centerOfWheel.y - actualTouch.y, centerOfWheel.x - actualTouch.x) * Mathf.Rad2Deg;
        // DeltaAngle wraps into -180..180, so crossing the seam is a small step: old 170 and new
        // -170 gives -20, not 340, and with this argument order rotation grows as the pointer's
        // angle decreases.
        deltaAngle = Mathf.DeltaAngle(actualAngle, oldAngle);
        currentSteerWheelRotation += deltaAngle;
        if (currentSteerWheelRotation > maxSteerWheelRotation)
        {
            currentSteerWheelRotation = maxSteerWheelRotation;
            deltaAngle = 0f;
        }
        if (currentSteerWheelRotation < -maxSteerWheelRotation)
        {
            currentSteerWheelRotation = -maxSteerWheelRotation;
            deltaAngle = 0f;
        }
        wheelGraphic.transform.localEulerAngles = new Vector3(0, 0, -currentSteerWheelRotation);
        // Storing the angle even when clamped means turning back from the stop responds at once,
        // without unwinding the excess.
        oldAngle = actualAngle;
    }

    float CalculateSteerWheel()
    {
        // A rotation of 90 degrees gives 0.25.
        return (currentSteerWheelRotation / maxSteerWheelRotation);
    }

    public void DisableInput()
    {
        UserInputManager.onButtonHover -= Pressed;
        UserInputManager.onButtonHoverExit -= Released;
        UserInputManager.onButtonUp -= Click;

        initialized = false;
    }
}
