using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;

public class Player
{
    static private List<long> _readySwitchTimes = new List<long>();//anti-com to prevent blocking attacks

    private Gamer _gamer;
    private int _localIndex;
    private Color _color;
    private WorldWindow _frame;
    private WorldWindow _target;
    private bool _isDying;
    private Controller _controller;
    private int _score;
    private int _currentRank; //For score wipe effect
    private bool _isReady;
    private Vector2 _offset; //offset for player name
    private PlayerNetworkPacket _networkPacket;
    private bool _isBot;
    //Color Gradient for voice chat
    private long _lastTalkTime;
    private bool _previouslyTalking;
    private float _white;
    //death delete timer
    private long _timeToLive;

    public bool isDemoPlayer { get; private set; }
    public int guestIndex { get; set; } //guest index differnet from local index becuase local index is used to get controller. Guests don't have any way to us it

    //Host Overwrite Kill
    public bool HostKillOverwrite { get; set; }

    #region Total Score

    public uint totalScore { get; private set; }
    public uint scoreIncrement { get; private set; }

    public void IncrementTotalScore()
    {
        switch (_currentRank)
        {
            case 1:
                scoreIncrement = 7;
                break;
            case 2:
                scoreIncrement = 4;
                break;
            case 3:
                scoreIncrement = 2;
                break;
            case 4:
                scoreIncrement = 1;
                break;
            default:
                scoreIncrement = 0;
                break;
        }
        
        if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost)
        {
            totalScore += scoreIncrement;

            PlayerManager.SetPlayerTotalScore(GetDisplayName(), totalScore);
        }
    }

    public void SetTotalScore(uint value)
    {
        totalScore = value;
    }

    public string GetTotalScore()
    {
        return string.Format("{0}♠  ", totalScore);
    }

    public string GetNewTotalScore()
    {
        return string.Format("   {0}♠+{1}♠={2}♠", totalScore - scoreIncrement, scoreIncrement, totalScore);
    }

    #endregion

    #region Constructors

    public Player(Gamer gamer, PlayerIndex playerIndex, Color color, bool isLocal, bool demoPlayer)
    {
        _isBot = false;
        _offset = Vector2.Zero;
        _localIndex = 0;

        isDemoPlayer = demoPlayer;

        if (gamer != null)//bots use null gamer, guests have null gamer too
        {
            //check if in other pool already
            foreach (Player player in Environment.GetPlayers(isDemoPlayer).GetPlayers())
            {
                if (!player.IsBot && player.GetGamer() != null && player.GetGamer().Gamertag.Equals(gamer.Gamertag))
                {
                    //same gamer, check if indexes are the same
                    foreach (Player player2 in Environment.GetPlayers(isDemoPlayer).GetPlayers())
                    {
                        if (!player2.IsBot && player2.GetGamer() != null && player2.GetGamer().Gamertag.Equals(gamer.Gamertag))
                        {
                            if (player2.GetLocalIndex() == _localIndex)//same gamer and index
                            {
                                _localIndex++;
                                break;
                            }
                        }
                    }
                }
            }
        }

        _isReady = false;
        HostKillOverwrite = false;//make it false right when player created
        _gamer = gamer;
        _color = color;
        _frame = new WorldWindow(new Rectangle(0, 0 , 0, 0), Color.White, 0, Vector2.Zero, GetLayerDepth(), true);
        _target = new WorldWindow(new Rectangle(0, 0, 0, 0), Color.White, 0, Vector2.Zero, GetLayerDepth(), true);
        _isDying = false;
        _controller = new Controller(playerIndex, !isLocal);
        _score = 0;
        _currentRank = 0;
        _networkPacket = new PlayerNetworkPacket(this);
        _lastTalkTime = GameClock.Now;
        _previouslyTalking = false;
        _white = 0f;
        _timeToLive = GameClock.Now;
        scoreIncrement = 0;
        guestIndex = -1;

        if (IsGuest())
        {
            SetGuestIndex();
        }

        if (!demoPlayer)
        {
            totalScore = PlayerManager.GetPlayerTotalScore(GetDisplayName());
        }
    }

    #endregion

    //set guest index such that the index is lowest
    public void SetGuestIndex()
    {
        //-1 means error in first place
        //check all indexes starting from 1
        for (int x = 1; x < Int32.MaxValue; x++)
        {
            bool isFound = false;

            //check against every player
            foreach (Player player in Environment.GetPlayers(isDemoPlayer).GetPlayers())
            {
                //dont check against self, or a non guest
                if (player.IsPlayer(this) || !player.IsGuest() || player.guestIndex != x)
                {
                    continue;
                }

                else//same local index, gettin payed attention to
                {
                    isFound = true;
                    break;//check the next index
                }
            }

            //if index isnt found
            if (!isFound)
            {
                guestIndex = x;
                break;
            }
        }
    }

    #region Networking

    public bool IsHost()//host is defined as not hosting a networking session, or hosting
    {
        if (IsBot)
        {
            return false;
        }

        if (_gamer == null)//no gamer attached tho yet
        {
            return ((Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost) && !IsBot);
        }

        else if (_gamer is NetworkGamer)
        {
            if ((_gamer as NetworkGamer).IsHost)
            {
                return true;//gamertag is a host
            }

            if (Environment.GetNetworkSession() != null && (_gamer as NetworkGamer).Machine.Gamers.Contains(Environment.GetNetworkSession().Host))
            {
                return true;//host shares the same machine
            }
        }

        else//not a network gamer
        {
            return ((Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost) && !IsBot);
        }

        return Environment.GetNetworkSession() == null;//offline
    }

    public bool TTLDeleted()//determines if TTL wants to delete this
    {
        if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost)
        {
            return (HostKillOverwrite || _timeToLive + 50000000 < GameClock.Now && !IsBot);
        }

        return (HostKillOverwrite || _timeToLive + 50000000 < GameClock.Now);
    }

    public void TTLReset()
    {
        if (!IsDead())//once dead, it can no longer be reset
        {
            _timeToLive = GameClock.Now;
        }
    }

    #endregion

    public PlayerNetworkPacket GetNetworkPacket()
    {
        return _networkPacket;
    }

    public Vector2 Offset
    {
        get { return _offset; }
        set { _offset = value; }
    }

    public bool IsPlayer(Player toCompare)
    {
        //easy nulls return
        if (toCompare.IsBot != IsBot)
        {
            return false;
        }

        //bot comparision
        if (toCompare.IsBot && IsBot)
        {
            return LocalIndex == toCompare.LocalIndex;
        }

        if (toCompare == null || toCompare.GetGamer() == null || GetGamer() == null)
        {
            return false;
        }

        return GetGamer().Gamertag.Equals(toCompare.GetGamer().Gamertag) && GetLocalPlayerIndex() == toCompare.GetLocalPlayerIndex();
    }

    //comparision with player struct
    public bool IsPlayer(PlayerStruct toCompare)
    {
        //easy nulls return
        if (IsBot != toCompare.IsBot())
        {
            return false;
        }

        //bot comparision
        if (IsBot && toCompare.IsBot())
        {
            return LocalIndex == toCompare.GetLocalID();
        }

        
        if (!(GetGamer() is NetworkGamer))//not a network gamer
        {
            //null checking
            if (GetGamer() == null)
            {
                return false;
            }

            if (toCompare != null && Environment.GetNetworkSession() != null && Environment.GetNetworkSession().AllGamers != null && toCompare.GetGamerID() < Environment.GetNetworkSession().AllGamers.Count)
            {
                return Environment.GetNetworkSession().AllGamers[toCompare.GetGamerID()].Gamertag.Equals(GetGamer().Gamertag) && GetLocalIndex() == toCompare.GetLocalID();
            }
        }

        //not a network game
        if (Environment.GetNetworkSession() == null)
        {
            return false;
        }

        //a network game
        return Environment.GetNetworkSession().AllGamers.IndexOf(GetGamer() as NetworkGamer) == toCompare.GetGamerID() && GetLocalIndex() == toCompare.GetLocalID();
    }

    public void MakePlayer(PlayerStruct toMake)
    {
        if (!isLocal())//dont erase local colors and stuff like dying
        {
            colorIndex = toMake.GetColorIndex();
            _isDying = toMake.IsDying();
            _isReady = toMake.IsReady();
        }

        _score = toMake.GetScore();

        totalScore = Math.Max(totalScore, toMake.GetTotalScore());//Total score only increases

        //._isBot can never change durring a game
        _isBot = toMake.IsBot();
        if (toMake.IsBot())
        {
            _localIndex = toMake.GetLocalID();
        }

        //right as it's made it's not dead
        TTLReset();
    }

    //Anti-com attacks
    public bool IsReady
    {
        get
        {
            return _isReady;
        }

        set
        {
            //if value changed
            if (_isReady != value)
            {
                _readySwitchTimes.Add(DateTime.Now.Ticks);

                //if the list is over a certain size, get rid of the first
                while (_readySwitchTimes.Count > 30)//max of 30 switches
                {
                    _readySwitchTimes.RemoveAt(0);
                }

                //if the list is full, check for the time
                if (_readySwitchTimes.Count == 30)
                {
                    //check to see if first and last are less than 1.2 sec apart
                    if (DateTime.Now.Ticks - _readySwitchTimes[0] < 12000000)//30 switches within 1.2 sec = destroy the session
                    {
                        Environment.DestroyBrokenSession();
                    }
                }
            }

            _isReady = value;
        }
    }

    public void ToggleReady()
    {
        _isReady = !_isReady;
    }

    public PlayerIndex GetLocalPlayerIndex()
    {
        if (_controller.Puppet)
        {
            return PlayerIndex.One;//arbitrary index, because net game doesnt have the right index
        }

        return _controller.playerIndex;
    }

    public int GetLocalIndex()
    {
        return _localIndex;
    }

    public bool IsGuest()
    {
        if (IsBot)
        {
            return false;
        }

        foreach (SignedInGamer gamer in Gamer.SignedInGamers)
        {
            if (gamer != null && GetController() != null && gamer.PlayerIndex == GetController().playerIndex)//found a gamer coresponding to my controller
            {
                return false;//gamertag() is valiid, and shows right
            }
        }

        return true;
    }

    public string GetDisplayName()
    {
        if (IsBot)
        {
            return Environment.gameText.Text(Phrase.Android) + (_localIndex + 1);
        }

        else if (!Environment.IsNetworkedShared() && IsGuest())
        {
            return "Guest " + guestIndex;
        }

        else if (_localIndex == 0)
        {
            return _gamer.Gamertag;
        }

        return _gamer.Gamertag + " (" + (_localIndex + 1) + ")";
    }

    public Gamer GetGamer()
    {
        return _gamer;
    }

    //Color to get color
    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public Color GetVoiceColor()
    {
        if (_white == 0 || IsBot)//if no gradient is needed
        {
            return color;
        }

        return new Color((byte)(_color.R + (255 - _color.R) * _white), (byte)(_color.G + (255 - _color.G) * _white), (byte)(_color.B + (255 - _color.B) * _white), (byte)255);
    }

    //colorIndex to set color
    public byte colorIndex
    {
        get
        {
            if (_color == Color.Red)
            {
                return 0;
            }
            else if(_color == Color.Yellow)
            {
                return 1;
            }
            else if (_color == Color.Blue)
            {
                return 2;
            }
            else if (_color == Color.Green)
            {
                return 3;
            }
            else if (_color == Color.HotPink)
            {
                return 4;
            }
            else if (_color == Color.Purple)
            {
                return 5;
            }

            return 0;
        }

        set
        {
            switch (value)
            {
                case 0:
                    _color = Color.Red;
                    break;

                case 1:
                    _color = Color.Yellow;
                    break;

                case 2:
                    _color = Color.Blue;
                    break;

                case 3:
                    _color = Color.Green;
                    break;

                case 4:
                    _color = Color.HotPink;
                    break;

                case 5:
                    _color = Color.Purple;
                    break;

                default:
                    _color = Color.Red;
                    break;
            }
        }
    }

    public WorldWindow Frame
    {
        get { return _frame; }
        set { _frame = value; }
    }

    public WorldWindow Target
    {
        get { return _target; }
        set { _target = value; }
    }

    public int LocalIndex
    {
        get { return _localIndex; }
        set { _localIndex = value; }
    }

    public int Rank
    {
        get { return _currentRank; }
        set { _currentRank = value; }
    }

    public float GetLayerDepth()
    {
        return 1f;
    }

    public int Score
    {
        get { return _score; }
        set { _score = value; }
    }

    public WindowPosition GetWindowPosition()
    {
        if (_target == null)
        {
            return WindowPosition.Unspecified;
        }

        return _target.windowPosition;
    }

    public void Remove()
    {

        if (Environment.GetNetworkSession() == null || Environment.GetNetworkSession().IsHost)//only hosts get to kill
        {
            if (!IsBot)
            {
                int numLocalPlayers = 0;
                foreach (Player player in Environment.GetPlayers(false).GetPlayers())
                {
                    if (player.isLocal())
                    {
                        numLocalPlayers++;
                    }
                }

                if (numLocalPlayers <= 1)
                {
                    HostKillOverwrite = true;
                }
            }
        }

        _target = new WorldWindow(new Rectangle(_frame.DefaultWindowResolution.X + _frame.DefaultWindowResolution.Width / 2, _frame.DefaultWindowResolution.Y + _frame.DefaultWindowResolution.Height / 2, 0, 0), _frame.color, _frame.Rotation, _frame.Origin, _frame.LayerDepth, _frame.HasFixedResolution);
        _isDying = true;
    }

    //Returns whether the player is safe to remove from player manager (if player is delted without being dead, it means gamer left
    public bool IsDead()
    {
        return _frame.DefaultWindowResolution.Width == 0 && _frame.DefaultWindowResolution.Height == 0 && _isDying;
    }

    public bool IsDying
    {
        get { return _isDying; }
        set { _isDying = value; }
    }

    public Controller GetController()
    {
        return _controller;
    }

    public bool isLocal()
    {
        return ! _controller.Puppet;
    }

    public bool IsTy()
    {
        if (IsBot)
        {
            return false;
        }

        if (_gamer != null)
        {
            if (_gamer.Gamertag.ToLower().Equals("dev 101") || _gamer.Gamertag.ToLower().StartsWith("studiodev"))
            {
                return true;
            }
        }

        return false;
    }

    //is bot has a special has, but we still want to be able to tell outside encapsulation that we're a bot if BotPlayer tells us so explicetly
    public bool IsBot
    {
        get
        {
            if (this is BotPlayer)
            {
                _isBot = true;
            }
            else
            {
                _isBot = false;
            }
            return _isBot;
        }

        set
        {
            _isBot = true;
        }
    }

    #region Update and Draw

    public virtual void Update()
    {
        _controller.Update();

        //steal controller
        if (!IsBot)
        {
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (isLocal() && gamer.PlayerIndex == _controller.playerIndex)
                {
                    _gamer = gamer;
                    break;
                }
            }
        }

        _frame.ScaleToTarget(_target, .013f * ((_isDying) ? (2) : (1)));

        if (!isDemoPlayer)
        {
            //kill remote players if they left the network
            if (_gamer != null && !_isBot && _controller.Puppet && Environment.GetNetworkSession() != null && _gamer is NetworkGamer && !Environment.GetNetworkSession().AllGamers.Contains(_gamer as NetworkGamer))
            {
                _isDying = true;
            }

            //get voice active color
            if (_gamer is NetworkGamer)//remote
            {
                UpdateVoiceColor((_gamer as NetworkGamer).IsTalking);
            }
            else if (_gamer is LocalNetworkGamer)
            {
                UpdateVoiceColor((_gamer as LocalNetworkGamer).IsTalking);
            }

            if (!IsGuest())//make sure guest index is erased
            {
                guestIndex = -1;//-1 means unused
            }
        }
    }

    private void UpdateVoiceColor(bool isTalking)
    {
        //update previously talking
        if ((_gamer as NetworkGamer).IsTalking)
        {
            if (!_previouslyTalking)
            {
                //switched from not talking to talking
                _previouslyTalking = true;
                _lastTalkTime = GameClock.Now;
            }
        }
        else
        {
            _previouslyTalking = false;//always switches to false until currnetly talking
        }

        if (_white < .03f && !_previouslyTalking)//black before and stil not talking
        {
            _white = 0;
            _lastTalkTime = GameClock.Now;
            return;
        }

        _white = 0.5f - (float)(Math.Cos((GameClock.Now - _lastTalkTime) / 500000f) * .5f);//Color amt to add
    }

    public void Draw()
    {
        if (Environment.DrawBoarder)
        {
            if (!WorldWindow.Is1080())//720p mode
            {
                Drawer.DrawRectangle(_frame.DefaultWindowResolution, 0, Color.Black, GetLayerDepth() - .1f);
            }
            else//scale vertically to the display height
            {
                Drawer.DrawRectangle(new Rectangle(_frame.DefaultWindowResolution.X, (int)(_frame.DefaultWindowResolution.Y * ((float)Environment.GetGraphics().PreferredBackBufferHeight / GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height)), _frame.DefaultWindowResolution.Width, (int)(_frame.DefaultWindowResolution.Height * ((float)Environment.GetGraphics().PreferredBackBufferHeight / GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height))), 0, Color.Black, GetLayerDepth() - .1f);
            }
        }
    }

    #endregion

}
