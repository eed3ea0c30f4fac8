/// <summary>
/// Transition Float object.
/// </summary>
public class tfloat
{
	//INSTANCE VARIABLES
	private float _value;
	private float _target;
	private float _previous;
	private bool _isTransitioning;
	private float _incrementTally;
	/// <summary>
	/// Transition length where 1 means 60 Update calls; it stays 0 until GoTo is called.
	/// </summary>
	private float _duration;

	//CONSTRUCTOR
	public tfloat(float value)
	{
		this._value = value;
		this._target = value;
		this._previous = value;
	}

	//GETTERS/SETTERS
	public float GetTarget() { return _target; }
	public float Value { get { return _value; } set { this._value = value; } }

	public void GoTo(float target, float duration) 
	{ 
		// A new target restarts the transition, so the next Update glides from the current value.
		if (target != this._target) { this._previous = this._value; this._incrementTally = 0f; }
		this._target = target;
		this._duration = duration;
	}

    public void GoTo(float target) { GoTo(target, 1); }

    public bool AtTarget() { return this._target == this._value; }

	//MODIFIER METHODS
	public void Update()
	{
		// A duration of 0.5 gives a step of 1/30, so the transition takes 30 calls. A duration of
		// 0 gives an infinite step, which snaps to the target at once.
		MoveToTarget(1f/(60f * _duration));
	}

	public bool Transitioning()
	{
		return this._isTransitioning;
	}

	private void MoveToTarget(float increment)
	{
		if (_value == _target)
		{
			this._isTransitioning = false;
			return;
		}

		// The start value is captured only when a transition begins or GoTo gets a new target,
		// so a Value set directly mid-transition is otherwise overwritten on the next Update.
		if (!_isTransitioning)
		{
			_previous = _value;
			this._isTransitioning = true;
			this._incrementTally = 0f;
		}
		
		if (increment + _incrementTally >= 1)
		{
			this._isTransitioning = false;
			_value = _target;
			return;
		}

		_incrementTally += increment;
		// From 0 toward 10 at tally 0.25 this gives 2.5, with no rounding.
		_value = _previous + _incrementTally * (_target - _previous);
	}
}
