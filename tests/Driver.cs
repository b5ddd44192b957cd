// Test helper shared by both test projects: runs a game as Program.Main does (new Game1, Run) and
// plays a script on the gamepad stand-in from inside the game, a step a drawn frame (so that SDL
// has read each change before the next step). A script yields a number of frames to let pass, or
// a further script to play first.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Gravity_Well
{
    public class Driver : DrawableGameComponent
    {
        /// <summary>
        /// Every game run: a game is never disposed here, and a finalized one would destroy its
        /// window (and MonoGame's Game.Instance) under the games that follow.
        /// </summary>
        private static List<Game> games = new List<Game>();

        /// <summary>
        /// Scripts being played, innermost on top. A script that another one yields is played to
        /// its end before the yielding script goes on.
        /// </summary>
        private Stack<IEnumerator<object>> scripts = new Stack<IEnumerator<object>>();
        private int wait;
        private bool finished;

        static Driver()
        {
            // A fresh data folder for this process, set before any options path is read.
            // OptionsPath points into it, so no test finds options left by an earlier run.
            string home = Path.Combine(Path.GetTempPath(), "gravitywell-tests-" + Guid.NewGuid());
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
        }

        private Driver(Game game, IEnumerable<object> script)
            : base(game)
        {
            scripts.Push(script.GetEnumerator());
        }

        /// <summary>
        /// Runs the game until the script ends, then exits it; false when the game ended first.
        /// </summary>
        public static bool Run(Game game, IEnumerable<object> script)
        {
            games.Add(game);
            // The controller is attached once per process and keeps whatever the last test left
            // pressed, so each button and axis the tests use is released first.
            VirtualGamePad.Attach();
            foreach (string button in new[] { "A", "B", "X", "Y", "Back", "Start", "DPadUp", "DPadDown", "DPadLeft", "DPadRight" })
                VirtualGamePad.SetButton(button, false);
            foreach (string axis in new[] { "LeftTrigger", "RightTrigger", "LeftStickX", "LeftStickY" })
                VirtualGamePad.SetAxis(axis, 0);
            Driver driver = new Driver(game, script);
            game.Components.Add(driver);
            game.Run();
            return driver.finished;
        }

        /// <summary>
        /// Plays one step per drawn frame. A yielded number n skips the next n draws: yield return
        /// 3 resumes on the fourth Draw after it, yield return 0 on the next.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (wait > 0)
            {
                wait--;
                return;
            }
            while (scripts.Count > 0)
            {
                // A finished script is dropped and its parent resumes in this same frame, so
                // ending a nested script costs no frame.
                if (!scripts.Peek().MoveNext())
                {
                    scripts.Pop();
                    continue;
                }
                if (scripts.Peek().Current is IEnumerable<object> inner)
                {
                    scripts.Push(inner.GetEnumerator());
                    continue;
                }
                // Anything yielded that is neither a script nor an int fails this cast. The
                // exception leaves through game.Run, as a failed assertion does.
                wait = (int)scripts.Peek().Current;
                return;
            }
            // Reached only when the whole script has run. A game that exits on its own leaves
            // finished false.
            finished = true;
            Game.Exit();
        }

        /// <summary>
        /// Pushes a button down for a few frames, then lets it up.
        /// </summary>
        public static IEnumerable<object> Press(string button)
        {
            VirtualGamePad.SetButton(button, true);
            yield return 3;
            VirtualGamePad.SetButton(button, false);
            yield return 3;
        }

        public static IEnumerable<object> Hold(string button, int frames)
        {
            VirtualGamePad.SetButton(button, true);
            yield return frames;
            VirtualGamePad.SetButton(button, false);
            yield return 3;
        }

        /// <summary>
        /// Lets frames pass until done() holds; fails after a minute of game time.
        /// </summary>
        public static IEnumerable<object> Until(Func<bool> done)
        {
            for (int frame = 0; !done(); frame++)
            {
                // 3600 frames is one minute at 60 frames a second. done() is tested once a frame.
                if (frame == 3600)
                    throw new TimeoutException();
                yield return 0;
            }
        }

        /// <summary>
        /// Start on the title, then frames until the menu is open.
        /// </summary>
        public static IEnumerable<object> ToMenu(Game game)
        {
            yield return 5;
            yield return Press("Start");
            yield return Until(() => Get<int>(game, "menuNum") == 1);
        }

        /// <summary>
        /// Down or up on the menu until the item is highlighted.
        /// </summary>
        public static IEnumerable<object> MoveTo(Game game, int item)
        {
            while (Get<int>(game, "menuChoiceNum") != item)
                yield return Press(Get<int>(game, "menuChoiceNum") < item ? "DPadDown" : "DPadUp");
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)Field(owner, field).GetValue(owner);
        }

        public static void Set(object owner, string field, object value)
        {
            Field(owner, field).SetValue(owner, value);
        }

        private static FieldInfo Field(object owner, string field)
        {
            // Looks on the object's own class only: a private field declared in a base class is
            // not found, and the null FieldInfo then makes Get and Set throw.
            return owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        }

        /// <summary>
        /// The program's saved options file: its lines, or null when there is none.
        /// </summary>
        public static string[] Options(Game game)
        {
            string path = OptionsPath(game);
            return File.Exists(path) ? File.ReadAllLines(path) : null;
        }

        /// <summary>
        /// Writes the saved options file (lines joined), or deletes it (null).
        /// </summary>
        public static void SetOptions(Game game, params string[] lines)
        {
            string path = OptionsPath(game);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // File.Delete does nothing when there is no file. Deleting first means
            // SetOptions(game, null), which C# passes as a null array, leaves no file.
            File.Delete(path);
            if (lines != null)
                File.WriteAllLines(path, lines);
        }

        private static string OptionsPath(Game game)
        {
            // Depends on XDG_DATA_HOME, which the static constructor sets.
            return Path.Combine(Environment.GetEnvironmentVariable("XDG_DATA_HOME"), game.GetType().Assembly.GetName().Name, Global.containerName, Global.fileName_options);
        }

        /// <summary>
        /// Runs the crash screen as Program.Main does after the exception: its text is drawn in white
        /// and Back closes it.
        /// </summary>
        public static void AssertCrashScreen(Exception crash)
        {
            CrashDebugGame crashgame = new CrashDebugGame(crash);
            // Back makes the crash game exit before the script's last wait ends, so Run returns
            // false.
            Xunit.Assert.False(Run(crashgame, Script()));

            IEnumerable<object> Script()
            {
                yield return 10;
                int width = crashgame.GraphicsDevice.PresentationParameters.BackBufferWidth;
                // Pixels from row 105 up to but not including row 200. At 1280 wide that is
                // indices 134400 to 256000.
                Xunit.Assert.Contains(Screen(crashgame)[(105 * width)..(200 * width)], pixel => pixel == Color.White);
                yield return Press("Back");
                yield return 60;
            }
        }

        /// <summary>
        /// The last frame shown, one colour a pixel.
        /// </summary>
        public static Color[] Screen(Game game)
        {
            Color[] pixels = new Color[game.GraphicsDevice.PresentationParameters.BackBufferWidth * game.GraphicsDevice.PresentationParameters.BackBufferHeight];
            game.GraphicsDevice.GetBackBufferData(pixels);
            return pixels;
        }
    }
}
