/// <summary>
/// Indexes AudioManager's _specialSounds list by position. TileCapture0 maps to tileCapture1, and the
/// menu, count-down and Elimination members fall on null slots.
/// </summary>
public enum SpecialSoundType
{
    MenuEnter,
    MenuExit,
    MenuNavigate,
    MenuSelect,
    TileCapture0,
    TileCapture1,
    TileCapture2,
    TileCapture3,
    TileCapture4,
    TileCapture5,
    TileCapture6,
    TileLock0,
    TileLock1,
    TileLock2,
    TileLock3,
    TileLock4,
    TileLock5,
    TileLock6,
    CountDownTick,
    CountDownTickLast,
    Ball0,
    Ball1,
    Ball2,
    Ball3,
    Ball4,
    Ball5,
    Elimination,
    Spawn0,
    Spawn1,
}
