using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Gravity_Well
{
    public class JobTests
    {
        [Fact]
        public void Debug()
        {
            Game1 game = new Game1();
            List<string> log = new List<string>();
            Driver.Run(game, () => Script(game, log));
            System.IO.File.WriteAllLines("/tmp/debug.log", log);
        }

        private IEnumerable<int> Script(Game1 game, List<string> log)
        {
            yield return 5;
            foreach (int f in Driver.Press("Start")) yield return f;
            foreach (int f in Driver.Press("A")) yield return f;
            foreach (int f in Driver.Press("A")) yield return f;
            VirtualGamePad.SetButton("Y", true);
            for (int i = 0; i < 80; i++)
            {
                Level level = Driver.Get<Level>(game, "level");
                log.Add(i + " " + level.player.pos + " " + level.player.alive + " " + Driver.Get<bool>(game, "finishedLevel") + " " + Driver.Get<bool>(game, "startedLevel"));
                yield return 0;
            }
            VirtualGamePad.SetButton("Y", false);
        }
    }
}
