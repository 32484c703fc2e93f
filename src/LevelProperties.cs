/*
 * Serializable data describing a level: its start point, reward, requirements and lists of parking
 * spots, passenger areas, circuits and other road blocks. Positions are stored as
 * SerializableTransform values (position, Euler rotation, scale) so they can be saved and later
 * applied to scene objects. Conditions and AllLevelsRequirements hold a per-level summary of
 * requirements and reward.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LevelProperties
{
    public string name;
    public int reward;
    public SerializableTransform startPosition;
    public Trailers requiredTrailer;
    public CarCategories requiredCategory;
    public CarUpgrades requiredUpgrade;
    public List<SerializableTransform> parkings;
    public List<PeopleArea> peopleAreas;
    public List<Circuit> circuits;
    public List<RoadBlock> others;

    /// <summary>
    /// A new level starts with zero position and rotation at unit scale, Upgrade1 required, one
    /// default parking at the origin and empty lists, so none of the lists is null.
    /// </summary>
    public LevelProperties()
    {
        startPosition = new SerializableTransform(Vector3.zero, Vector3.zero, Vector3.one);
        requiredUpgrade = CarUpgrades.Upgrade1;
        List<SerializableTransform> newList = new List<SerializableTransform>();
        newList.Add(new SerializableTransform(Vector3.zero, Vector3.zero, Vector3.one));
        parkings = newList;
        peopleAreas = new List<PeopleArea>();
        circuits = new List<Circuit>();
        others = new List<RoadBlock>();
    }
}

[System.Serializable]
public class SerializableTransform
{
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;

    public SerializableTransform(Vector3 _position, Vector3 _rotation, Vector3 _scale)
    {
        position = _position;
        rotation = _rotation;
        scale = _scale;
    }

    /// <summary>
    /// Copies local values, so the stored data is relative to the transform's parent, and rotation
    /// is kept as Euler angles.
    /// </summary>
    public void UpdateTransform(Transform transform)
    {
        position = transform.localPosition;
        rotation = transform.localEulerAngles;
        scale = transform.localScale;
    }
}

[System.Serializable]
public class RoadBlock
{
    public SerializableTransform position;
    public string type;

    public RoadBlock(SerializableTransform _transform, string _type)
    {
        position = _transform;
        type = _type;
    }
}

[System.Serializable]
public class PeopleArea
{
    public SerializableTransform position;
    /// <summary>
    /// PeopleManager spawns totalPeople here and marks the first requiredPeople of them as waiting
    /// to board.
    /// </summary>
    public int totalPeople;
    public int requiredPeople;

    public PeopleArea(SerializableTransform _transform, int _totalPeople, int _requiredPeople)
    {
        position = _transform;
        totalPeople = _totalPeople;
        requiredPeople = _requiredPeople;
    }
}

[System.Serializable]
public class AllLevelsRequirements
{
    public List<Conditions> levelRequirements = new List<Conditions>();
}

[System.Serializable]
public class Conditions
{
    public string levelName;
    public CarCategories requiredCategory;
    public CarUpgrades requiredUpgrade;
    public int reward;
    public Vector3 position;
}

[System.Serializable]
public class Circuit
{
    public Circuits circuit;
    public List<Bots> bots;

    public Circuit(Circuits _circuit)
    {
        circuit = _circuit;
        bots = new List<Bots>();
    }
}
