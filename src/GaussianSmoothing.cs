/*
 * Drives one shared full-screen black overlay that fades in and back out along a bell curve.
 * SetFadeOut starts a fade, Update advances it once per frame and Draw paints it; the other entry
 * points lazily create a zero-duration instance, which is finished at once and draws nothing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

public class GaussianSmoothing
{
	private static GaussianSmoothing _instance;
	
	private byte _darkness;
	private float _duration;
	private long _now;
	
	public GaussianSmoothing(float durationInSeconds)
	{
		_duration = durationInSeconds;
		_darkness = 255;
		_now = 0;
	}
	
	public static void SetFadeOut(float durationInSeconds)
	{
		if( _instance == null )
		{
			_instance = new GaussianSmoothing(durationInSeconds);
			return;
		}
		
		// A fade still running is kept; a new request replaces it only after it finishes.
		if(_instance.Done())
			_instance = new GaussianSmoothing(durationInSeconds);
	}
	
	public static void Update()
	{
		if(_instance == null)
			_instance = new GaussianSmoothing(0);
		_instance.UpdateInstance();
	}
	
	public static void Draw()
	{
		if(_instance == null)
			_instance = new GaussianSmoothing(0);
		_instance.DrawInstance();
	}
	
	private void DrawInstance()
	{
		if(!Done())
		{
			Drawer.Draw(WorldWindow.GetFullScreenWindow(), TextureStatic.Get(ImageType.Blank), WorldWindow.GetFullScreenRectangle(),
				null,new Color((byte)0, (byte)0, (byte)0, (byte)(255-(byte)MathHelper.Clamp(_darkness, 0f, 255f))), 0, Vector2.Zero,
				SpriteEffects.None, 1);
		}
	}
	
	private bool Done()
	{
		// Each Update adds 100000 to _now, so a duration of 1.5 lasts 90 calls.
		return (_now >= (long)(_duration*6000000f));
	}
	
	private void UpdateInstance()
	{
		_now += 100000;
		
		if(Done())
		{
			_darkness = 255;
			return;
		}
		
		// With duration 2, after 60 calls the exponent is 0, _darkness drops to 0 and the overlay
		// alpha is 255; near either end the overlay is almost clear.
		float exponent = (_now/6000000f - 0.5f*_duration)*5f/_duration; // -2.5 to 2.5 exponent
		
		_darkness = (byte)(255f - 255f* Math.Exp(-1f * exponent * exponent));
	}
	
	public static byte GetDarkness()
	{
		if( _instance == null )
			_instance = new GaussianSmoothing(0);
		return _instance._darkness;
	}
	
	public static bool IsHalfway()
	{
		if(_instance == null)
			_instance = new GaussianSmoothing(0);
		return (_instance._now > (long)(_instance._duration * 3000000f));
	}
}
