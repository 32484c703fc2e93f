using UnityEngine;

/// <summary>
/// A Facebook user as ICustomFacebook reports it.
/// </summary>
public class FbUser
{
    public string id;
    public string name;
}
