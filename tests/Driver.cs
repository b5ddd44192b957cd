// Test helper shared by both test projects: runs a game as Program.Main does (new Game1, Run) and
// plays a script on the gamepad stand-in, one step a frame, from inside the game's own Update.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;

namespace Gravity_Well
{
    public class Driver : GameComponent
    {
        private IEnumerator<int> script;
        private int wait;

        static Driver()
        {
            string home = Path.Combine(Path.GetTempPath(), "gravitywell-tests-" + Guid.NewGuid());
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
        }

        private Driver(Game game, IEnumerable<int> script)
            : base(game)
        {
            this.script = script.GetEnumerator();
        }

        /// <summary>
        /// Runs the game until the script ends (then exits it) or the game exits by itself; the
        /// script yields how many frames to let pass before its next step.
        /// </summary>
        public static void Run(Game game, Func<IEnumerable<int>> script)
        {
            VirtualGamePad.Attach();
            game.Components.Add(new Driver(game, script()));
            game.Run();
        }

        public override void Update(GameTime gameTime)
        {
            if (wait > 0)
                wait--;
            else if (script.MoveNext())
                wait = script.Current;
            else
                Game.Exit();
        }

        /// <summary>
        /// Pushes a button down for a few frames, then lets it up.
        /// </summary>
        public static IEnumerable<int> Press(string button)
        {
            VirtualGamePad.SetButton(button, true);
            yield return 4;
            VirtualGamePad.SetButton(button, false);
            yield return 4;
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static void Set(object owner, string field, object value)
        {
            owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(owner, value);
        }

        public static string SavedOptions(string program)
        {
            string path = Path.Combine(Environment.GetEnvironmentVariable("XDG_DATA_HOME"), program, Global.containerName, Global.fileName_options);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }
    }
}
