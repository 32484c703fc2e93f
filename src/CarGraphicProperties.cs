/*
 * Holds the references CarController reads for a car model: the steering wheel, lights, passenger
 * slots and driver. On Awake it hides every assigned light and every passenger child, so the car
 * starts dark and empty. CarController later turns on the brake and reverse lights and the
 * passengers as play requires.
 */
using UnityEngine;

public class CarGraphicProperties : MonoBehaviour
{
    public Transform SteeringWheelGraphic;
    public GameObject brakeLights;
    public GameObject reverseLights;
    public GameObject leftLight;
    public GameObject rightLight;
    public Transform peopleHolder;
    public GameObject driver;

    private void Awake ()
    {
        if (brakeLights != null) {
            brakeLights.SetActive(false);
        }

        if (reverseLights != null) {
            reverseLights.SetActive(false);
        }

        if (leftLight != null) {
            leftLight.SetActive(false);
        }

        if (rightLight != null) {
            rightLight.SetActive(false);
        }

        if (peopleHolder != null) {
            for (int i = 0; i < peopleHolder.childCount; i++) {
                peopleHolder.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
