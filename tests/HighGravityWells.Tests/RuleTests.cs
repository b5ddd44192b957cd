/*
 * Checks the rules beneath the jobs directly on game objects: the well and hole velocity
 * functions, Game1's force-field rebounds for ships and asteroids, level-number stepping and
 * galaxy scores, and level file reading. Most facts use a Game1 whose constructor never ran, with
 * only the fields its methods read set by name. The level-reading fact runs a real Game1 so that
 * Level has Services to load content through.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;
using Xunit;

namespace Gravity_Well
{
    /// <summary>
    /// The rules the jobs rest on: the pulls, the force-field rebounds, the level numbers, level reading.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// A Game1 for the rules that need no window, with only the fields each rule reads.
        /// </summary>
        private Game1 game = (Game1)RuntimeHelpers.GetUninitializedObject(typeof(Game1));
        /// <summary>
        /// The same Global is given to the game and its menu, so the score tests read what
        /// CountRestarts writes.
        /// </summary>
        private Global global = new Global();

        public RuleTests()
        {
            // The constructor never ran, so finalization is suppressed and no finalizer runs on
            // the half-built object.
            GC.SuppressFinalize(game);
            Driver.Set(game, "global", global);
            // CheckGalaxyLevel and the menu choice methods relabel this menu's first item and read
            // menuItem, so both must be set beforehand.
            Driver.Set(game, "currentmenu", new Menu(null, 1, global));
            Driver.Set(game, "menuItem", new MenuItems("Level", Vector2.Zero, 2, true));
        }

        private int LevelNum
        {
            get { return Driver.Get<int>(game, "levelNum"); }
            set { Driver.Set(game, "levelNum", value); }
        }

        private string FirstItem
        {
            get { return Driver.Get<Menu>(game, "currentmenu").menuItems[0].menuString; }
        }

        [Fact]
        public void WellsPullOnlyWhenLitHolesPullAndPushNearby()
        {
            Ship ship = new Ship(new Vector2(0, 0));
            Wells well = new Wells(new Vector2(300, 0), 0, null, true);
            // A well built not alive exerts no pull. Once alive, a well 300 away pulls with X
            // between 0 and 1 and a positive Y.
            Assert.Equal(Vector2.Zero, Velocities.Velocity(ship, well));
            well.alive = true;
            Vector2 pull = Velocities.Velocity(ship, well);
            Assert.True(pull.X > 0 && pull.X < 1 && pull.Y > 0);
            // Near the well the pull is a unit X step: +1 at (305,15) and −1 at (325,15), so it
            // flips across the well between them.
            Assert.Equal(1, Velocities.Velocity(new Ship(new Vector2(305, 15)), well).X);
            Assert.Equal(-1, Velocities.Velocity(new Ship(new Vector2(325, 15)), well).X);

            // Holes act only within a range. A black hole at x 200 pulls the ship at the origin
            // but one at x 300 does not; a white hole pushes at x 150 but not at x 250.
            Assert.True(Velocities.VelocityB(ship, new BlackHole(new Vector2(200, 25))).X > 0);
            Assert.Equal(Vector2.Zero, Velocities.VelocityB(ship, new BlackHole(new Vector2(300, 25))));
            Assert.True(Velocities.VelocityF(ship, new WhiteHole(new Vector2(150, 0))).X < 0);
            Assert.Equal(Vector2.Zero, Velocities.VelocityF(ship, new WhiteHole(new Vector2(250, 0))));
        }

        [Fact]
        public void ForceFieldsReboundOnTheSideTheyAreHitFrom()
        {
            Forcefields field = new Forcefields(new Vector2(100, 90));
            Ship fromTheSide = new Ship(new Vector2(95, 100));
            fromTheSide.speed = new Vector2(3, 3);
            // A side hit reverses the X speed and scales it by 2.5, with Y untouched: 3 × −2.5 =
            // −7.5. A hit from above does the same for Y.
            Assert.Equal(new Vector2(-7.5f, 0), game.ReboundX(field, fromTheSide));
            Assert.Equal(Vector2.Zero, game.ReboundY(field, fromTheSide));

            Ship fromAbove = new Ship(new Vector2(110, 80));
            fromAbove.speed = new Vector2(3, 3);
            Assert.Equal(Vector2.Zero, game.ReboundX(field, fromAbove));
            Assert.Equal(new Vector2(0, -7.5f), game.ReboundY(field, fromAbove));

            // A ship far from the field gets no rebound.
            Ship away = new Ship(new Vector2(300, 300));
            away.speed = new Vector2(3, 3);
            Assert.Equal(Vector2.Zero, game.ReboundX(field, away));

            Ship diagonal = new Ship(new Vector2(140, 131));
            diagonal.speed = new Vector2(-4, -2);
            // With speed (−4, −2) the X rebound is −4 × −2.5 = 10. Asteroids follow the same rule:
            // slide speed 1 gives −2.5 and fall speed 2 gives −5.
            Assert.Equal(new Vector2(10, 0), game.ReboundX(field, diagonal));
            Assert.Equal(Vector2.Zero, game.ReboundY(field, diagonal));
            Asteroid diagonalAsteroid = new Asteroid(new Vector2(150, 139), false, null, 0, -4, -2);
            Assert.Equal(new Vector2(10, 0), game.ReboundXAst(field, diagonalAsteroid));
            Assert.Equal(Vector2.Zero, game.ReboundYAst(field, diagonalAsteroid));

            Asteroid sliding = new Asteroid(new Vector2(110, 105), false, null, 0, 1, 0);
            Assert.Equal(new Vector2(-2.5f, 0), game.ReboundXAst(field, sliding));
            Assert.Equal(Vector2.Zero, game.ReboundYAst(field, sliding));
            Asteroid falling = new Asteroid(new Vector2(110, 100), false, null, 0, 0, 2);
            Assert.Equal(new Vector2(0, -5), game.ReboundYAst(field, falling));
        }

        [Fact]
        public void LevelNumbersSkipGalaxyEndsAndScoresKeepTheFewestRestarts()
        {
            Driver.Set(game, "highestLevel", 12);
            LevelNum = 9;
            // Level 9 is moved to 10 and the first item becomes "Begin Galaxy". Level 55 wraps to
            // 1.
            game.CheckGalaxyLevel();
            Assert.Equal(10, LevelNum);
            Assert.Equal("Begin Galaxy", FirstItem);
            LevelNum = 55;
            game.CheckGalaxyLevel();
            Assert.Equal(1, LevelNum);

            LevelNum = 11;
            // Left from 11 goes to 10, then to 8, skipping 9. Right from 8 goes back to 10. At the
            // highest level, 12, Right stays at 12.
            game.MenuChoiceLeft();
            Assert.Equal(10, LevelNum);
            game.MenuChoiceLeft();
            Assert.Equal(8, LevelNum);
            Assert.Equal("Begin Level", FirstItem);
            game.MenuChoiceRight();
            Assert.Equal(10, LevelNum);
            LevelNum = 12;
            game.MenuChoiceRight();
            Assert.Equal(12, LevelNum);

            // In a galaxy run, level 18 writes to score[1]. Three restarts replace the 5 and zero
            // restarts; a later 7 leaves the lower 3 in place.
            Driver.Set(game, "galaxyRun", true);
            LevelNum = 18;
            global.score[1] = 5;
            Driver.Set(game, "restarts", 3);
            game.CountRestarts();
            Assert.Equal(3, global.score[1]);
            Assert.Equal(0, Driver.Get<int>(game, "restarts"));
            Driver.Set(game, "restarts", 7);
            game.CountRestarts();
            Assert.Equal(3, global.score[1]);
        }

        [Fact]
        public void LevelMakesAnObjectForEachLetterAndRefusesRaggedLines()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Content", "Levels");
            // Each letter makes an object, and both rows are the same length. The ragged file's
            // rows differ in length.
            File.WriteAllText(Path.Combine(folder, "rules.txt"), "PSYBAXfahb\nw86241379.\n");
            File.WriteAllText(Path.Combine(folder, "ragged.txt"), "PS\nYBA\n");
            Game1 running = new Game1();
            Assert.True(Driver.Run(running, Script()));

            IEnumerable<object> Script()
            {
                // One frame runs first, so the Level is built inside a running game.
                yield return 1;
                Level read = new Level(running.Services, "Content\\Levels\\rules.txt", global, 1);
                Assert.Equal(new Vector2(0, 0), read.player.pos);
                Assert.Equal(new Vector2(30, 0), read.station.pos);
                // Columns and rows are 30 apart, so Y, B, A and X in columns 2–5 become wells at x
                // 60, 90, 120 and 150.
                Assert.Equal(new[] { 60f, 90, 120, 150 }, Array.ConvertAll(read.gravitywell, well => well.startpos.X));
                Assert.All(read.gravitywell, well => Assert.True(well.exists));
                Assert.Single(read.forceFields);
                Assert.Single(read.blackHoles);
                Assert.Single(read.whiteHoles);
                Assert.Equal(new[] { Vector2.Zero, Vector2.Zero, new Vector2(0, -1), new Vector2(1, 0), new Vector2(0, 1), new Vector2(-1, 0) },
                    read.asteroids.ConvertAll(asteroid => asteroid.speed));
                Assert.Equal(new[] { false, true, false, false, false, false }, read.asteroids.ConvertAll(asteroid => asteroid.heavy));
                // The digits 1, 3, 7 and 9 in columns 5–8 of the second row become final-credit
                // positions at x 150–240 and y 30.
                Assert.Equal(new[] { new Vector2(150, 30), new Vector2(180, 30), new Vector2(210, 30), new Vector2(240, 30) }, read.finalcredits);
                // Every level file from 1 to 55 must load and contain a spaceport.
                for (int number = 1; number <= 55; number++)
                    Assert.NotNull(new Level(running.Services, string.Format("Content\\Levels\\{0}.txt", number), new Global(), number).station);
                // A ragged level file is refused with a plain Exception, the exact type
                // Assert.Throws checks.
                Assert.Throws<Exception>(() => new Level(running.Services, "Content\\Levels\\ragged.txt", global, 1));
            }
        }
    }
}
