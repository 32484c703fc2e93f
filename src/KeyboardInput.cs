/*
 * Reads the arrow keys each frame into the same steering, acceleration and brake values the
 * on-screen input classes produce, polling Unity's Input directly instead of subscribing to button
 * events. Left and right ramp steering and let it ease back to zero; up ramps acceleration in the
 * current direction; down sets the brake. Releasing left control flips the direction sign and
 * announces it. InitializeInput and DisableInput only toggle the flag that lets GetUserInput
 * update.
 */
using UnityEngine;

public class KeyboardInput : IUserInput
{
    /// <summary>
    /// At 1.6 per second full lock is reached in about 0.63 s; the return rate is 1.6 × 1.6 = 2.56
    /// per second, about 0.39 s back to centre.
    /// </summary>
    private float turnSpeed = 1.6f;
    private float returnSpeed = 1.6f;
    private float acceleration = 1f;
    private bool steerIsPressed;
    private bool accelerationIsPressed;
    private bool initialized;
    private int reverse = 1;
    private InputProperties inputProperties = new InputProperties();

    public InputProperties GetUserInput()
    {
        if (initialized)
        {
            steerIsPressed = false;
            accelerationIsPressed = false;

            if (Input.GetKey(KeyCode.LeftArrow))
            {
                steerIsPressed = true;
                inputProperties.steerPercent -= turnSpeed * Time.deltaTime;

                if (inputProperties.steerPercent < -1f)
                {
                    inputProperties.steerPercent = -1f;
                }
            }
            if (Input.GetKey(KeyCode.RightArrow))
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
                inputProperties.steerPercent = Mathf.MoveTowards(inputProperties.steerPercent, 0f, (returnSpeed * turnSpeed) * Time.deltaTime);
            }
            if (Input.GetKey(KeyCode.DownArrow))
            {
                inputProperties.brake = true;
            }
            else
            {
                inputProperties.brake = false;
            }
            // GetKeyUp is true only on the frame the key is released, so one press flips the
            // direction exactly once.
            if(Input.GetKeyUp(KeyCode.LeftControl))
            {
                reverse *= -1;
                LevelManager.TriggerDirectionChangedEvent(reverse);
            }
            if (Input.GetKey(KeyCode.UpArrow))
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

    public void InitializeInput()
    {
        initialized = true;
        LevelManager.TriggerDirectionChangedEvent(reverse);
    }

    public void DisableInput()
    {
        initialized = false;
    }
}
