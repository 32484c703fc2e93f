/*
 * Produces driving input with steering taken from the device's sideways tilt, and acceleration and
 * brake from on-screen buttons delivered through UserInputManager events. Steering follows the
 * accelerometer directly each frame, with no ramping or return to centre. Acceleration ramps in
 * the direction of the reverse sign and resets to zero when released; InitializeInput must run
 * first and DisableInput unhooks the handlers.
 */
using UnityEngine;

public class TiltInput : IUserInput
{
    private float acceleration = 1f;
    /// <summary>
    /// Tilt that maps to full steering; with 1, an accelerometer x of 0.5 gives steer 0.5, and
    /// readings beyond ±1 are clamped.
    /// </summary>
    private float maxTilt = 1f;
    private bool initialized;
    private bool brake;
    private bool accelerate;
    private int reverse = 1;
    private InputProperties inputProperties = new InputProperties();
    private bool accelerationIsPressed;

    public void InitializeInput()
    {
        if (!initialized)
        {
            UserInputManager.onButtonHover += Pressed;
            UserInputManager.onButtonHoverExit += Released;
            UserInputManager.onButtonUp += Click;
            initialized = true;

            LevelManager.TriggerDirectionChangedEvent(reverse);
        }
    }

    /// <summary>
    /// Direction flips on release of the Reverse button and is announced to LevelManager.
    /// </summary>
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
            // Input.acceleration.x is the sideways component of the measured acceleration in g,
            // roughly -1 to 1 when tilting the device; dividing by maxTilt scales it.
            inputProperties.steerPercent = Input.acceleration.x / maxTilt;

            if (inputProperties.steerPercent < -1f)
            {
                inputProperties.steerPercent = -1f;
            }
            if (inputProperties.steerPercent > 1f)
            {
                inputProperties.steerPercent = 1f;
            }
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
                // At 1 per second, it takes one second of holding to reach ±1.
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


    public void DisableInput()
    {
        UserInputManager.onButtonHover -= Pressed;
        UserInputManager.onButtonHoverExit -= Released;
        UserInputManager.onButtonUp -= Click;

        initialized = false;
    }
}
