/*
 * Fades a star sprite in and out. A counter driven by elapsed clock time bounces between -span and
 * span, and the overlay brightness peaks as the counter passes zero.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class StarShiner {
    private long _span;
    private float _trans;
    private int _increasing;
    private long _counter;
    private Vector2 _pos;
    private float _scale;
    private Color _totalTrans;
    private long _previousTime;

    public StarShiner(Vector2 position, long span, long start, float scale) {
        _span = span;
        _trans = 0;
        _counter = start;
        _increasing = 1;
        _previousTime = GameClock.Now;
        _pos = position;
        _scale = scale;
        // An even start moves the counter upward first and an odd start moves it downward, so
        // stars with different starts fade out of step.
        _increasing = (start % 2 == 0) ? 1 : -1;
        _totalTrans = new Color(1f, 1f, 1f, scale);
    }

    public void Update() {
        long t = GameClock.Now - _previousTime;
        // The counter can overshoot span by up to one frame's elapsed time before its direction
        // flips.
        _counter += t * _increasing;
        if (_counter > _span)
            _increasing = -1;
        if (_counter < -_span)
            _increasing = 1;

        // This is a Gaussian curve in _counter: at 0 it gives 1, and at 3000000 it gives exp(-1), about
        // 0.37. Outside ±7000000 the brightness is forced to 0.
        if (-7000000 < _counter && _counter < 7000000)
            _trans = MathHelper.Clamp((float)Math.Exp(_counter * _counter / -9000000000000.0), 0, 1);
        else _trans = 0;

        _previousTime = GameClock.Now;
    }

    public void Draw(WorldWindow window) {
        // A steady base copy is drawn at alpha scale, and the fading copy is drawn over it at
        // alpha _trans * scale, both with origin (10,10).
        Drawer.Draw(window, TextureStatic.Get(ImageType.Star0), _pos, null, _totalTrans, 0, Vector2.One * 10, Vector2.One * _scale, SpriteEffects.None, 0.01f);
        Drawer.Draw(window, TextureStatic.Get(ImageType.Star0), _pos, null, new Color(Color.White, _trans * _scale), 0, Vector2.One * 10, Vector2.One * _scale, SpriteEffects.None, 0.01f);
    }
}
