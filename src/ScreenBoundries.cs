/*
 * Holds the visible world rectangle for a camera. Scrolling, centring, zooming and width changes
 * move it, and Constrain clamps every change into a bounding box. Reading Screen returns the
 * rectangle, jittered while a shake started by ShakeScreen is still running.
 */
using System;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Collisions;

public class ScreenBoundries
{
    private Rectangle screen;
    private Random random;
    private long shakeTimer;
    private Rectangle boundingBox;

    public ScreenBoundries(int LeftEdge, int RightEdge, int TopEdge, int BottomEdge)
    {
        screen = new Rectangle(LeftEdge, TopEdge, RightEdge - LeftEdge, BottomEdge - TopEdge);
        random = new Random();
        // Spans the full int range, so until SetBoundingBox is called Constrain leaves the screen
        // unchanged.
        boundingBox = new Rectangle(int.MinValue, int.MinValue, int.MaxValue, int.MaxValue);
    }

    public void SetBoundingBox(Rectangle box)
    {
        boundingBox.X = box.X;
        boundingBox.Y = box.Y;
        boundingBox.Width = box.Width;
        boundingBox.Height = box.Height;
    }

    public Rectangle GetBoundingBox()
    {
        return boundingBox;
    }

    public Rectangle Screen
    {
        get
        {
            // While shaking, X and Y each get a random offset from -3 to 2 and Constrain is
            // skipped; the stored rectangle itself does not move.
            if (shakeTimer > GameClock.Now)
                return new Rectangle(screen.Location.X + random.Next(-3, 3), screen.Location.Y + random.Next(-3, 3), screen.Width, screen.Height);
            shakeTimer = GameClock.Now;

            Constrain();
            return screen;
        }
    }

    /// <summary>
    /// True if at least one vertex, truncated to whole units, lies inside the unshaken screen; an
    /// empty vertex list gives false.
    /// </summary>
    public bool Contains(Vertices vertices)
    {
        foreach (Vector2 vector in vertices)
        {
            if (screen.Contains((int)vector.X, (int)vector.Y))
            {
                return true;
            }
        }
        return false;
    }

    public void ForceWidth(int width)
    {
        int oldWidth = screen.Right - screen.Left;
        setWidth(width);
        setHeight((screen.Bottom - screen.Top) * screen.Width / oldWidth);
        Constrain();
    }

    private void setWidth(int width)
    {
        screen = new Rectangle((int)(screen.X + screen.Width / 2f - width / 2f), screen.Y, width, screen.Height);
        Constrain();
    }

    private void setHeight(int height)
    {
        screen = new Rectangle(screen.X, (int)(screen.Y + screen.Height / 2f - height / 2f), screen.Width, height);
        Constrain();
    }

    /// <summary>
    /// Scales the width, so 800 with a factor of 1.1 becomes 880, truncated to an int.
    /// </summary>
    public void Zoom(float factor)
    {
        ForceWidth((int)((screen.Right - screen.Left) * factor));
        Constrain();
    }

    public void Scroll(Vector2 scrollAmount)
    {
        screen.Offset((int)scrollAmount.X, (int)scrollAmount.Y);
        Constrain();
    }

    public void SetCenter(Vector2 toBeCenter)
    {
        screen = new Rectangle((int)(toBeCenter.X - screen.Width / 2f), (int)(toBeCenter.Y - screen.Height / 2f), screen.Width, screen.Height);
        Constrain();
    }

    public void SetCenterX(float X)
    {
        screen = new Rectangle((int)(X - screen.Width / 2f), screen.Y, screen.Width, screen.Height);
        Constrain();
    }

    public void SetTopLeft(Vector2 topLeft)
    {
        screen.Location = new Point((int)topLeft.X, (int)topLeft.Y);
        Constrain();
    }

    public Vector2 Offset
    {
        get
        {
            // Screen is read twice, so during a shake X and Y come from two separate jitters.
            Rectangle location = Screen;
            return new Vector2(location.Location.X, Screen.Location.Y);
        }
    }

    public void ShakeScreen(long timeToShakeInTicks)
    {
        shakeTimer = timeToShakeInTicks + GameClock.Now;
    }

    /// <summary>
    /// Uses the box's Width and Height as right and bottom limits, not as sizes. The left and top
    /// checks run last, so they win when the screen is larger than the box.
    /// </summary>
    public void Constrain()
    {
        if (screen.X + screen.Width > boundingBox.Width)
        {
            screen.X = boundingBox.Width - screen.Width;
        }
        if (screen.X < boundingBox.X)
        {
            screen.X = boundingBox.X;
        }
        if (screen.Y + screen.Height > boundingBox.Height)
        {
            screen.Y = boundingBox.Height - screen.Height;
        }
        if (screen.Y < boundingBox.Y)
        {
            screen.Y = boundingBox.Y;
        }
    }

    /// <summary>
    /// Accepts x up to 600 units beyond either side: with screen X 100 and width 800, x must lie
    /// strictly between -500 and 1500.
    /// </summary>
    public bool BufferedContainsX(float x)
    {
        // 600 is there because touch controll pointers draw off screen
        return screen.X - 600 < x && x < screen.Width + screen.X + 600;
    }
}
