/*
 * Holds one menu line: a Phrase that is turned into text on each read, a highlight flag, and an
 * animated position and scale that Update advances together. The plain constructor starts at the
 * origin with scale 1 and DashSelect off. The positioned constructor turns DashSelect on.
 */
using System;
using Microsoft.Xna.Framework;

class MenuEntry
{
    Phrase _text;
    bool _highlighted;

    tVector2 _position;
    tfloat _scale;

    public bool DashSelect
    { get; set; }

    public MenuEntry(Phrase text)
    {
        _scale = new tfloat(1.0f);
        _position = new tVector2(Vector2.Zero);
        _text = text;
        _highlighted = false;
        DashSelect = false;
    }

    public MenuEntry(Phrase text, Vector2 position, float scale)
    {
        _scale = new tfloat(scale);
        _position = new tVector2(position);
        _text = text;
        _highlighted = false;
        DashSelect = true;
    }

    public tfloat Scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    public tVector2 Position
    {
        get { return _position; }
        set { _position = value; }
    }

    public string Text
    {
        get
        {
            // Highlighting changes the text only when DashSelect is on, wrapping it as "- text -".
            if( DashSelect && _highlighted )
                return "- " + Environment.gameText.Text(_text) + " -";

            return Environment.gameText.Text(_text);
        }
    }

    public bool Highlighted
    {
        get { return _highlighted; }
        set { _highlighted = value; }
    } 

    public void Update()
    {
        _scale.Update();
        _position.Update();
    }
}
