/// <summary>
/// Identifies textures, grouped by the inline comments into geometry, backgrounds, icons and
/// in-game art. Each value follows from member order, so inserting a member shifts every later
/// value.
/// </summary>
public enum ImageType
{
    /*
     * Basic geometry textures.
     */
    Hexagon,
    Bolt,

    /*
     * Default backgrounds.
     */
    Blank,
    Gradient,
    BlueGradient,
    BlueGradientSide,
    BlueGradientSide2,

    /*
     * Default icons.
     */
    ArrowPointer,
    DefaultBackground,

    /*
     * In-Game textures.
     */
    BallBackground,
    BallForeground,
    BallStarground,
    BallMidground,
    PlatformBase,
    FalldownBackground,
    AnnexBorderEdge,
    AnnexTopEdge,
    AnnexSideEdge,
    CliffPlatform,
    Star0,
    Star1,
    Title,
    Hypercube,
    CloudForeground,
    CliffShadowNormal
}
