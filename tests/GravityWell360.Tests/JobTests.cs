/*
 * Drives Game1 through xUnit one job at a time. Each test first writes a known options file with
 * Driver.SetOptions, then hands Driver.Run a script of button presses and frame counts, and checks
 * the game's private fields by reflection between steps and the saved file afterwards. The Play
 * and Fly scripts are nested into the test scripts, which Driver steps through one drawn frame at
 * a time inside the game's own loop. Parallel runs are switched off because every test shares the
 * one virtual controller, the one options file under the process's data folder, and the running
 * game Driver keeps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EasyStorage;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Gravity_Well
{
    /// <summary>
    /// One test a job of ../shared/JOBS.md, program 2, through Game1 as Program.Main runs it.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// xUnit builds a new test class for each test, so each test gets its own Game1; Job8
        /// replaces it with a second one partway through.
        /// </summary>
        private Game1 game = new Game1();

        /// <summary>
        /// Reads a private field of the current game by name, e.g. F&lt;int&gt;("menuNum"). The
        /// game field is read on each call, so after it is replaced the new game is the one read.
        /// </summary>
        private T F<T>(string field)
        {
            return Driver.Get<T>(game, field);
        }

        /// <summary>
        /// Read anew on each use, because the game may swap in a new Level object, as the Back
        /// restart in Job6 shows.
        /// </summary>
        private Level Level
        {
            get { return F<Level>("level"); }
        }

        /// <summary>
        /// Start Game, then A on the level's start screen.
        /// </summary>
        private IEnumerable<object> Play()
        {
            yield return Driver.MoveTo(game, 0);
            yield return Driver.Press("A");
            // The first A on Start Game opens the level's start screen; the second leaves it and
            // play begins.
            Assert.True(F<bool>("startedLevel"));
            yield return Driver.Press("A");
            Assert.False(F<bool>("startedLevel"));
        }

        /// <summary>
        /// Holds a well until the level is finished.
        /// </summary>
        private IEnumerable<object> Fly(string well)
        {
            // Held directly rather than with Driver.Hold, since the number of frames is not known.
            // Until throws TimeoutException after 3600 frames if the level never finishes.
            VirtualGamePad.SetButton(well, true);
            yield return Driver.Until(() => F<bool>("finishedLevel"));
            VirtualGamePad.SetButton(well, false);
            yield return 3;
        }

        [Fact]
        public void Job1_StartShowsPressStart()
        {
            Assert.True(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                // Five frames let the title screen come up before its fields are read.
                yield return 5;
                Assert.Equal(0, F<int>("menuNum"));
                Assert.Equal("Press Start", F<Menu>("currentmenu").menuItems[0].menuString);
                // The game is expected to draw into a back buffer 1280 pixels wide.
                Assert.Equal(1280, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
            }
        }

        [Fact]
        public void Job2_StartOpensTheMenuWithTheSavedOptions()
        {
            // The asserts below tie the lines to the menu: the unlocked level, then a second-line
            // True shown as Difficulty: Easy, a third-line True as Music: ON, and here a
            // fourth-line False as Sound Effects: OFF.
            Driver.SetOptions(game, "3", "True", "True", "False");
            Assert.True(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                yield return 5;
                // After Start has been held for ten frames, the menu must be open with exactly one
                // SharedSaveDevice among the components.
                yield return Driver.Hold("Start", 10);
                Assert.Equal(1, F<int>("menuNum"));
                Assert.Single(game.Components.OfType<SharedSaveDevice>());
                Assert.Equal(new[] { "Start Game", "Level", "Music: ON", "Sound Effects: OFF", "Difficulty: Easy", "Credits", "Delete Saved Data", "Exit Game" },
                    F<Menu>("currentmenu").menuItems.ConvertAll(item => item.menuString));
                Assert.Equal(3, F<int>("levelNum"));
                Assert.False(F<bool>("difficult"));
            }
        }

        [Fact]
        public void Job3_MenuMovesAndLevelStaysWithinUnlockedLevels()
        {
            Driver.SetOptions(game, "2", "False", "False", "False");
            Assert.True(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Driver.Press("DPadDown");
                Assert.Equal("Level", F<MenuItems>("menuItem").menuString);
                Assert.Equal(Color.Red, F<MenuItems>("menuItem").colour);
                // The highest unlocked level is 2 from the options, so Right stays at 2. Left
                // stops at 1: two Lefts from 2 give 1, not 0.
                yield return Driver.Press("DPadRight");
                Assert.Equal(2, F<int>("levelNum"));
                yield return Driver.Press("DPadLeft");
                yield return Driver.Press("DPadLeft");
                Assert.Equal(1, F<int>("levelNum"));
                yield return Driver.Press("DPadRight");
                Assert.Equal(2, F<int>("levelNum"));
                // Holding Down for 50 frames must move at least three items, so a held direction
                // repeats; a single Press then moves exactly one item.
                yield return Driver.Hold("DPadDown", 50);
                Assert.True(F<int>("menuChoiceNum") >= 3);
                int held = F<int>("menuChoiceNum");
                yield return Driver.Press("DPadUp");
                Assert.Equal(held - 1, F<int>("menuChoiceNum"));
            }
        }

        [Fact]
        public void Job4_TogglesAreSavedWithTheOptions()
        {
            // A null line list deletes the options file, so the game starts from its defaults.
            Driver.SetOptions(game, null);
            Assert.True(Driver.Run(game, Script()));
            // Each of the three toggles turned its line from the default to True, while the level
            // line stays 1.
            Assert.Equal(new[] { "1", "True", "True", "True" }, Driver.Options(game));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                // Items 2 to 4 are Music, Sound Effects and Difficulty, as listed in Job2, and
                // each is toggled with A.
                for (int item = 2; item <= 4; item++)
                {
                    yield return Driver.MoveTo(game, item);
                    yield return Driver.Press("A");
                }
                Assert.Equal("Difficulty: Easy", F<MenuItems>("menuItem").menuString);
                yield return Driver.MoveTo(game, 0);
                yield return Driver.Press("A");
            }
        }

        [Fact]
        public void Job5_PlayOnHardTouchingAWellExplodesTheShip()
        {
            Driver.SetOptions(game, "1", "False", "True", "False");
            Assert.True(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Driver.MoveTo(game, 0);
                yield return Driver.Press("A");
                // Choosing Start Game with the third options line True must start the music cue on
                // level 1.
                Assert.True(F<Cue>("myCue").IsPlaying);
                Assert.Equal(1, F<int>("levelNum"));
                // B also leaves the start screen, like the second A in Play.
                yield return Driver.Press("B");
                Assert.False(F<bool>("startedLevel"));
                // The second options line is False here (Hard). Holding B until the ship dies must
                // leave one explosion and well 1 gone.
                VirtualGamePad.SetButton("B", true);
                yield return Driver.Until(() => !Level.player.alive);
                VirtualGamePad.SetButton("B", false);
                Assert.Single(Level.explosions);
                Assert.False(Level.gravitywell[1].exists);
            }
        }

        [Fact]
        public void Job5_PlayOnEasyTouchingAWellLeavesTheShip()
        {
            Driver.SetOptions(game, "1", "True", "False", "False");
            Assert.True(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Play();
                VirtualGamePad.SetButton("B", true);
                // On Easy, the ship is left overlapping well 1 for two more frames and must then
                // still be alive, with no explosion.
                yield return Driver.Until(() => Level.player.playerRect.Intersects(Level.gravitywell[1].rect));
                yield return 2;
                VirtualGamePad.SetButton("B", false);
                Assert.True(Level.player.alive);
                Assert.Empty(Level.explosions);
            }
        }

        [Fact]
        public void Job6_PauseRestartBackToMenuAndBackOnTheMenuExits()
        {
            Driver.SetOptions(game, "1", "False", "True", "False");
            // False is expected: Back on the menu exits the game, so Run returns before the final
            // 60 frames are used up.
            Assert.False(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Play();
                yield return Driver.Press("Start");
                Assert.True(F<bool>("paused"));
                yield return Driver.Press("Start");
                Assert.False(F<bool>("paused"));
                Level before = Level;
                // Back during play restarts the level, with a new Level object and the start
                // screen again.
                yield return Driver.Press("Back");
                Assert.NotSame(before, Level);
                Assert.True(F<bool>("startedLevel"));
                yield return Driver.Press("A");
                yield return Driver.Press("Start");
                // Y while paused returns to the menu.
                yield return Driver.Press("Y");
                Assert.True(F<bool>("gamemenu"));
                Assert.False(F<bool>("gameplaying"));
                yield return Driver.Press("Back");
                yield return 60;
            }
        }

        [Fact]
        public void Job7_SpaceportRaisesAndSavesTheHighestLevel()
        {
            Driver.SetOptions(game, "1", "False", "False", "False");
            Assert.True(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Play();
                yield return Fly("Y");
                // Reaching the station on level 1 must raise the highest level to 2 and write it
                // to the options file while the game is still running.
                Assert.Equal(2, F<int>("highestLevel"));
                Assert.Equal("2", Driver.Options(game)[0]);
                // Start after a finished level opens the next level's start screen.
                yield return Driver.Press("Start");
                Assert.Equal(2, F<int>("levelNum"));
                Assert.True(F<bool>("startedLevel"));
            }
        }

        [Fact]
        public void Job7_TheLastLevelLeadsBackToTheFirst()
        {
            // Level 40 is the last. Finishing it leaves the saved highest level at 40, and Start
            // wraps round to level 1.
            Driver.SetOptions(game, "40", "False", "False", "False");
            Assert.True(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Play();
                Assert.Equal(40, F<int>("levelNum"));
                yield return Fly("Y");
                Assert.Equal("40", Driver.Options(game)[0]);
                yield return Driver.Press("Start");
                Assert.Equal(1, F<int>("levelNum"));
                Assert.True(F<bool>("startedLevel"));
            }
        }

        [Fact]
        public void Job8_SavedOptionsSurviveARestart()
        {
            Driver.SetOptions(game, "4", "False", "False", "False");
            Assert.True(Driver.Run(game, First()));
            // A second Game1 reads the options the first one saved. Second reads the game field
            // only when it runs, so it sees this new game.
            game = new Game1();
            Assert.True(Driver.Run(game, Second()));

            IEnumerable<object> First()
            {
                yield return Driver.ToMenu(game);
                // Difficulty and then Music are toggled from all False, and choosing Start Game is
                // the last step.
                yield return Driver.MoveTo(game, 4);
                yield return Driver.Press("A");
                yield return Driver.MoveTo(game, 2);
                yield return Driver.Press("A");
                yield return Driver.MoveTo(game, 0);
                yield return Driver.Press("A");
            }

            IEnumerable<object> Second()
            {
                yield return Driver.ToMenu(game);
                // Level 4 comes back from the file, along with both toggled options.
                Assert.Equal(4, F<int>("levelNum"));
                Assert.Equal("Music: ON", F<Menu>("currentmenu").menuItems[2].menuString);
                Assert.Equal("Difficulty: Easy", F<Menu>("currentmenu").menuItems[4].menuString);
            }
        }

        [Fact]
        public void Job9_CrashScreenShowsTheExceptionAndBackClosesIt()
        {
            string level = Path.Combine(AppContext.BaseDirectory, "Content", "Levels", "40.txt");
            Driver.SetOptions(game, "40", "False", "False", "False");
            // Level 40's file is renamed away, so loading it from Start Game must throw
            // FileNotFoundException out of Run.
            File.Move(level, level + ".hidden");
            Exception crash;
            try
            {
                crash = Assert.Throws<FileNotFoundException>(() => Driver.Run(game, Script()));
            }
            finally
            {
                // The file is restored even when the assertion fails, so later tests find level 40
                // again.
                File.Move(level + ".hidden", level);
            }
            // The caught exception is then shown on the crash screen, as Program.Main does after a
            // crash.
            Driver.AssertCrashScreen(crash);

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                // A on the just-opened menu chooses item 0, Start Game, whose level load throws.
                yield return Driver.Press("A");
            }
        }
    }
}
