// Stand-in for the Xbox 360 controller (a device), for machines without one. It attaches one SDL
// virtual game controller inside the game's process (MonoGame then sees PlayerIndex.One connected).
// As a .NET startup hook (DOTNET_STARTUP_HOOKS=.../VirtualGamePad.dll) it waits until the game has
// started SDL, attaches the controller and plays the commands it reads from standard input, one a
// line:
//   press A            button down, a short moment, up
//   hold Y 2000        button down for 2000 milliseconds, then up
//   down A / up A      button down or up
//   axis RightTrigger 1   trigger (0..1) or stick axis (-1..1; LeftStickY 1 is up)
//   wait 500           wait 500 milliseconds
// Buttons: A, B, X, Y, Back, Start, LeftShoulder, RightShoulder, DPadUp, DPadDown, DPadLeft,
// DPadRight. Axes: LeftTrigger, RightTrigger, LeftStickX, LeftStickY.
// Tests call Attach, SetButton and SetAxis in-process instead.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Gravity_Well
{
    public static class VirtualGamePad
    {
        private const string Sdl = "libSDL2-2.0.so.0";

        [DllImport(Sdl)]
        private static extern uint SDL_WasInit(uint flags);
        [DllImport(Sdl)]
        private static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)]
        private static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)]
        private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)]
        private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        private static readonly string[] buttons = { "A", "B", "X", "Y", "Back", "Guide", "Start", "LeftStick", "RightStick", "LeftShoulder", "RightShoulder", "DPadUp", "DPadDown", "DPadLeft", "DPadRight" };
        private static readonly string[] axes = { "LeftStickX", "LeftStickY", "RightStickX", "RightStickY", "LeftTrigger", "RightTrigger" };
        private static IntPtr joystick;

        public static bool SdlStarted()
        {
            return SDL_WasInit(0x2000) != 0;
        }

        /// <summary>
        /// Attaches the controller, once; SDL must have been started (a new Game does it).
        /// </summary>
        public static void Attach()
        {
            if (joystick == IntPtr.Zero)
                joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, axes.Length, buttons.Length, 0));
        }

        public static void SetButton(string name, bool down)
        {
            SDL_JoystickSetVirtualButton(joystick, Index(buttons, name), (byte)(down ? 1 : 0));
        }

        public static void SetAxis(string name, float value)
        {
            int axis = Index(axes, name);
            if (axis == 1 || axis == 3)
                value = -value;
            // SDL spreads a trigger's 0..1 over the whole raw range, so a released trigger is -32768.
            if (axis >= 4)
                SDL_JoystickSetVirtualAxis(joystick, axis, (short)(Math.Clamp(value, 0f, 1f) * 65535 - 32768));
            else
                SDL_JoystickSetVirtualAxis(joystick, axis, (short)(Math.Clamp(value, -1f, 1f) * 32767));
        }

        /// <summary>
        /// Plays one command line; a line it does not understand is reported on standard error.
        /// </summary>
        public static void Play(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (words.Length == 0)
                    return;
                switch (words[0] + "/" + words.Length)
                {
                    case "press/2":
                        SetButton(words[1], true);
                        Thread.Sleep(100);
                        SetButton(words[1], false);
                        break;
                    case "hold/3":
                        SetButton(words[1], true);
                        Thread.Sleep(int.Parse(words[2]));
                        SetButton(words[1], false);
                        break;
                    case "down/2":
                        SetButton(words[1], true);
                        break;
                    case "up/2":
                        SetButton(words[1], false);
                        break;
                    case "axis/3":
                        SetAxis(words[1], float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture));
                        break;
                    case "wait/2":
                        Thread.Sleep(int.Parse(words[1]));
                        break;
                    default:
                        throw new FormatException();
                }
            }
            catch (Exception)
            {
                Console.Error.WriteLine("VirtualGamePad: skipped: " + line);
            }
        }

        private static int Index(string[] names, string name)
        {
            int index = Array.IndexOf(names, name);
            if (index < 0)
                throw new FormatException();
            return index;
        }
    }
}

/// <summary>
/// The startup hook: attaches the controller once the game has started SDL, then plays standard input.
/// </summary>
internal class StartupHook
{
    public static void Initialize()
    {
        Thread thread = new Thread(() =>
        {
            while (!File.ReadAllText("/proc/self/maps").Contains("libSDL2") || !Gravity_Well.VirtualGamePad.SdlStarted())
                Thread.Sleep(50);
            Gravity_Well.VirtualGamePad.Attach();
            string line;
            while ((line = Console.In.ReadLine()) != null)
                Gravity_Well.VirtualGamePad.Play(line);
        });
        thread.IsBackground = true;
        thread.Start();
    }
}
