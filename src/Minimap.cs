/*
 * Draws a scrolling, rotating minimap. World X and Z are scaled by moveFactor onto the graphics,
 * which scroll by the distance moved and turn about the player marker with the car's heading.
 * LevelManager calls Initialize after a delay, then UpdateMinimap on each physics step, and
 * SetParkingPosition when the target changes. A clone of the parking marker is clamped to the
 * mask's corners so the target stays visible at the map edge.
 */
using UnityEngine;
using UnityEngine.UI;

public class Minimap : MonoBehaviour 
{
    public Transform leftMargin;
    public Transform rightMargin;
    public Transform graphics;
    public Transform parking;
    public Transform mapPlayer;

    public RectTransform mask;


    private Transform player;
    private const float worldSize = 2453.47f;
    private const float topMargin = 81;
    private const float sideMargin = 110;

    private float minimapSize;
    private float moveFactor;
    private float initialYPoz;

    private Vector3 mapParkingPosition;

    private bool initialized;

    private float topOffset;

    private float initialXPoz;
    private float oldAngle;
    private float deltaAngle;
    private float newAngle;
    private Vector2 oldPoz;
    private float deltaPoz;
    private Vector2 newPoz;
    private Vector3[] corners;
    private GameObject parkingClone;

    private int direction = 1;

    internal void Initialize(Transform transform, Transform _parking)
    {
        LevelManager.onDirectionChanged += DirectionChanged;
        initialized = true;
        player = transform;
        minimapSize = rightMargin.transform.position.x - leftMargin.transform.position.x;

        // UI units per world unit. Margins 220 apart give 220 / 2453.47, about 0.0897.
        moveFactor = minimapSize / worldSize;

        // Distance from offsetMax.y to 1024. SetParkingPosition shifts the parking marker up by
        // this amount.
        topOffset = 1024 - graphics.GetComponent<RectTransform>().offsetMax.y;

        initialYPoz = graphics.transform.position.y;
        initialXPoz = graphics.transform.position.x;
        // SetParkingPosition needs initialXPoz and initialYPoz, so it runs only after they are
        // set.
        SetParkingPosition(_parking);
        // The map is moved opposite to the player's X and Z so the player's world spot lands at
        // the initial position.
        graphics.transform.position = new Vector3(
            initialXPoz - player.transform.position.x * moveFactor,
            initialYPoz - player.transform.position.z * moveFactor,
            graphics.transform.position.z);

        oldPoz = new Vector2(player.transform.position.x, player.transform.position.z);
        // The mask's world corners are taken once, bottom-left at index 0 and top-right at index
        // 2. They are the clamp bounds used in ParkingIsVisible.
        corners = new Vector3[4];
        mask.GetWorldCorners(corners);

        // The clone is the marker that is shown. The hidden original keeps the unclamped target
        // position.
        parkingClone = Instantiate(parking.gameObject);
        parkingClone.transform.SetParent(parking.parent, false);

        parking.gameObject.SetActive(false);
    }

    private void DirectionChanged(int _direction)
    {
        direction = _direction;
    }

    public void SetParkingPosition(Transform _parking)
    {
        Vector3 pozit = graphics.transform.position;
        Quaternion rot = graphics.transform.rotation;

        // The marker is placed while the map is at its initial, unrotated pose, and then the saved
        // pose is restored. A parking at world x 1000 with a factor of 0.09 sits 90 units right of
        // initialXPoz.
        graphics.transform.rotation = Quaternion.identity;

        graphics.transform.position = new Vector3(
            initialXPoz,
            initialYPoz,
            graphics.transform.position.z);

        mapParkingPosition = new Vector3(
            initialXPoz + _parking.transform.position.x * moveFactor,
            initialYPoz + _parking.transform.position.z * moveFactor,
            parking.transform.position.z);

        parking.transform.position = mapParkingPosition;

        graphics.transform.position = pozit;
        graphics.transform.rotation = rot;

        parking.GetComponent<RectTransform>().offsetMax = new Vector2(
            parking.GetComponent<RectTransform>().offsetMax.x,
            parking.GetComponent<RectTransform>().offsetMax.y + topOffset);

        parking.GetComponent<RectTransform>().offsetMin = new Vector2(
            parking.GetComponent<RectTransform>().offsetMin.x,
            parking.GetComponent<RectTransform>().offsetMin.y + topOffset);
    }

    internal void UpdateMinimap()
    {
        if(initialized)
        {
            ParkingIsVisible();

            newPoz = new Vector2(player.transform.position.x, player.transform.position.z);
            deltaPoz = Vector2.Distance(oldPoz, newPoz) * moveFactor;
            // Only the distance moved is used: the map is turned so the heading points up, so it
            // scrolls down the screen, with direction giving the sign for reversing.
            graphics.transform.Translate(new Vector3(0f, -deltaPoz * direction, 0f), Space.World);
            oldPoz = newPoz;

            newAngle = -player.transform.localEulerAngles.y;

            // oldAngle starts at 0, so the first update turns the map by the full heading. A yaw
            // going from 359 to 1 gives -358, the same turn as +2.
            deltaAngle = oldAngle - newAngle;

            oldAngle = newAngle;

            graphics.transform.RotateAround(mapPlayer.position, new Vector3(0f, 0f, 1f), deltaAngle);
        }
    }

    private bool IsPointInside(Vector3[] rect, Vector3 point)
    {
        Debug.Log(point);
        if (point.x < rect[0].x || point.y < rect[0].y || point.x > rect[2].x || point.y > rect[2].y)
        {
            return false;
        }
        return true;
    }

    private void ParkingIsVisible()
    {
        // Clamping to the mask corners pins the clone to the map edge when the target lies outside
        // the visible area.
        float x = Mathf.Clamp(parking.position.x, corners[0].x, corners[2].x);
        float y = Mathf.Clamp(parking.position.y, corners[0].y, corners[2].y);
        
        parkingClone.transform.position = new Vector3(x, y, parking.position.z);
    }

    void OnDestroy()
    {
        LevelManager.onDirectionChanged -= DirectionChanged;
    }
}
