/// <summary>
/// Serializable pairing of a saved transform with a required trailer type value.
/// </summary>
[System.Serializable]
public class TrailersToPick
{
    public SerializableTransform trailerPosition;
    public Trailers requiredTrailer;

    public TrailersToPick(SerializableTransform _trailerPosition, Trailers _requiredTrailer)
    {
        trailerPosition = _trailerPosition;
        requiredTrailer = _requiredTrailer;
    }
}
