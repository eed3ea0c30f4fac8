/*
 * Draws a ball and its score nine times, on a 3×3 grid of offsets one field width and one field
 * height apart, so that a ball near an edge of the wrapping field also shows on the opposite side.
 * The physics body, the player link and the arrays positions, transparencies and rotations come
 * from the base class Ball; this class only reads them. The container's Draw and DrawScores pass
 * in the same field rectangle that it uses to wrap ball positions.
 */
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Interfaces;
using FarseerGames.FarseerPhysics.Collisions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;


class GravitationBall : Ball
{
    /// <summary>
    /// Holds the offset of the copy being drawn; it is overwritten for each of the nine copies.
    /// </summary>
    Vector2 _currentOffset;
    
    public GravitationBall(PhysicsSimulator physicsSimulator, Vector2 position, float radius, Player p)
        : base(physicsSimulator, position, radius, p)
    {
        _currentOffset = new Vector2();
    }

    /// <summary>
    /// Draws nothing for a dead ball or a ball with no player. Each copy puts the score 18 units
    /// left of and Radius + 60 units above the centre, at scale .2, in the player's colour at the
    /// given transparency. Subtracting the offset instead of adding it still covers the same nine
    /// positions, because k and j run symmetrically from -1 to 1.
    /// </summary>
    public void DrawScore(WorldWindow window, Rectangle ballField, float transparency) //draws text above ball that holds player's score
    {
        if (player != null)
        {
            if (Alive)
            {
                for (int k = -1; k <= 1; k++)
                {
                    for (int j = -1; j <= 1; j++)
                    {
                        Drawer.DrawString(window, player.Score.ToString(), body.position - new Vector2(k*ballField.Width, j *ballField.Height) - new Vector2(18, Radius + 60), new Color(player.GetVoiceColor(), transparency), 0, Vector2.Zero, Vector2.One * .2f, SpriteEffects.None, 1);
                    }
                }
            }
        }
    }

    public void DrawBall(WorldWindow worldWindow, Rectangle ballField) //draws ball
    {
        if (Alive)
        {
            for (int k = -1; k <= 1; k++)
            {
                for (int j = -1; j <= 1; j++)
                {
                    #region Offset
                    _currentOffset.X = k * ballField.Width;
                    _currentOffset.Y = j * ballField.Height;
                    #endregion

                    // Each stored entry of positions is drawn first, using the transparencies and
                    // rotations entry with the same index. The middle layer keeps the player
                    // colour and takes only the alpha of that entry's transparency.
                    for (int i = 0; i < positions.Length; i++)
                    {
                        // Background and foreground are drawn unrotated, and only the middle layer
                        // turns. The scale is Radius / 256, so a radius of 45 gives about 0.176.
                        // The three layers pass depths .97, .98 and .99.
                        Drawer.Draw(worldWindow, TextureStatic.Get(ImageType.BallBackground), positions[i] + _currentOffset, null, transparencies[i], 0, VectorStatic.V_256, Radius / 256, SpriteEffects.None, .97f);
                        if (player != null)
                        {
                            // IsTy players get the starground texture in place of the midground. A
                            // ball with no player gets a gray midground.
                            if (player.IsTy())
                            {
                                Drawer.Draw(worldWindow, TextureStatic.Get(ImageType.BallStarground), positions[i] + _currentOffset, null, new Color(player.GetVoiceColor(), transparencies[i].A), rotations[i], VectorStatic.V_256, Radius / 256, SpriteEffects.None, .98f);
                            }
                            else
                            {
                                Drawer.Draw(worldWindow, TextureStatic.Get(ImageType.BallMidground), positions[i] + _currentOffset, null, new Color(player.GetVoiceColor(), transparencies[i].A), rotations[i], VectorStatic.V_256, Radius / 256, SpriteEffects.None, .98f);
                            }
                        }
                        else
                        {
                            Drawer.Draw(worldWindow, TextureStatic.Get(ImageType.BallMidground), positions[i] + _currentOffset, null, Color.Gray, rotations[i], VectorStatic.V_256, Radius / 256, SpriteEffects.None, .98f);
                        }
                        Drawer.Draw(worldWindow, TextureStatic.Get(ImageType.BallForeground), positions[i] + _currentOffset, null, transparencies[i], 0, VectorStatic.V_256, Radius / 256, SpriteEffects.None, .99f);
                    }

                    // The ball itself comes after the stored entries, fully opaque, at
                    // body.position and body.rotation.
                    Drawer.Draw(worldWindow, TextureStatic.Get(ImageType.BallBackground), body.position + _currentOffset, null, Color.White, 0, VectorStatic.V_256, Radius / 256, SpriteEffects.None, .97f);
                    if (player != null)
                    {
                        if (player.IsTy())
                        {
                            Drawer.Draw(worldWindow, TextureStatic.Get(ImageType.BallStarground), body.position + _currentOffset, null, player.GetVoiceColor(), body.rotation, VectorStatic.V_256, Radius / 256, SpriteEffects.None, .98f);
                        }
                        else
                        {
                            Drawer.Draw(worldWindow, TextureStatic.Get(ImageType.BallMidground), body.position + _currentOffset, null, player.GetVoiceColor(), body.rotation, VectorStatic.V_256, Radius / 256, SpriteEffects.None, .98f);
                        }
                    }
                    else
                    {
                        Drawer.Draw(worldWindow, TextureStatic.Get(ImageType.BallMidground), body.position + _currentOffset, null, Color.Gray, body.rotation, VectorStatic.V_256, Radius / 256, SpriteEffects.None, .98f);
                    }
                    // The foreground alpha is .5 × (squared distance from VectorStatic.BottomLeft)
                    // / 5126400 + .4. At that point it is .4, and at a squared distance of 5126400
                    // it is .9.
                    Drawer.Draw(worldWindow, TextureStatic.Get(ImageType.BallForeground), body.position + _currentOffset, null, new Color(Color.White, .5f*VectorStatic.DistanceSquared(body.position + _currentOffset, VectorStatic.BottomLeft)/5126400+.4f), 0, VectorStatic.V_256, Radius / 256, SpriteEffects.None, .99f);

                }
            }
        }
    }
}
