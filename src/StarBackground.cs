/*
 * Draws an animated starry backdrop: a dimmed base image, 450 randomly placed stars, and a cloud
 * layer that circles the screen centre while slowly turning. Update advances every star and
 * recomputes the cloud position and rotation from the time elapsed since construction, so the
 * motion follows wall-clock time rather than frame count.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class StarBackground
{
    List<StarShiner> _stars;
    Vector2 _cloudsPosition;
    float _rotation;
    Vector2 _cloudOrigin;

    long _initialTime;

    public StarBackground()
    {
        _stars = new List<StarShiner>();

        System.Random rnd = new System.Random();

        for (int i = 0; i < 450;i++)
        {
            // Positions span 0–1919 by 0–1199. The next three arguments fall in
            // 9,000,000–26,999,999, −18,000,000–17,999,999 and 0.6–1.0.
            _stars.Add(new StarShiner(new Vector2(rnd.Next(1920), rnd.Next(1200)), rnd.Next(18000000) + 9000000, rnd.Next(36000000) - 18000000, (float)rnd.NextDouble() * .4f + .6f));
        }

        _initialTime = System.DateTime.Now.Ticks;

        // Elapsed time is about zero here, so the clouds start near (1260, 600) with a rotation
        // near 0. Update recomputes both, using a different rotation divisor.
        _cloudsPosition = new Vector2(1920 / 2f + 300 * (float)System.Math.Cos((System.DateTime.Now.Ticks - _initialTime) / 60000000f), 1200 / 2f + 300 * (float)System.Math.Sin((System.DateTime.Now.Ticks - _initialTime) / 60000000f));
        _cloudOrigin = new Vector2(1500f);
        _rotation = ((System.DateTime.Now.Ticks - _initialTime) / 41456788f) % Primitive.TWO_PI;
    }

    public void Update()
    {
        foreach (StarShiner star in _stars)
        {
            star.Update();
        }

        // The cloud centre orbits (960, 600) at radius 300, moving one radian per 6 s, so a full
        // turn takes about 37.7 s.
        _cloudsPosition.X = 1920 / 2f + 300 * (float)System.Math.Cos((System.DateTime.Now.Ticks - _initialTime) / 60000000f);
        _cloudsPosition.Y = 1200 / 2f + 300 * (float)System.Math.Sin((System.DateTime.Now.Ticks - _initialTime) / 60000000f);        
        // The value is negated before the modulo, so the rotation runs the other way and stays in
        // (−2π, 0].
        _rotation = -((System.DateTime.Now.Ticks - _initialTime) / 161456788f) % Primitive.TWO_PI;
    }

    public void Draw(WorldWindow window)
    {
        Drawer.Draw(window, TextureStatic.Get(ImageType.DefaultBackground), WorldWindow.GetFullScreenRectangle(), null, Color.DarkGray, 0, Vector2.Zero, SpriteEffects.None, 0f);

        // A 70 % dark grey wash over the base image dims it before the stars and clouds are drawn.
        Drawer.Draw(window, TextureStatic.Get(ImageType.Blank), WorldWindow.GetFullScreenRectangle(), null, new Color(Color.DarkGray, 0.7f), 0, Vector2.Zero, SpriteEffects.None, 0.001f);

        foreach (StarShiner star in _stars)
        {
            star.Draw(window);
        }
        Drawer.Draw(window, TextureStatic.Get(ImageType.CloudForeground), _cloudsPosition, null, Color.White, _rotation, _cloudOrigin, 1f, SpriteEffects.None, 0f);
        
    }
}
