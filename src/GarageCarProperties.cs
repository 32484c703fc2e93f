/*
 * Plain data holders for the garage table in GameStatusTracker. GarageCarProperties stores a car's
 * value, display name, tier label, delivery time and deliver-now price, plus an array of
 * CarProperty rows, each pairing a label and an integer with an icon kind. Both constructors copy
 * their arguments as given, with no checks.
 */
using UnityEngine;

public class GarageCarProperties
{
    public int value;
    public string name;
    public string tier;
    public int deliveryTime;
    public int deliveryNowPrice;
    
    public CarProperty[] carProperty;

    public GarageCarProperties( int _value, string _name, string _tier, int _deliveryTime, int _deliveryNowPrice, CarProperty[] _carProperty)
    {
        value = _value;
        name = _name;
        tier = _tier;
        deliveryTime = _deliveryTime;
        deliveryNowPrice = _deliveryNowPrice;
        carProperty = _carProperty;
    }

}

public class CarProperty
{
    public string propertyName;
    public int propertyValue;
    public CarPropertyIcon propertyIcon;

    public CarProperty( string _propertyName, int _propertyValue, CarPropertyIcon _propertyIcon )
    {
        propertyName = _propertyName;
        propertyValue = _propertyValue;
        propertyIcon = _propertyIcon;
    }
    
}
