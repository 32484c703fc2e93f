/*
 * Asset type holding a vehicle's driving limits and sound settings, created from the editor's
 * asset menu under Properties/CarEngine. The engine sound pairs pitch and volume ranges with a
 * Gearbox asset. Each one-shot effect carries a willPlay switch, a SoundNames value and a volume.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CarEngine", menuName = "Properties/CarEngine", order = 1)]
public class CarProperties : ScriptableObject
{
	public float maxMotorTorque;
	public float maxBrekeTorque;
	public float maxSteeringAngle;
	public float maxSpeed;

	[System.Serializable]
	public struct EngineSoundProperties
	{
		public SoundNames engineSound;
		public float minPitch;
		public float maxPitch;
		public float minVolume;
		public float maxVolume;
		public Gearbox gearbox;
	}

	public EngineSoundProperties engineSoundProperties;

	[System.Serializable]
	public struct CarSoundEffectsProperties
	{
		public bool willPlay;
		public SoundNames sound;
		public float volume;
	}

	public CarSoundEffectsProperties reverseSound;
	public CarSoundEffectsProperties airPressureSound;
	public CarSoundEffectsProperties hornSound;
	public CarSoundEffectsProperties impactSound;
	public CarSoundEffectsProperties startEngineSound;
	public CarSoundEffectsProperties gearShiftSound;
}
