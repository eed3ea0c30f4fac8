/*
 * Turns one gamepad's per-frame state into a uint packet of action bits plus two axis bytes, and
 * answers queries about that packet. Update must be called once per frame: it polls the pad,
 * appends the state to inputs and advances the counters that throttle repeated presses. Actions
 * builds the packet from the newest and previous states and caches it for the current update
 * cycle. Contains decodes single bits or axis bytes from that packet. A puppet controller never
 * polls; its packet is whatever is assigned through Packet, and Actions returns it unchanged.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

/// <summary>
/// This class abstracts an XBox controller from the player. 
/// HCA doesn't care about the XInput-capable device at all.
/// </summary>
public class Controller
{
    
    /// <summary>
    /// Every polled state is appended here; Actions reads the last entry and, for edge detection,
    /// the one before it.
    /// </summary>
    private List<GamePadState> inputs;
    /// <summary>
    /// Counts Update calls and is compared against actionCache.updateCycle, so the packet is built
    /// at most once per cycle.
    /// </summary>
    private int updateCycle;
    /// <summary>
    /// Frames since each throttled action last fired. Update increments each one and Actions resets
    /// it to 0 when its bit is set, so a held button fires again only after the threshold in
    /// Actions.
    /// </summary>
    private int lastSelectionMovement, lastSelect, lastXButton, lastYButton, lastBackButton, lastLeftBumperButton, lastRightBumperButton;
    private ActionCache actionCache;
    /// <summary>
    /// The low byte is the vertical axis, the next byte the horizontal axis, and higher bits are
    /// single actions; for puppets it is set from outside.
    /// </summary>
    private uint packet;
    private PlayerIndex _playerIndex;
    private RumblePack _rumblePack;
    private bool _puppet;

    // Constructor
    public Controller(PlayerIndex playerIndex, bool isPuppet)
    {
        packet = 0;
        _puppet = isPuppet;
        _playerIndex = playerIndex;
        inputs = new List<GamePadState>();
        _rumblePack = new RumblePack(playerIndex);
        actionCache = new ActionCache();
        this.updateCycle = 0;
        this.lastSelectionMovement = 0;
        this.lastSelect = 0;
        this.lastXButton = 0;
        this.lastYButton = 0;
        this.lastBackButton = 0;
        this.lastLeftBumperButton = 0;
        this.lastRightBumperButton = 0;

        // Only polled controllers get the seed state and a cache cycle of -1, which can never
        // equal updateCycle (it starts at 0), so the first Actions call computes. Seeding inputs
        // means a single Update already leaves two states to compare.
        if (!isPuppet)
        {
            actionCache.updateCycle = -1;
            // 32896 is 0x8080, which puts 0x80 in both axis bytes and sets no action bits;
            // Contains decodes each axis as (128-128)/128 = 0.
            actionCache.cache = 32896;
            inputs.Add(new GamePadState());
        }
    }

    // Services and Accessors
    public void Update()
    {
        // Rumble timing advances even for puppets.
        _rumblePack.Update();
        if (!_puppet)
        {
            this.inputs.Add(GamePad.GetState(_playerIndex));
            this.updateCycle++;
            this.lastSelectionMovement++;
            this.lastSelect++;
            this.lastXButton++;
            this.lastYButton++;
            this.lastBackButton++;
            this.lastLeftBumperButton++;
            this.lastRightBumperButton++;
        }
    }

    public uint Actions()
    {
        // While the guide overlay is open, the pad is disconnected, or it is not a standard
        // gamepad, a polled controller reports the neutral packet without touching the cache.
        if (Guide.IsVisible && !_puppet)
            return 32896;

        if (!_puppet)
        {
            if(!GamePad.GetState(_playerIndex).IsConnected)
            {
                return 32896;
            }
            if(GamePad.GetCapabilities(_playerIndex).GamePadType != GamePadType.GamePad)
            {
                return 32896;
            }
        }
        
        if(_puppet)
            return packet;

        // Repeated calls within one update cycle return the same packet, so the throttle counters
        // are reset at most once per frame.
        if(this.updateCycle == this.actionCache.updateCycle)
            return actionCache.cache;

        this.packet = 0;

        // Without a previous state the edge checks below can't run, so this returns 0 rather than
        // the neutral value.
        if(this.inputs.Count <= 1)
            return packet;

        // The four directions share lastSelectionMovement. Whichever fires first resets it, so the
        // later checks in the same call fail: at most one selection bit is set, then none for the
        // next 15 updates. Deflecting either stick beyond 0.7 counts the same as the D-pad.
        if(inputs.Last().IsButtonDown(Buttons.DPadDown) || (inputs.Last().ThumbSticks.Left.Y < -0.7f || inputs.Last().ThumbSticks.Right.Y < -0.7f))
            if(lastSelectionMovement > 15)
            {
                this.packet |= 0x100000;
                lastSelectionMovement = 0;
            }

        if(inputs.Last().IsButtonDown(Buttons.DPadUp) || (inputs.Last().ThumbSticks.Left.Y > 0.7f || inputs.Last().ThumbSticks.Right.Y > 0.7f))
            if(lastSelectionMovement > 15)
            {
                this.packet |= 0x200000;
                lastSelectionMovement = 0;
            }

        if(inputs.Last().IsButtonDown(Buttons.DPadRight) || (inputs.Last().ThumbSticks.Left.X > 0.7f || inputs.Last().ThumbSticks.Right.X > 0.7f))
            if (lastSelectionMovement > 15)
            {
                this.packet |= 0x40000;
                lastSelectionMovement = 0;
            }

        if (inputs.Last().IsButtonDown(Buttons.DPadLeft) || (inputs.Last().ThumbSticks.Left.X < -0.7f || inputs.Last().ThumbSticks.Right.X < -0.7f))
            if (lastSelectionMovement > 15)
            {
                this.packet |= 0x80000;
                lastSelectionMovement = 0;
            }

        // Select fires only on the frame where A goes from up to down.
        if (inputs.Last().IsButtonDown(Buttons.A))
        {
            if (inputs[inputs.Count - 2].IsButtonUp(Buttons.A))
                this.packet |= 0x20000;
        }

        // GoBack fires on the press edge, and while B stays held it repeats each time lastSelect
        // exceeds 35.
        if (inputs.Last().IsButtonDown(Buttons.B))
            if(this.lastSelect > 35 || inputs[inputs.Count - 2].IsButtonUp(Buttons.B))
            {
                this.packet |= 0x10000;
                lastSelect = 0;
            }

        // The axis bytes are filled only when the pause state allows movement. That is either
        // shared networked play that isn't paused, or non-networked play where the clock isn't
        // paused or no pause screen is shown, and the games aren't paused or a pause screen is
        // present. Otherwise both axes are neutral.
        if((Environment.IsNetworkedShared() && !Environment.GetGames().IsPaused)
            || (!Environment.IsNetworkedShared() && (!GameClock.IsPaused() 
            || !Environment.GetGames().ContainsScreen(GameTitle.PauseScreen)) 
            && (!Environment.GetGames().IsPaused || Environment.GetGames().ContainsScreen(GameTitle.PauseScreen))))
        {
            if(GamePad.GetState(_playerIndex).IsConnected)
            {
                // Diagonal means a D-pad button on the other axis is held; this shortens this
                // axis, so a D-pad diagonal doesn't read as full deflection on both axes.
                bool diagonal;
                if (!inputs.Last().IsButtonDown(Buttons.DPadUp)
                    && !(inputs.Last().IsButtonDown(Buttons.DPadDown)))
                    diagonal = false;
                else
                    diagonal = true;
                // Only exactly zero on both sticks, with no horizontal D-pad button, gives the
                // center byte 0x80.
                if (inputs.Last().ThumbSticks.Left.X == 0.0f && inputs.Last().ThumbSticks.Right.X == 0.0f && (inputs.Last().IsButtonUp(Buttons.DPadLeft) && inputs.Last().IsButtonUp(Buttons.DPadRight)))
                {
                    this.packet |= 0x8000U;
                }
                else
                {
                    if(inputs.Last().IsButtonDown(Buttons.DPadLeft) && !inputs.Last().IsButtonDown(Buttons.DPadRight))
                    {
                        // Left alone clears the byte to 0, which decodes as -1.0. With a diagonal
                        // it becomes 0x25 = 37, which decodes as (37-128)/128 ≈ -0.71.
                        this.packet &= 0xFFFF00FF;
                        if (diagonal)
                            this.packet |= 0x2500;
                    }
                    else
                    {
                        if(!inputs.Last().IsButtonDown(Buttons.DPadLeft) && inputs.Last().IsButtonDown(Buttons.DPadRight))
                        {
                            // Right alone gives 0xFF, decoded as (255-128)/128 ≈ 0.99; with a
                            // diagonal it gives 0xDA = 218, decoded as ≈ 0.70.
                            if (!diagonal)
                                this.packet |= 0xFF00;
                            else
                                this.packet |= 0xDA00;
                        }
                        else
                        {
                            // The stick with the larger deflection wins. X in -1..1 maps to
                            // 0..255: for example X = 0.5 gives 1.5*127.5 = 191.25, truncated to
                            // 191, which decodes to ≈ 0.49.
                            if(Math.Abs(inputs.Last().ThumbSticks.Left.X) > Math.Abs(inputs.Last().ThumbSticks.Right.X))
                            {
                                this.packet |= (uint)((inputs.Last().ThumbSticks.Left.X + 1f) * 127.5f) << 8;
                            }
                            else
                            {
                                this.packet |= (uint)((inputs.Last().ThumbSticks.Right.X + 1f) * 127.5f) << 8;
                            }
                        }
                    }
                }
            }

            if(GamePad.GetState(_playerIndex).IsConnected)
            {
                bool diagonal;
                if (!inputs.Last().IsButtonDown(Buttons.DPadLeft)
                        && !(inputs.Last().IsButtonDown(Buttons.DPadRight)))
                    diagonal = false;
                else
                    diagonal = true;
                if (inputs.Last().ThumbSticks.Left.Y == 0.0f && inputs.Last().ThumbSticks.Right.Y == 0.0f && (inputs.Last().IsButtonUp(Buttons.DPadUp) && inputs.Last().IsButtonUp(Buttons.DPadDown)))
                {
                    this.packet |= 0x80U;
                }
                else
                {
                    if(inputs.Last().IsButtonDown(Buttons.DPadUp) && !inputs.Last().IsButtonDown(Buttons.DPadDown))
                    {
                        // Up maps to the low end of the byte, matching the stick formula below,
                        // where Y = 1 gives 0.
                        this.packet &= 0xFFFFFF00;
                        if (diagonal)
                            this.packet |= 0x25U;
                    }
                    else
                    {
                        if(!inputs.Last().IsButtonDown(Buttons.DPadUp) && inputs.Last().IsButtonDown(Buttons.DPadDown))
                        {
                            if (!diagonal)
                                this.packet |= 0xFFU;
                            else
                                this.packet |= 0xDAU;
                        }
                        else
                        {
                            if(Math.Abs(inputs.Last().ThumbSticks.Left.Y) > Math.Abs(inputs.Last().ThumbSticks.Right.Y))
                            {
                                // Y is inverted: Y = 1 gives 0 (decoded as -1.0) and Y = -1 gives
                                // 255.
                                this.packet |= (uint)((1f - inputs.Last().ThumbSticks.Left.Y) * 127.5f);
                            }
                            else
                            {
                                this.packet |= (uint)((1f - inputs.Last().ThumbSticks.Right.Y) * 127.5f);
                            }
                        }
                    }
                }
            }
        }
        else
            packet |= 32896;

        // Pause has no throttle or edge check, so it is set on every computed frame while Start is
        // held.
        if (inputs.Last().IsButtonDown(Buttons.Start))
            this.packet |= 0x400000U;

        // X, Y, the bumpers and Back each repeat at most once every 16 updates while held.
        if(inputs.Last().IsButtonDown(Buttons.X) && this.lastXButton > 15)
        {
            this.packet |= 0x800000U;
            this.lastXButton = 0;
        }

        if(inputs.Last().IsButtonDown(Buttons.Y) && this.lastYButton > 15)
        {
            this.packet |= 0x1000000U;
            this.lastYButton = 0;
        }

        if(inputs.Last().IsButtonDown(Buttons.RightShoulder) && this.lastRightBumperButton > 15)
        {
            this.packet |= 0x4000000U;
            this.lastRightBumperButton = 0;
        }
        if (inputs.Last().IsButtonDown(Buttons.LeftShoulder) && lastLeftBumperButton > 15)
        {
            this.packet |= 0x8000000U;
            this.lastLeftBumperButton = 0;
        }
        if (inputs.Last().IsButtonDown(Buttons.Back) && this.lastBackButton > 15)
        {
            this.packet |= 0x2000000U;
            this.lastBackButton = 0;
        }
        // Storing the result lets later calls in this cycle return early at the cache check above.
        this.actionCache.updateCycle = this.updateCycle;
        this.actionCache.cache = this.packet;

        return this.packet;
    }

    public void Rumble(bool hard)
    {
        if(!_puppet)
        {
            // Rumble is skipped unless the pad reports both vibration motors.
            if(!GamePad.GetCapabilities(playerIndex).HasRightVibrationMotor || !GamePad.GetCapabilities(playerIndex).HasLeftVibrationMotor)
            {
                return;
            }
            if (hard)
            {
                this._rumblePack.Rumble(0.7f, 0.9f, 2000000L);
                return;
            }
            this._rumblePack.Rumble(0.3f, 0.7f, 500000L);
        }
    }
    /// <summary>
    /// Digital actions return 1.0 when their bit is set and NaN otherwise, so callers test the
    /// result with float.IsNaN. Axes return (byte-128)/128, which ranges from -1.0 to about 0.99.
    /// Unknown action types give NaN.
    /// </summary>
    public float Contains(ActionType actionType)
    {
        uint packet = this.Actions();
        switch (actionType)
        {
            case ActionType.GoBack:
                return (((packet & 0x00010000) == 0) ? float.NaN: 1.0f);
            case ActionType.Pause:
                    return (((packet & 0x00400000) == 0) ? float.NaN : 1.0f);

            case ActionType.XButton:
                    return (((packet & 0x00800000) == 0) ? float.NaN : 1.0f);

            case ActionType.YButton:
                    return (((packet & 0x01000000) == 0) ? float.NaN : 1.0f);
  
            case ActionType.BackButton:
                return (((packet & 0x02000000) == 0) ? float.NaN : 1.0f);

            case ActionType.RightBumper:
                return (((packet & 0x04000000) == 0) ? float.NaN : 1.0f);

            case ActionType.LeftBumper:
                return (((packet & 0x08000000) == 0) ? float.NaN : 1.0f);

            case ActionType.Select:
                    return (((packet & 0x00020000) == 0) ? float.NaN : 1.0f);

            case ActionType.SelectionDown:
                    return (((packet & 0x00100000) == 0) ? float.NaN : 1.0f);

            case ActionType.SelectionLeft:
                    return (((packet & 0x00080000) == 0) ? float.NaN : 1.0f);

            case ActionType.SelectionRight:
                    return (((packet & 0x00040000) == 0) ? float.NaN : 1.0f);

            case ActionType.SelectionUp:
                    return (((packet & 0x00200000) == 0) ? float.NaN : 1.0f);

            case ActionType.MoveHorizontal:
                // The horizontal byte is masked and shifted out of bits 8 to 15; a neutral 0x80
                // gives 0.
                int data = (int)(packet & 0x0000FF00);
                return  ((data >> 8)-128f)/128f;

            case ActionType.MoveVertical:
                 data = (int)(packet & 0x000000FF);
                return (data - 128f)/ 128f;
            default:
                return float.NaN;
        }
    }
    /// <summary>
    /// Setting Packet is how a puppet's actions are supplied; for a polled controller, the next
    /// Actions call that isn't served from the cache overwrites it.
    /// </summary>
    public uint Packet { get { return this.packet; } set { this.packet = value; } }
    public bool Puppet { get { return this._puppet; } set { this._puppet = value; } }
    public PlayerIndex playerIndex { get { return this._playerIndex; } set { this._playerIndex = value; } }
}
