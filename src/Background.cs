/*
 * Draws a full-screen gradient with three rotating hypercubes on top. Drawing is skipped entirely
 * while any Falldown, Gravitation or Labyrinth game is being played rather than demoed. Update
 * advances the cubes and should run every frame.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class Background
{
    List<Hypercube> hypercubes;

    public Background()
    {
        hypercubes = new List<Hypercube>();

        // A single Random is shared by all three cubes, so the seed is drawn only once.
        Random rand = new Random();
        // The grey level is i*50+50, giving 50, 100 and 150 for the three cubes, all centred at
        // (960, 600).
        for (int i = 0; i < 3; ++i)
            hypercubes.Add(new Hypercube(new Vector2(960, 600), new Color((byte)(i * 50 + 50), (byte)(i * 50 + 50), (byte)(i * 50 + 50)), rand));
    }

    public void Update()
    {
        foreach (Hypercube cube in hypercubes)
            cube.Update();
    }

    public void Draw()
    {
        // Check if the background should be rendered
        if (Environment.GetGames() != null &&
            Environment.GetGames().GetGames() != null)
        {
            foreach (GameWorld game in Environment.GetGames().GetGames())
            {
                if (game != null &&
                    (game.gameTitle == GameTitle.Falldown ||
                    game.gameTitle == GameTitle.Gravitation ||
                    game.gameTitle == GameTitle.Labyrinth))
                {
                    // One non-demo game of these titles is enough to return before anything is
                    // drawn, including the gradient.
                    if (!game.IsDemo())
                        return;
                }
            }
        }

        Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.Gradient), WorldWindow.GetFullScreenRectangle(), null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0.0f);

        foreach (Hypercube cube in hypercubes)
            cube.Draw();
    }
}
