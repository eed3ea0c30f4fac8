/*
 * Draws a player's score at a label position that glides to a new target set by SetTarget. Each
 * Update moves the label 1% further along a straight line from where the glide began. A glide
 * therefore takes about 100 calls before it snaps exactly onto the target.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

internal class AnnexScore
{
	//INSTANCE VARIABLES
	private Player _player;
	private Vector2 _position;
	private Vector2 _targetPosition;
	//SMOOTHING VARIABLES
	private Vector2 _previousPosition;
	private bool _isTransitioning;
	private float _incrementTally;

	//CONSTRUCTOR
	public AnnexScore(Player player, Vector2 position)
	{
		this._player = player;
		this._position = position;
		this._targetPosition = position;
	}

	//SETTERS/GETTERS
	public Player GetPlayer() { return _player; }
	public void SetPlayer(Player value) { _player = value; }
	public Vector2 GetPosition() { return _position; }
	public void SetTarget(Vector2 target) { _targetPosition = target; }

	public void Update()
	{
		MoveToTarget(0.01f);
	}

	private void MoveToTarget(float increment)
	{
		// A position of (-1, -1) marks a label with no place yet, and it jumps to the target
		// instead of gliding.
		if (_position.X == -1 && _position.Y == -1)
		{
			_position = _targetPosition;
			return;
        }

		if (_targetPosition.X == _position.X && _targetPosition.Y == _position.Y)
		{
			this._isTransitioning = false;
			return;
		}

		// The start point is taken once per glide, so a target changed mid-glide keeps the old
		// start and tally.
		if(!_isTransitioning)
		{
			_previousPosition.X = _position.X;
			_previousPosition.Y = _position.Y;
			this._isTransitioning = true;
			this._incrementTally = 0f;
		}

		if (increment + _incrementTally >= 1)
		{
			this._isTransitioning = false;
			_position = _targetPosition;
			return;
		}

		_incrementTally += increment;

		// Coordinates are truncated to whole pixels; from X 0 toward 250 at tally 0.5, X becomes
		// 125.
		_position.X = (int)(_previousPosition.X + _incrementTally * (_targetPosition.X - _previousPosition.X));
		_position.Y = (int)(_previousPosition.Y + _incrementTally * (_targetPosition.Y - _previousPosition.Y));
	}

	public void Draw(WorldWindow window)
	{
		Drawer.DrawString(window, _player.Score.ToString(), _position, _player.color, 0f, Vector2.Zero, VectorStatic.V_p25, SpriteEffects.None, 1f);
	}
}
