/// <summary>
/// Names screen regions for a window, including full screen, demo screen and Unspecified.
/// </summary>
public enum WindowPosition
{
    TopCenter,
    TopLeft,
    TopRight,
    BottomCenter,
    BottomLeft,
    BottomRight,
    Fullscreen,
    DemoScreen,
    Unspecified,
}
