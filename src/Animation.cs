/*
 * Cycles a sprite through a fixed number of frames on a wall-clock timer and draws the current
 * frame. Each Update advances at most one frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public class Animation
{
	private long _lastSwitch;
	private int _currentIndex;

	public Vector2 Position { get; set; }

	public long Speed { get; set; }

	public ImageType imageType { get; set; }

	public int Frames { get; set; }

	public Animation(Vector2 position, long speed, ImageType image, int frames)
	{
		Position = position;
		Speed = speed;
		imageType = image;
		Frames = frames;

		_lastSwitch = DateTime.Now.Ticks;
		_currentIndex = 0;
		
	}

	public void Update()
	{
		// Speed is in 100 ns DateTime ticks, so 5,000,000 means a frame every half second. A
		// Frames value of zero makes the modulo throw.
		if(_lastSwitch + Speed < DateTime.Now.Ticks)
		{
			_currentIndex = (_currentIndex+1)%Frames;
			_lastSwitch = DateTime.Now.Ticks;
		}
	}

	public void Draw(WorldWindow window)
	{
		Drawer.Draw(window, TextureStatic.Get(imageType,_currentIndex), Position, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
	}
}
