/*
 * Enumerates the screens and games; Gravitation sets its gameTitle to the Gravitation member.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public enum GameTitle
{
    PauseScreen,
    TitleScreen,
    Annex,
    Labyrinth,
    Falldown,
    GameOverScreen,
    CountDownScreen,
    PartyScreen,
    Gravitation,
    None,
}
