/// <summary>
/// Holds a platform type byte and an elevation, both set once at construction.
/// </summary>
public class PlatformElevationPair
{
    public byte PlatformType { get; private set; }
    public float Elevation { get; private set; }
    public PlatformElevationPair(byte platformType, float elevation)
    {
        PlatformType = platformType;
        Elevation = elevation;
    }
}
