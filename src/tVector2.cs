/*
 * Holds a Vector2 whose X and Y are each driven by their own tfloat, so the vector can jump to a
 * value or move toward a target over a duration. GoTo starts both axis transitions. Update must
 * run every frame to advance the axes and copy them back into the cached vector.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

public class tVector2
{
    private Vector2 _value;
    private tfloat _valueX;
    private tfloat _valueY;

    public tVector2(float xValue, float yValue)
    {
        _value = new Vector2(xValue, yValue);
        _valueX = new tfloat(xValue);
        _valueY = new tfloat(yValue);
    }

    public tVector2(Vector2 value)
    {
        // The incoming vector's components are copied into a new Vector2 rather than keeping the
        // argument.
        _value = new Vector2(value.X, value.Y);
        _valueX = new tfloat(value.X);
        _valueY = new tfloat(value.Y);
    }

    //Current value; setting it jumps there directly
    public Vector2 Value
    {
        get { return _value; }
        set
        {
            _value = value;
            _valueX = new tfloat(value.X);
            _valueY = new tfloat(value.Y);
        }
    }

    //Slowly transitions to target over duration (in seconds)
    public void GoTo(Vector2 target, float duration)
    {
        _valueX.GoTo(target.X, duration);
        _valueY.GoTo(target.Y, duration);
    }

    /// <summary>
    /// Passes no duration, so each axis uses its tfloat's own GoTo overload.
    /// </summary>
    public void GoTo(Vector2 target)
    {
        _valueX.GoTo(target.X);
        _valueY.GoTo(target.Y);
    }

    //Evaluates if the _value has reached its target value
    public bool AtTarget() { return _valueX.AtTarget() && _valueY.AtTarget(); }
    /// <summary>
    /// Reports true while either axis is still moving, whereas AtTarget needs both axes to have
    /// arrived.
    /// </summary>
    public bool Transitioning() { return _valueX.Transitioning() || _valueY.Transitioning(); }

    //Call this every frame
    public void Update()
    {
        _valueX.Update(); _valueY.Update();
        // The cached vector changes only here, so Value returns the result of the last Update
        // until the next frame.
        _value.X = _valueX.Value; _value.Y = _valueY.Value;
    }
}
