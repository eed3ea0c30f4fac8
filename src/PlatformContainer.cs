/*
 * Builds and owns the physics platforms for a single row at height _y, picking a fixed layout from
 * the type number given at construction. Each layout adds one or two Platform bodies to the
 * simulator and sets how much vertical space the row takes. Moving the row with SetY removes its
 * bodies through the given simulator, then builds fresh ones at the new height with newly rolled
 * random values. The simulator passed in should therefore be the one the bodies were built in.
 */
using System;
using System.Collections.Generic;
using FarseerGames.FarseerPhysics;
using Microsoft.Xna.Framework;

public class PlatformContainer
{
	private List<Platform> _platforms;
	private List<int[]> _targets;
	private float _y;
	/// <summary>
	/// Starts at 100 and is replaced by FillPlatforms: 300 for types 0 to 15, 400 for 16 to 18, and
	/// 500 for 19 to 22. Any other type keeps 100 and gets no platforms.
	/// </summary>
	private float _height;
	private byte _type;
	private bool _forDemo;

	/// <summary>
	/// Platforms are built here, so they are in the simulator as soon as the container exists.
	/// </summary>
	public PlatformContainer(PhysicsSimulator physicsSimulator, byte type, float y, bool forDemo)
	{
		_platforms = new List<Platform>();
		_targets = new List<int[]>();
		_type = type;
		_y = y;
		_height = 100;
		_forDemo = forDemo;
		FillPlatforms(physicsSimulator, new Random());
	}

	public float GetY()
	{
		return _y;
	}

	/// <summary>
	/// Passing the current value does nothing. Otherwise the old bodies are removed before
	/// rebuilding, so none stay in the simulator at the old height, and a new Random re-rolls the
	/// layout's random arguments.
	/// </summary>
	public void SetY(float value, PhysicsSimulator ps)
	{
		if (_y != value)
		{
			Remove(ps);
			_y = value;
			FillPlatforms(ps, new Random());
		}
	}

	public float GetHeight()
	{
		return _height;
	}
	
	public byte GetPlatformType()
	{
		return _type;
	}

	public List<int[]> GetTargets()
	{
		return _targets;
	}

	/// <summary>
	/// yOffset is handed unchanged to each platform's CliffDraw.
	/// </summary>
	public void Draw(float yOffset)
	{
		foreach (Platform platform in _platforms)
		{
			platform.CliffDraw(yOffset);
		}
	}

	/// <summary>
	/// Each platform detaches itself from the simulator before the list is emptied, leaving the
	/// container ready for FillPlatforms to refill.
	/// </summary>
	public void Remove(PhysicsSimulator physicsSimulator)
	{
		foreach (Platform platform in _platforms)
		{
			platform.Remove(physicsSimulator);
		}
		while (_platforms.Count != 0)
			_platforms.RemoveAt(0);
	}

	private void FillPlatforms(PhysicsSimulator physicsSimulator, Random r)
	{
		// One coin flip is shared by every platform in the row, so in two-platform layouts both
		// get the same value.
		bool blockFrontSide = r.Next(2) == 0;
		// Each case passes fixed numbers and a position with its own x and y = _y. The seventh
		// argument is random from 0 to one less than the bound given to Next; for example,
		// r.Next(1614) yields 0 to 1613.
		switch (_type)
		{
			case 0:
				// Type 0 is the only layout whose seventh argument is fixed at 0 rather than drawn
				// from r.
				_platforms.Add(new Platform(physicsSimulator, 2000, 100, new Vector2(960, _y), 0f, blockFrontSide, 0, _forDemo));
				_height = 300;
				break;
			case 1:
				_platforms.Add(new Platform(physicsSimulator, 300, 70, new Vector2(480, _y), 0.2f, blockFrontSide, r.Next(1614), _forDemo));
				_height = 300;
				break;
			case 2:
				_platforms.Add(new Platform(physicsSimulator, 300, 70, new Vector2(1130, _y), 0.3f, blockFrontSide, r.Next(1614), _forDemo));
				_height = 300;
				break;
			case 3:
				_platforms.Add(new Platform(physicsSimulator, 800, 70, new Vector2(1290, _y), -0.2f, blockFrontSide, r.Next(1114), _forDemo));
				_height = 300;
				break;
			// Types 4, 6, 7 and 8 each place two platforms at different x pairs, and each platform
			// draws its own random value.
			case 4:
				_platforms.Add(new Platform(physicsSimulator, 700, 70, new Vector2(350, _y), 0f, blockFrontSide, r.Next(1214), _forDemo));
				_platforms.Add(new Platform(physicsSimulator, 700, 70, new Vector2(1920, _y), 0f, blockFrontSide, r.Next(1214), _forDemo));
				_height = 300;
				break;
			case 5:
				_platforms.Add(new Platform(physicsSimulator, 800, 70, new Vector2(1220, _y), 0f, blockFrontSide, r.Next(914), _forDemo));
				_height = 300;
				break;
			case 6:
				_platforms.Add(new Platform(physicsSimulator, 700, 70, new Vector2(0, _y), 0f, blockFrontSide, r.Next(1214), _forDemo));
				_platforms.Add(new Platform(physicsSimulator, 700, 70, new Vector2(1570, _y), 0f, blockFrontSide, r.Next(1214), _forDemo));
				_height = 300;
				break;
			case 7:
				_platforms.Add(new Platform(physicsSimulator, 700, 70, new Vector2(350, _y), 0f, blockFrontSide, r.Next(1214), _forDemo));
				_platforms.Add(new Platform(physicsSimulator, 700, 70, new Vector2(1570, _y), 0f, blockFrontSide, r.Next(1214), _forDemo));
				_height = 300;
				break;
			case 8:
				_platforms.Add(new Platform(physicsSimulator, 700, 70, new Vector2(0, _y), 0f, blockFrontSide, r.Next(1214), _forDemo));
				_platforms.Add(new Platform(physicsSimulator, 700, 70, new Vector2(1920, _y), 0f, blockFrontSide, r.Next(1214), _forDemo));
				_height = 300;
				break;
			case 9:
				_platforms.Add(new Platform(physicsSimulator, 300, 70, new Vector2(1200, _y), -0.2f, blockFrontSide, r.Next(1614), _forDemo));
				_height = 300;
				break;
			case 10:
				_platforms.Add(new Platform(physicsSimulator, 300, 70, new Vector2(1300, _y), -0.3f, blockFrontSide, r.Next(1614), _forDemo));
				_height = 300;
				break;
			case 11:
				_platforms.Add(new Platform(physicsSimulator, 300, 70, new Vector2(860, _y), -0.1f, blockFrontSide, r.Next(1614), _forDemo));
				_height = 300;
				break;
			case 12:
				_platforms.Add(new Platform(physicsSimulator, 300, 70, new Vector2(370, _y), 0.1f, blockFrontSide, r.Next(1614), _forDemo));
				_height = 300;
				break;
			case 13:
				_platforms.Add(new Platform(physicsSimulator, 300, 70, new Vector2(900, _y), 0f, blockFrontSide, r.Next(1614), _forDemo));
				_height = 300;
				break;
			case 14:
				_platforms.Add(new Platform(physicsSimulator, 640, 70, new Vector2(860, _y), -0.1f, blockFrontSide, r.Next(1274), _forDemo));
				_height = 300;
				break;
			case 15:
				_platforms.Add(new Platform(physicsSimulator, 640, 70, new Vector2(860, _y), 0.1f, blockFrontSide, r.Next(1274), _forDemo));
				_height = 300;
				break;
			case 16:
				_platforms.Add(new Platform(physicsSimulator, 700, 70, new Vector2(0, _y), 0.1f, blockFrontSide, r.Next(1214), _forDemo));
				_platforms.Add(new Platform(physicsSimulator, 700, 70, new Vector2(1920, _y), -0.1f, blockFrontSide, r.Next(1214), _forDemo));
				_height = 400;
				break;
			case 17:
				_platforms.Add(new Platform(physicsSimulator, 640, 70, new Vector2(1060, _y), -0.1f, blockFrontSide, r.Next(1274), _forDemo));
				_height = 400;
				break;
			case 18:
				_platforms.Add(new Platform(physicsSimulator, 640, 70, new Vector2(1060, _y), 0.1f, blockFrontSide, r.Next(1274), _forDemo));
				_height = 400;
				break;
			// Types 19 to 22 use the smallest random range, r.Next(189), which gives 0 to 188.
			case 19:
				_platforms.Add(new Platform(physicsSimulator, 1725, 70, new Vector2(800, _y), -0.1f, blockFrontSide, r.Next(189), _forDemo));
				_height = 500;
				break;
			case 20:
				_platforms.Add(new Platform(physicsSimulator, 1725, 70, new Vector2(800, _y), 0.1f, blockFrontSide, r.Next(189), _forDemo));
				_height = 500;
				break;
			case 21:
				_platforms.Add(new Platform(physicsSimulator, 1725, 70, new Vector2(1120, _y), -0.1f, blockFrontSide, r.Next(189), _forDemo));
				_height = 500;
				break;
			case 22:
				_platforms.Add(new Platform(physicsSimulator, 1725, 70, new Vector2(1120, _y), 0.1f, blockFrontSide, r.Next(189), _forDemo));
				_height = 500;
				break;
		}
	}
}
