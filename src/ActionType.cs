/*
 * Names the controller actions that can be queried. Gravitation asks for Pause, MoveHorizontal and
 * MoveVertical and reads a NaN result as no input.
 */
#region Using Statements
#endregion

public enum ActionType
{
    Pause,
    SelectionUp,
    SelectionDown,
    SelectionLeft,
    SelectionRight,
    Select,
    GoBack,
    MoveHorizontal,
    MoveVertical,
    XButton,
    YButton,
    BackButton,
    RightBumper,
    LeftBumper,
}
