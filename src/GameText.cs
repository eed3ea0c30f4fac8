/*
 * Holds one phrase's text in seven languages, in the constructor's argument order from English to
 * pirate. Text casts the language to int and uses it as an index into that array, so it returns
 * the right string only when the enum's numeric value matches that order. A value outside 0 to 6
 * throws IndexOutOfRangeException.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

/// <summary>
/// This is a simple class that will handle text that is in the game.
/// </summary>
public class GameText
{
    // The vocab phrase this is associated with.
    private Phrase _phrase;
    // texts
    private string[] _texts;

    /// <summary>
    /// Constructor to instantiate a new text for a language.
    /// </summary>
    /// <param name="phrase">The vocab phrase this is to be associated with.</param>
    public GameText(Phrase phrase,
        string english, 
        string french, 
        string german, 
        string italian, 
        string japanese, 
        string spanish,
        string pirate)
    {
        _phrase = phrase;

        _texts = new string[] { english, french, german, italian, japanese, spanish,pirate};
    }

    /// <summary>
    /// Returns the text associated with the associated vocab word.
    /// </summary>
    /// <param name="language">The phrase's associated language.
    /// </param>
    /// <returns>Its associated language text.</returns>
    public string Text(Language language)
    {
        // For example, a language whose value is 4 returns the fifth argument, japanese.
        return _texts[(int)language];
    }
}
