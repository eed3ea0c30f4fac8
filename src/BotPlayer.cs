/*
 * Drives a computer-controlled player by turning a per-game target position into the same packed
 * input a controller would produce. Update, when offline, hosting or in a demo, refreshes the
 * target through the game-specific AI at most once per update interval and steers toward it every
 * frame. Construction takes the lowest local index from 0 to 3 not held by an existing bot, then
 * calls Reset. The ball and game world must be assigned before any target is chosen.
 */
using Microsoft.Xna.Framework;

public class BotPlayer : Player
{
    private Ball _ball;
    private GameWorld _gameWorld;
    private Vector2 _target;
    private long _updateLength;
    private long _previousUpdate;
    private float _difficulty;

    //TempObject was causing a circular error and so a weaker refrence was needed
    public object AIObject { get; set; }

    #region Constructor

    public BotPlayer(float difficulty, bool forDemo) : base(null, PlayerManager.GetNextPlayerIndex(forDemo), PlayerManager.GetNextColor(forDemo), true, forDemo)
    {
        _gameWorld = null;
        _difficulty = difficulty;
        
        //figure out what local id we need
        System.Collections.Generic.List<int> usedIndices = new System.Collections.Generic.List<int>();

        foreach (Player player in Environment.GetPlayers(forDemo).GetPlayers())
        {
            if (player.IsBot)
            {
                usedIndices.Add(player.LocalIndex);
            }
        }

        //go through 0-3 and find the first index not present in the used index list
        for (int x = 0; x < 4; x++)
        {
            if (!usedIndices.Contains(x))
            {
                // If all four slots are taken, LocalIndex stays at the 0 the base constructor gave
                // it for a null gamer.
                LocalIndex = x;
                break;
            }
        }

        Reset();
    }

    #endregion

    public override void Update()
    {
        base.Update();//update base

        IsReady = true;//always ready

        //Set go to target every update count intervals
        if (isDemoPlayer || Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost)//is host
        {
            // After Reset the interval is 0, so the target is refreshed on every update in which
            // the clock has advanced.
            if (_previousUpdate + _updateLength < GameClock.Now)
            {
                SetTarget();
                _previousUpdate = GameClock.Now;
            }

            GoToTarget();
        }
    }

    #region Get Methods

    public Ball ball
    {
        get { return _ball; }
        set { _ball = value; }
    }

    public void SetUpdateLength(long value)
    {
        _updateLength = value;
    }

    #endregion

    private void GoToTarget()
    {
        if (_ball != null)
        {
            Vector2 temp = (_target - _ball.body.position);
            // A bot already on its target skips normalizing and sends the centred value 0x7F7F
            // from the packing below.
            if (temp != Vector2.Zero)
                temp.Normalize();
            
            temp.Y =  - temp.Y;

            uint packet = 0;

            // Each axis maps [-1,1] onto [0,255]; X fills bits 8-15 and Y bits 0-7. Example:
            // target straight right gives X=1 → 255 and Y=0 → 127, packet 0xFF7F.
            packet |= (uint)((temp.X + 1) * 127.5f) << 8;
            packet |= (uint)(((1 - temp.Y) * 127.5f));

            GetController().Packet = packet;
        }
    }

    //Reset the bot state
    public void Reset()
    {
        _target = Vector2.Zero;
        _updateLength = 0;
        _previousUpdate = 0;
        IsBot = true;
        // A puppet controller makes isLocal false and GetLocalPlayerIndex report One for this bot.
        GetController().Puppet = true;
        IsReady = true;//to auto remove this from some game's timer thinggies
    }

    public void SetTarget()
    {
        if (_gameWorld == null || ball == null)
        {
            return;
        }

        // Titles with no AI branch keep the ball's own position, so GoToTarget sends centred
        // input.
        Vector2 temp = ball.body.position;

        if (_gameWorld.gameTitle == GameTitle.Labyrinth)
        {
            temp = LabyrinthAI.GetTarget(_gameWorld as Labyrinth, this);
        }
        else if (_gameWorld.gameTitle == GameTitle.Gravitation)
        {
            temp = GravitationAI.GetTarget(_gameWorld as Gravitation, this);
        }
        else if (_gameWorld.gameTitle == GameTitle.Annex)
        {
            temp = AnnexAI.GetTarget(_gameWorld as Annex, this);
        }
        else if (_gameWorld.gameTitle == GameTitle.Falldown)
        {
            temp = FalldownAI.GetTarget(_gameWorld as Falldown, this);
        }

        _target.X = temp.X;
        _target.Y = temp.Y;
    }

    public float Difficulty
    {
        get { return _difficulty; }
        set { _difficulty = value; }
    }

    public GameWorld gameWorld
    {
        get { return _gameWorld; }
        set { _gameWorld = value; }
    }
}
