/// <summary>
/// Holds one message string and remembers the most recently constructed instance in a static slot,
/// reachable through Instance; Clear empties the text without replacing the instance.
/// </summary>
class GameMessage
{
    private static GameMessage _instance;
    private string _message;
	public GameMessage(string message)
	{
        _message = message;
        _instance = this;
	}
    public static GameMessage Instance
    {
        get
        {
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }
    public string GetMessage()
    {
        return _message;
    }
    public void Clear()
    {
        _message = string.Empty;
    }
    public bool HasMessage()
    {
        return !string.IsNullOrEmpty(_message);
    }
}
