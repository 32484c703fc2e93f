// The host's part: what the InGame scene holds.
using System.Reflection;
using UnityEngine;

public static class InGameScene
{
	/// <summary>
	/// The level's manager (with its camera and the airplanes it starts and stops), the holder of
	/// objects left from editing levels, and the airport's airplanes with the zones that start them
	/// and their sound when the player's vehicle drives in.
	/// </summary>
	public static void Build()
	{
		var manager = new GameObject("LevelManager");
		var camera = new GameObject("MainCamera");
		camera.AddComponent<Camera>();
		camera.transform.SetParent(manager.transform);
		new GameObject("LevelSpecificObjects");

		Animator[] planes = { Airplane(new Vector3(150, 0, 330)), Airplane(new Vector3(185, 0, 330)) };
		Set(manager.AddComponent<AirplaneManager>(), "animator", planes);
		manager.AddComponent<LevelManager>().specialSoundProperties = new[]
		{
			new LevelManager.SpecialSoundProperties { type = SoundTriggerType.Airplane, sound = SoundNames.Airplane }
		};
		Set(Zone("AirplanesZone"), "airplaneTrigger", true);
		Zone("AirplanesSound").type = SoundTriggerType.Airplane;
	}

	static Animator Airplane(Vector3 position)
	{
		var plane = new GameObject("Airplane") { layer = LayerMask.NameToLayer("Airplane") };
		plane.transform.position = position;
		BoxCollider body = plane.AddComponent<BoxCollider>();
		body.center = new Vector3(0, 3, 0);
		body.size = new Vector3(30, 6, 30);
		return plane.AddComponent<Animator>();
	}

	static SoundTrigger Zone(string name)
	{
		var zone = new GameObject(name);
		zone.transform.position = new Vector3(165, 0, 290);
		BoxCollider box = zone.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(80, 5, 40);
		return zone.AddComponent<SoundTrigger>();
	}

	/// <summary>Sets a field the scene file would hold, public or not.</summary>
	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
