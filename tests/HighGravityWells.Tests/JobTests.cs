/*
 * Drives a full Game1 through scripted gamepad input, with one xUnit fact per job. Each script is
 * a local iterator that yields frame counts, Driver steps or other iterators, and asserts on game
 * state in between. F reads the game's private fields by name, and Options writes the saved
 * options file before a run so the game loads it at start. Driver.Run's result is asserted true
 * except in Job15, where Exit Game is chosen. Tests share the static VirtualGamePad,
 * Guide.SimulateTrialMode and files on disk, which is why the assembly turns off test
 * parallelization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Gravity_Well
{
    /// <summary>
    /// One test a job of ../shared/JOBS.md, program 1, through Game1 as Program.Main runs it.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// xUnit builds a new JobTests for each fact, so each test starts with its own Game1. Job16
        /// replaces it to stand for a second launch that reads what the first one saved.
        /// </summary>
        private Game1 game = new Game1();

        /// <summary>
        /// Reads a field of the running game by its exact name, for example "levelNum", typed by
        /// the caller, so a renamed game field breaks the test at run time.
        /// </summary>
        private T F<T>(string field)
        {
            return Driver.Get<T>(game, field);
        }

        /// <summary>
        /// Reads the field again on every access, so after a restart (Job08, Job09) it returns the
        /// newly built Level, not the old one.
        /// </summary>
        private Level Level
        {
            get { return F<Level>("level"); }
        }

        private Menu CurrentMenu
        {
            get { return F<Menu>("currentmenu"); }
        }

        /// <summary>
        /// The saved options file: highest level, music, sound effects, six scores, brightness chosen, brightness.
        /// </summary>
        private void Options(int highest, string music = "True", string soundEffects = "True", string firstScore = "5001", bool brightnessChosen = true, string brightness = "0.4")
        {
            // The field order is highest level, music, sound effects, six scores, brightness
            // chosen and brightness. Only the first score varies; the other five stay at 5001.
            // bool.ToString yields "True" or "False", which are the same strings Job13 expects the
            // game to write back. The call must come before Driver.Run so the game reads it when
            // it starts.
            Driver.SetOptions(game, highest.ToString(), music, soundEffects, firstScore, "5001", "5001", "5001", "5001", "5001", brightnessChosen.ToString(), brightness);
        }

        /// <summary>
        /// Begin (the brightness chosen), then press and release A on the level's start screen.
        /// </summary>
        private IEnumerable<object> Begin()
        {
            // This assumes brightness is already chosen. With brightnessChosen false, the first A
            // opens the brightness screen instead, as Job07 shows. The first A shows the level's
            // start screen and the second dismisses it so play begins.
            yield return Driver.MoveTo(game, 0);
            yield return Driver.Press("A");
            Assert.True(F<bool>("startedLevel"));
            yield return Driver.Press("A");
            Assert.False(F<bool>("startedLevel"));
        }

        /// <summary>
        /// Holds a well until the level is finished.
        /// </summary>
        private IEnumerable<object> Fly(string well)
        {
            // Holding the named well button alone carries the ship to the spaceport in every level
            // this helper is used on. Until keeps running frames for as long as that takes.
            VirtualGamePad.SetButton(well, true);
            yield return Driver.Until(() => F<bool>("finishedLevel"));
            // The button is released and a few frames pass so that the next Press starts from a
            // released pad.
            VirtualGamePad.SetButton(well, false);
            yield return 3;
        }

        [Fact]
        public void Job01_StartShowsTheTitleOverTheSpaceField()
        {
            Assert.True(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                // After five frames the title menu (menuNum 0) is up at 1280x720, with nothing
                // pressed.
                yield return 5;
                Assert.Equal(0, F<int>("menuNum"));
                Assert.StartsWith("High Gravity Wells", CurrentMenu.menuItems[0].menuString);
                Assert.Equal(1280, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(720, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
            }
        }

        [Fact]
        public void Job02_StartTakesControlAndLoadsTheSavedGame()
        {
            // These seeded values come back as levelNum 5, the "Sound Effects OFF" item,
            // backbrightness 0.7 and a first high-score line showing 3.
            Options(5, soundEffects: "False", firstScore: "3", brightness: "0.7");
            Assert.True(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                Assert.True(F<bool>("saveDeviceSelected"));
                Assert.Equal(new[] { "Begin Level", "Level", "Music ON", "Sound Effects OFF", "Credits", "Reset Saved Data", "Adjust Brightness", "Purchase Game", "Exit Game" },
                    CurrentMenu.menuItems.Select(item => item.menuString));
                Assert.Equal(5, F<int>("levelNum"));
                Assert.Equal(0.7f, F<float>("backbrightness"));
                Assert.True(F<Cue>("menuCue").IsPlaying);
                // The first high-score line pairs the galaxy name with score[0]. The seeded 3
                // becomes " Andromeda Galaxy: 3  ", including its spaces.
                Assert.Equal(" Andromeda Galaxy: 3  ", F<string[]>("highscorestring")[0]);
                // The menu particles only appear after two more frames have run.
                yield return 2;
                Assert.NotEmpty(F<List<Particle>>("menuParticles"));
            }
        }

        [Fact]
        public void Job03_UpAndDownMoveTheHighlightAndHoldingRepeats()
        {
            Options(1);
            Assert.True(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Driver.Press("DPadDown");
                Assert.Equal(1, F<int>("menuChoiceNum"));
                Assert.Equal(Color.Red, CurrentMenu.menuItems[1].colour);
                Assert.Equal(Color.White, CurrentMenu.menuItems[0].colour);
                // Holding down for 45 frames repeats the move, taking the highlight from item 1 to
                // at least item 4.
                yield return Driver.Hold("DPadDown", 45);
                Assert.True(F<int>("menuChoiceNum") >= 4);
                int held = F<int>("menuChoiceNum");
                // A stick push held for three frames moves the highlight up exactly one item, with
                // no repeat.
                VirtualGamePad.SetAxis("LeftStickY", 1);
                yield return 3;
                VirtualGamePad.SetAxis("LeftStickY", 0);
                yield return 3;
                Assert.Equal(held - 1, F<int>("menuChoiceNum"));
            }
        }

        [Fact]
        public void Job04_LevelSelectStepsThroughUnlockedLevelsSkippingGalaxyEnds()
        {
            // With highest level 12, levelNum starts at 12, so the item reads "Begin Level".
            Options(12);
            Assert.True(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                Assert.Equal("Begin Level", CurrentMenu.menuItems[0].menuString);
                yield return Driver.MoveTo(game, 1);
                // Right at the highest unlocked level leaves levelNum at 12.
                yield return Driver.Press("DPadRight");
                Assert.Equal(12, F<int>("levelNum"));
                yield return Driver.Press("DPadLeft");
                // 12 → 11 → 10, and level 10 relabels the first item "Begin Galaxy".
                yield return Driver.Press("DPadLeft");
                Assert.Equal(10, F<int>("levelNum"));
                Assert.Equal("Begin Galaxy", CurrentMenu.menuItems[0].menuString);
                // Left from 10 goes to 8, so level 9 is never offered.
                yield return Driver.Press("DPadLeft");
                Assert.Equal(8, F<int>("levelNum"));
                Assert.Equal("Begin Level", CurrentMenu.menuItems[0].menuString);
            }
        }

        [Fact]
        public void Job05_MusicAndSoundEffectsTogglesAreSaved()
        {
            Options(1);
            Assert.True(Driver.Run(game, Script()));
            // Only the first three saved fields are compared: highest level still "1", then music
            // and sound effects both "False".
            Assert.Equal(new[] { "1", "False", "False" }, Driver.Options(game).Take(3));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Driver.MoveTo(game, 2);
                yield return Driver.Press("A");
                Assert.Equal("Music OFF", CurrentMenu.menuItems[2].menuString);
                Assert.False(F<Cue>("menuCue").IsPlaying);
                yield return Driver.MoveTo(game, 3);
                yield return Driver.Press("A");
                Assert.Equal("Sound Effects OFF", CurrentMenu.menuItems[3].menuString);
                // The run starts a level after the toggles, before the saved file is read back.
                yield return Begin();
            }
        }

        [Fact]
        public void Job06_AdjustBrightnessIsKeptAndSaved()
        {
            // The brightness is not yet chosen, so the screen opened from item 6 starts at the
            // seeded 0.4.
            Options(1, brightnessChosen: false);
            Assert.True(Driver.Run(game, Script()));
            string[] saved = Driver.Options(game);
            Assert.Equal("True", saved[9]);
            Assert.True(float.Parse(saved[10]) > 0.4f);

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Driver.MoveTo(game, 6);
                yield return Driver.Press("A");
                Assert.True(F<bool>("brightscreenoption"));
                // Holding the right trigger for 20 frames raises brightness, so the saved value
                // must end above 0.4 and brightness chosen is saved as "True".
                VirtualGamePad.SetAxis("RightTrigger", 1);
                yield return 20;
                VirtualGamePad.SetAxis("RightTrigger", 0);
                yield return Driver.Press("A");
                Assert.False(F<bool>("brightscreenoption"));
            }
        }

        [Fact]
        public void Job07_WellsPullTheShipAndTheLeftTriggerZoomsOut()
        {
            // With brightness not chosen, the first A from the menu opens the brightness screen.
            // The second A starts the level, and the third dismisses its start screen.
            Options(1, brightnessChosen: false);
            Assert.True(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Driver.Press("A");
                Assert.True(F<bool>("brightscreen"));
                yield return Driver.Press("A");
                Assert.True(F<bool>("startedLevel"));
                Assert.True(F<Cue>("myCue").IsPlaying);
                yield return Driver.Press("A");
                yield return 5;
                // With no well held, the ship stays still.
                Assert.Equal(Vector2.Zero, Level.player.speed);
                // 0.75 is the camera scale at rest. While the left trigger is held it drops below
                // 0.5, and it returns within three frames of release.
                Assert.Equal(0.75f, F<Camera>("camera").camerTrans.M11, 0.01f);
                VirtualGamePad.SetAxis("LeftTrigger", 1);
                yield return 3;
                Assert.True(F<Camera>("camera").camerTrans.M11 < 0.5f);
                VirtualGamePad.SetAxis("LeftTrigger", 0);
                yield return 3;
                Assert.Equal(0.75f, F<Camera>("camera").camerTrans.M11, 0.01f);
                // Holding Y for 10 frames gives the ship positive X speed.
                yield return Driver.Hold("Y", 10);
                Assert.True(Level.player.speed.X > 0);
                int asteroids = Level.asteroids.Count;
                // Putting the ship at x 9000 makes the level create exactly one more asteroid
                // within three frames.
                Level.player.pos = new Vector2(9000, 240);
                yield return 3;
                Assert.True(Level.asteroidCreated);
                Assert.Equal(asteroids + 1, Level.asteroids.Count);
            }
        }

        [Fact]
        public void Job07_TheShipBouncesOffForceFields()
        {
            Options(3);
            Assert.True(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Begin();
                Assert.Equal(3, F<int>("levelNum"));
                // On level 3, holding B makes the ship rise faster than 1 per frame. The test then
                // waits until its Y speed turns positive after the bounce off a force field.
                VirtualGamePad.SetButton("B", true);
                yield return Driver.Until(() => Level.player.speed.Y < -1);
                yield return Driver.Until(() => Level.player.speed.Y > 0);
                VirtualGamePad.SetButton("B", false);
                // The bounce leaves beam-textured particles, and the ship stays below y 90.
                Assert.Contains(F<List<Particle>>("particles"), particle => particle.texture == F<Microsoft.Xna.Framework.Graphics.Texture2D>("beam"));
                Assert.True(Level.player.pos.Y > 90);
            }
        }

        [Fact]
        public void Job08_PauseResumeRestartAndBackToTheMenu()
        {
            Options(1);
            Assert.True(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Begin();
                // Start pauses both the game and the myCue sound.
                yield return Driver.Press("Start");
                Assert.True(F<bool>("paused"));
                Assert.True(F<Cue>("myCue").IsPaused);
                yield return Driver.Press("Start");
                Assert.False(F<bool>("paused"));
                Level before = Level;
                // Back during play builds a new Level, counts one restart and shows the start
                // screen again, which the next A dismisses.
                yield return Driver.Press("Back");
                Assert.NotSame(before, Level);
                Assert.Equal(1, F<int>("restarts"));
                Assert.True(F<bool>("startedLevel"));
                yield return Driver.Press("A");
                yield return Driver.Press("Start");
                // Y from the pause screen returns to the game menu and sets restarts back to 0.
                yield return Driver.Press("Y");
                Assert.True(F<bool>("gamemenu"));
                Assert.False(F<bool>("gameplaying"));
                Assert.Equal(0, F<int>("restarts"));
            }
        }

        [Fact]
        public void Job09_AnAsteroidExplodesTheShipAndBackRestarts()
        {
            Options(4);
            Assert.True(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Begin();
                // On level 4, holding X flies the ship into an asteroid. The explosion leaves more
                // than 100 particles.
                VirtualGamePad.SetButton("X", true);
                yield return Driver.Until(() => !Level.player.alive);
                VirtualGamePad.SetButton("X", false);
                Assert.True(F<List<Particle>>("particles").Count > 100);
                // Back revives the ship through a restart, so restarts becomes 1.
                yield return Driver.Press("Back");
                Assert.True(Level.player.alive);
                Assert.Equal(1, F<int>("restarts"));
            }
        }

        [Fact]
        public void Job10_TheSpaceportCompletesTheLevelAndStartLoadsTheNext()
        {
            Options(1);
            Assert.True(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Begin();
                yield return Fly("Y");
                // Finishing level 1 raises highestLevel to 2 and writes "2" to the saved file at
                // once, before any menu step.
                Assert.Equal(2, F<int>("highestLevel"));
                Assert.Equal("2", Driver.Options(game)[0]);
                yield return Driver.Press("Start");
                Assert.Equal(2, F<int>("levelNum"));
                Assert.True(F<bool>("startedLevel"));
            }
        }

        [Fact]
        public void Job11_AGalaxyRunRecordsItsRestartsAsTheTopScore()
        {
            Options(1);
            Assert.True(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Begin();
                // The Back restart on level 1 leaves restarts at 1 for the galaxy run. The
                // following A dismisses the new start screen.
                yield return Driver.Press("Back");
                yield return Driver.Press("A");
                // Each pass finishes a level, loads the next with Start, and dismisses its start
                // screen with A. Eight passes take level 1 to level 9.
                for (int level = 1; level <= 8; level++)
                {
                    yield return Fly("Y");
                    yield return Driver.Press("Start");
                    yield return Driver.Press("A");
                }
                Assert.Equal(9, F<int>("levelNum"));
                Assert.Equal(0, F<int>("restarts"));
                // By the time level 9 is loaded, the single restart has become score[0] and
                // restarts is back to 0.
                Assert.Equal(1, F<Global>("global").score[0]);
                yield return Driver.Press("Start");
                // Returning to the menu rebuilds the high-score line, so it shows 1.
                yield return Driver.Press("Y");
                Assert.Equal(" Andromeda Galaxy: 1  ", F<string[]>("highscorestring")[0]);
            }
        }

        [Fact]
        public void Job12_TrialOffersPurchaseAndEndsAfterLevel20()
        {
            // This test runs in trial mode, which Job14's finally puts back on.
            Options(20);
            Assert.True(Driver.Run(game, Script()));
            Assert.Equal("20", Driver.Options(game)[0]);

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Driver.MoveTo(game, 7);
                yield return Driver.Press("A");
                // In trial mode, choosing Purchase Game shows a sign-in message in the item's
                // info.
                Assert.StartsWith("Purchase Game\nPlease sign in with an account", CurrentMenu.menuInfo[7]);
                yield return Driver.MoveTo(game, 0);
                yield return Driver.Press("A");
                Assert.StartsWith("Your trial is almost up", Level.startLevelMess);
                yield return Driver.Press("A");
                // Finishing level 20 moves levelNum to 21, but highestLevel and the saved file
                // stay at 20. Start then returns to the game menu with levelNum back at 20.
                yield return Fly("Y");
                Assert.Equal(21, F<int>("levelNum"));
                Assert.Equal(20, F<int>("highestLevel"));
                yield return Driver.Press("Start");
                Assert.True(F<bool>("gamemenu"));
                Assert.Equal(20, F<int>("levelNum"));
            }
        }

        [Fact]
        public void Job13_ResetSavedDataResetsProgressOptionsScoresAndBrightness()
        {
            Options(12, "False", "False", "3", true, "0.7");
            Assert.True(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Driver.MoveTo(game, 5);
                // Reset needs the right trigger held while Y is pressed on item 5.
                VirtualGamePad.SetAxis("RightTrigger", 1);
                yield return Driver.Press("Y");
                VirtualGamePad.SetAxis("RightTrigger", 0);
                // After the reset every saved field is back to the same default as in Options,
                // except that highest is 1 and brightness chosen is "False".
                Assert.Equal(new[] { "1", "True", "True", "5001", "5001", "5001", "5001", "5001", "5001", "False", "0.4" }, Driver.Options(game));
                yield return Driver.Until(() => F<int>("menuNum") == 1);
                yield return Driver.MoveTo(game, 0);
                // At level 1 the first item reads "Begin Galaxy". Because the reset cleared
                // brightness chosen, A opens the brightness screen.
                Assert.Equal("Begin Galaxy", CurrentMenu.menuItems[0].menuString);
                yield return Driver.Press("A");
                Assert.True(F<bool>("brightscreen"));
            }
        }

        [Fact]
        public void Job14_CreditsRefuseTheUnlockInTrialAndLevel55ShowsTheEndCredits()
        {
            Options(53);
            try
            {
                Assert.True(Driver.Run(game, Script()));
            }
            finally
            {
                // Trial mode is put back in finally, so later tests run in trial even if this run
                // fails.
                Guide.SimulateTrialMode = true;
            }

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Driver.MoveTo(game, 4);
                Assert.StartsWith("Game: ", CurrentMenu.menuInfo[4]);
                // The trigger, X and DPadLeft combination is held while Y is pressed on Credits.
                // In trial mode it leaves highestLevel at 53.
                VirtualGamePad.SetAxis("RightTrigger", 1);
                VirtualGamePad.SetAxis("LeftTrigger", 1);
                VirtualGamePad.SetButton("X", true);
                VirtualGamePad.SetButton("DPadLeft", true);
                yield return Driver.Press("Y");
                VirtualGamePad.SetAxis("RightTrigger", 0);
                VirtualGamePad.SetAxis("LeftTrigger", 0);
                VirtualGamePad.SetButton("X", false);
                VirtualGamePad.SetButton("DPadLeft", false);
                yield return 3;
                Assert.Equal(53, F<int>("highestLevel"));
                Guide.SimulateTrialMode = false;
                // With trial off, finishing level 53 and pressing Start lands on level 55, whose
                // first final-credit position is (660, 60).
                yield return Begin();
                yield return Fly("Y");
                yield return Driver.Press("Start");
                Assert.Equal(55, F<int>("levelNum"));
                Assert.Equal(new Vector2(660, 60), Level.finalcredits[0]);
            }
        }

        [Fact]
        public void Job15_ExitGameEndsTheProgram()
        {
            Options(1);
            // Exit Game is item 8. After choosing it and waiting 60 frames, Run returns false.
            Assert.False(Driver.Run(game, Script()));

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Driver.MoveTo(game, 8);
                yield return Driver.Press("A");
                yield return 60;
            }
        }

        [Fact]
        public void Job16_ASecondGameReadsWhatTheFirstSaved()
        {
            Options(1);
            // The first game turns music off and finishes level 1, so the second game should open
            // at level 2 with "Music OFF".
            Assert.True(Driver.Run(game, First()));
            game = new Game1();
            Assert.True(Driver.Run(game, Second()));

            IEnumerable<object> First()
            {
                yield return Driver.ToMenu(game);
                yield return Driver.MoveTo(game, 2);
                yield return Driver.Press("A");
                yield return Begin();
                yield return Fly("Y");
            }

            IEnumerable<object> Second()
            {
                yield return Driver.ToMenu(game);
                Assert.Equal(2, F<int>("levelNum"));
                Assert.Equal("Music OFF", CurrentMenu.menuItems[2].menuString);
            }
        }

        [Fact]
        public void Job17_CrashScreenShowsTheExceptionAndBackClosesIt()
        {
            string level = Path.Combine(AppContext.BaseDirectory, "Content", "Levels", "1.txt");
            Options(1);
            // Moving level 1's file away makes loading it throw FileNotFoundException, which comes
            // out of Driver.Run.
            File.Move(level, level + ".hidden");
            Exception crash;
            try
            {
                crash = Assert.Throws<FileNotFoundException>(() => Driver.Run(game, Script()));
            }
            finally
            {
                // The file is restored in finally so later tests can load level 1 even if the
                // assertion fails.
                File.Move(level + ".hidden", level);
            }
            Driver.AssertCrashScreen(crash);

            IEnumerable<object> Script()
            {
                yield return Driver.ToMenu(game);
                yield return Driver.Press("A");
            }
        }
    }
}
