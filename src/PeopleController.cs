/*
 * Moves one pedestrian inside a rotated rectangular area, alternating between idling for a random
 * 0.5 to 2 seconds and walking by rigidbody velocity to a random point, with the walk animation
 * following. SetAreaProperties stores the area and starts the cycle; WaitsForTheBus and then
 * SetCarDestination send a waiting person straight to the car door. Touching the truck boards the
 * person if it was heading there, otherwise it fails the level.
 */
using UnityEngine;

public class PeopleController : MonoBehaviour
{  
    [SerializeField]
    private Transform pointsHolder;
    private Rigidbody peopleRigidbody;
    private bool walk;
    private Vector3 targetPosition;
    private Vector3 lastTargetPosition;
    [SerializeField]
    private Animator animator;
    private bool isWaitingTheBus;
    private int area;
    private Vector3 areaPosition;
    private Vector3 areaRotation;
    private Vector3 areaScale;
    /// <summary>
    /// Once set it is never cleared here: the random walk stops and Update keeps steering toward
    /// targetPosition.
    /// </summary>
    private bool goToDestination;

    [SerializeField]
    private float moveSpeed = 1.5f;

    void Start()
    {
        peopleRigidbody = transform.GetComponent<Rigidbody>();
    }

    public void WaitsForTheBus(int _area)
    {
        isWaitingTheBus = true;
        area = _area;
    }

    public void SetAreaProperties(Vector3 _pos, Vector3 _rotation, Vector3 _scale)
    {
        areaPosition = _pos;
        areaRotation = _rotation;
        areaScale = _scale;
        GetAPointToWalk();
    }

    void GetAPointToWalk()
    {
        if (!goToDestination)
        {
            // Int Range excludes its upper bound, so this is a coin flip between idling (1) and
            // picking a new point (2).
            int getRandom = Random.Range(1, 3);

            if (getRandom == 1)
            {
                walk = false;
                SetAnimator(walk);
                Invoke("GetAPointToWalk", Random.Range(0.5f, 2f));
            }
            else
            {
                // Sample in the unrotated rectangle centred on the area, then rotate about the
                // centre; scale (4,1,6) gives x in -2..2 and z in -3..3 before rotation.
                float x = Random.Range(-areaScale.x / 2f, areaScale.x / 2f);
                float z = Random.Range(-areaScale.z / 2f, areaScale.z / 2f);
                targetPosition = RotatePointAroundPivot(new Vector3(x, 0f, z) + areaPosition, areaPosition, areaRotation);
                targetPosition = new Vector3(targetPosition.x, 0, targetPosition.z);

                // An identical point would not move the person, so it idles and retries instead.
                if (lastTargetPosition == targetPosition)
                {
                    walk = false;
                    SetAnimator(walk);
                    Invoke("GetAPointToWalk", Random.Range(0.5f, 2f));
                }
                else
                {
                    lastTargetPosition = targetPosition;
                    walk = true;
                    SetAnimator(walk);
                }
            }
        }
    }

    Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
    {
        Vector3 dir = point - pivot;
        dir = Quaternion.Euler(angles) * dir;
        point = dir + pivot;
        return point;
    }

    void CanWalk(Vector3 targetPos)
    {
        // The vertical part is zeroed after normalising, so ground speed drops below moveSpeed
        // when the target is at a different height.
        peopleRigidbody.velocity = (targetPos - transform.position).normalized * moveSpeed;
        peopleRigidbody.velocity = new Vector3(peopleRigidbody.velocity.x, 0f, peopleRigidbody.velocity.z);

        LookAtTargetPoint();
    }

    /// <summary>
    /// Only the yaw of the look rotation is kept so the person stays upright.
    /// </summary>
    void LookAtTargetPoint()
    {
        var relativePos = targetPosition - transform.position;
        var rotation = Quaternion.LookRotation(relativePos);
        var euler = rotation.eulerAngles;
        euler.x = 0;
        euler.z = 0;
        rotation.eulerAngles = euler;
        transform.rotation = rotation;
    }
    
    void SetAnimator(bool value)
    {
        animator.SetBool("walk", value);
    }

    public void SetCarDestination(int _area, Vector3 destination)
    {
        // Only people waiting in the requested area respond; others keep wandering.
        if (area == _area && isWaitingTheBus)
        {
            walk = false;
            targetPosition = destination;
            goToDestination = true;
            SetAnimator(goToDestination);
        }
    }

    private void Update()
    {
        if (walk)
        {
            CanWalk(targetPosition);

            // Arrival radius is 1 unit; the person then stops and the next choice is scheduled 0.5
            // to 2 seconds later.
            if (Vector3.Distance(transform.position, targetPosition) < 1f)
            {
                walk = false;
                SetAnimator(walk);
                peopleRigidbody.velocity = Vector3.zero;
                peopleRigidbody.angularVelocity = Vector3.zero;
                Invoke("GetAPointToWalk", Random.Range(0.5f, 2f));
            }
        }
        else if (!walk && !goToDestination)
        {
            peopleRigidbody.velocity = Vector3.zero;
            peopleRigidbody.angularVelocity = Vector3.zero;
        }
        else if (goToDestination)
        {
            // There is no arrival check on the way to the car; movement continues until the truck
            // is touched.
            CanWalk(targetPosition);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Truck"))
        {
            if (goToDestination)
            {
                Debug.Log("AM URCAT IN MASINA");
                PeopleManager.TriggerPeopleLoadedEvent(area);
                Destroy(gameObject);
            }
            else
            {
                Debug.Log("AM LOVIT MASINA");
                LevelManager.TriggerLevelFailedEvent(false);
            }
        }
    }
}
