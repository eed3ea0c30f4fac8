/// <summary>
/// Indexes AudioManager's _sounds list; member order must match the order in which loadAllSounds adds
/// sounds.
/// </summary>
public enum SoundType
{
    MenuEnter,
    MenuExit,
    MenuNavigate,
    MenuSelect,
    TileCapture,
    TileLock,
    CountDownTick,
    CountDownTickLast,
    Ball,
    Elimination,
    Spawn,
}
