/*
 * Counts the wall-building steps of the Labyrinth loader. LabyrinthWalls sets the total and the
 * loader thread increments once per step; GetPercentage gives the share done, 0 to 1. A client
 * shows the host's share through SetFakePercentage until its own LabyrinthWalls resets the bar.
 */
using System.Threading;

public static class LabyrinthProgressBar
{
    private static int _total = 1;
    private static int _done;
    private static float? _fakePercentage;

    public static void NewLabyrinthProgressBar(int total)
    {
        _total = total;
        _done = 0;
        _fakePercentage = null;
    }

    public static void Increment()
    {
        Interlocked.Increment(ref _done);
    }

    public static void SetFakePercentage(float percentage)
    {
        _fakePercentage = percentage;
    }

    public static float GetPercentage()
    {
        if (_fakePercentage.HasValue)
            return _fakePercentage.Value;
        return _total > 0 ? System.Math.Min(1f, (float)_done / _total) : 1f;
    }
}
