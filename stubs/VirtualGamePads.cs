/*
 * Stands in for the two Xbox 360 controllers the game reads through GamePad, which this machine does
 * not have. It attaches two SDL virtual game controllers (in the libSDL2 that MonoGame ships and has
 * already started), so MonoGame reports them as connected GamePads on PlayerIndex.One and Two, and
 * each frame sets their buttons, D-pad and left stick from keys held on the keyboard:
 *
 *                 PlayerIndex.One            PlayerIndex.Two
 *   D-pad         arrow keys                 I J K L (up left down right)
 *   left stick    numpad 8 4 2 6             T F G H (up left down right)
 *   A B X Y       Z X A S                    N M U O
 *   LB RB         Q W                        R Y
 *   Start Back    Enter Backspace            Space Tab
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

public class VirtualGamePads : GameComponent
{
    private const string Sdl = "libSDL2-2.0.so.0";
    private const int SdlJoystickTypeGameController = 1;

    // SDL maps a virtual game controller's buttons in its own button order (A, B, X, Y, Back, Guide,
    // Start, left stick, right stick, LB, RB, D-pad up, down, left, right) and its first two axes to
    // the left stick; no hat is needed, the D-pad is four buttons.
    private const int ButtonCount = 15;
    private const int AxisCount = 2;

    // Per pad: the keys for those 15 buttons (None: not mapped), then left stick up, left, down, right.
    private static readonly Keys[][] keyMaps =
    {
        new Keys[] { Keys.Z, Keys.X, Keys.A, Keys.S, Keys.Back, Keys.None, Keys.Enter, Keys.None, Keys.None,
            Keys.Q, Keys.W, Keys.Up, Keys.Down, Keys.Left, Keys.Right,
            Keys.NumPad8, Keys.NumPad4, Keys.NumPad2, Keys.NumPad6 },
        new Keys[] { Keys.N, Keys.M, Keys.U, Keys.O, Keys.Tab, Keys.None, Keys.Space, Keys.None, Keys.None,
            Keys.R, Keys.Y, Keys.I, Keys.K, Keys.J, Keys.L,
            Keys.T, Keys.F, Keys.G, Keys.H },
    };

    private readonly IntPtr[] joysticks = new IntPtr[2];

    [DllImport(Sdl)] private static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
    [DllImport(Sdl)] private static extern IntPtr SDL_JoystickOpen(int deviceIndex);
    [DllImport(Sdl)] private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
    [DllImport(Sdl)] private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

    public VirtualGamePads(Game game) : base(game) { }

    /// <summary>
    /// Attaches pad One, then pad Two: MonoGame takes them up in that order from SDL's device-added
    /// events on the next frames and gives each the first free PlayerIndex.
    /// </summary>
    public override void Initialize()
    {
        for (int pad = 0; pad < joysticks.Length; pad++)
        {
            int device = SDL_JoystickAttachVirtual(SdlJoystickTypeGameController, AxisCount, ButtonCount, 0);
            if (device >= 0)
                joysticks[pad] = SDL_JoystickOpen(device);
        }
        base.Initialize();
    }

    /// <summary>SDL hands the values set here to GamePad when MonoGame next polls its events.</summary>
    public override void Update(GameTime gameTime)
    {
        KeyboardState keyboard = Keyboard.GetState();
        for (int pad = 0; pad < joysticks.Length; pad++)
        {
            if (joysticks[pad] == IntPtr.Zero)
                continue;
            Keys[] keys = keyMaps[pad];
            for (int button = 0; button < ButtonCount; button++)
                SDL_JoystickSetVirtualButton(joysticks[pad], button, (byte)(keys[button] != Keys.None && keyboard.IsKeyDown(keys[button]) ? 1 : 0));
            // SDL's axes run from -32768 to 32767, and its Y grows downward.
            SDL_JoystickSetVirtualAxis(joysticks[pad], 0, (short)((keyboard.IsKeyDown(keys[ButtonCount + 3]) ? 32767 : 0) - (keyboard.IsKeyDown(keys[ButtonCount + 1]) ? 32768 : 0)));
            SDL_JoystickSetVirtualAxis(joysticks[pad], 1, (short)((keyboard.IsKeyDown(keys[ButtonCount + 2]) ? 32767 : 0) - (keyboard.IsKeyDown(keys[ButtonCount]) ? 32768 : 0)));
        }
        base.Update(gameTime);
    }
}
