/*
 * Starts gamepad vibration for one player and stops it once a deadline in DateTime ticks passes;
 * Update must be polled for the stop to happen.
 */
using System;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

internal class RumblePack
{
	private long _duration;
	private PlayerIndex _playerIndex;
	
	public RumblePack(PlayerIndex p)
	{
		_duration = 0;
		_playerIndex = p;
	}
	
	public void Rumble(float left, float right, long duration)
	{
		GamePad.SetVibration(_playerIndex, left, right);
		_duration = duration + DateTime.Now.Ticks;
	}
	
	public void Update()
	{
		if(DateTime.Now.Ticks > _duration)
			GamePad.SetVibration(_playerIndex, 0f, 0f);
	}
}
