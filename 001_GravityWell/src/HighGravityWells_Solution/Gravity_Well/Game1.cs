/*
 * Runs a gamepad space game in which the player steers a ship by switching gravity wells on, with
 * one class holding every piece of state and driving it through the framework's Update and Draw
 * calls. Update picks one mode per frame from a set of flags: the storage prompt and title menu,
 * the brightness screen, the level-start screen, live play or the level-end screen. It reads
 * buttons as edges against the pad state kept from the previous frame. During play the ship and
 * asteroids take velocity from wells and from black and white holes, are clamped, moved and
 * bounced off force fields, while particle lists are filled and aged. Draw reads the same flags
 * and layers the world, additive particles, objects and text in separate sprite batches, and
 * options, unlocked level, best restart counts per galaxy and brightness go to a text file through
 * EasyStorage and are read back when the title menu opens.
 */
namespace Gravity_Well
{
    using EasyStorage;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// All fields are instance state shared by the update and draw paths, so the mode flags must be
    /// kept consistent whenever one is changed. Update settles overlapping flags by the order of
    /// its if/else chain, while Draw adds an overlay for each flag that is true. Level numbers are
    /// one-based throughout and index the name table as levelNum - 1.
    /// </summary>
    public class Game1 : Game
    {
        #region private variables

        /// <summary>
        /// Created in the constructor so that the preferred 1280×720 back-buffer size set there is
        /// applied when the graphics device is made; InitGraphicsMode can change the size later and
        /// calls ApplyChanges itself.
        /// </summary>
        private GraphicsDeviceManager graphics;
        /// <summary>
        /// Shared by every Draw helper; each helper and DrawBlackOutline assumes Draw has already
        /// called Begin on it and will call End afterwards.
        /// </summary>
        private SpriteBatch spriteBatch;
        /// <summary>
        /// Set once by PromptMe; UpdateMenu checks it for null so the device prompt is not raised a
        /// second time when another Start press arrives.
        /// </summary>
        private IAsyncSaveDevice saveDevice;

        /// <summary>
        /// Whether or not the player has picked a storage device. Until this
        /// is true, we won't try any save/load operations.
        /// </summary>
        private bool saveDeviceSelected;

        /// <summary>
        /// The camera used to view the game.
        /// </summary>
        private Camera camera;

        /// <summary>
        /// The current level that the player is playing.
        /// </summary>
        private Level level;

        /// <summary>
        /// Built with menu number 0 in LoadContent and rebuilt with 1 once a storage device is
        /// chosen. CheckGalaxyLevel and MenuChoiceLeft rewrite the text of its first item between
        /// "Begin Galaxy" and "Begin Level", and MenuChoiceA relies on those exact strings.
        /// </summary>
        private Menu currentmenu;
        /// <summary>
        /// 0 while waiting for a Start press and a storage device, 1 for the title menu.
        /// MenuChoiceY and the purchase paths set it back to 0, which makes UpdateMenu run its
        /// setup again.
        /// </summary>
        private int menuNum;

        /// <summary>
        /// Shared with Menu and each Level; it carries the per-galaxy best restart counts in
        /// score[0..5], the saved options and the start level, and the Global class itself holds
        /// the static SaveDevice used by Load and Save.
        /// </summary>
        private Global global;

        /// <summary>
        /// The player index of the controller that plays the game.
        /// </summary>
        private PlayerIndex whocontrols;

        /// <summary>
        /// font is for body text; orbitfont is for headings, level names and the scrolling score
        /// ticker, whose spacing is measured with it.
        /// </summary>
        private SpriteFont font;
        private SpriteFont orbitfont;

        /// <summary>
        /// Once true, Begin Level and Begin Galaxy skip the brightness screen; it is saved and
        /// loaded with the options.
        /// </summary>
        private bool brightnesschosen;
        /// <summary>
        /// brightscreen is raised by Begin Level or Begin Galaxy and starts the level on confirm;
        /// brightscreenoption comes from the Adjust Brightness item and returns to the menu on
        /// confirm. Either one switches Update and Draw to the brightness screen.
        /// </summary>
        private bool brightscreen;
        private bool brightscreenoption;
        /// <summary>
        /// gamemenu selects the menu paths in Update and Draw. gameplaying is true from LoadLevel
        /// until the player returns to the menu, and it stays true through the start, end and pause
        /// screens.
        /// </summary>
        private bool gamemenu;
        private bool gameplaying;
        /// <summary>
        /// Set by a fresh press on the level-start screen and required for the release that leaves
        /// it, so a button still held from the previous screen cannot dismiss the new start screen
        /// with its release.
        /// </summary>
        private bool startbuttondown;

        /// <summary>
        /// This is the current level being played.
        /// </summary>
        private int levelNum;

        /// <summary>
        /// Trial-mode cap: when a trial reaches this levelNum, UpdateLevelEnd sends the player back
        /// to the menu instead of loading the level, and DrawLevelEnd adds the end-of-trial
        /// message.
        /// </summary>
        private int maxLevel = 21;
        /// <summary>
        /// Index into currentmenu.menuItems and currentmenu.menuInfo; MenuMoveUp and MenuMoveDown
        /// keep it inside the list without wrapping.
        /// </summary>
        private int menuChoiceNum;

        /// <summary>
        /// Raised by each Back restart during play. CountRestarts compares it with the galaxy best
        /// when a galaxy ends and then zeroes it, and it is also zeroed on every return to the
        /// menu.
        /// </summary>
        private int restarts;

        /// <summary>
        /// The furthest level the menu lets the player pick. Save writes this field, not
        /// global.highestLevel, and UpdateLevelEnd raises it one step per frame until it reaches
        /// levelNum.
        /// </summary>
        private int highestLevel;
        /// <summary>
        /// finishedLevel is set when the ship touches the station and routes Update to
        /// UpdateLevelEnd; startedLevel is set by LoadLevel and routes Update to UpdateLevelStart
        /// until a button is released.
        /// </summary>
        private bool finishedLevel;
        private bool startedLevel;
        /// <summary>
        /// True while playing a whole galaxy from its first level. It stops UpdateShip from
        /// stepping over the galaxy's end slot, so that slot is loaded, and it lets
        /// DrawLevelHighScores and CountRestarts act there.
        /// </summary>
        private bool galaxyRun;

        /// <summary>
        /// Saved at the end of each Update. Every "pressed now and released before" test compares
        /// against it, which is how single presses are told apart from held buttons.
        /// </summary>
        private GamePadState previousGamePadState;
        /// <summary>
        /// square is stretched into the 1280×720 half-black dimming rectangle drawn behind overlay
        /// text.
        /// </summary>
        private Texture2D square;
        private Texture2D yellow;
        private Texture2D spaceship;
        private Texture2D cloud1;
        private Texture2D beam;
        private Texture2D particle1;
        private Texture2D particle2;
        private Texture2D circle;
        private Texture2D station;
        private Texture2D glint;
        private Texture2D ffieldgraphic;
        private Texture2D asteroidgraphic;
        private Texture2D spacefield;
        /// <summary>
        /// whiteholepart holds the burst texture for hole and explosion particles, and lensflare
        /// the one for ship, well and asteroid trails; whiteholegraphic is the rotating hole sprite
        /// itself.
        /// </summary>
        private Texture2D whiteholepart;
        private Texture2D lensflare;
        /// <summary>
        /// The highlighted item, drawn red. MenuMoveUp and MenuMoveDown set the old one white
        /// before picking the next, and the MenuChoice handlers compare its menuString.
        /// </summary>
        private MenuItems menuItem;
        /// <summary>
        /// Alpha multiplier for backdrop drawing, clamped to 0..1 by UpdateBrightScreen; it starts
        /// at 0.4 and is saved and loaded as brightfloat.
        /// </summary>
        private float backbrightness;

        /// <summary>
        /// High score positions.
        /// </summary>
        private Vector2[] highscoreplace;
        
        /// <summary>
        /// Background model textures.
        /// These are stateless combined textures that have powerup space holes
        /// and random nebulae placed on top of a blank space.
        /// </summary>
        private Texture2D[] backdrop;

        /// <summary>
        /// Black hole graphics texture.
        /// </summary>
        private Texture2D blackholegraphic;

        /// <summary>
        /// white hole graphics texture.
        /// </summary>
        private Texture2D whiteholegraphic;

        /// <summary>
        /// Holds forcefield information when it has been hit.
        /// </summary>
        private List<Forcefields> touchedFfield;

        /// <summary>
        /// List of current particles on screen.
        /// </summary>
        private List<Particle> particles;

        /// <summary>
        /// List of particles to be deleted on the current frame.
        /// </summary>
        private List<Particle> particlesToDelete;

        /// <summary>
        /// List of current menu particles on screen.
        /// </summary>
        private List<Particle> menuParticles;

        /// <summary>
        /// List of menu particles to be deleted on the current frame.
        /// </summary>
        private List<Particle> menuParticlesToDelete;

        /// <summary>
        /// Is the game paused.
        /// </summary>
        private bool paused;

        /// <summary>
        /// Is the music on.
        /// </summary>
        private bool musicOn;

        /// <summary>
        /// Are the sound effects on.
        /// </summary>
        private bool seOn;

        /// <summary>
        /// Menu thumb stick timers.
        /// </summary>
        private int pushRight;
        /// <summary>
        /// These count the frames a direction is held in the menu. At 30 a step is made and 10 is
        /// taken off, so after the first repeat another follows every 10 frames until the direction
        /// is released and the count is zeroed.
        /// </summary>
        private int pushLeft;
        private int pushUp;
        private int pushDown;

        /// <summary>
        /// The audio engine.
        /// </summary>
        private AudioEngine myAudioEngine;

        /// <summary>
        /// The main wave bank.
        /// </summary>
        private WaveBank myWaveBank;

        /// <summary>
        /// The main sound bank.
        /// </summary>
        private SoundBank mySoundBank;

        /// <summary>
        /// The asteroid rectangle that CheckCollisions tests.
        /// </summary>
        private Rectangle asterrectangle;

        /// <summary>
        /// Background music cue.
        /// </summary>
        private Cue myCue;

        /// <summary>
        /// Explosion sound cue.
        /// </summary>
        private Cue explosionCue;

        /// <summary>
        /// Bounce Cues.
        /// </summary>
        private Cue[] bounceCue;

        /// <summary>
        /// Menu Music cue.
        /// </summary>
        private Cue menuCue;

        /// <summary>
        /// Number for the bounce Cue just played.
        /// </summary>
        private int currentBounce;

        /// <summary>
        /// Holds high scores in string format.
        /// </summary>
        private string[] highscorestring;

        /// <summary>
        /// Galaxy and level names.
        /// </summary>
        private string[] LevelNames;

        /// <summary>
        /// An instance of the random number generator.
        /// </summary>
        private static Random random = new Random();

        #endregion private variables

        /// <summary>
        /// The vibration module.
        /// </summary>
        private Rumble rumbleObject = new Rumble();

        #region Initialisation

        /// <summary>
        /// The 1280×720 size is the one that the overlay rectangles in Draw and the ticker start
        /// position of 1280 are written for.
        /// </summary>
        public Game1()
        {
            this.graphics = new GraphicsDeviceManager(this);
            // Content.Load paths below are relative to this folder; the XACT audio files and the
            // level text files are opened with paths that name Content themselves.
            this.Content.RootDirectory = "Content";

            this.graphics.PreferredBackBufferWidth = 1280;
            this.graphics.PreferredBackBufferHeight = 720;
        }

        /// <summary>
        /// Adds the gamer services component before the game initialises.
        /// </summary>
        protected override void Initialize()
        {
            // Guide and Gamer.SignedInGamers, used for trial mode, purchasing and sign-in checks,
            // need gamer services; adding the component before base.Initialize lets that call
            // initialise it along with the game.
            this.Components.Add(new GamerServicesComponent(this));
            base.Initialize();
        }

        #endregion

        #region Drawing

        /// <summary>
        /// The draw function is the main function that will call the other draw
        /// functions during gameplay. Each part of the drawing has its own 
        /// function now because it is easier for people to work on different parts.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // make the background black (just for now)
            GraphicsDevice.Clear(Color.Black);

            // Components added to the game draw here, on top of the cleared screen and before the
            // game's own batches.
            base.Draw(gameTime);

            // Gameplay is drawn in four batches: world backdrop, holes and force fields; additive
            // particles; ship, wells, asteroids and station; then text overlays with the camera's
            // info matrix. Changing their order changes what covers what.
            if (this.gameplaying)
            {
                // Various particles.
                this.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, this.camera.camerTrans);

                this.DrawBackdrop(gameTime);
                this.DrawBlackHoles(gameTime);
                this.DrawWhiteHoles(gameTime);
                this.DrawFfields(gameTime);
                this.spriteBatch.End();

                // BackToFront sorts the particles by their layer value, and additive blending lets
                // overlapping particles brighten each other instead of hiding one another.
                this.spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.Additive, null, null, null, null, this.camera.camerTrans);

                // Draw the standard particles here.
                foreach (Particle particle in this.particles)
                {
                    if (particle.active)
                        this.spriteBatch.Draw(particle.texture, particle.pos, null, particle.colour, particle.rotation, particle.centre, particle.scale, SpriteEffects.None, particle.layer);
                }

                this.spriteBatch.End();
                
                this.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, this.camera.camerTrans);

                // Level 55 is the "End of Game" slot, where the credit text is drawn at positions
                // that the level supplies.
                if (this.levelNum == 55)
                {
                    this.DrawFinalLevelCredits();
                }

                this.DrawShip(gameTime);
                this.DrawWells(gameTime);
                this.DrawAsteroids(gameTime);
                this.DrawStation(gameTime);

                this.spriteBatch.End();

                // Each true flag below adds a 1280×720 half-black rectangle centred on the
                // player's position, plus its text, so two flags at once darken the area twice.
                // For a player at (2000, 1000) the rectangle starts at (1360, 640).
                this.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, this.camera.cameraInfo);

                if (this.finishedLevel)
                {
                    this.spriteBatch.Draw(square, new Rectangle((int)level.player.pos.X - 640, (int)level.player.pos.Y - 360, 1280, 720), Color.Black * 0.5f);
                    this.DrawLevelEnd(gameTime);
                }

                if (!this.level.player.alive)
                {
                    this.spriteBatch.Draw(square, new Rectangle((int)level.player.pos.X - 640, (int)level.player.pos.Y - 360, 1280, 720), Color.Black * 0.5f);
                    this.DrawDeadMessage(gameTime);
                }

                if (this.startedLevel)
                {
                    this.spriteBatch.Draw(square, new Rectangle((int)level.player.pos.X - 640, (int)level.player.pos.Y - 360, 1280, 720), Color.Black * 0.5f);
                    this.DrawLevelStart(gameTime);
                }

                if (this.paused)
                {
                    this.spriteBatch.Draw(square, new Rectangle((int)level.player.pos.X - 640, (int)level.player.pos.Y - 360, 1280, 720), Color.Black * 0.5f);
                    this.DrawPauseMenu(gameTime);
                }

                this.spriteBatch.End();
            }
            else if (this.gamemenu && !brightscreenoption && !brightscreen)
            {
                // The menu branch runs only when neither brightness flag is set; those screens
                // take over the whole frame in the last branch.
                this.spriteBatch.Begin();
                this.spriteBatch.Draw(spacefield, new Vector2(0, 0), Color.White);
                // The level name comes from LevelNames[levelNum - 1], so levelNum 10 shows the
                // entry at index 9.
                this.currentmenu.DrawMenu(gameTime, this.spriteBatch, LevelNames[levelNum-1], menuNum);

                // menuNum 1 adds the highlighted item's info text at (700, 280) and the scrolling
                // ticker, whose seven positions ChangeHighScore moves on each update.
                if (this.menuNum == 1)
                {
                    // Draw text in the menus here!
                    this.DrawBlackOutline(currentmenu.menuInfo[this.menuChoiceNum], new Vector2(700, 280), font);
                    this.DrawBlackOutline("Top Scores", this.highscoreplace[0], this.orbitfont);
                    // The six galaxy strings follow the heading at highscoreplace[1..6]; entries
                    // for reset galaxies are a single space.
                    for (int i = 0; i < 6; i++)
                    {
                        this.DrawBlackOutline(this.highscorestring[i],this.highscoreplace[i + 1], this.orbitfont);
                    }
                }

                this.spriteBatch.End();
                // Menu particles live in their own list, so ClearParticles at level load does not
                // touch them.
                this.spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
                foreach (Particle particle in this.menuParticles)
                {
                    if (particle.active)
                        this.spriteBatch.Draw(particle.texture, particle.pos, null, particle.colour, particle.rotation, particle.centre, particle.scale, SpriteEffects.None, particle.layer);
                }
                this.spriteBatch.End();
            }
            else if (this.brightscreen || this.brightscreenoption)
            {
                this.spriteBatch.Begin();
                // Uses the same backdrop texture and brightness multiplier as DrawBackdrop, with
                // the black hole sprite at (600, 300), so the setting is judged against what play
                // will look like.
                this.spriteBatch.Draw(backdrop[3], new Vector2(0, 0), Color.White * this.backbrightness);
                this.spriteBatch.Draw(blackholegraphic, new Vector2(600, 300), Color.White);
                this.DrawBlackOutline("Adjust brightness until you can ONLY JUST see the black circle\nHold LEFT TRIGGER to make darker\nHold RIGHT TRIGGER to make brighter",new Vector2(400, 380),this.font);
                this.spriteBatch.End();
            }
        }

        /// <summary>
        /// Function that draws the ship.
        /// </summary>
        public void DrawShip(GameTime gameTime)
        {
            // A dead ship draws nothing, which leaves only the explosion particles made by
            // CheckPlayerAstCollision.
            if (this.level.player.alive)
            {
                foreach (Line currentline in level.player.lines)
                {
                    // Each trail line is a 15-pixel-high strip of the yellow texture, as long as
                    // the line, rotated by its angle and dimmed by multiplying WhiteSmoke by its
                    // transparency.
                    this.spriteBatch.Draw(
                                        this.yellow,
                                        new Rectangle((int)currentline.pos.X - 15, (int)currentline.pos.Y - 15, (int)currentline.length, 15),
                                        null,
                                        Color.WhiteSmoke * currentline.transparency,
                                        currentline.angle,
                                        new Vector2(0, 7.5f),
                                        SpriteEffects.None,
                                        0);
                }

                // animationcount is in degrees, and 2π × count / 360 turns it into radians, so a
                // count of 90 gives π/2. The origin (15, 15) turns the sprite about its centre,
                // which puts that centre at the rectangle's position.
                this.spriteBatch.Draw(
                   this.spaceship,
                   this.level.player.playerRect,
                   null,
                   Color.White,
                   (float)(2 * Math.PI * this.level.player.animationcount / 360.0),
                   new Vector2(15, 15),
                   SpriteEffects.None,
                   0);
            }
        }

        /// <summary>
        /// Function that handles the drawing of asteroids on the current level.
        /// </summary>
        public void DrawAsteroids(GameTime gameTime)
        {
            // Dead asteroids are skipped here, but they stay in the list.
            foreach (Asteroid ast in level.asteroids)
            {
                if (ast.alive)
                {
                    // Ordinary asteroids turn about their centre by currentrotation, which
                    // UpdateAsteroids advances each frame.
                    if (!ast.heavy)
                    {
                        this.spriteBatch.Draw(
                                           this.asteroidgraphic,
                                           ast.astRect,
                                           null,
                                           Color.White,
                                           ast.currentrotation,
                                           new Vector2(15, 15),
                                           SpriteEffects.None,
                                           0);
                    }
                    else if (ast.heavy)
                    {
                        // Heavy asteroids are drawn unrotated with origin (0, 0), so their
                        // rectangle's top-left is their position, matching CheckCollisions using
                        // astRect unchanged for them. The second, gray draw over the white one
                        // darkens them.
                        this.spriteBatch.Draw(
                                        this.asteroidgraphic,
                                        ast.astRect,
                                        null,
                                        Color.White,
                                        0,
                                        new Vector2(0, 0),
                                        SpriteEffects.FlipHorizontally,
                                        0);
                        this.spriteBatch.Draw(
                                           this.asteroidgraphic,
                                           ast.astRect,
                                           null,
                                           Color.Gray,
                                           0,
                                           new Vector2(0, 0),
                                           SpriteEffects.FlipHorizontally,
                                           0);
                    }
                }
            }
        }

        /// <summary>
        /// Function that handles the drawing of gravity wells in the current level.
        /// </summary>
        public void DrawWells(GameTime gameTime)
        {
            // A well that exists is drawn white; one not switched on this frame gets a half-black
            // layer over it; one switched on gets a coloured glow instead.
            foreach (Wells well in level.gravitywell)
            {
                if (well.exists)
                    this.spriteBatch.Draw(well.wellgraphic, well.startpos, Color.White);

                if (!well.alive)
                    this.spriteBatch.Draw(well.wellgraphic, well.startpos, Color.Black * 0.5f);

                if (well.alive)
                {
                    // The 40×40 circle drawn from startpos − 5 is centred at startpos + 15, the
                    // same centre UpdateWells uses for its particles, so the glow sits over the
                    // middle of the 30-pixel well sprite.
                    this.spriteBatch.Draw(circle, new Rectangle((int)well.startpos.X - 5, (int)well.startpos.Y - 5, 40, 40), null, well.wellcolour * 0.3f);
                    this.spriteBatch.Draw(well.wellgraphic, well.startpos, well.wellcolour * 0.5f);
                }
            }
        }

        /// <summary>
        /// Function that handles the drawing of force fields in the current level.
        /// </summary>
        public void DrawFfields(GameTime gameTime)
        {
            foreach (Forcefields ffield in level.forceFields)
            {
                // The tint (255, colornumb, colornumb) is white at 255 and pure red at 0. A touch
                // sets colornumb to 0 and each pass of the update loops adds one, so the field
                // fades from red back to white. The glint frame comes from level.glintrect at
                // level.glintcount.
                this.spriteBatch.Draw(this.glint, ffield.rect, level.glintrect[level.glintcount], new Color(255, ffield.colornumb, ffield.colornumb));
                this.spriteBatch.Draw(this.ffieldgraphic, ffield.rect, new Color(255, ffield.colornumb, ffield.colornumb));
            }
        }
        
        /// <summary>
        /// Function that works on the drawing of black holes in the current level.
        /// </summary>
        public void DrawBlackHoles(GameTime gameTime)
        {
            foreach (BlackHole hole in level.blackHoles)
            {
                // Both hole sprites are 80×80 at pos − 25 with origin (40, 40) and take their
                // angle from the station's animationcount; the white hole divides by −360, so it
                // turns the other way at the same rate.
                this.spriteBatch.Draw(
                                    this.blackholegraphic,
                                    new Rectangle((int)hole.pos.X - 25, (int)hole.pos.Y - 25, 80, 80),
                                    null,
                                    Color.White,
                                    (float)(2 * Math.PI * this.level.station.animationcount / 360.0),
                                    new Vector2(40, 40),
                                    SpriteEffects.None,
                                    0);
            }
        }

        /// <summary>
        /// Function that works on the drawing of white holes in the current level.
        /// </summary>
        public void DrawWhiteHoles(GameTime gameTime)
        {
            foreach (WhiteHole hole in level.whiteHoles)
            {
                this.spriteBatch.Draw(
                                    this.whiteholegraphic,
                                    new Rectangle((int)hole.pos.X - 25, (int)hole.pos.Y - 25, 80, 80),
                                    null,
                                    Color.White,
                                    (float)(2 * Math.PI * this.level.station.animationcount / -360.0),
                                    new Vector2(40, 40),
                                    SpriteEffects.None,
                                    0);
            }
        }

        /// <summary>
        /// Function that works on the drawing of the stations in the current level.
        /// </summary>
        public void DrawStation(GameTime gameTime)
        {
            // Dividing by 720 instead of 360 turns the station at half the rate of the holes for
            // the same count.
            this.spriteBatch.Draw(
                this.station,
                this.level.station.drawrect,
                null,
                Color.White,
                (float)(2 * Math.PI * this.level.station.animationcount / 720.0),
                new Vector2(30, 30),
                SpriteEffects.None,
                0);
        }

        /// <summary>
        /// Draws messages on screen when level end event has happened.
        /// </summary>
        public void DrawLevelEnd(GameTime gameTime)
        {
            // Normal full version.
            if (!Guide.IsTrialMode)
            {
                // The full game shows one message. In a trial the buy prompt appears only when
                // CanPlayerBuyGame allows purchase for the controlling player, and the level-cap
                // message is added above it at maxLevel.
                this.DrawBlackOutline("Good job. Press Start to continue", level.player.pos, font);
            }
            else
            {
                if (CanPlayerBuyGame(whocontrols))
                {
                    this.DrawBlackOutline("Good job.\n\n Press Y to purchase full game.\n\n Press Start to continue", level.player.pos, font);
                }

                if (!CanPlayerBuyGame(whocontrols))
                {
                    this.DrawBlackOutline("Good job.\n\n Press Start to continue", level.player.pos, font);
                }

                if (this.levelNum == maxLevel)
                {
                    // Drawn 100 pixels above the main message so the two texts do not overlap.
                    this.DrawBlackOutline("End of trial mode\nPlease purchase game to continue", new Vector2(level.player.pos.X, level.player.pos.Y - 100), this.font);
                }
            }
        }

        /// <summary>
        /// Draws messages on screen about high scores when level end is concerned.
        /// </summary>
        public void DrawLevelHighScores()
        {
            // Drawn only on the start screen of a galaxy's end slot (levels 9, 18, 27, 36, 45 and
            // 54) during a galaxy run, before CountRestarts updates the best score. This run's
            // restarts are therefore compared with the best recorded before it. The score index is
            // (levelNum − 9) / 9.
            if (this.levelNum == 9 && this.galaxyRun)
            {
                // A stored best below this run's restarts keeps the old best; one above it
                // announces this run as a new best, since fewer restarts count as better.
                if (this.global.score[0] < restarts)
                {
                    DrawBlackOutline("You've cleared the Andromeda Galaxy.\nYou restarted " + restarts + " times.\nYour best score is still " + this.global.score[0].ToString() + " restarts.\nNow onto Bode's Galaxy.", this.level.player.pos, this.font);
                }

                if (this.global.score[0] > restarts)
                {
                    DrawBlackOutline("You've cleared the Andromeda Galaxy.\nYou restarted " + restarts + " times.\nThis is a new high score!\nNow onto Bode's Galaxy.", level.player.pos, this.font);
                }
            }

            // Same pair of messages for the second galaxy using score[1]; each later block uses
            // the next index.
            if (this.levelNum == 18 && this.galaxyRun)
            {
                if (this.global.score[1] < this.restarts)
                {
                    DrawBlackOutline("You've cleared Bode's Galaxy.\nYou restarted " + restarts + " times.\nYour best score is still " + this.global.score[1].ToString() + " restarts.\nNow onto the Canis Major Galaxy.", this.level.player.pos, this.font);
                }

                if (this.global.score[1] > restarts)
                {
                    DrawBlackOutline("You've cleared Bode's Galaxy.\nYou restarted " + restarts + " times.\nThis is a new high score!\nNow onto the Canis Major Galaxy.", level.player.pos, font);
                }
            }

            if (this.levelNum == 27 && this.galaxyRun)
            {
                if (this.global.score[2] < restarts)
                {
                    DrawBlackOutline("You've cleared the Canis Major Galaxy.\nYou restarted " + restarts + " times.\nYour best score is still " + this.global.score[2].ToString() + " restarts.\nNow onto the Malin Galaxy.", this.level.player.pos, this.font);
                }

                if (this.global.score[2] > restarts)
                {
                    DrawBlackOutline("You've cleared the Canis Major Galaxy.\nYou restarted " + restarts + " times.\nThis is a new high score!\nNow onto the Malin Galaxy.", level.player.pos, font);
                }
            }

            if (this.levelNum == 36 && this.galaxyRun)
            {
                if (this.global.score[3] < this.restarts)
                {
                    DrawBlackOutline("You've cleared the Malin Galaxy.\nYou restarted " + restarts + " times.\nYour best score is still " + this.global.score[3].ToString() + " restarts.\nNow onto the Virgo Stellar Galaxy.", this.level.player.pos, this.font);
                }

                if (this.global.score[3] > restarts)
                {
                    DrawBlackOutline("You've cleared the Malin Galaxy.\nYou restarted "  + restarts + " times.\nThis is a new high score!\nNow onto the Virgo Stellar Galaxy.", level.player.pos, font);
                }
            }

            if (this.levelNum == 45 && this.galaxyRun)
            {
                if (this.global.score[4] < this.restarts)
                {
                    DrawBlackOutline("You've cleared the Virgo Stellar Galaxy.\nYou restarted " + restarts + " times.\nYour best score is still " + this.global.score[4].ToString() + " restarts.\nNow onto the Willman Galaxy.", this.level.player.pos, this.font);
                }


                if (this.global.score[4] > restarts)
                {
                    DrawBlackOutline("You've cleared the Virgo Stellar Galaxy.\nYou restarted " + restarts + " times.\nThis is a new high score!\nNow onto the Willman Galaxy.", level.player.pos, font);
                }
            }

            // The last galaxy's end slot points on to the credits level, 55.
            if (levelNum == 54 && this.galaxyRun)
            {
                if (this.global.score[5] < this.restarts)
                {
                    DrawBlackOutline("You've cleared the Willman Galaxy.\nYou restarted " + restarts + " times.\nYour best score is still " + this.global.score[5].ToString() + " restarts.\nNow onto the Credits!", this.level.player.pos, this.font);
                }

                if (this.global.score[5] > restarts)
                {
                    DrawBlackOutline("You've cleared the Willman Galaxy.\nYou restarted " + restarts + " times.\nThis is a new high score!\nNow onto the Credits!", level.player.pos, font);
                }
            }
        }

        /// <summary>
        /// Draws level start information on screen.
        /// </summary>
        public void DrawLevelStart(GameTime gameTime)
        {
            // The level name is drawn 50 pixels above the level's own message, at the place the
            // level file gives.
            DrawBlackOutline(this.LevelNames[this.levelNum - 1], new Vector2(this.level.startLevelMessPlace.X, this.level.startLevelMessPlace.Y - 50), this.orbitfont);
            DrawBlackOutline(this.level.startLevelMess, this.level.startLevelMessPlace, font);
            // Adds the galaxy summary, which draws nothing except at end-of-galaxy slots during a
            // galaxy run.
            this.DrawLevelHighScores();
        }

        /// <summary>
        /// Draws the information to do with paused levels.
        /// </summary>
        public void DrawPauseMenu(GameTime gameTime)
        {
            // The text lists the three controls Update handles while paused: Start resumes, Back
            // restarts and Y leaves for the menu.
            this.DrawBlackOutline("Paused Press START to continue.\n\nPress BACK to restart the level.\n\nPress Y to go to the main menu.", level.player.pos, font);
        }

        /// <summary>
        /// Draws the information to do with a dead player on the screen.
        /// </summary>
        public void DrawDeadMessage(GameTime gameTime)
        {
            // Back is the only way on from here, because Update's restart check does not require
            // the ship to be alive while Start and Y do not apply.
            this.DrawBlackOutline("Exploded. Push BACK to restart", level.player.pos, font);
        }

        /// <summary>
        /// Drawn the back ground textures on screen.
        /// </summary>
        public void DrawBackdrop(GameTime gameTime)
        {
            // The same texture is stretched into every rectangle the level lists, scaled by the
            // brightness the player chose.
            foreach (Backgrounds backdrops in level.backgrounds)
            {
                this.spriteBatch.Draw(this.backdrop[3], backdrops.backrect, Color.White * this.backbrightness);
            }
        }

        #endregion
        #region Screen & Controls Management

        /// <summary>
        /// Attempts to set the graphics device's resolution.  If the
        /// graphics device can't support the requested resoultion, false
        /// is returned.
        /// </summary>
        private bool InitGraphicsMode(int iWidth, int iHeight, bool bFullScreen)
        {
            // If we aren't using a full screen mode, the height and width of the window can
            // be set to anything equal to or smaller than the actual screen size.
            if (bFullScreen == false)
            {
                // Windowed: any size no larger than the current display mode is accepted.
                if ((iWidth <= GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width)
                    && (iHeight <= GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height))
                {
                    this.graphics.PreferredBackBufferWidth = iWidth;
                    this.graphics.PreferredBackBufferHeight = iHeight;
                    this.graphics.IsFullScreen = bFullScreen;
                    this.graphics.ApplyChanges();
                    return (true);
                }
            }
            else
            {
                // If we are using full screen mode, we should check to make sure that the display
                // adapter can handle the video mode we are trying to set.  To do this, we will
                // iterate thorugh the display modes supported by the adapter and check them against
                // the mode we want to set.
                foreach (DisplayMode dm in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes)
                {
                    // Check the width and height of each mode against the passed values
                    if ((dm.Width == iWidth) && (dm.Height == iHeight))
                    {
                        // The mode is supported, so set the buffer formats, apply changes and return
                        this.graphics.PreferredBackBufferWidth = iWidth;
                        this.graphics.PreferredBackBufferHeight = iHeight;
                        this.graphics.IsFullScreen = bFullScreen;
                        this.graphics.ApplyChanges();
                        return (true);
                    }
                }
            }

            // With no matching full-screen mode, or a window larger than the display, nothing is
            // changed and false is returned.
            return (false);
        }

        #endregion
        #region Content Management
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            this.spriteBatch = new SpriteBatch(GraphicsDevice);
            // The fonts are loaded first because Menu is built with orbitfont a few lines below.
            this.font = Content.Load<SpriteFont>(@"Font\SpriteFont1");
            this.orbitfont = Content.Load<SpriteFont>(@"Font\orbital");
            // Start-up state: storage prompt menu, level 1, music and effects on, default
            // brightness 0.4 and no restarts.
            this.menuNum = 0;
            this.backbrightness = 0.4f;
            this.saveDeviceSelected = false;
            this.menuChoiceNum = 0;
            this.global = new Global();
            this.global.startlevel = 1;
            // A first menu built with menu number 0; UpdateMenu replaces it with menu 1 after the
            // storage device is chosen.
            this.currentmenu = new Menu(this.orbitfont, this.menuNum, this.global);
            this.gamemenu = true;
            this.levelNum = 1;
            this.restarts = 0;
            this.musicOn = true;
            this.seOn = true;
            this.touchedFfield = new List<Forcefields>();
            this.particles = new List<Particle>();
            this.particlesToDelete = new List<Particle>();
            this.menuParticles = new List<Particle>();
            this.menuParticlesToDelete = new List<Particle>();
            this.highscoreplace = new Vector2[7];
            // A new Global whose highestLevel is 0 is lifted to 1 here, so the menu can offer at
            // least the first level.
            this.highestLevel = this.global.highestLevel;

            if (this.global.highestLevel == 0)
            {
                this.global.highestLevel = 1;
                this.highestLevel = 1;
            }

            // Filled with single spaces so the menu ticker can measure and draw them before
            // GetHighscore fills in real scores.
            this.highscorestring = new string[6];

            for (int i = 0; i < 6; i++)
            {
                this.highscorestring[i] = " ";
            }

            // The ticker starts at x = 1280, just past the right edge of the back buffer, and
            // ChangeHighScore moves it left.
            this.highscoreplace[0] = new Vector2(1280f, 600f);

            // Load the textures.
            this.spaceship = Content.Load<Texture2D>(@"Graphics\ship");
            this.yellow = Content.Load<Texture2D>(@"Graphics\yellow");
            this.square = Content.Load<Texture2D>(@"Graphics\30square");
            this.beam = Content.Load<Texture2D>(@"Graphics\Beam");
            this.circle = Content.Load<Texture2D>(@"Graphics\whitecircle");
            this.station = Content.Load<Texture2D>(@"Graphics\spaceport");
            this.glint = Content.Load<Texture2D>(@"Graphics\glint");
            this.ffieldgraphic = Content.Load<Texture2D>(@"Graphics\ffield");
            this.asteroidgraphic = Content.Load<Texture2D>(@"Graphics\asteroid");
            this.blackholegraphic = Content.Load<Texture2D>(@"Graphics\blackholepart");
            this.whiteholegraphic = Content.Load<Texture2D>(@"Graphics\whiteholepart");
            this.whiteholepart = Content.Load<Texture2D>(@"Graphics\FlowerBurst");
            this.lensflare = Content.Load<Texture2D>(@"Graphics\LensFlare");
            this.cloud1 = Content.Load<Texture2D>(@"Graphics\Cloud001");
            this.particle1 = Content.Load<Texture2D>(@"Graphics\Particle004");
            this.particle2 = Content.Load<Texture2D>(@"Graphics\Particle005");
            this.spacefield = Content.Load<Texture2D>(@"Graphics\Backgrounds\spacefield");
            this.backdrop = new Texture2D[4];
            this.backdrop[0] = Content.Load<Texture2D>(@"Graphics\Backgrounds\spacedrop1");
            this.backdrop[1] = Content.Load<Texture2D>(@"Graphics\Backgrounds\spacedrop2");
            this.backdrop[2] = Content.Load<Texture2D>(@"Graphics\Backgrounds\spacedrop3");
            // Of the four backdrops, index 3 is the one DrawBackdrop and the brightness screen
            // use.
            this.backdrop[3] = Content.Load<Texture2D>(@"Graphics\Backgrounds\spacedrop5");

            // Must run before any draw of the menu or of a level start, both of which index
            // LevelNames.
            this.GenerateLevelNames();

            #region Audio

            // Start XACT audio.
            this.myAudioEngine = new AudioEngine(@"Content\Audio\GravityWellMusic.xgs");
            // The global-settings file, the wave bank and the sound bank must share the one audio
            // engine. Cues are then fetched from the sound bank by name, so these names must match
            // the sound bank project.
            this.myWaveBank = new WaveBank(this.myAudioEngine, @"Content\Audio\Wave Bank.xwb");
            this.mySoundBank = new SoundBank(this.myAudioEngine, @"Content\Audio\Sound Bank.xsb");

            // Get the cues that we need to use.
            this.myCue = this.mySoundBank.GetCue("Music");
            this.menuCue = this.mySoundBank.GetCue("Menumusic");
            this.explosionCue = this.mySoundBank.GetCue("Explosion");

            // Three bounce variations; playBounce fetches them again before each play and picks
            // one at random.
            this.bounceCue = new Cue[3];
            this.bounceCue[0] = this.mySoundBank.GetCue("bounce1");
            this.bounceCue[1] = this.mySoundBank.GetCue("bounce2");
            this.bounceCue[2] = this.mySoundBank.GetCue("bounce3");
            this.currentBounce = 0;

            #endregion

            // Load may overwrite this once the storage device is chosen.
            this.brightnesschosen = false;
        }

        /// <summary>
        /// UnloadContent will be called once per game.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// This methods reads containerName from the file specified by titleLocation
        /// using the designated storage device. se and music options and highestLevel.
        /// </summary>
        public void Load()
        {
            try
            {
                // Without a saved file nothing changes and the start-up defaults stay.
                if (Global.SaveDevice.FileExists(Global.containerName,
                    Global.fileName_options))
                {
                    Global.SaveDevice.Load(
                        Global.containerName,
                        Global.fileName_options,
                        delegate(Stream stream)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                // The line order is the file format and must stay in step with
                                // Save: highest level, music flag, effects flag, six galaxy
                                // scores, brightness-chosen flag, brightness value. A missing or
                                // unparsable line throws.
                                this.global.highestLevel = Int32.Parse(reader.ReadLine());
                                this.global.musicOn = bool.Parse(reader.ReadLine());
                                this.global.seOn = bool.Parse(reader.ReadLine());

                                // Exactly six scores are read, so the file lines up with Save only
                                // while global.score has six elements.
                                for (int i = 0; i < 6; i++)
                                {
                                    this.global.score[i] = Int32.Parse(reader.ReadLine());
                                }

                                this.global.brightnessChosen = bool.Parse(reader.ReadLine());
                                this.global.brightfloat = float.Parse(reader.ReadLine());
                            }
                        });
                    // Values are copied from global into the game's own fields after Load returns.
                    // An exception reaching the catch below skips this copying and leaves the
                    // earlier values in place.
                    this.musicOn = this.global.musicOn;
                    this.highestLevel = this.global.highestLevel;

                    // A saved 0 still lets the menu offer level 1, while global.highestLevel keeps
                    // the 0 that UpdateMenu checks.
                    if (this.global.highestLevel == 0)
                        this.highestLevel = 1;

                    this.seOn = this.global.seOn;
                    this.brightnesschosen = this.global.brightnessChosen;
                    this.backbrightness = this.global.brightfloat;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This methods writes containerName to the file specified by titleLocation
        /// using the designated storage device. se and music options and highestLevel.
        /// </summary>
        public void Save(PlayerIndex playerIndex)
        {
            // Nothing is written unless the device reports ready, and failures are swallowed, so a
            // lost save shows only as stale values at the next Load.
            try
            {
                if (Global.SaveDevice.IsReady)
                {
                    // The write is asynchronous, and the delegate reads the fields through this
                    // game object when it runs, so it writes the values held at that moment.
                    Global.SaveDevice.SaveAsync(
                        Global.containerName,
                        Global.fileName_options,
                        delegate(Stream stream)
                        {
                            using (StreamWriter writer = new StreamWriter(stream))
                            {
                                // Written in the order Load reads them; the highest level written
                                // is this field, not global.highestLevel.
                                writer.WriteLine(highestLevel);
                                writer.WriteLine(musicOn);
                                writer.WriteLine(seOn);
                                // One line per element of global.score, and Load expects six.
                                foreach (int scores in this.global.score)
                                {
                                    writer.WriteLine(scores);
                                }
                                // The brightness-chosen flag and the brightness value end the
                                // file.
                                writer.WriteLine(brightnesschosen);
                                writer.WriteLine(this.backbrightness);
                            }
                        });
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Uses EasyStorage to ask the XBox to prompt the player select their storage device.
        /// </summary>
        private void PromptMe()
        {
            // Set the supported languages
            EasyStorageSettings.SetSupportedLanguages(Language.English);

            // Add the save device component
            // Add to the game
            SharedSaveDevice sharedSaveDevice = new SharedSaveDevice();
            // The save device works as a game component, so it must be added to Components to take
            // part in the game loop.
            Components.Add(sharedSaveDevice);

            // Store a reference to our SaveDevice so we can retrieve it latter
            saveDevice = sharedSaveDevice;

            // Cancelling the selector and disconnecting the device both set the response to Force
            // instead of letting the cancel or disconnect stand.
            sharedSaveDevice.DeviceSelectorCanceled +=
                delegate(object sender, SaveDeviceEventArgs e)
                {
                    e.Response = SaveDeviceEventResponse.Force;
                };

            sharedSaveDevice.DeviceDisconnected +=
                delegate(object sender, SaveDeviceEventArgs e)
                {
                    e.Response = SaveDeviceEventResponse.Force;
                };

            // Make the user pick a device to use.
            sharedSaveDevice.PromptForDevice();

            // DeviceSelected hands the chosen device to SaveDevice_DeviceSelected, which sets the
            // flag that UpdateMenu polls.
            sharedSaveDevice.DeviceSelected += SaveDevice_DeviceSelected;
        }
        #endregion

        #region Level and Galaxy management

        /// <summary>
        /// Create level names for each specific level number.
        /// </summary>
        public void GenerateLevelNames()
        {
            // Fifty-five slots indexed by levelNum − 1: six galaxies of nine slots each, with
            // eight playable levels plus one "End of" slot at levels 9, 18, 27, 36, 45 and 54. A
            // final "End of Game" slot at 55 is where the credits are drawn. The end slots are
            // assigned after the galaxy names.
            this.LevelNames = new string[55];
            this.LevelNames[0] = "Andromeda 1";
            this.LevelNames[1] = "Andromeda 2";
            this.LevelNames[2] = "Andromeda 3";
            this.LevelNames[3] = "Andromeda 4";
            this.LevelNames[4] = "Andromeda 5";
            this.LevelNames[5] = "Andromeda 6";
            this.LevelNames[6] = "Andromeda 7";
            this.LevelNames[7] = "Andromeda 8";
            this.LevelNames[9] = "Bode's 1";
            this.LevelNames[10] = "Bode's 2";
            this.LevelNames[11] = "Bode's 3";
            this.LevelNames[12] = "Bode's 4";
            this.LevelNames[13] = "Bode's 5";
            this.LevelNames[14] = "Bode's 6";
            this.LevelNames[15] = "Bode's 7";
            this.LevelNames[16] = "Bode's 8";
            this.LevelNames[18] = "Canis Major 1";
            this.LevelNames[19] = "Canis Major 2";
            this.LevelNames[20] = "Canis Major 3";
            this.LevelNames[21] = "Canis Major 4";
            this.LevelNames[22] = "Canis Major 5";
            this.LevelNames[23] = "Canis Major 6";
            this.LevelNames[24] = "Canis Major 7";
            this.LevelNames[25] = "Canis Major 8";
            this.LevelNames[27] = "Malin 1";
            this.LevelNames[28] = "Malin 2";
            this.LevelNames[29] = "Malin 3";
            this.LevelNames[30] = "Malin 4";
            this.LevelNames[31] = "Malin 5";
            this.LevelNames[32] = "Malin 6";
            this.LevelNames[33] = "Malin 7";
            this.LevelNames[34] = "Malin 8";
            this.LevelNames[36] = "Virgo Stellar 1";
            this.LevelNames[37] = "Virgo Stellar 2";
            this.LevelNames[38] = "Virgo Stellar 3";
            this.LevelNames[39] = "Virgo Stellar 4";
            this.LevelNames[40] = "Virgo Stellar 5";
            this.LevelNames[41] = "Virgo Stellar 6";
            this.LevelNames[42] = "Virgo Stellar 7";
            this.LevelNames[43] = "Virgo Stellar 8";
            this.LevelNames[8] = "End of Andromeda Galaxy";
            this.LevelNames[17] = "End of Bode's Galaxy";
            this.LevelNames[26] = "End of Canis Major Galaxy";
            this.LevelNames[35] = "End of Malin Galaxy";
            this.LevelNames[44] = "End of Virgo Stellar Galaxy";
            this.LevelNames[45] = "Willman 1";
            this.LevelNames[46] = "Willman 2";
            this.LevelNames[47] = "Willman 3";
            this.LevelNames[48] = "Willman 4";
            this.LevelNames[49] = "Willman 5";
            this.LevelNames[50] = "Willman 6";
            this.LevelNames[51] = "Willman 7";
            this.LevelNames[52] = "Willman 8";
            this.LevelNames[53] = "End of Willman Galaxy";
            this.LevelNames[54] = "End of Game";
        }

        #endregion
        #region Sound player functions

        /// <summary>
        /// This function starts a new instance of the game music.
        /// </summary>
        public void playMusic()
        {
            // A fresh cue is fetched each time because an XACT cue that has played cannot be
            // played again; with music off nothing starts.
            if (this.musicOn)
            {
                this.myCue = this.mySoundBank.GetCue("Music");
                this.myCue.Play();
            }
        }

        /// <summary>
        /// Function plays back the music that plays on the main menu.
        /// </summary>
        public void playMenuMusic()
        {
            // Skips when the menu tune is already playing, so repeated returns to the menu do not
            // stack copies of it.
            if (!this.menuCue.IsPlaying)
            {
                if (this.musicOn)
                {
                    this.menuCue = this.mySoundBank.GetCue("Menumusic");
                    this.menuCue.Play();
                }
            }
        }

        /// <summary>
        /// Function to play the sound of a gravity wells explosion.
        /// </summary>
        public void playExplosion()
        {
            // A new explosion cue on each call lets a fresh explosion start while a previous one
            // may still be sounding.
            if (this.seOn)
            {
                this.explosionCue = this.mySoundBank.GetCue("Explosion");
                this.explosionCue.Play();
            }
        }

        /// <summary>
        /// Function to play bounce sfx from a list of three.
        /// </summary>
        public void playBounce()
        {
            if (this.seOn)
            {
                // Stops the last bounce before the next one starts, so at most one bounce sounds
                // at a time.
                if (!this.bounceCue[this.currentBounce].IsStopped)
                {
                    this.bounceCue[this.currentBounce].Stop(AudioStopOptions.Immediate);
                }

                // All three cues are fetched fresh because a stopped or finished cue cannot be
                // replayed.
                this.bounceCue[0] = this.mySoundBank.GetCue("bounce1");
                this.bounceCue[1] = this.mySoundBank.GetCue("bounce2");
                this.bounceCue[2] = this.mySoundBank.GetCue("bounce3");

                // GetRandomInt(0, 2) returns 0, 1 or 2, a valid index into the three cues.
                this.currentBounce = GetRandomInt(0, 2);
                this.bounceCue[this.currentBounce].Play();
            }
        }

        #endregion

        #region Generic function support functions

        /// <summary>
        /// Takes a minimum and the a maximum number and returns 
        /// a random number that is either in that range or on the limits.
        /// </summary>
        private static int GetRandomInt(int min, int max)
        {
            // Random.Next excludes its upper bound, so max + 1 makes max reachable: (0, 2) gives
            // 0, 1 or 2. With max at int.MaxValue the addition wraps to a negative number and Next
            // throws.
            return random.Next(min, max + 1);
        }

        /// <summary>
        /// Function that loads the current level.
        /// </summary>
        public void LoadLevel()
        {
            // Saving first stores the unlocked level and the options at every level start and
            // restart.
            this.Save(this.whocontrols);
            this.gamemenu = false;
            this.gameplaying = true;
            this.startedLevel = true;
            this.startbuttondown = false;
            // The level file name is the level number; for example, levelNum 10 loads
            // Content\Levels\10.txt.
            string levelPath = string.Format("Content\\Levels\\{0}.txt", this.levelNum);
            this.level = new Level(Services, levelPath, this.global, this.levelNum);
            // A new camera is made at the player's start on each load, and the gameplay particle
            // list is emptied so nothing from the previous level remains.
            this.camera = new Camera(level.player.pos);
            this.ClearParticles();
        }

        /// <summary>
        /// Function that restarts the level.
        /// </summary>
        public void RestartLevel()
        {
            // Disposes the old level before LoadLevel builds the same levelNum again; the caller
            // counts the restart.
            level.Dispose();
            LoadLevel();
        }

        /// <summary>
        /// Function that checks if the player can purchase the game.
        /// </summary>
        public static bool CanPlayerBuyGame(PlayerIndex player)
        {
            // No signed-in gamer at that index means no purchase.
            SignedInGamer gamer = Gamer.SignedInGamers[player];
            if (gamer == null)
                return false;

            return gamer.Privileges.AllowPurchaseContent;
        }
        #endregion

        #region Update functions

        #region Gravity Wells controls and updates

        /// <summary>
        /// Function that updates the wells a specific frame.
        /// </summary>
        /// <param name="wellnumb">Number of the well within the list.</param>
        public void UpdateWells(int wellnumb)
        {
            // wellnumb indexes level.gravitywell; ControllerWells maps Y, B, A and X to 0, 1, 2
            // and 3.
            if (level.gravitywell[wellnumb].exists)
            {
                Vector3 vect = level.gravitywell[wellnumb].wellcolour.ToVector3();
                // alive stays true only until TurnoffWells runs at the start of the next
                // UpdateGame, so a well is on only in frames where its button is held.
                level.gravitywell[wellnumb].alive = true;
                // Adds a particle at the well's centre (startpos + 15) in the well's colour, with
                // a second argument of −2 to 2 on each axis, since GetRandomInt(−50, 50) / 25
                // spans that range.
                this.particles.Add(new Particle(new Vector2(level.gravitywell[wellnumb].startpos.X + 15, level.gravitywell[wellnumb].startpos.Y + 15), new Vector2((float)GetRandomInt(-50, 50) / 25, (float)GetRandomInt(-50, 50) / 25), new Color(vect.X + 0.001f, vect.Y + 0.001f, vect.Z + 0.001f), GetRandomInt(40, 110), lensflare, 0.0f, 0.0f, GetRandomInt(40, 100) / 50f, 0.99f));
            }
        }

        /// <summary>
        /// Function that controls gravity wells in reponse to the control movement.
        /// </summary>
        public void ControllerWells()
        {
            // Buttons are read as held, not as presses, so a held button keeps its well on every
            // frame. Several wells can be on at once.
            if (GamePad.GetState(whocontrols).Buttons.Y == ButtonState.Pressed)
                this.UpdateWells(0);

            if (GamePad.GetState(whocontrols).Buttons.B == ButtonState.Pressed)
                this.UpdateWells(1);

            if (GamePad.GetState(whocontrols).Buttons.A == ButtonState.Pressed)
                this.UpdateWells(2);

            if (GamePad.GetState(whocontrols).Buttons.X == ButtonState.Pressed)
                this.UpdateWells(3);
        }

        /// <summary>
        /// Turns off the wells after one frame.
        /// </summary>
        public void TurnoffWells()
        {
            // Runs first in UpdateGame, so ControllerWells alone decides which wells are on this
            // frame.
            foreach (Wells well in this.level.gravitywell)
            {
                well.alive = false;
            }
        }

        /// <summary>
        /// Function that works out how fast the ship should rebound off the force fields
        /// in the x axis.
        /// </summary>
        /// <param name="forcefield">Specific forcefield</param>
        /// <param name="ship">Specific ship</param>
        public Vector2 ReboundX(Forcefields forcefield, Ship ship)
        {
            // Gives the X change to add to the ship's speed for a hit on a single field. For each
            // diagonal direction the matching corner test decides, and true flips X. Adding
            // speed.X × −2.5 leaves −1.5 times the old value; for example, speed.X 4 becomes 4 −
            // 10 = −6. With either speed component zero, no branch matches and the result is zero.
            if (!CheckCollision(forcefield, ship))
                return (new Vector2(0));

            // If the ship is travelling in the bottom right direction.
            if (ship.speed.X > 0 && ship.speed.Y > 0)
            {
                if (this.ShipFromTopLeft(ship, forcefield))
                {
                    return (new Vector2(ship.speed.X * -2.5f, 0));
                }
            }
            else if (ship.speed.X < 0 && ship.speed.Y > 0)
            {
                if (ShipFromTopRight(ship, forcefield))
                {
                    return (new Vector2(ship.speed.X * -2.5f, 0));
                }
            }
            else if (ship.speed.X > 0 && ship.speed.Y < 0)
            {
                if (ShipFromBottomLeft(ship, forcefield))
                {
                    return (new Vector2(ship.speed.X * -2.5f, 0));
                }
            }
            else if (ship.speed.X < 0 && ship.speed.Y < 0)
            {
                if (ShipFromBottomRight(ship, forcefield))
                {
                    return (new Vector2(ship.speed.X * -2.5f, 0));
                }
            }
            // No collision, a straight-line speed, or a corner test pointing to the other axis
            // gives no X change.
            return (new Vector2(0));
        }

        /// <summary>
        /// Function that works out how fast the ship should rebound off the force fields
        /// in the y axis.
        /// </summary>
        /// <param name="forcefield">Specific forcefield</param>
        /// <param name="ship">Specific ship</param>
        public Vector2 ReboundY(Forcefields forcefield, Ship ship)
        {
            // The counterpart of ReboundX: it uses the same corner tests, but a false result flips
            // Y. In a diagonal hit exactly one of the two methods returns a change, so the caller
            // can add both.
            if (!CheckCollision(forcefield, ship))
                return (new Vector2(0));

            if (ship.speed.X > 0 && ship.speed.Y > 0)
            {
                if (!this.ShipFromTopLeft(ship, forcefield))
                {
                    return (new Vector2(0, ship.speed.Y * -2.5f));
                }
            }
            else if (ship.speed.X < 0 && ship.speed.Y > 0)
            {
                if (!ShipFromTopRight(ship, forcefield))
                {
                    return (new Vector2(0, ship.speed.Y * -2.5f));
                }
            }
            else if (ship.speed.X > 0 && ship.speed.Y < 0)
            {
                if (!ShipFromBottomLeft(ship, forcefield))
                {
                    return (new Vector2(0, ship.speed.Y * -2.5f));
                }
            }
            else if (ship.speed.X < 0 && ship.speed.Y < 0)
            {
                if (!ShipFromBottomRight(ship, forcefield))
                {
                    return (new Vector2(0, ship.speed.Y * -2.5f));
                }
            }
            return (new Vector2(0));
        }

        /// <summary>
        /// Function that works out how fast the asteroid should rebound off the force fields
        /// in the x axis.
        /// </summary>
        /// <param name="forcefield">Specific forcefield</param>
        /// <param name="asteroid">Specific asteroid</param>
        public Vector2 ReboundXAst(Forcefields forcefield, Asteroid asteroid)
        {
            // Like ReboundX for asteroids, but a purely horizontal speed (Y zero) flips X whenever
            // the asteroid is touching, so an asteroid moving straight sideways still bounces.
            if (!CheckCollisionAst(forcefield, asteroid))
                return (new Vector2(0));

            if (asteroid.speed.Y == 0)
                return (new Vector2(asteroid.speed.X * -2.5f, 0));

            if (asteroid.speed.X > 0 && asteroid.speed.Y > 0)
            {
                if (this.AstFromTopLeft(asteroid, forcefield))
                {
                    return (new Vector2(asteroid.speed.X * -2.5f, 0));
                }
            }
            else if (asteroid.speed.X < 0 && asteroid.speed.Y > 0)
            {
                if (AstFromTopRight(asteroid, forcefield))
                {
                    return (new Vector2(asteroid.speed.X * -2.5f, 0));
                }
            }
            else if (asteroid.speed.X > 0 && asteroid.speed.Y < 0)
            {
                if (AstFromBottomLeft(asteroid, forcefield))
                {
                    return (new Vector2(asteroid.speed.X * -2.5f, 0));
                }
            }
            else if (asteroid.speed.X < 0 && asteroid.speed.Y < 0)
            {
                if (AstFromBottomRight(asteroid, forcefield))
                {
                    return (new Vector2(asteroid.speed.X * -2.5f, 0));
                }
            }
            return (new Vector2(0));
        }

        /// <summary>
        /// Function that works out how fast the asteroid should rebound off the force fields
        /// in the y axis.
        /// </summary>
        /// <param name="forcefield">Specific forcefield</param>
        /// <param name="asteroid">Specific asteroid</param>
        public Vector2 ReboundYAst(Forcefields forcefield, Asteroid asteroid)
        {
            if (!CheckCollisionAst(forcefield, asteroid))
                return (new Vector2(0));

            // A purely vertical speed (X zero) flips Y, the asteroid counterpart of the check in
            // ReboundXAst.
            if (asteroid.speed.X == 0)
                return (new Vector2(0, asteroid.speed.Y * -2.5f));

            if (asteroid.speed.X > 0 && asteroid.speed.Y > 0)
            {
                if (!this.AstFromTopLeft(asteroid, forcefield))
                {
                    return (new Vector2(0, asteroid.speed.Y * -2.5f));
                }
            }
            else if (asteroid.speed.X < 0 && asteroid.speed.Y > 0)
            {
                if (!AstFromTopRight(asteroid, forcefield))
                {
                    return (new Vector2(0, asteroid.speed.Y * -2.5f));
                }
            }
            else if (asteroid.speed.X > 0 && asteroid.speed.Y < 0)
            {
                if (!AstFromBottomLeft(asteroid, forcefield))
                {
                    return (new Vector2(0, asteroid.speed.Y * -2.5f));
                }
            }
            else if (asteroid.speed.X < 0 && asteroid.speed.Y < 0)
            {
                if (!AstFromBottomRight(asteroid, forcefield))
                {
                    return (new Vector2(0, asteroid.speed.Y * -2.5f));
                }
            }
            return (new Vector2(0));
        }

        /// <summary>
        /// Function checks whether the ship hits the forcefield from the bottom right.
        /// </summary>
        public static bool ShipFromBottomRight(Ship ship, Forcefields ffield)
        {
            // Compares two slopes. angle1 runs from the ship's shifted top-left corner to the
            // field's bottom-right corner, and angle2 comes from the speed. A steeper corner
            // slope, or equal slopes, returns true, which selects an X flip in ReboundX. A zero
            // horizontal gap returns true before the ratio is formed. The 15-pixel shift matches
            // the hitbox that CheckCollision builds from playerRect.
            if ((ship.playerRect.Left - 15) - ffield.rect.Right == 0)
                return true;

            // Compare angles.
            float angle1 = Math.Abs((float)((ship.playerRect.Top - 15) - ffield.rect.Bottom) / ((ship.playerRect.Left - 15) - ffield.rect.Right));
            // Example: a corner gap of dy 10 and dx 20 gives 0.5, and a speed of (−3, −1) gives
            // 0.33; since 0.5 > 0.33, the result is true.
            float angle2 = Math.Abs(ship.speed.Y / ship.speed.X);

            if ((angle1 > angle2))
                return true;
            else if ((angle1 < angle2))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Function checks whether the ship hits the forcefield from the bottom left.
        /// </summary>
        public static bool ShipFromBottomLeft(Ship ship, Forcefields ffield)
        {
            // Bottom-left case, for a speed to the right and up: the ship's shifted right edge is
            // set against the field's left, and its top against the field's bottom.
            if ((ship.playerRect.Right - 15 - ffield.rect.Left) == 0)
                return true;

            // Compare angles.
            float angle1 = Math.Abs((float)((ship.playerRect.Top - 15) - ffield.rect.Bottom) / ((ship.playerRect.Right - 15) - ffield.rect.Left));
            float angle2 = Math.Abs(ship.speed.Y / ship.speed.X);

            if ((angle1 > angle2))
                return true;
            else if ((angle1 < angle2))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Function checks whether the ship hits the forcefield from the top right.
        /// </summary>
        public static bool ShipFromTopRight(Ship ship, Forcefields ffield)
        {
            // Top-right case, for a speed to the left and down: the shifted left edge is set
            // against the field's right, and the bottom against the field's top.
            if (ship.playerRect.Left - 15 - ffield.rect.Right == 0)
                return true;

            // Compare angles.
            float angle1 = Math.Abs((float)((ship.playerRect.Bottom - 15) - ffield.rect.Top) / ((ship.playerRect.Left - 15) - ffield.rect.Right));
            float angle2 = Math.Abs(ship.speed.Y / ship.speed.X);

            if ((angle1 > angle2))
                return true;
            else if ((angle1 < angle2))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Function checks whether the ship hits the forcefield from the top left.
        /// </summary>
        private bool ShipFromTopLeft(Ship ship, Forcefields ffield)
        {
            // Top-left case, for a speed to the right and down: the shifted right edge is set
            // against the field's left, and the bottom against the field's top.
            if (ship.playerRect.Right - 15 - ffield.rect.Left == 0)
                return true;

            // Compare angles.
            float angle1 = Math.Abs((float)((ship.playerRect.Bottom - 15) - ffield.rect.Top) / ((ship.playerRect.Right - 15) - ffield.rect.Left));
            float angle2 = Math.Abs(ship.speed.Y / ship.speed.X);

            if ((angle1 > angle2))
                return true;
            else if ((angle1 < angle2))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Function checks whether the asteroid hits the forcefield from the bottom right.
        /// </summary>
        public static bool AstFromBottomRight(Asteroid asteroid, Forcefields ffield)
        {
            // The asteroid tests follow the ship tests but use astRect edges with no shift; true
            // selects an X flip in ReboundXAst.
            if (asteroid.astRect.Left == ffield.rect.Right)
                return true;

            // Compare angles.
            float angle1 = Math.Abs((float)(asteroid.astRect.Top - ffield.rect.Bottom) / (asteroid.astRect.Left - ffield.rect.Right));
            float angle2 = Math.Abs(asteroid.speed.Y / asteroid.speed.X);

            if ((angle1 > angle2))
                return true;
            else if ((angle1 < angle2))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Function checks whether the asteroid hits the forcefield from the bottom left.
        /// </summary>
        public static bool AstFromBottomLeft(Asteroid asteroid, Forcefields ffield)
        {
            if (asteroid.astRect.Right == ffield.rect.Left)
                return true;

            // Compare angles.
            float angle1 = Math.Abs((float)(asteroid.astRect.Top - ffield.rect.Bottom) / (asteroid.astRect.Right - ffield.rect.Left));
            float angle2 = Math.Abs(asteroid.speed.Y / asteroid.speed.X);

            if ((angle1 > angle2))
                return true;
            else if ((angle1 < angle2))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Function checks whether the asteroid hits the forcefield from the top right.
        /// </summary>
        public static bool AstFromTopRight(Asteroid asteroid, Forcefields ffield)
        {
            if (asteroid.astRect.Left == ffield.rect.Right)
                return true;

            // Compare angles.
            float angle1 = Math.Abs((float)(asteroid.astRect.Bottom - ffield.rect.Top) / (asteroid.astRect.Left - ffield.rect.Right));
            float angle2 = Math.Abs(asteroid.speed.Y / asteroid.speed.X);

            if ((angle1 > angle2))
                return true;
            else if ((angle1 < angle2))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Function checks whether the asteroid hits the forcefield from the top left.
        /// </summary>
        private bool AstFromTopLeft(Asteroid asteroid, Forcefields ffield)
        {
            if (asteroid.astRect.Right == ffield.rect.Left)
                return true;

            // Compare angles.
            float angle1 = Math.Abs((float)(asteroid.astRect.Bottom - ffield.rect.Top) / (asteroid.astRect.Right - ffield.rect.Left));
            float angle2 = Math.Abs(asteroid.speed.Y / asteroid.speed.X);

            if ((angle1 > angle2))
                return true;
            else if ((angle1 < angle2))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Ship to force field collision.
        /// </summary>
        private bool CheckCollision(Forcefields forcefield, Ship ship)
        {
            // The ship's 30×30 hitbox is playerRect's top-left moved back 15 on each axis, since
            // the ship sprite is drawn about its centre with origin (15, 15).
            if ((new Rectangle(ship.playerRect.Left - 15, ship.playerRect.Top - 15, 30, 30).Intersects(forcefield.rect)) == true)
            { return (true); }
            return (false);
        }

        /// <summary>
        /// Asteroid to force field collision.
        /// </summary>
        private bool CheckCollisionAst(Forcefields forcefield, Asteroid asteroid)
        {
            // The same 30×30 hitbox, built from astRect shifted by 15.
            if ((new Rectangle(asteroid.astRect.Left - 15, asteroid.astRect.Top - 15, 30, 30).Intersects(forcefield.rect)) == true)
            { return (true); }
            return (false);
        }
        #endregion

        #region Asteroids and Collisions

        /// <summary>
        /// Updates the positions of asteroids.
        /// </summary>
        public void UpdateAsteroids()
        {
            // Heavy asteroids are not moved or accelerated here, but they are still tested against
            // the ship. The player check is skipped once finishedLevel is set, so a ship that
            // docked earlier in this frame cannot then be hit.
            foreach (Asteroid asteroid in level.asteroids)
            {
                if (asteroid.alive)
                {
                    if (!asteroid.heavy)
                    {
                        foreach (Wells well in level.gravitywell)
                        {
                            // Each well, black hole and white hole adds its contribution from
                            // Velocities to the speed before the clamp.
                            asteroid.speed += Velocities.VelocityA(asteroid, well);
                        }

                        foreach (BlackHole hole in level.blackHoles)
                        {
                            asteroid.speed += Velocities.VelocityC(asteroid, hole);
                        }

                        foreach (WhiteHole whitehole in level.whiteHoles)
                        {
                            asteroid.speed += Velocities.VelocityD(asteroid, whitehole);
                        }

                        // Check for maximum asteroid speed.
                        if (asteroid.speed.X > level.maxASpeed)
                        { asteroid.speed.X = level.maxASpeed; }

                        // Each axis is clamped to ±maxASpeed on its own, so a diagonal speed can
                        // reach √2 times the limit. With maxASpeed 5, a speed of (7, −9) becomes
                        // (5, −5).
                        if (asteroid.speed.X < -1 * level.maxASpeed)
                        { asteroid.speed.X = -1 * level.maxASpeed; }

                        if (asteroid.speed.Y > level.maxASpeed)
                        { asteroid.speed.Y = level.maxASpeed; }

                        if (asteroid.speed.Y < -1 * level.maxASpeed)
                        { asteroid.speed.Y = -1 * level.maxASpeed; }

                        // Moves the asteroid.
                        asteroid.pos += asteroid.speed;
                        // Rebuilds astRect from the new position and runs the asteroid and
                        // force-field collisions for it.
                        MoveRectangle(asteroid);
                        // Adds the per-frame spin that DrawAsteroids uses as the angle.
                        asteroid.currentrotation += asteroid.rotation;

                        // Trail behind asteroid.
                        this.particles.Add(new Particle(
                            asteroid.pos,
                            new Vector2(0, 0),
                            Color.OrangeRed,
                            20,
                            lensflare,
                            asteroid.rotation,
                            0f,
                            0.6f,
                            0.9f));
                    }

                    // If asteroid hits the ship, the ship dies.
                    if (!finishedLevel)
                        CheckPlayerAstCollision(asteroid);
                }
            }
        }

        /// <summary>
        /// Check whether an asteroid has hit the player.
        /// </summary>
        /// <param name="asteroid">The asteroid.</param>
        public void CheckPlayerAstCollision(Asteroid asteroid)
        {
            // Only a live ship can be hit. The asteroid dies with it, the pad rumbles, and
            // explosion particles and sound start at the ship's position.
            if (CheckCollisions(new Rectangle(level.player.playerRect.X - 15, level.player.playerRect.Y - 15, 30, 30), asteroid) && level.player.alive)
            {
                asteroid.alive = false;
                level.player.alive = false;
                this.rumbleObject.Rumble_Killed(this.whocontrols);
                this.CreateExplosions(level.player.pos);
                this.playExplosion();
            }
        }

        /// <summary>
        /// This function creates explosion particles.
        /// </summary>
        /// <param name="pos"></param>
        public void CreateExplosions(Vector2 pos)
        {
            // Central flash.
            this.particles.Add(new Particle(
                pos,
                new Vector2(0, 0),
                Color.White,
                10,
                particle2,
                0f,
                0f,
                GetRandomInt(1, 2) / 1.5f,
                1f));

            // White outwards particles.
            for (int i = 0; i < 32; i++)
            {
                // Each explosion adds 114 particles: one central flash, then 32 white, 64 gold and
                // 17 cloud particles. The white ones take a second argument of −2 to 2
                // horizontally but only −1.2 to 1.2 vertically.
                this.particles.Add(new Particle(
                    pos,
                    new Vector2(GetRandomInt(-18, 18) / 9f, GetRandomInt(-18, 18) / 15f),
                    Color.Honeydew,
                    100,
                    whiteholepart,
                    0f,
                    0.1f,
                    GetRandomInt(1, 5) / 5f,
                    0.9999f));
            }

            // Gold inwards particles.
            for (int i = 0; i < 64; i++)
            {
                // The gold particles take a second argument of at most 0.375 per axis and a random
                // value from 0 to 6.28, about 2π.
                this.particles.Add(new Particle(
                    pos,
                    new Vector2(GetRandomInt(-3, 3) / 8f, GetRandomInt(-3, 3) / 8f),
                    Color.Orange,
                    60,
                    particle1,
                    GetRandomInt(0, 628) / 100f,
                    0.2f,
                    (float)GetRandomInt(1, 10) / 10,
                    0.999f));
            }

            // Cloud outwards particles.
            for (int i = 0; i < 17; i++)
            {
                // The cloud particles take a second argument of −1 to 1 on each axis, a random
                // value from 0 to 6.28, and 0.995 as their last argument.
                this.particles.Add(new Particle(
                    pos,
                    new Vector2(GetRandomInt(-9, 9) / 9f, GetRandomInt(-9, 9) / 9f),
                    Color.Gray,
                    150,
                    cloud1,
                    GetRandomInt(0, 628) / 100f,
                    0.3f,
                    (float)GetRandomInt(5, 10) / 10,
                    0.995f));
            }
        }
        /// <summary>
        /// This function moves the asteroid rectangle based on asteroid position.
        /// </summary>
        /// <param name="asteroid">Specific asteroid.</param>
        public void MoveRectangle(Asteroid asteroid)
        {
            // The rectangle's top-left is the position. CheckCollisions shifts it by 15 for
            // ordinary asteroids, so their hitbox is centred on the position.
            asteroid.astRect = new Rectangle(
                                (int)asteroid.pos.X,
                                (int)asteroid.pos.Y,
                                30,
                                30);

            // Check for collisions with other asteroids.
            foreach (Asteroid ast in level.asteroids)
            {
                // Skips comparing the asteroid with itself.
                if (ast.Equals(asteroid))
                    continue;

                if (ast.alive)
                {
                    // A heavy asteroid's rectangle is used unshifted, while an ordinary one is
                    // shifted by 15 to its centred hitbox. Either way both asteroids are destroyed
                    // and an explosion starts at the other asteroid.
                    if (ast.heavy)
                    {
                        if (CheckCollisions(ast.astRect, asteroid))
                        {
                            asteroid.alive = false;
                            ast.alive = false;
                            this.playExplosion();
                            this.CreateExplosions(ast.pos);
                            continue;
                        }
                    }

                    if (!ast.heavy)
                    {
                        if (CheckCollisions(
                            new Rectangle(ast.astRect.X - 15, ast.astRect.Y - 15, 30, 30),
                            asteroid))
                        {
                            asteroid.alive = false;
                            ast.alive = false;
                            this.playExplosion();
                            this.CreateExplosions(ast.pos);
                        }
                    }
                }
            }

            // Check for collisions with forcefields.
            foreach (Forcefields ffield in level.forceFields)
            {
                // This is to change the colour of the forcefields when it is touched.
                if (ffield.colornumb != 255)
                    ffield.colornumb++;

                // If the asteroid collides with the forcefield, it goes into the list touchedFfield, which will decide which way to
                // bounce off.
                if (this.CheckCollisionAst(ffield, asteroid))
                {
                    // Fields hit this frame are gathered in the shared touchedFfield list, turned
                    // red, and given edge particles.
                    touchedFfield.Add(ffield);
                    ffield.colornumb = 0;
                    this.CreateFfieldParticles(ffield);
                }
            }

            // Change the speed for the asteroid so that it bounces off the forcefield like a billiard ball.
            if (this.touchedFfield.Count == 3)
            {
                // With three fields at once, such as a corner, speed + speed × −2.5 reverses both
                // axes at 1.5 times their size, so (2, −4) becomes (−3, 6).
                asteroid.speed += (asteroid.speed * (-2.5f));
            }
            else if (this.touchedFfield.Count == 2)
            {
                // Two fields with the same top lie side by side, so Y flips; two with the same
                // left are stacked, so X flips. Two fields that share neither add nothing, and
                // neither do four or more.
                if (this.touchedFfield[0].rect.Top == this.touchedFfield[1].rect.Top)
                {
                    asteroid.speed += (new Vector2(0, asteroid.speed.Y * (-2.5f)));
                }
                else if (this.touchedFfield[0].rect.Left == this.touchedFfield[1].rect.Left)
                {
                    asteroid.speed += (new Vector2(asteroid.speed.X * -2.5f, 0));
                }
            }
            else if (this.touchedFfield.Count == 1)
            {
                // For a single field, ReboundXAst and ReboundYAst each give one axis, and at most
                // one of them is non-zero.
                asteroid.speed += new Vector2(this.ReboundXAst(touchedFfield[0], asteroid).X
                    , ReboundYAst(touchedFfield[0], asteroid).Y);
            }

            // The list is shared with UpdateShip and with the next asteroid, so it is emptied
            // before anything else uses it.
            touchedFfield.Clear();
        }

        /// <summary>
        /// This function checks for collisions between a rectangle and an asteroid.
        /// </summary>
        /// <param name="rect">The rectangle to test.</param>
        /// <param name="asteroid">The asteroid.</param>
        private bool CheckCollisions(Rectangle rect, Asteroid asteroid)
        {
            // The chosen rectangle is kept in the asterrectangle field and then tested. Heavy
            // asteroids use astRect as it is; ordinary ones use a 30×30 box centred on their
            // position.
            if (asteroid.heavy)
            {
                this.asterrectangle = asteroid.astRect;
            }
            else if (!asteroid.heavy)
            {
                this.asterrectangle = new Rectangle((asteroid.astRect.X - 15), (asteroid.astRect.Y - 15), 30, 30);
            }

           return this.asterrectangle.Intersects(rect);
        }

        #endregion

        #region Game specific check functions
        /// <summary>
        /// Count the number of restarts and assigns to galaxy storage variable when
        /// galaxy level has ended.
        /// </summary>
        public void CountRestarts()
        {
            // Acts only on a galaxy's end slot during a galaxy run, and is called as that slot's
            // start screen is dismissed.
            if (this.galaxyRun && (this.levelNum == 9 || this.levelNum == 18 || this.levelNum == 27 || this.levelNum == 36 || this.levelNum == 45 || this.levelNum == 54))
            {
                // (levelNum − 9) / 9 maps 9, 18, 27, 36, 45 and 54 to score indexes 0 to 5; for
                // example, 27 gives 2. The lower count replaces the stored one, so after a reset
                // to 5001 any count below that is kept.
                if (this.global.score[(levelNum - 9) / 9] > restarts)
                {
                    this.global.score[(levelNum - 9) / 9] = restarts;
                }

                // The count starts again for the next galaxy.
                this.restarts = 0;
            }
        }

        /// <summary>
        /// This function performs all updates on the ship when controlling it during the
        /// game.
        /// </summary>
        public void UpdateShip()
        {
            // Touching the station ends the level at once: the next level number is recorded, and
            // finishedLevel routes the following frames to UpdateLevelEnd. The rest of this method
            // still runs this frame.
            if (new Rectangle(this.level.player.playerRect.X - 15, this.level.player.playerRect.Y - 15, 30, 30).Intersects(this.level.station.rect))
            {
                this.global.startlevel++;
                this.finishedLevel = true;
                this.levelNum++;

                if (!this.galaxyRun)
                {
                    // Outside a galaxy run the end-of-galaxy slot is stepped over and the next
                    // galaxy starts as a run. For example, finishing level 8 gives 9, then 10 with
                    // galaxyRun true.
                    if (this.levelNum == 9 || this.levelNum == 18 || this.levelNum == 27 || this.levelNum == 36 || this.levelNum == 45 || this.levelNum == 54)
                    {
                        this.levelNum++;
                        this.galaxyRun = true;
                    }
                }
            }

            // Check what speed the ship needs to give us and move the ship.
            foreach (Wells well in level.gravitywell)
            {
                // Speed is accumulated in turn from every well, black hole and white hole through
                // Velocities before the clamp.
                level.player.speed += Velocities.Velocity(level.player, well);
            }

            // Check what speed the ship needs for black holes and move the ship.
            foreach (BlackHole blackhole in level.blackHoles)
            {
                level.player.speed += Velocities.VelocityB(level.player, blackhole);
            }

            // Check what speed the ship needs for white holes and move the ship.
            foreach (WhiteHole whitehole in level.whiteHoles)
            {
                level.player.speed += Velocities.VelocityF(level.player, whitehole);
            }

            // Check for maximum ship speed.
            if (level.player.speed.X > level.maxSpeed)
            { level.player.speed.X = level.maxSpeed; }
            // As with asteroids, each axis is clamped on its own to ±maxSpeed.
            if (level.player.speed.X < -1 * level.maxSpeed)
            { level.player.speed.X = -1 * level.maxSpeed; }
            if (level.player.speed.Y > level.maxSpeed)
            { level.player.speed.Y = level.maxSpeed; }
            if (level.player.speed.Y < -1 * level.maxSpeed)
            { level.player.speed.Y = -1 * level.maxSpeed; }

            // Variable for the camera, set by how far the left trigger is held.
            float camVariable = 0.75f - GamePad.GetState(whocontrols).Triggers.Left / 3.0f;

            // Moves the ship and rectangle.
            level.player.pos += level.player.speed;
            // The position moves by the clamped speed before the force-field test, so a bounce
            // acts on the next frame's movement.
            level.player.MoveRectangle(level.player);

            // The trail particle starts at the previous position, pos − speed, with a random
            // colour of 100 to 200 on each channel.
            this.particles.Add(new Particle(
                level.player.pos - level.player.speed,
                new Vector2(GetRandomInt(-50, 50) / 50f, (float)GetRandomInt(-50, 50) / 50),
                new Color(GetRandomInt(100, 200), GetRandomInt(100, 200), GetRandomInt(100, 200)),
                GetRandomInt(20, 120),
                lensflare,
                0.0f,
                0.0f,
                (float)GetRandomInt(1, 100) / 100,
                0.99f));

            // Check whether ship has hit a forcefield
            foreach (Forcefields ffield in level.forceFields)
            {
                // This is to change the colour of the forcefields when it is touched.
                if (ffield.colornumb != 255)
                    ffield.colornumb++;

                // If the ship collides with the forcefield, it goes into the list touchedFfield, which will decide which way to
                // bounce off.
                if (this.CheckCollision(ffield, level.player))
                {
                    // Each touched field gets the same red reset and particles as in the asteroid
                    // pass.
                    this.touchedFfield.Add(ffield);
                    ffield.colornumb = 0;
                    this.CreateFfieldParticles(ffield);
                }
            }

            // Change the speed for the ship so that it bounces off the forcefield like a billiard ball.
            if (this.touchedFfield.Count == 3)
            {
                // The three-field, two-field and one-field rebound rules are the same as for
                // asteroids, and each case plays a bounce sound; the two-field case plays it even
                // when the fields share neither top nor left.
                level.player.speed += (level.player.speed * (-2.5f));
                this.playBounce();
            }
            else if (this.touchedFfield.Count == 2)
            {
                if (this.touchedFfield[0].rect.Top == this.touchedFfield[1].rect.Top)
                {
                    level.player.speed += (new Vector2(0, level.player.speed.Y * (-2.5f)));
                }
                else if (this.touchedFfield[0].rect.Left == this.touchedFfield[1].rect.Left)
                {
                    level.player.speed += (new Vector2(level.player.speed.X * -2.5f, 0));
                }

                this.playBounce();
            }
            else if (this.touchedFfield.Count == 1)
            {
                // ReboundX and ReboundY return zero when either speed component is zero, so a ship
                // moving straight along one axis gets no change from a single field.
                level.player.speed += new Vector2(this.ReboundX(touchedFfield[0], level.player).X
                    , ReboundY(touchedFfield[0], level.player).Y);
                this.playBounce();
            }

            // Emptied so the asteroid pass starts with no fields. After that, while
            // level.asteroidCreated is false and the ship is outside level.limitRect, the level is
            // asked to add its collision asteroid, and the camera follows last.
            touchedFfield.Clear();

            // If the ship is outside the asteroids area, create asteroids.
            if (!level.asteroidCreated)
                if (!level.limitRect.Intersects(level.player.playerRect))
                    level.AddCollisionAsteroid();

            // Update the camera.
            camera.UpdateCamera(level.player.pos, camVariable);
        }

        /// <summary>
        /// Creates force field particles.
        /// </summary>
        public void CreateFfieldParticles(Forcefields ffield)
        {
            // Four red beam particles, one at the middle of each edge of the touched field.
            this.particles.Add(new Particle(
                            new Vector2(ffield.rect.Center.X, ffield.rect.Top),
                            new Vector2(GetRandomInt(-50, 50) / 50f, (float)GetRandomInt(-50, 50) / 50),
                            Color.Red,
                            GetRandomInt(20, 60),
                            beam,
                            GetRandomInt(0, 624) / 100f,
                            0,
                            0.5f,
                            0.99f));

            this.particles.Add(new Particle(
                            new Vector2(ffield.rect.Center.X, ffield.rect.Bottom),
                            new Vector2(GetRandomInt(-50, 50) / 50f, (float)GetRandomInt(-50, 50) / 50),
                            Color.Red,
                            GetRandomInt(20, 60),
                            beam,
                            GetRandomInt(0, 624) / 100f,
                            0,
                            0.5f,
                            0.99f));

            this.particles.Add(new Particle(
                            new Vector2(ffield.rect.Right, ffield.rect.Center.Y),
                            new Vector2(GetRandomInt(-50, 50) / 50f, (float)GetRandomInt(-50, 50) / 50),
                            Color.Red,
                            GetRandomInt(20, 60),
                            beam,
                            GetRandomInt(0, 624) / 100f,
                            0,
                            0.5f,
                            0.99f));

            this.particles.Add(new Particle(
                            new Vector2(ffield.rect.Left, ffield.rect.Center.Y),
                            new Vector2(GetRandomInt(-50, 50) / 50f, (float)GetRandomInt(-50, 50) / 50),
                            Color.Red,
                            GetRandomInt(20, 60),
                            beam,
                            GetRandomInt(0, 624) / 100f,
                            0,
                            0.5f,
                            0.99f));
        }

        /// <summary>
        /// Update function controls the part of the game that is decided by
        /// whether the player is in the main menu or not.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // A fresh Back press during play, including while paused or dead but not on the start
            // or end screens, counts a restart and reloads the level. The music is resumed if
            // pausing had held it.
            if (GamePad.GetState(this.whocontrols).Buttons.Back == ButtonState.Pressed && (previousGamePadState.Buttons.Back == ButtonState.Released && this.gameplaying && !startedLevel && !finishedLevel))
            {
                this.paused = false;

                if (this.myCue.IsPaused)
                    this.myCue.Resume();
                
                this.restarts++;
                RestartLevel();
            }

            // A fresh Start press toggles pause, pausing or resuming the music with it. It is
            // ignored while the ship is dead, so the dead message stays up.
            if (GamePad.GetState(this.whocontrols).Buttons.Start == ButtonState.Pressed && (previousGamePadState.Buttons.Start == ButtonState.Released && this.gameplaying && !finishedLevel && !startedLevel && this.level.player.alive))
            {
                if (this.paused)
                {
                    this.paused = false;

                    if (this.myCue.IsPaused)
                        this.myCue.Resume();
                }
                else
                {
                    this.paused = true;

                    if (this.myCue.IsPlaying)
                        this.myCue.Pause();
                }
            }

            // A fresh Y press while paused leaves for the menu: the level is disposed, the score
            // ticker refreshed, restarts zeroed and the music switched. CheckGalaxyLevel then
            // steps over an end slot and sets the Begin label.
            if (GamePad.GetState(this.whocontrols).Buttons.Y == ButtonState.Pressed && (previousGamePadState.Buttons.Y == ButtonState.Released && this.gameplaying && this.paused))
            {
                level.Dispose();
                this.gameplaying = false;
                this.paused = false;
                this.gamemenu = true;
                GetHighscore();
                this.restarts = 0;

                if (!this.myCue.IsStopped)
                    this.myCue.Stop(AudioStopOptions.Immediate);

                CheckGalaxyLevel();
                this.playMenuMusic();
            }

            // One mode runs per frame, in this order of priority. While paused none of the
            // branches match, so nothing moves.
            if (this.gameplaying && !this.finishedLevel && !this.startedLevel && !this.paused)
            {
                this.UpdateGame(gameTime);
            }
            else if (this.finishedLevel)
            {
                this.UpdateLevelEnd(gameTime);
            }
            else if (this.startedLevel)
            {
                this.UpdateLevelStart(gameTime);
            }
            else if (this.brightscreen || this.brightscreenoption)
            {
                this.UpdateBrightScreen(gameTime);
            }
            else if (this.gamemenu)
            {
                this.UpdateMenu(gameTime);
            }

            // The pad state is stored after every handler above has compared against the previous
            // one; storing it earlier would make each edge test compare the current state with
            // itself and miss presses. Rumble uses the elapsed milliseconds.
            float timer = (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            // Update the button state
            this.previousGamePadState = GamePad.GetState(this.whocontrols);

            // Update the vibration Work.
            this.rumbleObject.Update(timer, this.whocontrols);

            // Lets registered components, such as gamer services and the save device, update.
            base.Update(gameTime);
        }

        /// <summary>
        /// Updates stuff that is related to gameplay
        /// </summary>
        /// <param name="gameTime"></param>
        public void UpdateGame(GameTime gameTime)
        {
            // Wells are cleared before the pad is read, then the ship, asteroids, explosions,
            // holes and particles update in that order. Because asteroids move after the ship,
            // their player check uses the ship rectangle as UpdateShip left it.
            this.TurnoffWells();
            this.ControllerWells();

            if (this.level.player.alive)
            {
                this.UpdateShip();
            }

            this.UpdateAsteroids();
            this.UpdateExplosions();
            this.UpdateHoles();
            this.UpdateParticles();
            level.station.UpdateStation();
            level.UpdateField();
        }

        /// <summary>
        /// Creates black and white hole particles.
        /// </summary>
        public void UpdateHoles()
        {
            // Each white hole adds eight particles a frame at pos − 25, each with a second
            // argument of up to about ±1.67 per axis.
            foreach (WhiteHole whitehole in this.level.whiteHoles)
            {
                for (int i = 0; i < 8; i++)
                {
                    this.particles.Add(new Particle(
                        new Vector2(whitehole.pos.X - 25, whitehole.pos.Y - 25),
                        new Vector2(GetRandomInt(-25, 25) / 15f, GetRandomInt(-25, 25) / 15f),
                        Color.White,
                        GetRandomInt(25, 40),
                        whiteholepart,
                        GetRandomInt(0, 628) / 100f,
                        0.0f,
                        GetRandomInt(5, 10) / 10f,
                        1f));
                }
            }
            
            foreach (BlackHole blackhole in this.level.blackHoles)
            {
                // Each black hole adds one particle per frame, started at an offset of −(x, y) of
                // up to 50 pixels and given (x, y) / 50 as its second argument, which points back
                // toward pos − 25.
                int x = GetRandomInt(-50, 50);
                int y = GetRandomInt(-50, 50);

                this.particles.Add(new Particle(
                        new Vector2(blackhole.pos.X - 25 - x, blackhole.pos.Y - 25 - y),
                        new Vector2((float)(x) / 50, (float)(y) / 50),
                        Color.White,
                        GetRandomInt(25, 40),
                        whiteholepart,
                        GetRandomInt(0, 628) / 100f,
                        0.0f,
                        GetRandomInt(5, 10) / 10f,
                        0.9f));
            }
        }
        
        /// <summary>
        /// Updates all the particles.
        /// </summary>
        public void UpdateParticles()
        {
            // Each live particle has its colour multiplied by its change factor, moves by its
            // speed and loses one from its lifespan. With a factor of 0.99 the colour falls to
            // about 37% after 100 frames.
            foreach (Particle particle in this.particles)
            {
                if (particle.active)
                {
                    particle.colour = particle.colour * (particle.change);
                    particle.pos += particle.speed;
                    particle.lifespan--;

                    if (particle.lifespan <= 0)
                    {
                        particle.active = false;
                        this.particlesToDelete.Add(particle);
                    }
                }
            }

            // Removal is done after the loop because removing from a List while a foreach runs
            // over it throws.
            foreach (Particle particle in this.particlesToDelete)
            {
                this.particles.Remove(particle);
            }

            this.particlesToDelete.Clear();
        }

        /// <summary>
        /// Updates all the menu particles.
        /// </summary>
        public void UpdateMenuParticles()
        {
            // The same ageing as UpdateParticles, applied to the menu list.
            foreach (Particle particle in this.menuParticles)
            {
                if (particle.active)
                {
                    particle.colour = particle.colour * (particle.change);
                    particle.pos += particle.speed;
                    particle.lifespan--;

                    if (particle.lifespan <= 0)
                    {
                        particle.active = false;
                        this.menuParticlesToDelete.Add(particle);
                    }
                }
            }

            foreach (Particle particle in this.menuParticlesToDelete)
            {
                this.menuParticles.Remove(particle);
            }

            this.menuParticlesToDelete.Clear();
        }

        /// <summary>
        /// Update all the explosion particles that look funny.
        /// </summary>
        public void UpdateExplosions()
        {
            // Only active explosions from the level are advanced.
            foreach (Explosion explosion in this.level.explosions)
            {
                if (explosion.active)
                    explosion.UpdateExplosion();
            }
        }

        /// <summary>
        /// Runs every frame while finishedLevel is set, with levelNum already the next level. First
        /// the unlock step raises highestLevel by one and saves, frame after frame until it reaches
        /// levelNum; the trial cap level is not unlocked. Then the pad decides: past the credits it
        /// returns to the menu at level 1, at the trial cap it returns to the menu one level lower,
        /// and otherwise it goes on to the next level.
        /// </summary>
        public void UpdateLevelEnd(GameTime gameTime)
        {
            if (this.levelNum > this.highestLevel)
            {
                if (!(Guide.IsTrialMode && this.levelNum == this.maxLevel))
                {
                    highestLevel++;
                    Save(this.whocontrols);
                }
            }

            // Check if you're at the final level.
            if (this.levelNum == 56)
            {
                // Level 56 is reached only by finishing the credits level 55; any of Start, A or
                // Back returns to the menu at level 1.
                if (GamePad.GetState(this.whocontrols).Buttons.Start == ButtonState.Pressed && this.previousGamePadState.Buttons.Start == ButtonState.Released
                    || GamePad.GetState(this.whocontrols).Buttons.A == ButtonState.Pressed && this.previousGamePadState.Buttons.A == ButtonState.Released
                    || GamePad.GetState(this.whocontrols).Buttons.Back == ButtonState.Pressed && this.previousGamePadState.Buttons.Back == ButtonState.Released)
                {
                    this.finishedLevel = false;
                    this.levelNum = 1;
                    level.Dispose();
                    this.gameplaying = false;
                    this.paused = false;
                    this.gamemenu = true;
                    this.restarts = 0;
                    GetHighscore();

                    if (!this.myCue.IsStopped)
                        this.myCue.Stop(AudioStopOptions.Immediate);

                    CheckGalaxyLevel();
                    this.playMenuMusic();
                }
            }
            else if (Guide.IsTrialMode && (this.levelNum == maxLevel))
            {
                // In a trial at maxLevel, any of Start, A or Back goes to the menu with levelNum
                // lowered to the last playable level, so the menu does not offer the cap. For
                // example, finishing 20 gives 21, and the menu then shows 20.
                if (GamePad.GetState(this.whocontrols).Buttons.Start == ButtonState.Pressed && this.previousGamePadState.Buttons.Start == ButtonState.Released
                    || GamePad.GetState(this.whocontrols).Buttons.A == ButtonState.Pressed && this.previousGamePadState.Buttons.A == ButtonState.Released
                    || GamePad.GetState(this.whocontrols).Buttons.Back == ButtonState.Pressed && this.previousGamePadState.Buttons.Back == ButtonState.Released)
                {
                    this.finishedLevel = false;
                    this.levelNum--;
                    level.Dispose();
                    this.gameplaying = false;
                    this.paused = false;
                    this.gamemenu = true;
                    this.restarts = 0;
                    GetHighscore();

                    if (!this.myCue.IsStopped)
                        this.myCue.Stop(AudioStopOptions.Immediate);

                    this.playMenuMusic();
                }

                bool flag2;

                // flag2 is false only for a fresh Y press in trial mode by a player allowed to
                // buy, and that case opens the marketplace.
                if (GamePad.GetState(this.whocontrols).Buttons.Y == ButtonState.Pressed && (this.previousGamePadState.Buttons.Y == ButtonState.Released && Guide.IsTrialMode))
                    flag2 = !CanPlayerBuyGame(this.whocontrols);
                else
                    flag2 = true;

                if (!flag2)
                {
                    Guide.ShowMarketplace(this.whocontrols);
                    this.menuNum = 0;
                }
                
            }
            else
            {
                // Start, A and Back each load the next level; finishedLevel is cleared first so
                // Update routes back to play.
                if (GamePad.GetState(this.whocontrols).Buttons.Start == ButtonState.Pressed && this.previousGamePadState.Buttons.Start == ButtonState.Released)
                {
                    this.finishedLevel = false;
                    level.Dispose();
                    LoadLevel();
                }

                if (GamePad.GetState(this.whocontrols).Buttons.A == ButtonState.Pressed && this.previousGamePadState.Buttons.A == ButtonState.Released)
                {
                    this.finishedLevel = false;
                    level.Dispose();
                    LoadLevel();
                }

                if (GamePad.GetState(this.whocontrols).Buttons.Back == ButtonState.Pressed && this.previousGamePadState.Buttons.Back == ButtonState.Released)
                {
                    this.finishedLevel = false;
                    level.Dispose();
                    LoadLevel();
                }

                // The same purchase check as at the trial cap, offered after any level in trial
                // mode.
                bool flag3;

                if (GamePad.GetState(this.whocontrols).Buttons.Y == ButtonState.Pressed && (this.previousGamePadState.Buttons.Y == ButtonState.Released && Guide.IsTrialMode))
                    flag3 = !CanPlayerBuyGame(this.whocontrols);
                else
                    flag3 = true;

                if (!flag3)
                {
                    Guide.ShowMarketplace(this.whocontrols);
                    this.menuNum = 0;
                }
            }
        }

        /// <summary>
        /// Updates pre-game information.
        /// </summary>
        public void UpdateLevelStart(GameTime gameTime)
        {
            // Any fresh press of Start, A, B, X or Y arms the screen, and the release of one of
            // them afterwards closes it and counts restarts. Because LoadLevel clears the flag,
            // the release of the button that loaded this level does not skip the screen.
            if (GamePad.GetState(this.whocontrols).Buttons.Start == ButtonState.Pressed && this.previousGamePadState.Buttons.Start == ButtonState.Released)
            {
                this.startbuttondown = true;
            }

            if (GamePad.GetState(this.whocontrols).Buttons.A == ButtonState.Pressed && this.previousGamePadState.Buttons.A == ButtonState.Released)
            {
                this.startbuttondown = true;
            }

            if (GamePad.GetState(this.whocontrols).Buttons.B == ButtonState.Pressed && this.previousGamePadState.Buttons.B == ButtonState.Released)
            {
                this.startbuttondown = true;
            }

            if (GamePad.GetState(this.whocontrols).Buttons.X == ButtonState.Pressed && this.previousGamePadState.Buttons.X == ButtonState.Released)
            {
                this.startbuttondown = true;
            }

            if (GamePad.GetState(this.whocontrols).Buttons.Y == ButtonState.Pressed && this.previousGamePadState.Buttons.Y == ButtonState.Released)
            {
                this.startbuttondown = true;
            }

            if (GamePad.GetState(this.whocontrols).Buttons.Start == ButtonState.Released && this.previousGamePadState.Buttons.Start == ButtonState.Pressed && this.startbuttondown)
            {
                this.startedLevel = false;
                this.startbuttondown = false;
                this.CountRestarts();
            }

            if (GamePad.GetState(this.whocontrols).Buttons.A == ButtonState.Released && this.previousGamePadState.Buttons.A == ButtonState.Pressed && this.startbuttondown)
            {
                this.startedLevel = false;
                this.startbuttondown = false;
                this.CountRestarts();
            }

            if (GamePad.GetState(this.whocontrols).Buttons.B == ButtonState.Released && this.previousGamePadState.Buttons.B == ButtonState.Pressed && this.startbuttondown)
            {
                this.startedLevel = false;
                this.startbuttondown = false;
                this.CountRestarts();
            }

            if (GamePad.GetState(this.whocontrols).Buttons.X == ButtonState.Released && this.previousGamePadState.Buttons.X == ButtonState.Pressed && this.startbuttondown)
            {
                this.startedLevel = false;
                this.startbuttondown = false;
                this.CountRestarts();
            }

            if (GamePad.GetState(this.whocontrols).Buttons.Y == ButtonState.Released && this.previousGamePadState.Buttons.Y == ButtonState.Pressed && this.startbuttondown)
            {
                this.startedLevel = false;
                this.startbuttondown = false;
                this.CountRestarts();
            }
            // Holes and particles keep animating, and the camera keeps following the ship, while
            // the text is shown.
            this.UpdateHoles();
            this.UpdateParticles();
            // camVariable is 0.75 with the left trigger released and 0.75 − 1/3 ≈ 0.42 when fully
            // held; UpdateShip passes the camera the same value.
            float camVariable = 0.75f - GamePad.GetState(this.whocontrols).Triggers.Left / 3.0f;
            camera.UpdateCamera(level.player.pos, camVariable);
        }

        /// <summary>
        /// Clears the particles for a new level.
        /// </summary>
        public void ClearParticles()
        {
            // Only gameplay particles are cleared; menu particles are kept.
            this.particles.Clear();
        }

        /// <summary>
        /// Gets a string from the top scores for galaxies.
        /// </summary>
        public void GetHighscore()
        {
            // Each of the six galaxies gets its best restart count, or a single space when its
            // score holds 5001, the value MenuChoiceY writes on reset.
            if (this.global.score[0] != 5001)
                highscorestring[0] = " Andromeda Galaxy: " + this.global.score[0].ToString() + "  ";
            else
                highscorestring[0] = " ";

            if (this.global.score[1] != 5001)
                highscorestring[1] = " Bode's Galaxy: " + this.global.score[1].ToString() + "  ";
            else
                highscorestring[1] = " ";

            if (this.global.score[2] != 5001)
                highscorestring[2] = " Canis Major Galaxy: " + this.global.score[2].ToString() + "  ";
            else
                highscorestring[2] = " ";

            if (this.global.score[3] != 5001)
                highscorestring[3] = " Malin Galaxy: " + this.global.score[3].ToString() + "  ";
            else
                highscorestring[3] = " ";

            if (this.global.score[4] != 5001)
                highscorestring[4] = " Virgo Stellar Galaxy: " + this.global.score[4].ToString() + "  ";
            else
                highscorestring[4] = " ";

            if (this.global.score[5] != 5001)
                highscorestring[5] = " Willman Galaxy: " + this.global.score[5].ToString() + "  ";
            else
                highscorestring[5] = " ";
        }

        /// <summary>
        /// Function that updates the positions for the high score.
        /// </summary>
        public void ChangeHighScore()
        {
            // Moves the heading one pixel left per call and places each score after the previous
            // one by its measured width, so the ticker stays evenly spaced whatever the numbers
            // are.
            this.highscoreplace[0].X -= 1f;
            this.highscoreplace[1] = new Vector2(this.highscoreplace[0].X + this.orbitfont.MeasureString("Top Scores:").X, this.highscoreplace[0].Y);
            this.highscoreplace[2] = new Vector2(this.highscoreplace[1].X + this.orbitfont.MeasureString(this.highscorestring[0]).X, this.highscoreplace[0].Y);
            this.highscoreplace[3] = new Vector2(this.highscoreplace[2].X + this.orbitfont.MeasureString(this.highscorestring[1]).X, this.highscoreplace[0].Y);
            this.highscoreplace[4] = new Vector2(this.highscoreplace[3].X + this.orbitfont.MeasureString(this.highscorestring[2]).X, this.highscoreplace[0].Y);
            this.highscoreplace[5] = new Vector2(this.highscoreplace[4].X + this.orbitfont.MeasureString(this.highscorestring[3]).X, this.highscoreplace[0].Y);
            this.highscoreplace[6] = new Vector2(this.highscoreplace[5].X + this.orbitfont.MeasureString(this.highscorestring[4]).X, this.highscoreplace[0].Y);

            if ((this.highscoreplace[6].X + this.font.MeasureString(this.highscorestring[5]).X + 5) == 0)
            {
                this.highscoreplace[0].X = 1280;
            }
        }

        /// <summary>
        /// Function that handles the updating of the menu.
        /// </summary>
        public void UpdateMenu(GameTime gameTime)
        {
            // While the game is at the storage device menu.
            if (this.menuNum == 0)
            {
                // The first menu stage waits for a storage device. Once one is selected, the saved
                // file is loaded, the menu starts at the highest saved level and the first item is
                // highlighted. Until then each of the four pads is polled for Start, and the first
                // to press becomes the controlling pad.
                if (this.saveDeviceSelected)
                {
                    // Moving to menu 1 here means this setup runs once for each entry to menu 0.
                    this.menuNum = 1;
                    this.Load();

                    // Check for any previous saves that exist.
                    // If there was previous information, the menu
                    // will start at the last played level instead of
                    // at the start.
                    if (this.global.highestLevel != 0)
                    {
                        // With a save present, the menu starts at the highest unlocked level;
                        // CheckGalaxyLevel below steps it past an end slot.
                        this.levelNum = this.global.highestLevel;
                    }

                    GetHighscore();
                    // Rebuilt as menu 1, so the highlight at menuChoiceNum must be set on an item
                    // of this new menu.
                    this.currentmenu = new Menu(orbitfont, 1, this.global);
                    this.menuItem = this.currentmenu.menuItems[this.menuChoiceNum];
                    this.menuItem.colour = Color.Red;
                    CheckGalaxyLevel();
                    this.playMenuMusic();
                }
                else
                {
                    // The loop breaks at the first pad pressing Start, and the saveDevice check
                    // keeps a later press from prompting again.
                    for (PlayerIndex playerIndex = PlayerIndex.One; playerIndex <= PlayerIndex.Four; playerIndex++)
                    {
                        if (GamePad.GetState(playerIndex).Buttons.Start == ButtonState.Pressed && this.saveDevice == null)
                        {
                            this.whocontrols = playerIndex;
                            PromptMe();
                            break;
                        }
                    }
                }

            }

            // While game is in title menu.
            if (this.menuNum == 1 && (!(this.brightscreenoption || this.brightscreen)))
            {
                this.UpdateMenuParticles();
                this.CreateMenuParticles();
                this.ChangeHighScore();

                if (GamePad.GetState(whocontrols).DPad.Down == ButtonState.Pressed
                    || GamePad.GetState(whocontrols).ThumbSticks.Left.Y < -0.3f)
                {
                    // While down is held on the D-pad, or the stick is below −0.3, a second step
                    // comes after 30 held frames and then one every 10 frames, after the immediate
                    // step from the press check further down.
                    this.pushDown++;

                    if (this.pushDown == 30)
                    {
                        this.MenuMoveDown();
                        pushDown -= 10;
                    }
                }

                if (GamePad.GetState(whocontrols).DPad.Up == ButtonState.Pressed
                    || GamePad.GetState(whocontrols).ThumbSticks.Left.Y > 0.3f)
                {
                    this.pushUp++;

                    if (this.pushUp == 30)
                    {
                        this.MenuMoveUp();
                        this.pushUp -= 10;
                    }
                }

                // Releasing both the D-pad and the stick resets the repeat count.
                if (GamePad.GetState(whocontrols).DPad.Down == ButtonState.Released
                    && GamePad.GetState(whocontrols).ThumbSticks.Left.Y > -0.3f)
                {
                    this.pushDown = 0;
                }

                if (GamePad.GetState(whocontrols).DPad.Up == ButtonState.Released
                    && GamePad.GetState(whocontrols).ThumbSticks.Left.Y < 0.3f)
                {
                    this.pushUp = 0;
                }

                // A fresh press of D-pad down, or the stick crossing −0.3 since the last frame,
                // moves once straight away.
                if (((GamePad.GetState(whocontrols).DPad.Down == ButtonState.Pressed
                    && previousGamePadState.DPad.Down == ButtonState.Released
                    || GamePad.GetState(whocontrols).ThumbSticks.Left.Y < -0.3f
                    && previousGamePadState.ThumbSticks.Left.Y > -0.3f)))
                {
                    this.MenuMoveDown();
                }

                if (((GamePad.GetState(whocontrols).DPad.Up == ButtonState.Pressed
                    && previousGamePadState.DPad.Up == ButtonState.Released
                    || GamePad.GetState(whocontrols).ThumbSticks.Left.Y > 0.3f
                    && previousGamePadState.ThumbSticks.Left.Y < 0.3f)))
                {
                    this.MenuMoveUp();
                }

                // A or Start act on the highlighted item, Y handles the trigger-guarded items, and
                // left and right change the level number.
                if ((GamePad.GetState(whocontrols).Buttons.A == ButtonState.Pressed
                    && previousGamePadState.Buttons.A == ButtonState.Released
                    || GamePad.GetState(whocontrols).Buttons.Start == ButtonState.Pressed
                    && previousGamePadState.Buttons.Start == ButtonState.Released))
                {
                    this.MenuChoiceA();
                }

                if (GamePad.GetState(whocontrols).Buttons.Y == ButtonState.Pressed
                    && previousGamePadState.Buttons.Y == ButtonState.Released)
                {
                    this.MenuChoiceY();
                }

                // The same edge-plus-repeat scheme drives left and right through MenuChoiceRight
                // and MenuChoiceLeft.
                if (((GamePad.GetState(whocontrols).DPad.Right == ButtonState.Pressed
                    && previousGamePadState.DPad.Right == ButtonState.Released
                    || GamePad.GetState(whocontrols).ThumbSticks.Left.X > 0.3f
                    && previousGamePadState.ThumbSticks.Left.X < 0.3f)))
                {
                    this.MenuChoiceRight();
                }

                if (((GamePad.GetState(whocontrols).DPad.Left == ButtonState.Pressed
                    && previousGamePadState.DPad.Left == ButtonState.Released
                    || GamePad.GetState(whocontrols).ThumbSticks.Left.X < -0.3f
                    && previousGamePadState.ThumbSticks.Left.X > -0.3f)))
                {
                    this.MenuChoiceLeft();
                }

                if (GamePad.GetState(whocontrols).DPad.Left == ButtonState.Pressed
                    || GamePad.GetState(whocontrols).ThumbSticks.Left.X < -0.3f)
                {
                    this.pushLeft++;

                    if (this.pushLeft == 30)
                    {
                        this.MenuChoiceLeft();
                        pushLeft -= 10;
                    }
                }

                if (GamePad.GetState(whocontrols).DPad.Right == ButtonState.Pressed
                    || GamePad.GetState(whocontrols).ThumbSticks.Left.X > 0.3f)
                {
                    this.pushRight++;

                    if (this.pushRight == 30)
                    {
                        MenuChoiceRight();
                        pushRight -= 10;
                    }
                }

                if (GamePad.GetState(whocontrols).DPad.Right == ButtonState.Released
                    && GamePad.GetState(whocontrols).ThumbSticks.Left.X < 0.3f)
                {
                    this.pushRight = 0;
                }

                if (GamePad.GetState(whocontrols).DPad.Left == ButtonState.Released
                    && GamePad.GetState(whocontrols).ThumbSticks.Left.X > -0.3f)
                {
                    this.pushLeft = 0;
                }
            }
        }

        /// <summary>
        /// Menu screen particles.
        /// </summary>
        public void CreateMenuParticles()
        {
            // Adds one particle per frame for each galaxy with a recorded score, each at its own
            // fixed screen point; galaxies at 5001 get none.
            if (this.global.score[0] != 5001)
            {
                // A best above zero restarts gives a white particle; a best of zero restarts gives
                // one with a random colour and different size and fade arguments.
                if (this.global.score[0] != 0)
                {
                    this.menuParticles.Add(new Particle(
                        new Vector2(190, 200),
                        new Vector2(GetRandomInt(-100, 100) / 500f, (float)GetRandomInt(-100, 100) / 200),
                        Color.White,
                        GetRandomInt(5, 20),
                        beam,
                        GetRandomInt(0, 624) / 100f,
                        0.0f,
                        GetRandomInt(1, 3) / 50f,
                        0.9f));
                }

                if (this.global.score[0] == 0)
                {
                    this.menuParticles.Add(new Particle(
                        new Vector2(190, 200),
                        new Vector2(GetRandomInt(-100, 100) / 500f, (float)GetRandomInt(-100, 100) / 200),
                        new Color(GetRandomInt(100, 200), GetRandomInt(100, 200), GetRandomInt(100, 200)),
                        GetRandomInt(5, 20),
                        beam,
                        GetRandomInt(0, 624) / 100f,
                        0.1f,
                        GetRandomInt(1, 5) / 40f,
                        0.99f));
                }
            }

            if (this.global.score[1] != 5001)
            {
                if (this.global.score[1] != 0)
                {
                    this.menuParticles.Add(new Particle(
                        new Vector2(250, 300),
                        new Vector2(GetRandomInt(-100, 100) / 500f, (float)GetRandomInt(-100, 100) / 200),
                        Color.White,
                        GetRandomInt(5, 20),
                        beam,
                        GetRandomInt(0, 624) / 100f,
                        0.0f,
                        GetRandomInt(1, 3) / 50f,
                        0.9f));
                }

                if (this.global.score[1] == 0)
                {
                    this.menuParticles.Add(new Particle(
                        new Vector2(250, 300),
                        new Vector2(GetRandomInt(-100, 100) / 500f, (float)GetRandomInt(-100, 100) / 200),
                        new Color(GetRandomInt(100, 200), GetRandomInt(100, 200), GetRandomInt(100, 200)),
                        GetRandomInt(5, 20),
                        beam,
                        GetRandomInt(0, 624) / 100f,
                        0.1f,
                        GetRandomInt(1, 5) / 40f,
                        0.99f));
                }
            }

            if (this.global.score[2] != 5001)
            {
                if (this.global.score[2] != 0)
                {
                    this.menuParticles.Add(new Particle(
                        new Vector2(680, 500),
                        new Vector2(GetRandomInt(-100, 100) / 500f, (float)GetRandomInt(-100, 100) / 200),
                        Color.White,
                        GetRandomInt(5, 20),
                        beam,
                        GetRandomInt(0, 624) / 100f,
                        0.0f,
                        GetRandomInt(1, 3) / 50f,
                        0.9f));
                }

                if (this.global.score[2] == 0)
                {
                    this.menuParticles.Add(new Particle(
                        new Vector2(680, 500),
                        new Vector2(GetRandomInt(-100, 100) / 500f, (float)GetRandomInt(-100, 100) / 200),
                        new Color(GetRandomInt(100, 200), GetRandomInt(100, 200), GetRandomInt(100, 200)),
                        GetRandomInt(5, 20),
                        beam,
                        GetRandomInt(0, 624) / 100f,
                        0.1f,
                        GetRandomInt(1, 5) / 40f,
                        0.99f));
                }
            }

            if (this.global.score[3] != 5001)
            {
                if (this.global.score[3] != 0)
                {
                    this.menuParticles.Add(new Particle(
                        new Vector2(800, 260),
                        new Vector2(GetRandomInt(-100, 100) / 500f, (float)GetRandomInt(-100, 100) / 200),
                        Color.White,
                        GetRandomInt(5, 20),
                        beam,
                        GetRandomInt(0, 624) / 100f,
                        0.0f,
                        GetRandomInt(1, 3) / 50f,
                        0.9f));
                }

                if (this.global.score[3] == 0)
                {
                    this.menuParticles.Add(new Particle(
                        new Vector2(800, 260),
                        new Vector2(GetRandomInt(-100, 100) / 500f, (float)GetRandomInt(-100, 100) / 200),
                        new Color(GetRandomInt(100, 200), GetRandomInt(100, 200), GetRandomInt(100, 200)),
                        GetRandomInt(5, 20),
                        beam,
                        GetRandomInt(0, 624) / 100f,
                        0.1f,
                        GetRandomInt(1, 5) / 40f,
                        0.99f));
                }
            }

            if (this.global.score[4] != 5001)
            {
                if (this.global.score[4] != 0)
                {
                    this.menuParticles.Add(new Particle(
                        new Vector2(550, 560),
                        new Vector2(GetRandomInt(-100, 100) / 500f, (float)GetRandomInt(-100, 100) / 200),
                        Color.White,
                        GetRandomInt(5, 20),
                        beam,
                        GetRandomInt(0, 624) / 100f,
                        0.0f,
                        GetRandomInt(1, 3) / 50f,
                        0.9f));
                }
                if (this.global.score[4] == 0)
                {
                    this.menuParticles.Add(new Particle(
                        new Vector2(550, 560),
                        new Vector2(GetRandomInt(-100, 100) / 500f, (float)GetRandomInt(-100, 100) / 200),
                        new Color(GetRandomInt(100, 200), GetRandomInt(100, 200), GetRandomInt(100, 200)),
                        GetRandomInt(5, 20),
                        beam,
                        GetRandomInt(0, 624) / 100f,
                        0.1f,
                        GetRandomInt(1, 5) / 40f,
                        0.99f));
                }
            }

            if (this.global.score[5] != 5001)
            {
                if (this.global.score[5] != 0)
                {
                    this.menuParticles.Add(new Particle(
                        new Vector2(1000, 150),
                        new Vector2(GetRandomInt(-100, 100) / 500f, (float)GetRandomInt(-100, 100) / 200),
                        Color.White,
                        GetRandomInt(5, 20),
                        beam,
                        GetRandomInt(0, 624) / 100f,
                        0.0f,
                        GetRandomInt(1, 3) / 50f,
                        0.9f));
                }

                if (this.global.score[5] == 0)
                {
                    this.menuParticles.Add(new Particle(
                        new Vector2(1000, 150),
                        new Vector2(GetRandomInt(-100, 100) / 500f, (float)GetRandomInt(-100, 100) / 200),
                        new Color(GetRandomInt(100, 200), GetRandomInt(100, 200), GetRandomInt(100, 200)),
                        GetRandomInt(5, 20),
                        beam,
                        GetRandomInt(0, 624) / 100f,
                        0.1f,
                        GetRandomInt(1, 5) / 40f,
                        0.99f));
                }
            }
        }
        /// <summary>
        /// Update function for the brightness screen.
        /// </summary>
        /// <param name="gameTime"></param>
        public void UpdateBrightScreen(GameTime gameTime)
        {
            // Each trigger pulled past a 0.1 dead zone changes brightness by its pull divided by
            // 100 each frame. A full pull moves it by 0.01 a frame, so 40 frames take it from the
            // default 0.4 to 0.
            if (this.brightscreen || this.brightscreenoption)
            {
                // Triggers to alter the background brightness
                if (GamePad.GetState(whocontrols).Triggers.Left > 0.1)
                {
                    backbrightness -= GamePad.GetState(whocontrols).Triggers.Left/100;
                }

                if (GamePad.GetState(whocontrols).Triggers.Right > 0.1)
                {
                    backbrightness += GamePad.GetState(whocontrols).Triggers.Right/100;
                }

                // Clamped so the drawn alpha stays in 0..1.
                backbrightness = MathHelper.Clamp(backbrightness, 0, 1);

                // Start game when A or start is pressed.
                if (GamePad.GetState(whocontrols).Buttons.A == ButtonState.Pressed
                    && previousGamePadState.Buttons.A == ButtonState.Released
                    || GamePad.GetState(whocontrols).Buttons.Start == ButtonState.Pressed
                    && previousGamePadState.Buttons.Start == ButtonState.Released)
                {
                    // Confirming from Begin saves the choice, swaps the menu music for the game
                    // music and loads the level.
                    if (this.brightscreen)
                    {
                        this.brightscreen = false;
                        this.brightscreenoption = false;
                        this.brightnesschosen = true;
                        this.Save(this.whocontrols);

                        if (!this.menuCue.IsStopped)
                        {
                            this.menuCue.Stop(AudioStopOptions.Immediate);
                        }

                        playMusic();
                        LoadLevel();
                    }

                    // Confirming from the menu item saves and returns to the menu. This check
                    // comes after the Begin case has cleared both flags, so the two cases never
                    // both run.
                    if (this.brightscreenoption)
                    {
                        this.brightnesschosen = true;
                        this.brightscreen = false;
                        this.brightscreenoption = false;
                        this.Save(this.whocontrols);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the selected menu item to the previous item in the list.
        /// </summary>
        public void MenuMoveUp()
        {
            // Moving above the first item is undone, so the selection stops at 0 instead of
            // wrapping.
            this.menuItem.colour = Color.White;
            this.menuChoiceNum--;

            if (this.menuChoiceNum < 0)
            {
                this.menuChoiceNum++;
            }

            this.menuItem = this.currentmenu.menuItems[this.menuChoiceNum];
            this.menuItem.colour = Color.Red;
        }

        /// <summary>
        /// Moves the selected menu item to the next item in the list.
        /// </summary>
        public void MenuMoveDown()
        {
            this.menuItem.colour = Color.White;
            this.menuChoiceNum++;

            // Likewise, the selection stops at the last item.
            if (this.menuChoiceNum > this.currentmenu.menuItems.Count - 1)
            {
                this.menuChoiceNum--;
            }

            this.menuItem = this.currentmenu.menuItems[this.menuChoiceNum];
            this.menuItem.colour = Color.Red;
        }

        /// <summary>
        /// Function that allows special functions when certain menu items
        /// and triggers and pressed and used with the appropriate controls.
        /// </summary>
        public void MenuChoiceY()
        {
            // Reset needs Y with the right trigger past 0.7. It restores level 1, the default
            // options and brightness, sets every score to 5001, saves, stops the menu music and
            // sets menuNum to 0. With the device still selected, the next UpdateMenu reloads the
            // file and rebuilds the menu.
            if (this.menuItem.menuString == "Reset Saved Data" && GamePad.GetState(whocontrols).Triggers.Right > 0.7f)
            {
                highestLevel = 1;
                musicOn = true;
                seOn = true;

                for (int i = 0; i < 6; i++)
                {
                    this.global.score[i] = 5001;
                }

                this.brightnesschosen = false;
                this.backbrightness = 0.4f;

                Save(this.whocontrols);
                GetHighscore();

                if (!this.menuCue.IsStopped)
                {
                    this.menuCue.Stop(AudioStopOptions.Immediate);
                }

                this.menuNum = 0;
            }

            // Unlocks the final level in the menu for credits.
            if (this.menuItem.menuString == "Credits" && GamePad.GetState(whocontrols).Triggers.Right > 0.7f && GamePad.GetState(whocontrols).Triggers.Left > 0.7f && GamePad.GetState(whocontrols).Buttons.X == ButtonState.Pressed && GamePad.GetState(whocontrols).DPad.Left == ButtonState.Pressed && !Guide.IsTrialMode)
            {
                // Pressing Y on Credits while both triggers are past 0.7 and X and D-pad left are
                // held, outside trial mode, raises the level cap to 54. The bounce sound is the
                // only sign that it worked, and the cap is written at the next Save.
                highestLevel = 54;
                this.playBounce();
            }
        }

        /// <summary>
        /// When a menu choice has been picked, this will determine what does in desponse
        /// to each menu item
        /// </summary>
        public void MenuChoiceA()
        {
            // Items are matched by their displayed text; the toggles rename the item so the next
            // press takes the other branch.
            if (this.menuItem.menuString == "Music ON")
            {
                this.musicOn = false;
                this.global.musicOn = false;
                this.menuItem.menuString = "Music OFF";

                if (!this.menuCue.IsStopped)
                    this.menuCue.Stop(AudioStopOptions.Immediate);
            }
            else if (this.menuItem.menuString == "Music OFF")
            {
                this.musicOn = true;
                this.global.musicOn = true;
                this.menuItem.menuString = "Music ON";
                this.playMenuMusic();
            }
            else if (this.menuItem.menuString == "Sound Effects ON")
            {
                this.seOn = false;
                this.global.seOn = false;
                this.menuItem.menuString = "Sound Effects OFF";
            }
            else if (this.menuItem.menuString == "Sound Effects OFF")
            {
                this.seOn = true;
                this.global.seOn = true;
                this.menuItem.menuString = "Sound Effects ON";
            }
            else if (this.menuItem.menuString == "Adjust Brightness")
            {
                // Opens the brightness screen in option mode, which returns to the menu on
                // confirm.
                this.brightscreenoption = true;
            }
            else if (this.menuItem.menuString == "Exit Game")
            {
                Exit();
            }
            else if (this.menuItem.menuString == "Purchase Game" && CanPlayerBuyGame(whocontrols))
            {
                Guide.ShowMarketplace(whocontrols);
                this.menuNum = 0;
            }
            else if (this.menuItem.menuString == "Purchase Game" && !CanPlayerBuyGame(whocontrols))
            {
                // Draw shows menuInfo[menuChoiceNum], so this text appears while choice 7 is
                // highlighted.
                currentmenu.menuInfo[7] = "Purchase Game\nPlease sign in with an account\nable to purchase content";
            }
            else if (!this.brightnesschosen)
            {
                // Without a chosen brightness, Begin goes to the brightness screen first;
                // galaxyRun is set here from the label.
                if (this.menuItem.menuString == "Begin Level")
                {
                    this.galaxyRun = false;
                    this.brightscreen = true;
                }
                else if (this.menuItem.menuString == "Begin Galaxy")
                {
                    this.galaxyRun = true;
                    this.brightscreen = true;
                }
            }
            else if (this.brightnesschosen)
            {
                // With brightness chosen, Begin stops the menu music, starts the game music and
                // loads levelNum directly.
                if (this.menuItem.menuString == "Begin Level")
                {
                    this.galaxyRun = false;
                    if (!this.menuCue.IsStopped)
                        this.menuCue.Stop(AudioStopOptions.Immediate);

                    playMusic();
                    LoadLevel();
                }
                else if (this.menuItem.menuString == "Begin Galaxy")
                {
                    this.galaxyRun = true;

                    if (!this.menuCue.IsStopped)
                        this.menuCue.Stop(AudioStopOptions.Immediate);

                    this.playMusic();
                    LoadLevel();
                }
            }
        }

        /// <summary>
        /// On right, move to next level.
        /// </summary>
        public void MenuChoiceRight()
        {
            // Right steps up to highestLevel on the Level item; an end slot reached this way is
            // stepped over by CheckGalaxyLevel.
            if ((this.levelNum < this.highestLevel) && this.menuItem.menuString == "Level")
            {
                levelNum++;
                this.CheckGalaxyLevel();
            }
        }

        /// <summary>
        /// On left, go to last level.
        /// </summary>
        public void MenuChoiceLeft()
        {
            // Left steps down as far as level 1, and landing on an end slot steps one further, so
            // 10 goes to 8.
            if ((this.levelNum > 1) && this.menuItem.menuString == "Level")
            {
                this.levelNum--;

                // Go to last level in last galaxy.
                if (this.levelNum == 9 || this.levelNum == 18 || this.levelNum == 27 || this.levelNum == 36 || this.levelNum == 45 || this.levelNum == 54)
                {
                    this.levelNum--;
                }

                // If first of each galaxy, make menu say galaxy not level.
                if (this.levelNum == 1 || this.levelNum == 10 || this.levelNum == 19 || this.levelNum == 28 || this.levelNum == 37 || this.levelNum == 46)
                {
                    // The first level of a galaxy offers a galaxy run; any other level offers a
                    // single-level run.
                    this.galaxyRun = true;
                    this.currentmenu.menuItems[0].menuString = "Begin Galaxy";
                }
                else
                {
                    this.galaxyRun = false;
                    this.currentmenu.menuItems[0].menuString = "Begin Level";
                }
            }
        }

        /// <summary>
        /// Jump from 9, 18, 27, 36, 45 to next galaxy.
        /// </summary>
        public void CheckGalaxyLevel()
        {
            // End slots 9, 18, 27, 36 and 45 are stepped over to the next galaxy's first level,
            // which also raises global.highestLevel by one. Levels 54, 55 and 56 go back to 1.
            if (levelNum == 9 || levelNum == 18 || levelNum == 27 || levelNum == 36 || levelNum == 45)
            {
                levelNum++;
                this.global.highestLevel++;
            }

            if (this.levelNum == 55 || this.levelNum == 54 || this.levelNum == 56)
            {
                levelNum = 1;
            }

            // Sets galaxyRun and the first menu item's text together, so MenuChoiceA's label check
            // and the run flag agree.
            if (this.levelNum == 1 || this.levelNum == 10 || this.levelNum == 19 || this.levelNum == 28 || this.levelNum == 37 || this.levelNum == 46)
            {
                this.galaxyRun = true;
                this.currentmenu.menuItems[0].menuString = "Begin Galaxy";
            }
            else
            {
                this.galaxyRun = false;
                this.currentmenu.menuItems[0].menuString = "Begin Level";
            }
        }
        #endregion
        #endregion // update functions.

        #region Custom Drawing Routines

        /// <summary>
        /// Draws strings on screen to do with the credits and thats it.
        /// </summary>
        public void DrawFinalLevelCredits()
        {
            // Three heading and body pairs, each body 60 pixels below its heading, at positions 0,
            // 2 and 3 of level.finalcredits.
            DrawBlackOutline("Sound Effects", level.finalcredits[0], orbitfont);
            DrawBlackOutline("FreeSounds.Org\n93741__sound_author_one__Explosion\n22015__sound_author_two__rythm_robot", new Vector2(level.finalcredits[0].X, level.finalcredits[0].Y + 60), font);

            DrawBlackOutline("Music", level.finalcredits[2], orbitfont);
            DrawBlackOutline("The Brook\nPicnic\nFrom the album Colorfish\nBy 5 of 6 ", new Vector2(level.finalcredits[2].X, level.finalcredits[2].Y + 60), font);

            DrawBlackOutline("Game", level.finalcredits[3], orbitfont);
            DrawBlackOutline("Alex Morgan", new Vector2(level.finalcredits[3].X, level.finalcredits[3].Y + 60), font);
        }
        #endregion
        #region Easy Storage Functions
        /// <summary>
        /// Stores the chosen device in Global.SaveDevice for Load and Save, and sets the flag that
        /// lets UpdateMenu leave the device stage.
        /// </summary>
        private void SaveDevice_DeviceSelected(object s, EventArgs e)
        {
            Global.SaveDevice = (SaveDevice)s;
            this.saveDeviceSelected = true;
        }

        /// <summary>
        /// Draws the text four times in black, moved one pixel left, right, up and down, then once
        /// in white on top, which gives a one-pixel outline. It must be called between Begin and
        /// End of spriteBatch.
        /// </summary>
        public void DrawBlackOutline(string message, Vector2 pos, SpriteFont thisfont)
        {
            this.spriteBatch.DrawString(thisfont, message, new Vector2(pos.X - 1, pos.Y), Color.Black);
            this.spriteBatch.DrawString(thisfont, message, new Vector2(pos.X + 1, pos.Y), Color.Black);
            this.spriteBatch.DrawString(thisfont, message, new Vector2(pos.X, pos.Y - 1), Color.Black);
            this.spriteBatch.DrawString(thisfont, message, new Vector2(pos.X, pos.Y + 1), Color.Black);
            this.spriteBatch.DrawString(thisfont, message, pos, Color.White);
        }
        #endregion

    }
}
