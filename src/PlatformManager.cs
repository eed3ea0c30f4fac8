/*
 * Keeps the live set of platforms for one run and adds or drops them as the view offset moves.
 * Update takes one of two paths. Normal generation trims platforms more than 1200 above the view
 * offset, and it appends one platform whenever the farthest-down platform is less than 3000 below
 * that offset. Baseline mode clears far-down platforms once and places a single type-0 platform.
 * Outside demo mode, new platforms come from a queue of 10000 types and elevations built in the
 * constructor; demo mode picks types at random and stacks each directly below the last.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using System.Collections.Generic;
using FarseerGames.FarseerPhysics;

public class PlatformManager
{
    //--------------------------------------Fields--------------------------------------//

    private List<PlatformContainer> _platforms;

    // For use with big queue-ing system.
    private List<PlatformElevationPair> _bigQueue;

    // Game Over Baseline
    public bool BaseLine { get; set; }
    /// <summary>
    /// ConfiguringBaseline stays true only from ConfigureBaseline() until the next Update places
    /// the baseline, so the clearing and placement happen once even though BaseLine keeps Update on
    /// that path every frame.
    /// </summary>
    public bool ConfiguringBaseline { get; set; }

    // For Demo
    private bool _forDemo;
    /// <summary>
    /// Rises by one at the seeding step and at the append step of ConfigureRandomPlatforms.
    /// </summary>
    public ushort PlatformCount { get; set; }

    //--------------------------------------Constructors--------------------------------------//

    public PlatformManager(PhysicsSimulator physicsSimulator, System.Random random, bool forDemo)
    {
        _platforms = new List<PlatformContainer>();
        PlatformCount = 0;

        // Game Over
        BaseLine = false;
        ConfiguringBaseline = false;

        // For Demo
        _forDemo = forDemo;

        if (!forDemo)
        {
            _bigQueue = new List<PlatformElevationPair>();

            // Elevations start at 2700, and each entry sits the previous type's height further
            // down, so the queue is sorted by rising elevation; e.g. types 17 then 3 give
            // elevations 2700 and 3100, and the next entry lands at 3400.
            float elevation = 2700f;
            byte platformType;
            for (int i = 0; i < 10000; i++)
            {
                // Next(22) yields 0 to 21, so types run 1 to 22 and type 0 is left for the
                // baseline.
                platformType = (byte)(random.Next(22) + 1);
                _bigQueue.Add(new PlatformElevationPair(platformType, elevation));
                elevation += GetHeight(platformType);
            }
        }
    }

    //--------------------------------------Game Logic--------------------------------------//

    public PlatformContainer GetNextLowest(float position)
    {
        // Finds the platform with the smallest Y strictly greater than position, which is the
        // nearest one further down; it returns null when none lies past position.
        float lowY = float.MaxValue;
        PlatformContainer lowPlatform = null;
        foreach (PlatformContainer pc in _platforms)
        {
            if (pc.GetY() > position && pc.GetY() < lowY)
            {
                lowY = pc.GetY();
                lowPlatform = pc;
            }
        }
        return lowPlatform;
    }

    public List<PlatformContainer> GetPlatforms()
    {
        // Returns the live list rather than a copy, so changes made by callers affect the manager
        // directly.
        return _platforms;
    }

    public void ConfigureBaseline()
    {    
        BaseLine = true;
        ConfiguringBaseline = true;
    }

    public void DestroyBaseline(PhysicsSimulator physicsSimulator)
    {
        BaseLine = false;
        ConfiguringBaseline = false;

        // Empties the list front-first, taking every platform out of the physics simulator,
        // whether random or baseline; with BaseLine false, the next Update sees an empty list and
        // reseeds.
        while (_platforms.Count != 0)
        {
            _platforms[0].Remove(physicsSimulator);
            _platforms.RemoveAt(0);
        }
    }

    /// <summary>
    /// Type 0 marks the baseline; 0f comes back when no baseline is present.
    /// </summary>
    public float GetBaselinePosition()
    {
        foreach (PlatformContainer pc in _platforms)
        {
            if (pc.GetPlatformType() == 0)
            {
                return pc.GetY();
            }
        }
        return 0f;
    }

    public void Update(PhysicsSimulator physicsSimulator, System.Random random, float yOffset)
    {

        if (!BaseLine)
        {
            //Configure Platforms of random nature
            ConfigureRandomPlatforms(physicsSimulator, random, yOffset);
        }
        else
        {
            ConfigureBaseline(physicsSimulator, yOffset);
            return;

        }
    }

    // Sets the only platform to the baseline, an ending platform which only goes STRAIGHT
    private void ConfigureBaseline(PhysicsSimulator physicsSimulator, float yOffset)
    {
        // Runs only on the first Update after ConfigureBaseline(): it drops far-down platforms and
        // adds one type-0 platform 2200 below the view offset, and later calls return at once.
        if (!ConfiguringBaseline) { return; }

        // Destroy All Platforms that are above the baseline + 1500 pixels further above (no sense in rendering them lol)
        bool keepChecking = false;
        // The scan restarts after each removal because changing a List inside foreach throws; any
        // platform more than 1500 below the view offset is dropped.
        do
        {
            keepChecking = false;

            foreach (PlatformContainer pc in _platforms)
            {
                if (pc.GetY() > yOffset + 1500)
                {
                    pc.Remove(physicsSimulator);
                    _platforms.Remove(pc);
                    keepChecking = true;
                    break;
                }
            }
        } while (keepChecking);

        // Add the new baseline. second parameter is the type of platform (0 means baselin). The third parameter is the y offset
        _platforms.Add(new PlatformContainer(physicsSimulator, 0, yOffset + 2200f, _forDemo));
        
        // No longer configurig
        ConfiguringBaseline = false;
    }

    // Check to see if the next platform needs to be configured
    // If so, do so in here
    public void ConfigureRandomPlatforms(PhysicsSimulator physicsSimulator, 
        System.Random random, float yOffset)
    {
        // Uses the same restart-on-removal scan as the baseline path, here dropping platforms
        // whose Y is more than 1200 above the view offset; e.g. at yOffset 5000, anything with Y
        // under 3800 goes.
        bool keepChecking = false;
        do
        {
            keepChecking = false;

            // Remove any platforms higher off the ground
            foreach (PlatformContainer pc in _platforms)
            {
                if (pc.GetY() + 1200 < yOffset)
                {
                    pc.Remove(physicsSimulator);
                    _platforms.Remove(pc);
                    keepChecking = true;
                    break;
                }
            }
        } while (keepChecking);

        
        // Check to see if they're even are any
        if (_platforms.Count == 0)
        {
            // With no platforms left, a seed is placed at least 1400 below the view offset:
            // directly in demo mode, or in normal mode as the first queued entry at or past that
            // depth after skipping shallower ones.
            if (_forDemo)
            {
                _platforms.Add(new PlatformContainer(physicsSimulator, (byte)(random.Next(22) + 1), yOffset + 1400, _forDemo));
            }
            else
            {
                while (_bigQueue.Count > 0 && _bigQueue[0].Elevation < yOffset + 1400)
                {
                    _bigQueue.RemoveAt(0);
                }

                if (_bigQueue.Count > 0)
                {
                    _platforms.Add(new PlatformContainer(physicsSimulator, _bigQueue[0].PlatformType, _bigQueue[0].Elevation, _forDemo));
                }
            }

            PlatformCount++;
        }

        // Always need to check the lowest one because too lazy to code for both up and down
        float lowestPointY = float.MinValue;
        // Starting from float.MinValue, the loop keeps the largest Y, the farthest-down platform,
        // and this includes a seed just added above.
        PlatformContainer lowestPlatform = null;
        foreach (PlatformContainer pc in _platforms)
        {
            float tempY = pc.GetY();
            if (tempY > lowestPointY)
            {
                lowestPointY = tempY;
                lowestPlatform = pc;
            }
        }

        // Only one platform is appended per call while the farthest-down platform is less than
        // 3000 below the view offset, so the list fills over successive frames.
        if (lowestPointY < yOffset + 3000)
        {

            // Always need to do this because we need to at least add one more than when we first checked if we were out of platforms
            if (_forDemo)
            {
                _platforms.Add(new PlatformContainer(physicsSimulator, (byte)(random.Next(22) + 1), 
                    lowestPointY + lowestPlatform.GetHeight(), _forDemo));
            }
            else
            {
                // Queue entries before the lowest platform's Y plus its GetHeight are discarded,
                // so the next queued platform starts at or past that point; e.g. lowest at 3100
                // with height 400 skips anything under 3500.
                float lowestPlatformElevation = lowestPointY + lowestPlatform.GetHeight();
                while (_bigQueue.Count > 0 && _bigQueue[0].Elevation < lowestPlatformElevation)
                {
                    _bigQueue.RemoveAt(0);
                }

                if (_bigQueue.Count > 0)
                {
                    _platforms.Add(new PlatformContainer(physicsSimulator, _bigQueue[0].PlatformType, _bigQueue[0].Elevation, _forDemo));
                }
            }

            PlatformCount++;
        }
    }

    //--------------------------------------Drawing--------------------------------------//

    public void Draw(float yOffset)
    {
        foreach (PlatformContainer pc in _platforms)
        {
            pc.Draw(yOffset);
        }
    }

    //--------------------------------------Helper Functions--------------------------------------//

    public static float GetHeight(byte platformID)
    {
        // Maps a type to the spacing used when building the queue: 1 to 15 give 300, 16 to 18 give
        // 400, and anything larger gives 500; type 0 also falls in the first branch.
        if (platformID <= 15)
        {
            return 300f;
        }
        else if (platformID >=16 && platformID <= 18)
        {
            return 400f;
        }
        else
        {
            return 500f;
        }
    }
}
