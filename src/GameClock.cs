/*
 * Keeps one static game clock. Update adds the wall-clock ticks since its previous call to the
 * elapsed total unless the clock is paused. Pause, Unpause and Reset change that flag, Now reads
 * or overwrites the total, and GetTimeString formats it. Elapsed time only grows inside Update, so
 * it must be called regularly.
 */
using System;
using System.Linq;
using System.Text;

/// <summary>
/// Class for time tracking
/// </summary>
public class GameClock
{
    private static bool paused = false;
    private static long timeelapsed = 0;
    private static long lasttime = DateTime.Now.Ticks;
  
    /// <summary>
    /// Updates the elapsed time.
    /// </summary>
    public static void Update()
    {
        // Network games disallow pausing.
        if (!paused || Environment.IsNetworkedShared())
        {
            timeelapsed += DateTime.Now.Ticks - lasttime;
        }

        // Moves forward even while paused, so paused time is never counted once the clock resumes.
        lasttime = DateTime.Now.Ticks;
    }

    /// <summary>
    /// Returns whether the clock is paused.
    /// </summary>
    public static bool IsPaused()
    {
        return paused;
    }

    /// <summary>
    /// Pause the clock.
    /// </summary>
    public static void Pause()
    {
        // Network games disallow pausing.
        if (!Environment.IsNetworkedShared())
        {
            paused = true;
        }
    }

    /// <summary>
    /// Unpause the clock.
    /// </summary>
    public static void Unpause()
    {
        paused = false;
    }

    /// <summary>
    /// Reset the clock.
    /// </summary>
    public static void Reset()
    {
        // lasttime is left as it was, so the next Update still adds the ticks since the previous
        // Update to the new zero.
        timeelapsed = 0;
        Unpause();
    }

    public static long Now
    {
        get { return timeelapsed; }
        set
        {
            timeelapsed = value;
            // Restarting the reference point makes the next Update count only from this set, not
            // from before it.
            lasttime = DateTime.Now.Ticks;
        }
    }


    /// <summary>
    /// Converts current time to a string
    /// </summary>
    /// <returns>String representation of time</returns>
    public static String GetTimeString()
    {
        return GetTimeString(timeelapsed);
    }

    /// <summary>
    /// Converts a given time to a string
    /// </summary>
    /// <returns>String representation of time</returns>
    public static String GetTimeString(long time)
    {
        if (time <= 0)
        {
            return "";
        }

        StringBuilder sb = new StringBuilder();
        // Elapsed ticks are 100-nanosecond units, the same unit as file time, so the hour, minute
        // and second fields are the elapsed ones, with whole days dropped. For example,
        // 754,000,000 ticks is 75.4 s and gives "1:15". Minutes are not padded, so 3,903 s gives
        // "1:5:03".
        DateTime date = DateTime.FromFileTimeUtc(time);

        if (date.Hour != 0)
        {
            sb.Append(date.Hour);
            sb.Append(":");
        }
        sb.Append(date.Minute);
        sb.Append(":");
        if (date.Second < 10)
        {
            sb.Append("0");
        }
        sb.Append(date.Second);
        return sb.ToString();
    }
}
