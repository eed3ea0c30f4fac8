/*
 * Loads every shared texture once through Environment.GetContent() and hands them out by
 * ImageType. Load loads each asset in its own loop and rethrows a failed load. It loads the blank,
 * gradient and title images and the nineteen hypercube frames first, then calls LevelLoader for
 * the background, ball, annex and platform images. Get maps an ImageType to its field and falls
 * back to the blank texture, and the indexed overload picks one hypercube frame. Load must finish
 * before Get is used, because every field stays null until it is set.
 */
using System;
using Microsoft.Xna.Framework.Graphics;

// Static textures that are shared across the game.
internal class TextureStatic
{
    #region Fields

    // Graphics
    private static Texture2D _blank;    
    private static Texture2D _gradient;
    private static Texture2D _blueGradient;
    private static Texture2D _blueGradientSide;
    private static Texture2D _blueGradientSide2;
    
    /// <summary>
    /// Each field holds one image and is set only by Load or LevelLoader. Get returns it under the
    /// ImageType of the matching name.
    /// </summary>
    private static Texture2D _defaultBackground;
    private static Texture2D _ballBackground;
    private static Texture2D _ballMidground;
    private static Texture2D _ballStarground;
    private static Texture2D _ballForeground;
    private static Texture2D _arrowPointer;
    private static Texture2D _hexagon;
    private static Texture2D _bolt;
    private static Texture2D _platformBase;
    private static Texture2D _falldownBackground;
    private static Texture2D _annexBorderEdge;
    private static Texture2D _annexTopEdge;
    private static Texture2D _annexSideEdge;
    private static Texture2D _cliffPlatform;
    private static Texture2D _star0;
    private static Texture2D _star1;
    private static Texture2D _title;
    private static Texture2D _cloudForeground;
    private static Texture2D _cliffShadowNormal;
    /// <summary>
    /// Created by Load with nineteen entries. It is null before that, so the indexed Get, which
    /// reads its Length, needs Load to have run first.
    /// </summary>
    private static Texture2D[] _hypercube;

    #endregion
    

    #region Public Initialization Methods

    // Loading sustains all textures.
    public static void Load()
    {
        // Each image loads in its own loop; a failed load is rethrown, not retried.
        while (true)
        {
            // Only the load sits inside the try. Any exception is rethrown to the caller, and
            // break leaves the loop after the assignment succeeded, so each loop runs once and a
            // missing or corrupt asset stops Load with its error.
            try
            {
                // The verbatim string keeps the backslash as a path separator instead of an escape
                // character.
                _blank = Environment.GetContent().Load<Texture2D>(@"Backgrounds\Blank");
            }
            catch
            {
                throw;
            }
            break;
        }
        while (true)
        {
            try
            {
                _gradient = Environment.GetContent().Load<Texture2D>(@"Backgrounds\Gradient");
            }
            catch
            {
                throw;
            }
            break;
        }
        while (true)
        {
            try
            {
                _title = Environment.GetContent().Load<Texture2D>(@"Backgrounds\title");
            }
            catch
            {
                throw;
            }
            break;
        }

        // The array length sets the valid index range of the indexed Get, 0 to 18.
        _hypercube = new Texture2D[19];
        for (int i = 0; i < _hypercube.Length; i++)
        {
            while (true) // Each image loads in its own loop; a failed load is rethrown, not retried.
            {
                try
                {
                    // Builds each name by concatenation: i = 7 gives Hypercube\hc7out. The doubled
                    // backslash is the escaped form of the single one in the verbatim paths.
                    _hypercube[i] = Environment.GetContent().Load<Texture2D>("Hypercube\\hc" + i + "out");
                }
                catch (Exception e)
                {
                    // Unlike the other loops, this one writes the failure to the console before
                    // rethrowing it.
                    Console.WriteLine(e.ToString());
                    throw;
                }
                break;
            }
        }

        // Runs only after all nineteen frames are in, so the level images load last and Load
        // returns only when every field is set.
        LevelLoader();
    }

    /// <summary>
    /// Loads the remaining images with the same loop as Load. It is private and reached only
    /// from Load, so calling Load alone fills every field.
    /// </summary>
    private static void LevelLoader()
    {
        while (true)
        {
            try
            {
                _blueGradient = Environment.GetContent().Load<Texture2D>(@"Backgrounds\BlueGradient");
            }
            catch
            {
                throw;
            }
            break;
        }
        while (true)
        {
            try
            {
                _blueGradientSide = Environment.GetContent().Load<Texture2D>(@"Backgrounds\BlueGradientSide");
            }
            catch
            {
                throw;
            }
            break;
        }
        while (true)
        {
            try
            {
                _blueGradientSide2 = Environment.GetContent().Load<Texture2D>(@"Backgrounds\BlueGradientSide2");
            }
            catch
            {
                throw;
            }
            break;
        }
        while (true)
        {
            try
            {
                _defaultBackground = Environment.GetContent().Load<Texture2D>(@"Backgrounds\DefaultBackground");
            }
            catch
            {
                throw;
            }
            break;
        }
        while (true)
        {
            try
            {
                _arrowPointer = Environment.GetContent().Load<Texture2D>(@"Backgrounds\arrow");
            }
            catch
            {
                throw;
            }
            break;
        }
        while (true)
        {
            try
            {
                _falldownBackground = Environment.GetContent().Load<Texture2D>(@"Backgrounds\dirt");
            }
            catch
            {
                throw;
            }
            break;
        }
        // The ball layers are split across this method, with the starground layer loaded further
        // down. The order does not matter to Get, which only reads the fields.
        while (true)
        {
            try
            {
                _ballBackground = Environment.GetContent().Load<Texture2D>(@"Ball\ballBackground");
            }
            catch
            {
                throw;
            }
            break;
        }
        while (true)
        {
            try
            {
                _ballMidground = Environment.GetContent().Load<Texture2D>(@"Ball\ballMidground");
            }
            catch
            {
                throw;
            }
            break;
        }        
        while (true)
        {
            try
            {
                _ballForeground = Environment.GetContent().Load<Texture2D>(@"Ball\ballForeground");
            }
            catch
            {
                throw;
            }
            break;
        }
        while (true)
        {
            try
            {
                _hexagon = Environment.GetContent().Load<Texture2D>(@"Annex\Hexagon");
            }
            catch
            {
                throw;
            }
            break;
        }
        while (true)
        {
            try
            {
                _bolt = Environment.GetContent().Load<Texture2D>(@"Annex\bolt");
            }
            catch
            {
                throw;
            }
            break;
        }
        while (true)
        {
            try
            {
                _platformBase = Environment.GetContent().Load<Texture2D>(@"Platforms\PlatformBase");
            }
            catch
            {
                throw;
            }
            break;
        }
        while (true)
        {
            try
            {
                _annexBorderEdge = Environment.GetContent().Load<Texture2D>(@"Annex\BorderEdge");
            }
            catch
            {
                throw;
            }
            break;
        }
        while (true)
        {
            try
            {
                _annexTopEdge = Environment.GetContent().Load<Texture2D>(@"Annex\TopEdge");
            }
            catch
            {
                throw;
            }
            break;
        }
        while (true)
        {
            try
            {
                _annexSideEdge = Environment.GetContent().Load<Texture2D>(@"Annex\SideEdge");
            }
            catch
            {
                throw;
            }
            break;
        }
        while (true)
        {
            try
            {
                _cliffPlatform = Environment.GetContent().Load<Texture2D>(@"Platforms\cliffPlatform");
            }
            catch
            {
                throw;
            }
            break;
        }
        while (true)
        {
            try
            {
                _star0 = Environment.GetContent().Load<Texture2D>(@"Backgrounds\star0");
            }
            catch
            {
                throw;
            }
            break;
        }
        while (true)
        {
            try
            {
                _star1 = Environment.GetContent().Load<Texture2D>(@"Backgrounds\star1");
            }
            catch
            {
                throw;
            }
            break;
        }
        // The fourth ball layer uses the same loop. Like every loop here, a failure rethrows
        // from this one load, and the images already loaded are not touched.
        while (true)
        {
            try
            {
                _ballStarground = Environment.GetContent().Load<Texture2D>(@"Ball\ballStarground");
            }
            catch
            {
                throw;
            }
            break;
        }        
        while (true)
        {
            try
            {
                _cloudForeground = Environment.GetContent().Load<Texture2D>(@"Backgrounds\cloudForeground");
            }
            catch
            {
                throw;
            }
            break;
        }        
        while (true)
        {
            try
            {
                _cliffShadowNormal = Environment.GetContent().Load<Texture2D>(@"Platforms\cliffShadowNormal");
            }
            catch
            {
                throw;
            }
            break;
        }
    }
    
    #endregion

    #region Public Access Methods

    // Simple switch-statement based image selection
    public static Texture2D Get(ImageType imageType)
    {
        // Each case returns the field filled by Load or LevelLoader. Before Load runs, the return
        // value is null rather than a texture.
        switch (imageType)
        {

            case ImageType.Blank:
                return _blank;
                
            case ImageType.Gradient:
                return _gradient;

            case ImageType.BlueGradient:
                return _blueGradient;

            case ImageType.BlueGradientSide:
                return _blueGradientSide;

            case ImageType.BlueGradientSide2:
                return _blueGradientSide2;

            // The parentheses around some case labels change nothing; they match the same enum
            // values as the bare labels.
            case (ImageType.ArrowPointer):
                return _arrowPointer;
                
            case (ImageType.BallBackground):
                return _ballBackground;
                
            case (ImageType.BallForeground):
                return _ballForeground;
                                                            
            case ImageType.BallStarground:
                return _ballStarground;

            case ImageType.BallMidground:
                return _ballMidground;
                
            case ImageType.DefaultBackground:
                return _defaultBackground;

            case ImageType.FalldownBackground:
                return _falldownBackground;

            case (ImageType.Hexagon):
                return _hexagon;
                
            case (ImageType.Bolt):
                return _bolt;
  
            case (ImageType.PlatformBase):
                return _platformBase;     
            
            case (ImageType.AnnexBorderEdge):
                return _annexBorderEdge;

            case (ImageType.AnnexTopEdge):
                return _annexTopEdge;

            case (ImageType.AnnexSideEdge):
                return _annexSideEdge;

            case (ImageType.CliffPlatform):
                return _cliffPlatform;

            case ImageType.Star0:
                return _star0;

            case ImageType.Star1:
                return _star1;

            case ImageType.Title:
                return _title;

            case ImageType.CloudForeground:
                return _cloudForeground;

            case ImageType.CliffShadowNormal:
                return _cliffShadowNormal;

            // Any value without a case, including Hypercube asked for without an index, gets the
            // blank texture.
            default:
                return _blank;
        }
    }

    // Simple switch-statement based image selection
    public static Texture2D Get(ImageType imageType, int index)
    {
        switch (imageType)
        {
            case ImageType.Hypercube:
                // With nineteen frames, an index from 0 to 18 returns that frame. An index of 19
                // or -1 goes to Get(Hypercube), which has no case there and returns the blank
                // texture.
                if ((index >= 0) && (index < _hypercube.Length))
                {
                    return _hypercube[index];
                }
                return Get(imageType);

            default:
                // Every other ImageType ignores the index and uses the single-image lookup.
                return Get(imageType);
        }
    }
    #endregion
}
