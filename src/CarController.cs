/*
 * Drives a vehicle built from wheel colliders. InitializeCar must run first: it spawns the
 * graphics prefab, maps the wheel visuals, lowers the centre of mass, sets up the engine and
 * reverse sounds and derives a speed threshold for each gear. Move does nothing until then. Called
 * with player input, Move sets steering, brake and motor torque on each axle, runs the automatic
 * gearbox that feeds the engine-sound needle, and switches the brake and reverse lights. Static
 * events let other code sound the horn, add passengers or show the driver on every subscribed
 * non-trailer car. Collisions with buildings or bots use up the shield and then life, and both are
 * reported to the interface.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarController : MonoBehaviour
{
    public delegate void HornPressed();

    public delegate void PeopleLoaded();

    public delegate void ShowHideDriver(bool val);

    public bool isTrailer;
    public GameObject graphicsPrefab;
    public CarProperties engine;
    public InGameCameraProperties carCamera;
    public HookProperties hook;
    public Transform graphicsHolder;
    public Transform watchPoint;

    public List<AxleInfo> axleInfos;
    private Rigidbody carRigidBody;
    private bool initialized;
    private SpecialSounds carEngine;
    private SpecialSounds reverseSound;


    /// <summary>
    /// Index into changeGearVelocity and into the gearbox gear ratios; GearBox keeps it between 0
    /// and the last threshold index.
    /// </summary>
    private int currentGear;
    private bool allowAirPressure;
    private float engineRPM;
    private float initialLife;

    /// <summary>
    /// Captured in InitializeCar before the shield may be zeroed, so the shield fraction sent to
    /// the interface starts at 0 when the reward was not seen.
    /// </summary>
    private float initialShield;
    private Transform steeringWheel;

    [SerializeField] private GameObject sparkleParticle;
    private bool engineStartDone;
    /// <summary>
    /// Smoothed ratio of speed to the current gear's threshold, capped at 1.1; it sets engine pitch
    /// and volume and is what GetEngineRPM reports.
    /// </summary>
    private float valueRPMNeedle;

    private CarGraphicProperties carGraphicProperties;

    [SerializeField] private Transform cameraHolder;
    private SoundLoaderManager soundLoader;

    /// <summary>
    /// Velocity saved by Pause and restored by Resume.
    /// </summary>
    private Vector3 velocity;
    public Transform[] doorPosition;

    /// <summary>
    /// Speed thresholds per gear, filled by InitializeCar; Move reads index 1 as the reverse speed
    /// limit, so at least two entries are needed.
    /// </summary>
    private List<float> changeGearVelocity = new List<float>();
    private int noOfGears = 5;
    private float life = 100;
    private float shield = 30;
    /// <summary>
    /// Set from the direction-changed event; -1 means reversing and any other value is treated as
    /// forward.
    /// </summary>
    private int reverse = 1;
    /// <summary>
    /// Cleared when the wheel graphics can't be found, which stops syncing every wheel visual.
    /// </summary>
    private bool updateWheels = true;

    /// <summary>
    /// The event is static, so one trigger reaches every subscribed car in the scene.
    /// </summary>
    public static event HornPressed onHornPressed;

    public static void TriggerHornPressedEvent ()
    {
        if (onHornPressed != null) onHornPressed();
    }

    public static event PeopleLoaded onPeopleLoaded;

    public static void TriggerPeopleLoadedEvent ()
    {
        if (onPeopleLoaded != null) onPeopleLoaded();
    }

    public static event ShowHideDriver onShowHideDriver;

    public static void TriggerShowHideDriverEvent (bool val)
    {
        if (onShowHideDriver != null) onShowHideDriver(val);
    }

    protected SoundLoaderManager SoundLoader {
        get {
            // Resolved from the game manager on first use and cached afterwards.
            if (soundLoader == null) soundLoader = GameManager.Instance.SoundLoader;
            return soundLoader;
        }
    }

    public void ApplyLocalPositionToVisuals (WheelCollider collider, Transform graphics)
    {
        Vector3 position;
        Quaternion rotation;
        // Copies the collider's simulated world pose, including spin and suspension travel, onto
        // the visual wheel.
        collider.GetWorldPose(out position, out rotation);
        graphics.transform.position = position;
        graphics.transform.rotation = rotation;
    }

    public void InitializeCar (bool isTrailer)
    {
        // Starting values are saved first; damage, the interface fractions and GetDamagePercent
        // all divide by them.
        initialLife = life;
        initialShield = shield;

        // Without the reward the car starts with no shield, so all damage goes straight to life.
        if (!GameManager.Instance.VideoRewardManager.GetVideoRewardForLessDamageWasSeen()) {
            shield = 0;
        }

        GameObject carGraphics = InstantiateGraphics();
        carGraphics.transform.SetParent(graphicsHolder);

        Transform wheelHolder = carGraphics.transform.FindChild("Wheels");
        Debug.Log("WHEELS " + wheelHolder);
        // Expects Wheels/Ax0/Left and Right, then Ax1 and so on, one per axle; any missing node
        // throws, and the catch disables wheel syncing for all axles, even ones already mapped.
        try {
            for (int i = 0; i < axleInfos.Count; i++) {
                axleInfos[i].leftWheelGraphic = wheelHolder.FindChild("Ax" + i).FindChild("Left");
                axleInfos[i].rightWheelGraphic = wheelHolder.FindChild("Ax" + i).FindChild("Right");
            }
        } catch {
            updateWheels = false;
        }

        carGraphicProperties = carGraphics.GetComponent<CarGraphicProperties>();

        // The isTrailer argument decides this, not the isTrailer field.
        if (!isTrailer) steeringWheel = carGraphicProperties.SteeringWheelGraphic;

        carRigidBody = gameObject.GetComponent<Rigidbody>();
        // Lowers y by 0.5, keeps z and sets x to 0.
        carRigidBody.centerOfMass = new Vector3(0.0f, carRigidBody.centerOfMass.y - 0.5f, carRigidBody.centerOfMass.z);

        carEngine = new SpecialSounds(engine.engineSoundProperties.engineSound, null);
        SoundLoader.AddSpecialSound(carEngine, true);
        // The engine loop starts silent; GearBox raises its volume only after the start sequence
        // sets engineStartDone.
        carEngine.SetVolume(0);

        reverseSound = new SpecialSounds(engine.reverseSound.sound, null);
        SoundLoader.AddSpecialSound(reverseSound, true);
        reverseSound.StopSound();
        reverseSound.SetVolume(engine.reverseSound.volume);

        // Example: a change percentage of 20 with maxSpeed 30 gives 20 * 30 / 100 = 6 as that
        // gear's threshold.
        noOfGears = engine.engineSoundProperties.gearbox.gearRatio.Length;
        for (int i = 0; i < (engine.engineSoundProperties.gearbox.changeGearPercentage.Length); i++)
        {
            changeGearVelocity.Add(engine.engineSoundProperties.gearbox.changeGearPercentage[i] * engine.maxSpeed / 100);
        }

        // Only a driven vehicle listens to the direction, horn, passenger and driver events.
        if (!isTrailer) {
            LevelManager.onDirectionChanged += HandleonDirectionChanged;
            onHornPressed += HandleonHornPressed;
            onPeopleLoaded += HandleonPeopleLoaded;
            onShowHideDriver += HandleonShowHideDriver;
        }

        initialized = true;

        // The start sound plays after 0.5 s, and EngineStartSound sets engineStartDone one second
        // later, so the engine loop becomes audible about 1.5 s after initialization.
        Invoke("EngineStartSound", 0.5f);
        Debug.Log("trigger1");
        // Reports a damage fraction of 0 and the shield fraction, which is 0 if the shield was
        // removed above.
        InGameInterface.TriggerLifeChangeEvent(1f - life / initialLife, shield / initialShield);
    }

    /// <summary>
    /// Returns the children of cameraHolder in hierarchy order, or null when no holder is assigned.
    /// </summary>
    internal Transform[] GetAllCamaraPositions ()
    {
        Debug.Log("bbb" + cameraHolder);
        if (cameraHolder != null) {
            Debug.Log("aaaaaaaa");
            Transform[] cameraPositions = new Transform[cameraHolder.childCount];

            for (int i = 0; i < cameraHolder.childCount; i++) cameraPositions[i] = cameraHolder.GetChild(i);
            return cameraPositions;
        }

        return null;
    }

    public float GetCarVelocity ()
    {
        return carRigidBody.velocity.magnitude;
    }

    private void HandleonDirectionChanged (int val)
    {
        reverse = val;
    }

    private void HandleonHornPressed ()
    {
        HornSound();
    }

    public float GetEngineRPM ()
    {
        // The absolute value keeps the gauge non-negative.
        return Mathf.Abs(valueRPMNeedle);
    }

    public GameObject InstantiateGraphics ()
    {
        Debug.Log("instantiate graphic " + gameObject.name);
        GameObject carGraphics = Instantiate<GameObject>(graphicsPrefab);
        carGraphics.transform.SetParent(graphicsHolder);
        carGraphics.transform.localPosition = Vector3.zero;
        carGraphics.transform.localEulerAngles = Vector3.zero;

        return carGraphics;
    }

    public void MakeItKinematic ()
    {
        // On the Buildings layer this car now damages other cars that hit it, through their own
        // OnCollisionEnter.
        gameObject.GetComponent<Rigidbody>().isKinematic = true;
        gameObject.SetLayer(LayerMask.NameToLayer("Buildings"), true);
    }

    internal Transform GetWatchPoint ()
    {
        return watchPoint;
    }

    internal InGameCameraProperties GetCarCamera ()
    {
        return carCamera;
    }

    internal HookProperties GetHook ()
    {
        return hook;
    }

    public void Stop ()
    {
        carRigidBody.velocity = Vector3.zero;
    }

    private void SteeringWheelRotate (float value)
    {
        // A steerPercent of 0.25 turns the wheel by -90 degrees around z; full lock is a whole
        // turn.
        steeringWheel.localEulerAngles = new Vector3(0, 0, -value * 360);
    }

    public void Move (InputProperties userInput)
    {
        if (initialized) {
            // Torque is divided by the current gear ratio: maxMotorTorque 400, ratio 4 and half
            // throttle give 400 / 4 * 0.5 = 50.
            float motor = (engine.maxMotorTorque / engine.engineSoundProperties.gearbox.gearRatio[currentGear]) * userInput.accelerationPercent;
            float steering = engine.maxSteeringAngle * userInput.steerPercent;

            if (steeringWheel != null) {
                SteeringWheelRotate(userInput.steerPercent);
            }

            // The reverse sound and lights run only while effects are on, the car is reversing and
            // the level is still running; they are switched off as soon as any of these stops
            // being true.
            if (SoundLoader.GetFxStatus() && reverse == -1 && LevelManager.Instance.LevelIsEnded() == false) {
                if (!reverseSound.IsPlaying()) {
                    if (carGraphicProperties != null && carGraphicProperties.reverseLights != null) {
                        carGraphicProperties.reverseLights.SetActive(true);
                    }

                    reverseSound.PlaySound();
                }
            } else {
                if (reverseSound.IsPlaying()) {
                    if (carGraphicProperties != null && carGraphicProperties.reverseLights != null) {
                        carGraphicProperties.reverseLights.SetActive(false);
                    }

                    reverseSound.StopSound();
                }
            }

            // Brake lights are cleared on every call and lit again below only while brake is held.
            if (carGraphicProperties != null && carGraphicProperties.brakeLights != null &&
                carGraphicProperties.brakeLights.activeInHierarchy) {
                carGraphicProperties.brakeLights.SetActive(false);
            }

            // Arms the air-pressure sound once speed has gone above 5.
            AllowAirPressureSound();

            // Gear and engine-sound updates stop when the level ends.
            if (LevelManager.Instance.LevelIsEnded() == false) {
                GearBox(userInput.accelerationPercent);
            }

            foreach (AxleInfo axleInfo in axleInfos) {
                if (axleInfo.steering) {
                    axleInfo.leftWheel.steerAngle = steering;
                    axleInfo.rightWheel.steerAngle = steering;
                }

                if (userInput.brake) {
                    if (carGraphicProperties != null && carGraphicProperties.brakeLights != null &&
                        !carGraphicProperties.brakeLights.activeInHierarchy) {
                        carGraphicProperties.brakeLights.SetActive(true);
                    }

                    axleInfo.leftWheel.brakeTorque = engine.maxBrekeTorque;
                    axleInfo.rightWheel.brakeTorque = engine.maxBrekeTorque;

                    // Called once per axle, but the allowAirPressure flag lets only the first call
                    // play, and only below speed 0.5.
                    AirPressureSound();
                } else {
                    axleInfo.leftWheel.brakeTorque = 0;
                    axleInfo.rightWheel.brakeTorque = 0;
                    if (axleInfo.motor) {
                        // Forward drive gets torque below maxSpeed; reverse is capped at the
                        // second gear threshold, so with thresholds 6 and 12 the motor is cut when
                        // reversing at 12.
                        if ((reverse != -1 && carRigidBody.velocity.magnitude < engine.maxSpeed) ||
                            (reverse == -1 && carRigidBody.velocity.magnitude < changeGearVelocity[1])) {
                            axleInfo.leftWheel.motorTorque = motor;
                            axleInfo.rightWheel.motorTorque = motor;
                        } else {
                            axleInfo.leftWheel.motorTorque = 0f;
                            axleInfo.rightWheel.motorTorque = 0f;
                        }
                    }
                }

                if (updateWheels) {
                    ApplyLocalPositionToVisuals(axleInfo.leftWheel, axleInfo.leftWheelGraphic);
                    ApplyLocalPositionToVisuals(axleInfo.rightWheel, axleInfo.rightWheelGraphic);
                }
            }
        }
    }

    private void AirPressureSound ()
    {
        if (SoundLoader.GetFxStatus() && engine.airPressureSound.willPlay) {
            // Plays once per stop: the flag is cleared here and re-armed only after the car goes
            // above speed 5 again.
            if (carRigidBody.velocity.magnitude < 0.5f && allowAirPressure) {
                allowAirPressure = false;
                GameManager.Instance.SoundLoader.AddFxSound(engine.airPressureSound.sound, false);
            }
        }
    }

    private void HitSound ()
    {
        if (SoundLoader.GetFxStatus() && engine.impactSound.willPlay) {
            GameManager.Instance.SoundLoader.AddFxSound(engine.impactSound.sound, false);
        }
    }

    private void GearShiftSound ()
    {
        if (SoundLoader.GetFxStatus() && engine.gearShiftSound.willPlay) {
            GameManager.Instance.SoundLoader.AddFxSound(engine.gearShiftSound.sound, false);
        }
    }

    private void HornSound ()
    {
        if (SoundLoader.GetFxStatus() && engine.hornSound.willPlay) {
            GameManager.Instance.SoundLoader.AddFxSound(engine.hornSound.sound, false);
        }
    }

    private void EngineStartSound ()
    {
        if (SoundLoader.GetFxStatus() && engine.startEngineSound.willPlay) {
            GameManager.Instance.SoundLoader.AddFxSound(engine.startEngineSound.sound, false);
        }

        // engineStartDone is set one second later whether or not the start sound played.
        Invoke("EngineLoopSoundStart", 1f);
    }

    private void EngineLoopSoundStart ()
    {
        engineStartDone = true;
    }

    private void AllowAirPressureSound ()
    {
        if (carRigidBody.velocity.magnitude > 5) {
            allowAirPressure = true;
        }
    }

    internal void Pause ()
    {
        // Making the body kinematic freezes it; its velocity is kept so Resume continues at the
        // same speed.
        velocity = carRigidBody.velocity;
        carRigidBody.isKinematic = true;
    }

    internal void Resume ()
    {
        carRigidBody.isKinematic = false;
        carRigidBody.velocity = velocity;
    }

    internal void HardBrake ()
    {
        foreach (AxleInfo axleInfo in axleInfos) {
            // A fixed large brake torque that stays until Move next writes brake torque.
            axleInfo.leftWheel.brakeTorque = 10000f;
            axleInfo.rightWheel.brakeTorque = 10000f;
        }
    }

    internal int GetDamagePercent ()
    {
        // Truncated percentage of life lost: initialLife 100 and life 62.5 give 37.
        return (int)(((initialLife - life) * 100) / initialLife);
    }

    private void EngineSoundController ()
    {
        // Pitch and volume scale linearly with the needle: minPitch 0.8, maxPitch 1.6 and needle
        // 0.5 give 0.8 + 0.4 = 1.2. Values above max + 0.1 are clamped, which allows a slight
        // overshoot while the needle is above 1.
        float targetPitch = engine.engineSoundProperties.minPitch + Mathf.Abs(
            (engine.engineSoundProperties.maxPitch - engine.engineSoundProperties.minPitch) * valueRPMNeedle);
        float targetVolume = engine.engineSoundProperties.minVolume + Mathf.Abs(
            (engine.engineSoundProperties.maxVolume - engine.engineSoundProperties.minVolume) * valueRPMNeedle);

        if (targetPitch > engine.engineSoundProperties.maxPitch + 0.1f) {
            targetPitch = engine.engineSoundProperties.maxPitch + 0.1f;
            carEngine.SetPitch(engine.engineSoundProperties.maxPitch + 0.1f);
        } else {
            carEngine.SetPitch(targetPitch);
        }

        if (targetVolume > engine.engineSoundProperties.maxVolume + 0.1f) {
            carEngine.SetVolume(engine.engineSoundProperties.maxVolume + 0.1f);
        } else {
            carEngine.SetVolume(targetVolume);
        }
    }

    private void GearBox (float acc)
    {
        // Downshifts use a 40% margin below the threshold. With thresholds 6 and 12 in gear 1, the
        // box upshifts above 12 while accelerating, but downshifts only below 12 - 4.8 = 7.2 and
        // only without throttle.
        float previousGearOffset = (changeGearVelocity[currentGear] * 40) / 100;

        if (GetCarVelocity() > changeGearVelocity[currentGear] && acc > 0) {
            currentGear++;
            if (currentGear >= changeGearVelocity.Count) {
                currentGear = changeGearVelocity.Count - 1;
            } else {
                GearShiftSound();
            }
        } else if (GetCarVelocity() < changeGearVelocity[currentGear] - previousGearOffset && acc <= 0 && currentGear > 0) {
            currentGear--;
            if (currentGear < 0) {
                currentGear = 0;
            } else {
                GearShiftSound();
            }
        }

        // At or below speed 1 the box always drops back to the first gear.
        if (GetCarVelocity() <= 1) {
            currentGear = 0;
        }

        // engineRPM is speed as a fraction of the current gear's threshold; the needle eases
        // toward it by 5 × deltaTime per call.
        engineRPM = GetCarVelocity() / changeGearVelocity[currentGear];
        valueRPMNeedle = Mathf.Lerp(valueRPMNeedle, engineRPM, Time.deltaTime * 5);

        if (valueRPMNeedle > 1.1f) {
            valueRPMNeedle = 1.1f;
        }

        if (SoundLoader.GetFxStatus() && engineStartDone) {
            EngineSoundController();
        } else {
            // Until the start sequence finishes, or while effects are off, the engine loop stays
            // muted.
            carEngine.SetVolume(0);
        }
    }

    private void HandleonPeopleLoaded ()
    {
        // A coin flip picks whether to fill from the first or the last child; each event shows one
        // hidden passenger, and nothing happens when all are visible.
        if (carGraphicProperties.peopleHolder) {
            var randNumber = Random.Range(0, 2);

            if (randNumber == 0) {
                for (int i = 0; i < carGraphicProperties.peopleHolder.childCount; i++) {
                    if (carGraphicProperties.peopleHolder.GetChild(i).gameObject.activeInHierarchy == false) {
                        carGraphicProperties.peopleHolder.GetChild(i).gameObject.SetActive(true);
                        return;
                    }
                }
            } else {
                for (int i = carGraphicProperties.peopleHolder.childCount - 1; i >= 0; i--) {
                    if (carGraphicProperties.peopleHolder.GetChild(i).gameObject.activeInHierarchy == false) {
                        carGraphicProperties.peopleHolder.GetChild(i).gameObject.SetActive(true);
                        return;
                    }
                }
            }
        }
    }

    private void HandleonShowHideDriver (bool value)
    {
        Debug.Log("aaaaaaaaaa" + carGraphicProperties);
        // true hides the driver and false shows it.
        carGraphicProperties.driver.SetActive(!value);
    }

    private void OnDestroy ()
    {
        // Unsubscribing always runs; for trailers the handlers were never added, and removing them
        // from a C# event has no effect.
        LevelManager.onDirectionChanged -= HandleonDirectionChanged;
        onHornPressed -= HandleonHornPressed;
        onPeopleLoaded -= HandleonPeopleLoaded;
        onShowHideDriver -= HandleonShowHideDriver;

        // Exceptions raised while stopping sounds during teardown are swallowed.
        try {
            GameManager.Instance.SoundLoader.StopSpecialSounds();
        } catch { }
    }

    private void TakeDamage (float percent)
    {
        // The incoming percent is cut to a third; the shield absorbs it first and any overflow
        // carries into life. Example: shield 5 and a 30 percent hit give 10, so shield becomes -5,
        // life drops by 5 and shield returns to 0.
        percent = percent / 3;

        // Once life is gone, further hits are ignored, so the failed event fires only once.
        if (life <= 0) return;

        if (shield > 0) {
            shield -= percent;
        } else {
            life -= percent;
        }
        if (shield < 0) {
            life += shield;
            shield = 0;
        }

        InGameInterface.TriggerLifeChangeEvent(1f - life / initialLife, shield / initialShield);

        if (life <= 0) {
            LevelManager.TriggerLevelFailedEvent(true);
            StopSounds();
        }
    }

    public void UpdateLife ()
    {
        // Sets life to half the starting value and reports a shield fraction of 0 without changing
        // the shield field.
        life = initialLife / 2;
        Debug.Log("trigger3");
        InGameInterface.TriggerLifeChangeEvent(1f - life / initialLife, 0);
    }

    public float GetLife ()
    {
        return life;
    }

    public void StopSounds ()
    {
        reverseSound.StopSound();
        carEngine.SetVolume(0);
    }

    private void OnCollisionEnter (Collision collision)
    {
        if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Buildings")
            || collision.collider.gameObject.layer == LayerMask.NameToLayer("Bot")) {
            // Impacts slower than 2 are ignored. The damage percent is relative speed over
            // maxSpeed: 6 against maxSpeed 30 gives 20, which TakeDamage cuts to about 6.7.
            if (collision.relativeVelocity.magnitude > 2) {
                var percent = collision.relativeVelocity.magnitude / engine.maxSpeed * 100;
                TakeDamage(percent);

                if (sparkleParticle != null) {
                    var particle = Instantiate(sparkleParticle);
                    // The spark is spawned at the first contact point.
                    particle.transform.position = collision.contacts[0].point;
                    particle.transform.rotation = Quaternion.identity;
                }

                HitSound();
            }
        }

        // Touching an object on the Airplane layer fails the level whatever the damage.
        if (collision.gameObject.layer == LayerMask.NameToLayer("Airplane")) {
            Debug.Log("AM LOVIT MASINA");
            LevelManager.TriggerLevelFailedEvent(false);
        }
    }
}
