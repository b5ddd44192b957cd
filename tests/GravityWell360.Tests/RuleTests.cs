/*
 * Checks single game rules by calling Game1's methods directly on a game and a level made without
 * running their constructors, so no window or content is loaded. Only the level-file test runs a
 * real Game1 through Driver. The constructor gives the level empty lists, no wells, a top asteroid
 * speed of 2 and a ship at (600,600), then puts it into the game's private level field, so each
 * test adds just the objects its rule needs.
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
    /// The rules where program 2's own code differs from program 1's.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// A Game1 for the rules that need no window; a level holding only what each rule sets.
        /// </summary>
        private Game1 game = (Game1)RuntimeHelpers.GetUninitializedObject(typeof(Game1));
        private Level level = (Level)RuntimeHelpers.GetUninitializedObject(typeof(Level));

        public RuleTests()
        {
            // Keeps the finalizer from running on a game whose constructor never ran.
            GC.SuppressFinalize(game);
            level.asteroids = new List<Asteroid>();
            level.forceFields = new List<Forcefields>();
            level.explosions = new List<Explosion>();
            level.gravitywell = new Wells[0];
            level.blackHoles = new List<BlackHole>();
            level.whiteHoles = new List<WhiteHole>();
            level.maxASpeed = 2;
            level.player = new Ship(new Vector2(600, 600));
            Driver.Set(game, "level", level);
        }

        [Fact]
        public void ReboundSendsTheShipBackTheWayItCame()
        {
            Ship ship = new Ship(new Vector2(100, 100));
            ship.speed = new Vector2(3, -2);
            // The rebound is -2.5 times the speed: (3,-2) gives (-7.5,5). A field at (140,100), 40
            // to the right of the ship, gives zero.
            Assert.Equal(new Vector2(-7.5f, 5), game.Rebound(new Forcefields(new Vector2(90, 110)), ship));
            Assert.Equal(Vector2.Zero, game.Rebound(new Forcefields(new Vector2(140, 100)), ship));
        }

        [Fact]
        public void AsteroidsExplodeTogetherBounceOffFieldsAndHitTheShip()
        {
            Asteroid first = new Asteroid(new Vector2(0, 0), false, level);
            Asteroid second = new Asteroid(new Vector2(20, 0), false, level);
            Asteroid bouncing = new Asteroid(new Vector2(300, 0), false, level);
            // A heavy asteroid 10 above the ship must stay where it is, die and kill the ship; two
            // explosions are expected in all.
            Asteroid heavy = new Asteroid(new Vector2(600, 590), true, level);
            level.asteroids.AddRange(new[] { first, second, bouncing, heavy });
            level.forceFields.Add(new Forcefields(new Vector2(320, 0)));
            // Moving at (1,0) towards the field at (320,0), this asteroid must rebound to
            // (-2.5,0), the same factor as Rebound.
            bouncing.speed = new Vector2(1, 0);
            heavy.speed = new Vector2(1, 1);

            game.UpdateAsteroids();

            Assert.False(first.alive);
            Assert.False(second.alive);
            Assert.Equal(new Vector2(-2.5f, 0), bouncing.speed);
            Assert.True(bouncing.alive);
            Assert.Equal(new Vector2(600, 590), heavy.pos);
            Assert.False(heavy.alive);
            Assert.False(level.player.alive);
            Assert.Equal(2, level.explosions.Count);
        }

        [Fact]
        public void LevelReadsItsLettersAndIgnoresOthers()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Content", "Levels");
            // Written into the build output's level folder. The asserts expect columns 30 pixels
            // apart: P at column 0, S at (30,0), the first well at column 2, (60,0). Exact counts
            // for the rest mean that a character which added an extra object would fail.
            File.WriteAllText(Path.Combine(folder, "rules.txt"), "PSYBAXf\nahwb8g.\n");
            File.WriteAllText(Path.Combine(folder, "ragged.txt"), "PS\nYBA\n");
            Game1 running = new Game1();
            Assert.True(Driver.Run(running, Script()));

            IEnumerable<object> Script()
            {
                yield return 1;
                // Built after one frame, so the running game's services can load content.
                Level read = new Level(running.Services, "Content\\Levels\\rules.txt", new Global(), 1);
                Assert.Equal(new Vector2(0, 0), read.player.pos);
                Assert.Equal(new Vector2(30, 0), read.station.pos);
                Assert.All(read.gravitywell, well => Assert.True(well.exists));
                Assert.Equal(new Vector2(60, 0), read.gravitywell[0].startpos);
                Assert.Single(read.forceFields);
                Assert.Equal(2, read.asteroids.Count);
                Assert.True(read.asteroids[1].heavy);
                Assert.Single(read.whiteHoles);
                Assert.Single(read.blackHoles);
                // Every shipped level from 1 to 40 must load with a station.
                for (int number = 1; number <= 40; number++)
                    Assert.NotNull(new Level(running.Services, string.Format("Content\\Levels\\{0}.txt", number), new Global(), number).station);
                // Rows of different lengths must throw, and Assert.Throws requires the type to be
                // exactly Exception.
                Assert.Throws<Exception>(() => new Level(running.Services, "Content\\Levels\\ragged.txt", new Global(), 1));
            }
        }
    }
}
