/*
 * Turns on-screen button presses into steering, acceleration and brake values for the car.
 * UserInputManager hover, hover-exit and up events set and clear held flags, and GetUserInput,
 * called once per frame, folds those flags into one reused InputProperties object. Steering ramps
 * toward -1 or 1 while a turn button is held and eases back to zero otherwise; acceleration ramps
 * in the direction set by the reverse toggle and drops to zero on release. InitializeInput must
 * run before GetUserInput changes anything, and DisableInput unhooks the handlers.
 */
using UnityEngine;

public class ArrowsInput : IUserInput
{
    private bool turnLeft;
    private bool turnRight;
    private bool accelerate;
    private bool brake;
    private float turnSpeed = 1.1f;
    private float returnSpeed = 1.1f;
    private float acceleration = 1f;
    private bool initialized;
    private bool steerIsPressed;
    private bool accelerationIsPressed;
    /// <summary>
    /// Direction sign, 1 or -1, flipped by the Reverse button and multiplied into acceleration.
    /// </summary>
    private int reverse = 1;
    /// <summary>
    /// The same instance is returned on every call, so a caller holding it sees each later update.
    /// </summary>
    private InputProperties inputProperties = new InputProperties();

    public void InitializeInput()
    {
        // The guard keeps repeated calls from subscribing the handlers a second time.
        if (!initialized)
        {
            UserInputManager.onButtonHover += Pressed;
            UserInputManager.onButtonHoverExit += Released;
            UserInputManager.onButtonUp += Click;
            initialized = true;
            
            // Announces the starting direction at once so listeners begin in step with the reverse
            // sign.
            LevelManager.TriggerDirectionChangedEvent(reverse);
        }
    }

    void Click(GameObject button)
    {
        Debug.Log(button.name);
        // Reverse toggles on button release, so one tap flips direction once rather than every
        // frame it is held.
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
        if (button.name == InterfaceButtons.TurnLeft.ToString())
        {
            turnLeft = false;
        }
        if (button.name == InterfaceButtons.TurnRight.ToString())
        {
            turnRight = false;
        }
    }

    /// <summary>
    /// The id argument is not used; buttons are matched by GameObject name against InterfaceButtons
    /// entries.
    /// </summary>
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
        if (button.name == InterfaceButtons.TurnLeft.ToString())
        {
            turnLeft = true;
        }
        if (button.name == InterfaceButtons.TurnRight.ToString())
        {
            turnRight = true;
        }
    }

    public InputProperties GetUserInput()
    {
        if (initialized)
        {
            steerIsPressed = false;
            accelerationIsPressed = false;

            // With both turn buttons held, the left and right steps cancel, so steering stays
            // about where it was.
            if (turnLeft)
            {
                steerIsPressed = true;
                // At 1.1 per second, a 60 fps frame (deltaTime about 0.0167) moves steering about
                // 0.018, so full lock takes roughly 0.9 s.
                inputProperties.steerPercent -= turnSpeed * Time.deltaTime;

                if (inputProperties.steerPercent < -1f)
                {
                    inputProperties.steerPercent = -1f;
                }
            }
            if (turnRight)
            {
                steerIsPressed = true;
                inputProperties.steerPercent += turnSpeed * Time.deltaTime;

                if (inputProperties.steerPercent > 1f)
                {
                    inputProperties.steerPercent = 1f;
                }
            }
            if (!steerIsPressed)
            {
                // The return rate is returnSpeed times turnSpeed, 1.21 per second, so from full
                // lock steering is back at zero in about 0.83 s.
                inputProperties.steerPercent = Mathf.MoveTowards(inputProperties.steerPercent, 0f, (returnSpeed * turnSpeed) * Time.deltaTime);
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
                // With reverse at -1 the value ramps toward -1 instead of 1; clamping both ends
                // covers either sign.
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
                // Releasing accelerate resets the value at once rather than ramping it down, so
                // the next press starts again from zero.
                inputProperties.accelerationPercent = 0f;
            }
        }

        // When not initialized, the last values are returned unchanged.
        return inputProperties;
    }

    public void DisableInput()
    {
        UserInputManager.onButtonHover -= Pressed;
        UserInputManager.onButtonHoverExit -= Released;
        UserInputManager.onButtonUp -= Click;

        // Clearing the flag lets a later InitializeInput subscribe the handlers again.
        initialized = false;
    }
}
