/*
 * Judges a car on one parking space from its floor and wall triggers. ParkingManager can move the
 * space and show or hide it.
 */
using UnityEngine;

public class ParkingScript : MonoBehaviour 
{
    public ColliderHit floor;
    public ColliderHit[] walls;

    public ParkingResult IsParked()
    {
        // A nonzero floor yaw means something is on the floor. Touching any wall gives OnParking.
        // Otherwise the car's yaw must be within 30 degrees of the floor's; DeltaAngle wraps, so
        // 350 against 10 is 20 apart and counts as Correct.
        if(floor.CheckCollisionStatus() != 0f)
        {
            for (int j = 0; j < walls.Length; j++)
            {
                if (walls[j].CheckCollisionStatus() != 0f)
                {
                    return ParkingResult.OnParking;
                }
            }

            if(Mathf.Abs(
                Mathf.DeltaAngle(floor.transform.eulerAngles.y, 
                    floor.CheckCollisionStatus())) < 30f)
            {
                return ParkingResult.Correct;
            }
            else
            {
                return ParkingResult.WrongWay;
            }
        }
        else
        {
            return ParkingResult.Outside;
        }
    }

    internal void Disable()
    {
        gameObject.SetActive(false);
    }

    internal void Enable()
    {
        gameObject.SetActive(true);
    }

    public void Positionate(SerializableTransform location)
    {
        transform.localPosition = location.position;
        transform.localEulerAngles = location.rotation;
    }
}
