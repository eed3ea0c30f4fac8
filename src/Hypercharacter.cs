/*
 * Draws one black character that jitters by being flipped or tilted. It picks a pose from a
 * trigger number passed in by the caller, and keeps each sampled value for twelve draws so the
 * pose doesn't change every frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class Hypercharacter
{
    private Vector2 _position;
    private Vector2 _origin;
    private float _switchProb; //Sets the probability that the rotated character is drawn.
    private char _character;
    private int _buffer;
    private float _triggerSave;

    public Hypercharacter(char character, Vector2 position, float switchProb, Vector2 origin)
    {
        _character = character;
        _position = position;
        _switchProb = switchProb;
        _origin = origin;
        _buffer = 0;
        _triggerSave = 1;
    }
    public char GetChar()
    {
        return _character;
    }
    /// <summary>
    /// The first twelve draws use the initial value of 1, so the glyph stays upright unless
    /// _switchProb exceeds 2. On the thirteenth call a new triggerNumber is latched. The thresholds
    /// are fractions of _switchProb; with _switchProb 1, a trigger below 0.2 flips the glyph
    /// horizontally, below 0.25 flips it vertically, below 0.33 tilts it by +0.4 rad and below 0.5
    /// by -0.4 rad, and anything else draws it upright.
    /// </summary>
    public void Draw(WorldWindow worldWindow, float triggerNumber, float scale)
    {
        if (_buffer > 11)
        {
            _buffer = 0;
            _triggerSave = triggerNumber;
        }
        triggerNumber = _triggerSave;
        _buffer++;
        if (triggerNumber < _switchProb/5)
        {
            Drawer.DrawString(worldWindow, _character.ToString(), _position, Color.Black, 0f, _origin, new Vector2(scale), SpriteEffects.FlipHorizontally, 1);
        }
        else if (triggerNumber < _switchProb/4)
        {
            Drawer.DrawString(worldWindow, _character.ToString(), _position, Color.Black, 0f, _origin, new Vector2(scale), SpriteEffects.FlipVertically, 1);
        }
        else if (triggerNumber < _switchProb/3)
        {
            Drawer.DrawString(worldWindow, _character.ToString(), _position, Color.Black, 0.4f, _origin, new Vector2(scale), SpriteEffects.None, 1);
        }
        else if (triggerNumber < _switchProb/2)
        {
            Drawer.DrawString(worldWindow, _character.ToString(), _position, Color.Black, -0.4f, _origin, new Vector2(scale), SpriteEffects.None, 1);
        }
        else
            Drawer.DrawString(worldWindow, _character.ToString(), _position, Color.Black, 0f, _origin, new Vector2(scale), SpriteEffects.None, 1);
    }
}
