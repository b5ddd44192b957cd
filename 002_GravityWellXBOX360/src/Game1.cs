#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using EasyStorage;
#endregion

namespace Gravity_Well
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        IAsyncSaveDevice saveDevice;
        /// <summary>
        /// This is set from the save device's DeviceSelected event and polled in UpdateMenu.
        /// </summary>
        bool saveDeviceSelected;
        Camera camera;
        Level level;
        Menu currentmenu;
        int menuNum;
        Global global;
        /// <summary>
        /// Until someone presses Start on the title screen this keeps its default, PlayerIndex.One,
        /// so only that pad's Back can exit at first.
        /// </summary>
        PlayerIndex whocontrols;
        SpriteFont font;
        bool gamemenu; //Tag to switch game to menu
        bool gameplaying; //Tag to switch game to gameplaying
        int levelNum; //Tracks current level number
        /// <summary>
        /// The generator is static and shared, so repeated calls do not reseed it.
        /// </summary>
        static Random random = new Random(); //Random number generator
        int menuChoiceNum; //Tracks which menu option the player is selecting
        int highestLevel; //Tracks the highest level the player will allow to select
        bool finishedLevel; //Tag to switch game to finishedLevel
        bool startedLevel; //Tag for pre level start

        GamePadState previousGamePadState; //Tracks what the controller last did

        Texture2D explosionEffect;
        Texture2D square;
        Texture2D yellow;
        Texture2D spaceship;
        Texture2D circle;
        Texture2D station;
        Texture2D glint;
        Texture2D ffieldgraphic;
        Texture2D asteroidgraphic;
        Texture2D spacefield;

        MenuItems menuItem; //Information about what menu option is hilighted

        Texture2D[] backdrop; //Array of graphics with different nebula
        Texture2D blackholegraphic;
        Texture2D whiteholegraphic;

        bool difficult; //Tracks difficulty
        bool paused; //Tracks if the game is paused
        bool musicOn; //Tracks Music On and Off
        bool seOn; //Tracks SE On and Off

        /// <summary>
        /// These are frame counters for holding a direction in the menu, reset when the direction
        /// is released.
        /// </summary>
        int pushRight; //Debounce to hold on game start
        int pushLeft;
        int pushUp;
        int pushDown;
        AudioEngine myAudioEngine;
        WaveBank myWaveBank;
        SoundBank mySoundBank;
        
        Cue myCue;
        Cue explosionCue;
        Cue[] bounceCue;
        int currentBounce;        

        string[] LevelNames;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // The overlays in Draw use a 1280×720 rectangle to match this back buffer.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // The Guide-based storage selector used by EasyStorage needs the gamer services
            // component running.
            Components.Add(new GamerServicesComponent(this));
            base.Initialize();            
        }

        /// <summary>
        /// Windowed mode needs a size no larger than the desktop, and full screen needs an exact
        /// supported display mode. Otherwise the method returns false and changes nothing.
        /// </summary>
        private bool InitGraphicsMode(int iWidth, int iHeight, bool bFullScreen)
        {
            if (bFullScreen == false)
            {
                if ((iWidth <= GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width) && (iHeight <= GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height))
                {
                    graphics.PreferredBackBufferWidth = iWidth;
                    graphics.PreferredBackBufferHeight = iHeight;
                    graphics.IsFullScreen = bFullScreen;
                    graphics.ApplyChanges();
                    return true;
                }
            }
            else
            {
                foreach (DisplayMode dm in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes)
                {
                    if ((dm.Width == iWidth) && (dm.Height == iHeight))
                    {
                        graphics.PreferredBackBufferWidth = iWidth;
                        graphics.PreferredBackBufferHeight = iHeight;
                        graphics.IsFullScreen = bFullScreen;
                        graphics.ApplyChanges();
                        return true;
                    }
                }

            }
            return false;
        }        


        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = Content.Load<SpriteFont>("Font\\SpriteFont1");
            //Start menu stuff
            menuNum = 0; //We start on the main menu screen
            saveDeviceSelected = false; //Due to the nature of the sign in process, we need to keep track progress
            menuChoiceNum = 0; //0 put us on Start Game
            global = new Global(); //Creates a global class
            global.startlevel = 1; //First level always starts at 1
            currentmenu = new Menu(font, menuNum, global); //Loads our menu
            gamemenu = true; //Starts game on the start menu
            levelNum = 1;
            difficult = !global.easy;
            highestLevel = global.highestLevel;
            if (global.highestLevel == 0)
            {
                highestLevel = 1;
            }

            //Our explosion graphic
            explosionEffect = Content.Load<Texture2D>("Graphics\\explosion"); 
            //Our pointy ship graphic
            spaceship = Content.Load<Texture2D>("Graphics\\ship"); 
            //Line Graphic
            yellow = Content.Load<Texture2D>("Graphics\\yellow");
            //The square behind loading message
            square = Content.Load<Texture2D>("Graphics\\30square"); 
            //The white version of our gravity well
            circle = Content.Load<Texture2D>("Graphics\\whitecircle"); 
            //Space port graphic
            station = Content.Load<Texture2D>("Graphics\\spaceport"); 
            //Forcefield sparkles
            glint = Content.Load<Texture2D>("Graphics\\glint"); 
            //Force field graphic
            ffieldgraphic = Content.Load<Texture2D>("Graphics\\ffield"); 
            //Asteroid graphic
            asteroidgraphic = Content.Load<Texture2D>("Graphics\\asteroid"); 
            //Space field background graphic
            spacefield = Content.Load<Texture2D>("Graphics\\Backgrounds\\spacefield");
            //Black hole graphic
            blackholegraphic = Content.Load<Texture2D>("Graphics\\blackhole");
            //White hole graphic
            whiteholegraphic = Content.Load<Texture2D>("Graphics\\whitehole");

            //Backdrop backgrounds
            backdrop = new Texture2D[4];
            backdrop[0] = Content.Load<Texture2D>("Graphics\\Backgrounds\\spacedrop1");
            backdrop[1] = Content.Load<Texture2D>("Graphics\\Backgrounds\\spacedrop2");
            backdrop[2] = Content.Load<Texture2D>("Graphics\\Backgrounds\\spacedrop3");
            backdrop[3] = Content.Load<Texture2D>("Graphics\\Backgrounds\\spacedrop5");

            GenerateLevelNames();

            //Sound Stuff          
            myAudioEngine = new AudioEngine("Content\\Audio\\GravityWellMusic.xgs");
            myWaveBank = new WaveBank(myAudioEngine, "Content\\Audio\\Wave Bank.xwb");
            mySoundBank = new SoundBank(myAudioEngine, "Content\\Audio\\Sound Bank.xsb");
            myCue = mySoundBank.GetCue("Music");
            explosionCue = mySoundBank.GetCue("Explosion");
            bounceCue = new Cue[3];
            bounceCue[0] = mySoundBank.GetCue("bounce1");
            bounceCue[1] = mySoundBank.GetCue("bounce2");
            bounceCue[2] = mySoundBank.GetCue("bounce3");
            currentBounce = 0;
        }

        /// <summary>
        /// Loads information from the saved file if it exists.
        /// </summary>
        public void Load()
        {
            if (Global.SaveDevice.FileExists(Global.containerName, Global.fileName_options))
            {   
                Global.SaveDevice.Load(Global.containerName, Global.fileName_options, stream =>
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        // The four lines are read in the order Save writes them: highestLevel,
                        // easy, musicOn, seOn. A missing or malformed line makes the Parse calls
                        // throw.
                        global.highestLevel = int.Parse(reader.ReadLine());
                        global.easy = bool.Parse(reader.ReadLine());
                        global.musicOn = bool.Parse(reader.ReadLine());
                        global.seOn = bool.Parse(reader.ReadLine());
                    }
                });
                this.musicOn = global.musicOn;
                this.difficult = !global.easy;
                this.highestLevel = global.highestLevel;
                if (global.highestLevel == 0)
                {
                    highestLevel = 1;
                }
                this.seOn = global.seOn;
            }            
        }

        public void Save(PlayerIndex playerIndex)
        {
            // When no device is ready, the save is skipped without notice.
            if (Global.SaveDevice.IsReady)
            {               
               // The lambda reads the fields when EasyStorage runs it, not when Save is called.
               Global.SaveDevice.SaveAsync(Global.containerName, Global.fileName_options, stream =>
                {
                    using (StreamWriter writer = new StreamWriter(stream))
                    {                        
                        writer.WriteLine(highestLevel);
                        // This is stored as easy, the inverse of difficult, to match global.easy
                        // on load.
                        writer.WriteLine(!difficult);
                        writer.WriteLine(musicOn);
                        writer.WriteLine(seOn);
                    }
               });               
            }
        }

        /// <summary>
        /// Prompts player to select where the save files are going to go.
        /// </summary>
        private void PromptMe()
        {
            EasyStorageSettings.SetSupportedLanguages(Language.English);
            
            SharedSaveDevice savedevice = new SharedSaveDevice();

            Components.Add(savedevice);
            this.saveDevice = savedevice;

            // Force keeps the player from carrying on without a storage device when the selector
            // is cancelled or the device is removed.
            savedevice.DeviceSelectorCanceled += (s, e) => e.Response = SaveDeviceEventResponse.Force;
            savedevice.DeviceDisconnected += (s, e) => e.Response = SaveDeviceEventResponse.Force;
            savedevice.PromptForDevice();
            
            savedevice.DeviceSelected += (s, e) =>
                {
                    Global.SaveDevice = (SaveDevice)s;
                    saveDeviceSelected = true;
                };
        }

        public void GenerateLevelNames()
        {
            // There are forty names in five groups of eight. The index is levelNum - 1, and the
            // array length also sets where levelNum wraps in UpdateShip.
            LevelNames = new string[40];

            LevelNames[0] = "Andromeda 1";
            LevelNames[1] = "Andromeda 2";
            LevelNames[2] = "Andromeda 3";
            LevelNames[3] = "Andromeda 4";
            LevelNames[4] = "Andromeda 5";
            LevelNames[5] = "Andromeda 6";
            LevelNames[6] = "Andromeda 7";
            LevelNames[7] = "Andromeda 8";
            LevelNames[8] = "Bode's 1";
            LevelNames[9] = "Bode's 2";
            LevelNames[10] = "Bode's 3";
            LevelNames[11] = "Bode's 4";
            LevelNames[12] = "Bode's 5";
            LevelNames[13] = "Bode's 6";
            LevelNames[14] = "Bode's 7";
            LevelNames[15] = "Bode's 8";
            LevelNames[16] = "Canis Major 1";
            LevelNames[17] = "Canis Major 2";
            LevelNames[18] = "Canis Major 3";
            LevelNames[19] = "Canis Major 4";
            LevelNames[20] = "Canis Major 5";
            LevelNames[21] = "Canis Major 6";
            LevelNames[22] = "Canis Major 7";
            LevelNames[23] = "Canis Major 8";
            LevelNames[24] = "Malin 1";
            LevelNames[25] = "Malin 2";
            LevelNames[26] = "Malin 3";
            LevelNames[27] = "Malin 4";
            LevelNames[28] = "Malin 5";
            LevelNames[29] = "Malin 6";
            LevelNames[30] = "Malin 7";
            LevelNames[31] = "Malin 8";
            LevelNames[32] = "Virgo Stellar 1";
            LevelNames[33] = "Virgo Stellar 2";
            LevelNames[34] = "Virgo Stellar 3";
            LevelNames[35] = "Virgo Stellar 4";
            LevelNames[36] = "Virgo Stellar 5";
            LevelNames[37] = "Virgo Stellar 6";
            LevelNames[38] = "Virgo Stellar 7";
            LevelNames[39] = "Virgo Stellar 8";
        }
        
        public void playMusic() //Plays the game's background music on loop
        {
            if (musicOn)
            {
                // A fresh Cue is fetched each time, since a Cue that has already played cannot be
                // started again.
                myCue = mySoundBank.GetCue("Music");
                myCue.Play();
            }
        }
        /// <summary>
        /// Plays the explosion sound effect
        /// </summary>
        public void playExplosion()
        {
            if (seOn)
            {
                explosionCue = mySoundBank.GetCue("Explosion");
                explosionCue.Play();
            }
        }
        /// <summary>
        /// Plays the bounce sound effect
        /// </summary>
        public void playBounce()
        {
            if (seOn)
            {
                // An XACT Cue can be played only once, so fresh cues are fetched from the sound
                // bank before each bounce. The cue that is still sounding is stopped first so
                // bounces do not pile up.
                if (!bounceCue[currentBounce].IsStopped)
                {
                    bounceCue[currentBounce].Stop(AudioStopOptions.Immediate);
                }
                bounceCue[0] = mySoundBank.GetCue("bounce1");
                bounceCue[1] = mySoundBank.GetCue("bounce2");
                bounceCue[2] = mySoundBank.GetCue("bounce3");
                currentBounce = GetRandomInt(0, 2);
                bounceCue[currentBounce].Play();
            }
        }

        /// <summary>
        /// Randomly picks between the sound effects
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        private static int GetRandomInt(int min, int max)
        {
            // Random.Next excludes its upper bound, so max + 1 makes max inclusive.
            // GetRandomInt(0, 2) returns 0, 1 or 2, one index per bounce cue.
            return random.Next(min, max + 1);
        }

        /// <summary>
        /// Sets up the level
        /// </summary>
        public void LoadLevel()
        {
            // Saving here writes the menu settings and progress each time a level starts or
            // restarts.
            Save(whocontrols);
            gamemenu = false; //No longer in menu
            gameplaying = true; //Game is now playing
            startedLevel = true; //Begin level start
            string filename; //Temporary place to hold the level file name
            // For example, levelNum 7 gives "Content\\Levels\\7.txt".
            filename = String.Format("Content\\Levels\\{0}.txt", levelNum); //Assigns the current level number
            level = new Level(Services, filename, global, levelNum); //Loads the level
            camera = new Camera(level.player.pos);
        }

        /// <summary>
        /// if the player presses back or select it restarts the level
        /// </summary>
        public void RestartLevel()
        {
            // LoadLevel sets startedLevel again, so a restart shows the level intro.
            level.Dispose();
            LoadLevel();
        }

        /// <summary>
        /// Controls which wells are on and off
        /// </summary>
        /// <param name="wellnumb"></param>
        public void UpdateWells(int wellnumb)
        {
            // A well removed by a hard-mode crash (exists is false) can no longer be switched on.
            if (level.gravitywell[wellnumb].exists)
            {
                level.gravitywell[wellnumb].alive = true; //Sees if the well exists to switch
            }
        }
        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Y, B, A and X map to wells 0 to 3, so level.gravitywell must hold at least four entries.
        /// </summary>
        public void ControllerWells()
        {
            if (GamePad.GetState(whocontrols).Buttons.Y == ButtonState.Pressed)
                UpdateWells(0);
            if (GamePad.GetState(whocontrols).Buttons.B == ButtonState.Pressed)
                UpdateWells(1);
            if (GamePad.GetState(whocontrols).Buttons.A == ButtonState.Pressed)
                UpdateWells(2);
            if (GamePad.GetState(whocontrols).Buttons.X == ButtonState.Pressed)
                UpdateWells(3);
        }

        public void TurnoffWells()
        {
            foreach (Wells well in level.gravitywell)
            {
                well.alive = false;
            }
        }

        /// <summary>
        /// Checks for collisions and determines the rebound speed of the player
        /// </summary>
        /// <param name="forcefield"></param>
        /// <param name="ship"></param>
        /// <returns></returns>
        public Vector2 Rebound(Forcefields forcefield, Ship ship)
        {
            // A zero vector means no hit, and UpdateShip compares against it to decide whether to
            // bounce.
            if (!CheckCollision(forcefield, ship))
                return new Vector2(0);
            else //makes a sound and sends them back in the direction they came from
            {
                playBounce();
                // The caller adds this to the current speed, so the net result is -1.5 times the
                // old speed: (4, -2) plus (-10, 5) gives (-6, 3). The clamp in the next UpdateShip
                // then trims it to maxSpeed. Every call that detects a hit also plays the bounce
                // sound.
                return new Vector2(ship.speed.X * -2.5f, ship.speed.Y * -2.5f);
            }
        }



        private bool CheckCollision(Forcefields forcefield, Ship ship) //Determines if the player collided with a force field
        {
            // The ship is drawn rotated about origin (15, 15) at playerRect's position, so this
            // 30×30 box starting 15 pixels up and to the left is used as its hit area. UpdateShip
            // and CheckPlayerAstCollision build the same box.
            if (new Rectangle(ship.playerRect.Left-15, ship.playerRect.Top-15, 30, 30).Intersects(forcefield.rect))
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        public void UpdateAsteroids()
        {
            foreach (Asteroid asteroid in level.asteroids)
            {
                if (asteroid.alive) //These are only ran if they're alive and not agate
                {
                    // Heavy asteroids never move and never get a new astRect here, but they still
                    // destroy the ship on contact.
                    if (!asteroid.heavy)
                    {
                        foreach (Wells well in level.gravitywell) //Checks each gravity well for affect
                            asteroid.speed += Velocities.VelocityA(asteroid, well);
                        foreach (BlackHole blackHole in level.blackHoles) //Sees if its affected by black hole
                            asteroid.speed += Velocities.VelocityC(asteroid, blackHole);
                        foreach (WhiteHole whiteHole in level.whiteHoles) //Sees if its affected by white hole
                            asteroid.speed += Velocities.VelocityD(asteroid, whiteHole);

                        //Checks if the asteroid is above the maximum grav speed
                        if (asteroid.speed.X > level.maxASpeed)
                        {
                            // Each axis is clamped separately, so a diagonal speed can exceed
                            // maxASpeed. With a limit of 5, (5, 5) has a length of about 7.07.
                            asteroid.speed.X = level.maxASpeed;
                        }
                        //Opposite check for Asteroids
                        if (asteroid.speed.X < -1 * level.maxASpeed)
                        {
                            asteroid.speed.X = -1 * level.maxASpeed;
                        }
                        //Repeats above comparisons for the Y Vector
                        if (asteroid.speed.Y > level.maxASpeed)
                        {
                            asteroid.speed.Y = level.maxASpeed;
                        }
                        //Opposite check for Asteroids on Y vector
                        if (asteroid.speed.Y < -1 * level.maxASpeed)
                        {
                            asteroid.speed.Y = -1 * level.maxASpeed;
                        }
                        //Adds the speed info of the asteroid to its position
                        asteroid.pos += asteroid.speed;
                        //Moves the rectangle to the current spot
                        MoveRectangle(asteroid);
                    } //End of not heavy section
                    CheckPlayerAstCollision(asteroid); //Checks if an asteroid and hit the player                                     
                }
            }
            
        }
        /// <summary>
        /// Checks if the asteroid hit the player
        /// </summary>
        /// <param name="asteroid"></param>
        public void CheckPlayerAstCollision(Asteroid asteroid)
        {
            // Only a live ship can be hit, so a wrecked ship is not destroyed again by later
            // asteroids.
            if (CheckCollisions(new Rectangle(level.player.playerRect.X - 15, level.player.playerRect.Y - 15, 30, 30), asteroid) && level.player.alive) //Checks to see if the ship hit it
            {
                //Both the ship and asteroid are destroyed
                asteroid.alive = false;
                level.player.alive = false;
                level.explosions.Add(new Explosion(asteroid.pos));
                playExplosion();
            }
        }

        public void MoveRectangle(Asteroid asteroid)
        {
            asteroid.astRect = new Rectangle((int)asteroid.pos.X, (int)asteroid.pos.Y, 30, 30);
            foreach (Asteroid asteroid2 in level.asteroids)
            {
                if (asteroid2.alive)
                {
                    if (CheckCollisions(asteroid2.astRect, asteroid)) //Checks other asteroids to see if it hit another asteroid
                    {
                        level.explosions.Add(new Explosion(asteroid.pos));
                        asteroid.alive = false;
                        asteroid2.alive = false;
                        playExplosion();
                    }
                }
            }

            foreach (Forcefields forcefield in level.forceFields)
                if (CheckCollisions(forcefield.rect, asteroid)) //Checks to see if the asteroid hit a force field
                {
                    // Unlike the ship, an asteroid's speed is replaced rather than added to: (2,
                    // -1) becomes (-5, 2.5). Each overlapping force field multiplies it again, and
                    // the maxASpeed clamp applies on the next update.
                    asteroid.speed.X = -2.5f * asteroid.speed.X;
                    asteroid.speed.Y = -2.5f * asteroid.speed.Y;
                }
        }

        private bool CheckCollisions(Rectangle rect, Asteroid asteroid) //Checks to see if a Rectangle intersects an asteroid
        {
            // Rectangle equality is how the asteroid's own entry in level.asteroids is skipped.
            // Any other rectangle exactly equal to this one, including a player box, is also
            // treated as no collision.
            if (asteroid.astRect.Equals(rect)) //If it's the asteroid itself don't worry about it
            {
                return false;
            }
            return asteroid.astRect.Intersects(rect);
        }

        public void UpdateShip() //Updates the info of the Ship
        {
            if (new Rectangle(level.player.playerRect.X-15, level.player.playerRect.Y-15, 30, 30).Intersects(level.station.rect))
            {
                global.startlevel++;
                finishedLevel = true;
                // Level numbers run from 1 to LevelNames.Length and wrap after the last one. With
                // 40 names, level 7 becomes 8 and level 40 becomes 40 % 40 + 1 = 1. UpdateGame
                // stops running once finishedLevel is set, so this advance happens once per
                // landing.
                levelNum = levelNum % LevelNames.Length + 1; //After the last level, back to the first
            }//Checks to see if the player has landed on the station. If so, moves to next level
             //Each loop proccesses a specific force on the ship
            foreach (Wells well in level.gravitywell)
            {
                level.player.speed += Velocities.Velocity(level.player, well);
                // Crashing into a well only happens on hard. The crash also clears exists, so the
                // well stops drawing its dot and cannot be switched on again.
                if (level.player.playerRect.Intersects(well.rect)&&difficult) //Checks to see if player collided with a gravity well; if so, ship is deleted and no speed changes
                {
                    level.explosions.Add(new Explosion(level.player.pos));
                    level.player.alive = false;
                    well.exists = false;                    
                    playExplosion();
                }
            }
            foreach (BlackHole blackHole in level.blackHoles)
            {
                level.player.speed += Velocities.VelocityB(level.player, blackHole);
                if (blackHole.rect.Intersects(level.player.playerRect)) //Checks to see if player collided with a black hole - currently does nothing special
                {
                }
            }
            foreach (WhiteHole whiteHole in level.whiteHoles)
                level.player.speed += Velocities.VelocityF(level.player, whiteHole);

            //Checks if the player is above the Max Speed
            if (level.player.speed.X > level.maxSpeed)
            {
                // This is the same per-axis clamp as for asteroids, so diagonal speed can reach
                // about 1.41 times maxSpeed.
                level.player.speed.X = level.maxSpeed;
            }
            //Opposite check for Player
            if (level.player.speed.X < -1 * level.maxSpeed)
            {
                level.player.speed.X = -1 * level.maxSpeed;
            }
            //Repeats above comparisons for the Y vector
            if (level.player.speed.Y > level.maxSpeed)
            {
                level.player.speed.Y = level.maxSpeed;
            }
            //Opposite check on the Y vector
            if (level.player.speed.Y < -1 * level.maxSpeed)
            {
                level.player.speed.Y = -1 * level.maxSpeed;
            }
            // The left trigger runs from 0 to 1, giving a factor from 0.75 down to 0.75 - 1/3 ≈
            // 0.417, which is passed to the camera.
            float scalefactor = (0.75f - (GamePad.GetState(whocontrols).Triggers.Left)/3); //Scaling factor based on how far the left trigger is pressed
            level.player.pos += (level.player.speed); //Adds the altered speeds to the players position
            level.player.MoveRectangle(level.player);
            // Only the first force field that reports a hit changes the speed. The break keeps
            // overlapping fields from stacking several rebounds in one frame. The test uses the
            // rectangle already moved to the new position, so the bounce shows up in the next
            // frame's movement.
            foreach (Forcefields forcefield in level.forceFields) //Checks the ship for a bounce for every forcefield
                if (Rebound(forcefield, level.player) != new Vector2(0))
                {
                    level.player.speed += Rebound(forcefield, level.player);
                    break;
                }
            camera.UpdateCamera(level.player.pos, scalefactor);
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            //Checks to see if you are pressing the exit button on the start menu
            if (GamePad.GetState(whocontrols).Buttons.Back == ButtonState.Pressed && gameplaying==false)
                Exit();
            //Checks to see if you are pressing the return to start button
            if (GamePad.GetState(whocontrols).Buttons.Back == ButtonState.Pressed && previousGamePadState.Buttons.Back == ButtonState.Released && gameplaying == true)
            {
                // Back is edge-triggered here, so holding it restarts only once. This also works
                // while the ship is dead, which is how the dead message's restart works.
                paused = false;
                RestartLevel();
            }
            //Checks to see if we're at a level, without pause and end of level stuff
            if (GamePad.GetState(whocontrols).Buttons.Start == ButtonState.Pressed && previousGamePadState.Buttons.Start == ButtonState.Released &&
                gameplaying && !finishedLevel && !startedLevel && level.player.alive)
            {
                // Pausing needs a live ship in a running level, so the dead, intro and end screens
                // cannot be paused.
                if (paused)
                {
                    paused = false;
                    // The guards matter because the music cue is only played when music is on.
                    // Otherwise it stays idle.
                    if (myCue.IsPaused)
                    {
                        myCue.Resume();
                    }
                }
                else
                {
                    paused = true;
                    if (myCue.IsPlaying)
                    {
                        myCue.Pause();
                    }
                }
            }

            //Checks to see if you're closing the current level and going to the menu
            if (GamePad.GetState(whocontrols).Buttons.Y == ButtonState.Pressed && previousGamePadState.Buttons.Y == ButtonState.Released && gameplaying && paused)
            {
                // Y also switches on well 0. Returning to the menu is therefore only allowed while
                // paused, when UpdateGame is not running.
                level.Dispose();
                gameplaying = false;
                paused = false;
                gamemenu = true;

                // The music is stopped here, and Start Game fetches a new music cue through
                // playMusic.
                if (!myCue.IsStopped)
                {
                    myCue.Stop(AudioStopOptions.Immediate);
                }
            }
            
            // The branches are exclusive and checked in priority order: a running level, then the
            // end screen, then the intro, then the menu.
            if (gameplaying && !finishedLevel && !startedLevel && !paused) //Checks to see if we're at a level, with pause and end of level stuff
            {
                //Check to see if the game is paused before calling an update
                UpdateGame(gameTime);
            }
            else if (finishedLevel) //Checks if you're beating a level
            {
                UpdateLevelEnd(gameTime);
            }
            else if (startedLevel) //Checks if you're in the "PLAYER 1" state
            {
                UpdateLevelStart(gameTime);
            }
            else if (gamemenu) //Checks the player's control of the menu system
            {
                UpdateMenu(gameTime);
            }
            // This is read after all handling, so next frame's Pressed/Released comparisons see
            // this frame as the previous one. Only the whocontrols pad is tracked.
            previousGamePadState = GamePad.GetState(whocontrols); //Keeps track of the controller states for debounce
            // This runs the added components, including the gamer services component and the save
            // device that raise the storage events.
            base.Update(gameTime); 
        }
        /// <summary>
        /// Updates the game itself.
        /// </summary>
        /// <param name="gameTime"></param>
        public void UpdateGame(GameTime gameTime)
        {
            // Wells are cleared every frame and switched back on only while their face button is
            // held. Releasing a button turns its well off on the next update.
            TurnoffWells();
            ControllerWells(); //Checks the controls, allowing you to turn on wells
            if (level.player.alive)
            {
                UpdateShip(); //Updates the ship; little redundant, but no other game has this yet
            }
            UpdateAsteroids(); //Updates ALL asteroids, including players
            UpdateExplosions(); //Updates explosions
            level.station.UpdateStation(); //Updates the space station
            level.UpdateField(); //Updates the forcefield's glint
            foreach (Backgrounds background in level.backgrounds)
            {
                background.UpdateBackgrounds(level.player);
            }
        }
       /// <summary>
       /// Controls the explosions
       /// </summary>
        public void UpdateExplosions()
        {
            foreach (Explosion explosion in level.explosions)
            {
                if (explosion.active)
                {
                    explosion.UpdateExplosion();
                }
            }
        }

        /// <summary>
        /// Checks for level completion and updates it if necessary
        /// </summary>
        /// <param name="gameTime"></param>
        public void UpdateLevelEnd(GameTime gameTime)
        {
            // This runs every frame while the end screen is shown. levelNum only goes up by one
            // per landing, and the menu keeps it at or below highestLevel, so one increment brings
            // the two level and the save happens once. After the wrap back to level 1, nothing new
            // is unlocked.
            if(levelNum > highestLevel)
            {
                highestLevel++;
                Save(whocontrols);
            }

            //Checks for input of any kind to load a new one
            //Inputs: A, Start
            if (GamePad.GetState(whocontrols).Buttons.Start == ButtonState.Pressed &&
                previousGamePadState.Buttons.Start == ButtonState.Released)
            {
                // finishedLevel is cleared before LoadLevel, which sets startedLevel, so the next
                // frame shows the new level's intro.
                finishedLevel = false;
                level.Dispose();
                LoadLevel();
            }

            if (GamePad.GetState(whocontrols).Buttons.A == ButtonState.Pressed &&
                previousGamePadState.Buttons.A == ButtonState.Released)
            {
                finishedLevel = false;
                level.Dispose();
                LoadLevel();
            }
        }

        /// <summary>
        /// The buttons are edge-triggered. An A or Start press that left the end screen and is
        /// still held does not also dismiss the next level's intro. The camera zoom works during
        /// the intro.
        /// </summary>
        public void UpdateLevelStart(GameTime gameTime)
        {
            //Inputs: Start, A, B, X, Y
            if (GamePad.GetState(whocontrols).Buttons.Start == ButtonState.Pressed && previousGamePadState.Buttons.Start == ButtonState.Released)
            {
                startedLevel = false;
            }
            if (GamePad.GetState(whocontrols).Buttons.A == ButtonState.Pressed && previousGamePadState.Buttons.A == ButtonState.Released)
            {
                startedLevel = false;
            }
            if (GamePad.GetState(whocontrols).Buttons.B == ButtonState.Pressed && previousGamePadState.Buttons.B == ButtonState.Released)
            {
                startedLevel = false;
            }
            if (GamePad.GetState(whocontrols).Buttons.X == ButtonState.Pressed && previousGamePadState.Buttons.X == ButtonState.Released)
            {
                startedLevel = false;
            }
            if (GamePad.GetState(whocontrols).Buttons.Y == ButtonState.Pressed && previousGamePadState.Buttons.Y == ButtonState.Released)
            {
                startedLevel = false;
            }
            float scalefactor = (0.75f - (GamePad.GetState(whocontrols).Triggers.Left) / 3);
            camera.UpdateCamera(level.player.pos, scalefactor);
        }
        /// <summary>
        /// Controls all the menu stuff
        /// </summary>
        /// <param name="gameTime"></param>
        public void UpdateMenu(GameTime gameTime)
        {
            if (menuNum == 0) //Checks for first run through
            {
                for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
                {
                    // saveDevice stays null until PromptMe, so the prompt opens only once. The
                    // first pad to press Start becomes whocontrols.
                    if (GamePad.GetState(index).Buttons.Start == ButtonState.Pressed && saveDevice == null)
                    {
                        whocontrols = index;
                        PromptMe();
                        break;
                    }
                }
                // saveDeviceSelected is set from the DeviceSelected event, so this check repeats
                // each frame until storage has been chosen.
                if (saveDeviceSelected)
                {
                    menuNum = 1;
                    Load();
                    levelNum = global.highestLevel;
                    // A highestLevel of 0 means nothing is unlocked yet, and it is treated as
                    // level 1, as in LoadContent and Load.
                    if (global.highestLevel == 0)
                    {
                        levelNum = 1;
                    }
                    currentmenu = new Menu(font, 1, global);
                    menuItem = currentmenu.menuItems[menuChoiceNum];
                    menuItem.colour = Color.Red;
                }
            }

            if (menuNum == 1)
            {
                // Holding repeats the step. The first step comes from the edge check below. After
                // 30 frames held another step fires, and subtracting 10 makes later steps fire
                // every 10 frames (at 30, 40, 50 and so on).
                if (GamePad.GetState(whocontrols).DPad.Down == ButtonState.Pressed || GamePad.GetState(whocontrols).ThumbSticks.Left.Y < -0.3f)
                {
                    pushDown++;
                    if (pushDown == 30)
                    {
                        MenuMoveDown();
                        pushDown -= 10;
                    }
                }

                if (GamePad.GetState(whocontrols).DPad.Up == ButtonState.Pressed || GamePad.GetState(whocontrols).ThumbSticks.Left.Y > 0.3f)
                {
                    pushUp++;
                    if (pushUp == 30)
                    {
                        MenuMoveUp();
                        pushUp -= 10;
                    }
                }

                // The counter resets only when the D-pad is released and the stick is back inside
                // the 0.3 dead zone.
                if (GamePad.GetState(whocontrols).DPad.Down == ButtonState.Released && GamePad.GetState(whocontrols).ThumbSticks.Left.Y > -0.3f)
                {
                    pushDown = 0;
                }
                if(GamePad.GetState(whocontrols).DPad.Up == ButtonState.Released && GamePad.GetState(whocontrols).ThumbSticks.Left.Y < 0.3f)
                {
                    pushUp = 0;
                }
                if ((GamePad.GetState(whocontrols).DPad.Down == ButtonState.Pressed && previousGamePadState.DPad.Down == ButtonState.Released) ||
                (GamePad.GetState(whocontrols).ThumbSticks.Left.Y < -0.3f && previousGamePadState.ThumbSticks.Left.Y > -0.3f))
                {
                    MenuMoveDown();
                }
                if ((GamePad.GetState(whocontrols).DPad.Up == ButtonState.Pressed && previousGamePadState.DPad.Up == ButtonState.Released) ||
                (GamePad.GetState(whocontrols).ThumbSticks.Left.Y > 0.3f && previousGamePadState.ThumbSticks.Left.Y < 0.3f))
                {
                    MenuMoveUp();
                }

                if (GamePad.GetState(whocontrols).Buttons.A == ButtonState.Pressed && previousGamePadState.Buttons.A == ButtonState.Released)
                {
                    MenuChoiceA();
                }
                if ((GamePad.GetState(whocontrols).DPad.Right == ButtonState.Pressed && previousGamePadState.DPad.Right == ButtonState.Released) ||
                (GamePad.GetState(whocontrols).ThumbSticks.Left.X > 0.3f && previousGamePadState.ThumbSticks.Left.X < 0.3f))
                {
                    MenuChoiceRight();
                }
                if((GamePad.GetState(whocontrols).DPad.Left == ButtonState.Pressed && previousGamePadState.DPad.Left == ButtonState.Released) ||
                (GamePad.GetState(whocontrols).ThumbSticks.Left.X < -0.3f && previousGamePadState.ThumbSticks.Left.X > -0.3f))
                {
                    MenuChoiceLeft();
                }

                // This uses the same 30-then-every-10-frames repeat as up and down.
                if (GamePad.GetState(whocontrols).DPad.Left == ButtonState.Pressed || GamePad.GetState(whocontrols).ThumbSticks.Left.X < -0.3f)
                {
                    pushLeft++;
                    if (pushLeft == 30)
                    {
                        MenuChoiceLeft();
                        pushLeft -= 10;
                    }
                }
                if (GamePad.GetState(whocontrols).DPad.Right == ButtonState.Pressed || GamePad.GetState(whocontrols).ThumbSticks.Left.X > 0.3f)
                {
                    pushRight++;
                    if (pushRight == 30)
                    {
                        MenuChoiceRight();
                        pushRight -= 10;
                    }
                }

                if (GamePad.GetState(whocontrols).DPad.Right == ButtonState.Released && GamePad.GetState(whocontrols).ThumbSticks.Left.X < 0.3f)
                {
                    pushRight = 0;
                }
                if (GamePad.GetState(whocontrols).DPad.Left == ButtonState.Released && GamePad.GetState(whocontrols).ThumbSticks.Left.X > -0.3f)
                {
                    pushLeft = 0;
                }
            }
        }

        public void MenuMoveUp()
        {
            menuItem.colour = Color.White;
            menuChoiceNum--;
            // The highlight stops at the top item instead of wrapping.
            if (menuChoiceNum < 0)
            {
                menuChoiceNum++;
            }
            menuItem = currentmenu.menuItems[menuChoiceNum];
            menuItem.colour = Color.Red;
        }

        public void MenuMoveDown()
        {
            menuItem.colour = Color.White;
            menuChoiceNum++;
            // The highlight stops at the last item instead of wrapping.
            if (menuChoiceNum > currentmenu.menuItems.Count - 1)
            {
                menuChoiceNum--;
            }
            menuItem = currentmenu.menuItems[menuChoiceNum];
            menuItem.colour = Color.Red;
        }

        public void MenuChoiceA()
        {
            // Options are chosen by their displayed text, so these strings must match the Menu
            // text exactly. Each toggle rewrites its label so the next press takes the opposite
            // branch. Changed settings are written by the Save in LoadLevel.
            if (menuItem.menuString == "Start Game") //Start the game
            {
                playMusic();
                LoadLevel();
            }
            else if (menuItem.menuString == "Music: ON") //Turns music off
            {
                musicOn=false;
                global.musicOn = false;
                menuItem.menuString = "Music: OFF";
            }
            else if (menuItem.menuString == "Music: OFF") //Turns music on
            {
                musicOn=true;
                global.musicOn = true;
                menuItem.menuString = "Music: ON";
            }
            else if (menuItem.menuString == "Sound Effects: ON") //Turns sound effects off
            {
                seOn = false;
                global.seOn = false;
                menuItem.menuString = "Sound Effects: OFF";
            }
            else if (menuItem.menuString == "Sound Effects: OFF") //Turns sound effects on
            {
                seOn = true;
                global.seOn = true;
                menuItem.menuString = "Sound Effects: ON";
            }
            else if (menuItem.menuString == "Difficulty: Hard") //Changes difficulty to easy
            {
                difficult = false; //NOT!
                global.easy = true;
                menuItem.menuString = "Difficulty: Easy";
            }
            else if (menuItem.menuString == "Difficulty: Easy") //Changes difficulty to hard
            {
                difficult = true;
                global.easy = false;
                menuItem.menuString = "Difficulty: Hard";
            }
            else if (menuItem.menuString == "Exit Game") //Exits the game
            {
                Exit();
            }
        }

        public void MenuChoiceRight()
        {
            // This keeps levelNum between 1 and highestLevel, which LevelNames[levelNum - 1]
            // relies on.
            if (levelNum < highestLevel && menuItem.menuString == "Level") //Increases the level you'll go to
            {
                levelNum++;
            }
        }

        public void MenuChoiceLeft()
        {
            if (levelNum > 1 && menuItem.menuString == "Level") //Decreases the level you'll go to
            {
                levelNum--;
            }
        }

        public void DrawShip(GameTime gameTime)
        {
            if (level.player.alive)
            {
                foreach (Line line in level.player.lines) //Draws a line for each half of the ship if it's alive
                {
                    spriteBatch.Draw(yellow,
                    new Rectangle((int)line.pos.X - 15, (int)line.pos.Y - 15, (int)line.length, 15),
                    null, Color.WhiteSmoke, line.angle, new Vector2(0, 7.5f), 0, 0);

                }
                // animationcount is in degrees, and 2π·n/360 converts it to radians, so 90 gives
                // π/2.
                spriteBatch.Draw(
                spaceship, //What to draw
                level.player.playerRect, //Where to draw it
                null, //What part of the sprite we'll draw
                Color.White, //Tints it
                (float)(2 * Math.PI * level.player.animationcount / 360), //How much to rotate
                new Vector2(15, 15), //Sets the primary origin point
                0, //Flip status
                0.0f); //Depth to display it at            
            }
        }

        public void DrawAsteroids(GameTime gameTime)
        {
            foreach (Asteroid asteroid in level.asteroids) //Draws the normal asteroid graphic if alive
                if (asteroid.alive)
                {
                    if (!asteroid.heavy)
                    {
                        spriteBatch.Draw(
                        asteroidgraphic,
                        asteroid.astRect,
                        Color.White);
                    }
                    else if (asteroid.heavy) //Draws agate if alive
                    {
                        spriteBatch.Draw(
                        asteroidgraphic,
                        asteroid.astRect,
                        null,
                        Color.White,
                        0.0f,
                        new Vector2(0, 0),
                        SpriteEffects.FlipHorizontally,
                        0.0f);

                        spriteBatch.Draw(
                        asteroidgraphic,
                        asteroid.astRect,
                        null,
                        Color.Gray,
                        0.0f,
                        new Vector2(0, 0),
                        SpriteEffects.FlipHorizontally,
                        0.0f);
                    }
                }
        }
        public void DrawWells(GameTime gameTime)
        {
            foreach (Wells well in level.gravitywell)
            {
                if (well.exists)
                {
                    spriteBatch.Draw(well.wellgraphic, //Draws the red dot if it exists
                    well.startpos,
                    Color.White);
                }

                // Wells that are off are dimmed with half-transparent black. Wells that are on get
                // a 40×40 halo starting 5 pixels out and a colour tint.
                if (!well.alive) //Draws border if it's off
                {
                    spriteBatch.Draw(well.wellgraphic,
                    well.startpos,
                    Color.Black * 0.5f);
                }
                if (well.alive) //Draws border and effect if on
                {
                    spriteBatch.Draw(circle,
                    new Rectangle((int)well.startpos.X - 5, (int)well.startpos.Y - 5, 40, 40),
                    null,
                    well.wellcolour * 0.3f);

                    spriteBatch.Draw(well.wellgraphic,
                    well.startpos,
                    well.wellcolour * 0.5f);
                }
            }
        }
        public void DrawFfields(GameTime gameTime)
        {
            foreach (Forcefields forcefield in level.forceFields)
            {
                // The glint frame comes from level.glintcount, which level.UpdateField advances
                // during play.
                spriteBatch.Draw(glint, //Draws the glint
                forcefield.rect,
                level.glintrect[level.glintcount],
                Color.White);

                spriteBatch.Draw(ffieldgraphic, //Draws the force field
                forcefield.rect,
                Color.White);
            }
        }

        public void DrawExplosions(GameTime gameTime)
        {
            foreach (Explosion explosion in level.explosions)
            {
                if (explosion.active)
                {
                    spriteBatch.Draw(explosionEffect,
                    new Rectangle((int)explosion.pos.X - 15, (int)explosion.pos.Y - 15, 60, 60),
                    explosion.animationRect[explosion.framei, explosion.framej],
                    Color.White);
                }
            }
        }

        public void DrawBlackHoles(GameTime gameTime)
        {
            foreach (BlackHole blackhole in level.blackHoles)
            {
                spriteBatch.Draw(
                blackholegraphic, //What to draw
                new Rectangle((int)blackhole.pos.X - 25, (int)blackhole.pos.Y - 25, 80, 80), //Where to draw it
                null, //What part of the sprite we'll draw
                Color.White, //Tints it
                (float)(2 * Math.PI * level.station.animationcount / 360), //How much to rotate
                new Vector2(40, 40), //Sets the primary origin point
                0, //Flip status
                0.0f); //Depth to display it at
            }
        }

        public void DrawWhiteHoles(GameTime gameTime)
        {
            foreach (WhiteHole whitehole in level.whiteHoles)
            {
                // The divisor of -360 makes white holes turn at the black holes' rate in the other
                // direction. Both use the station's animationcount.
                spriteBatch.Draw(
                whiteholegraphic, //What to draw
                new Rectangle((int)whitehole.pos.X - 25, (int)whitehole.pos.Y - 25, 80, 80), //Where to draw it
                null, //What part of the sprite we'll draw
                Color.White, //Tints it
                (float)(2 * Math.PI * level.station.animationcount / -360), //How much to rotate
                new Vector2(40, 40), //Sets the primary origin point
                0, //Flip status
                0.0f); //Depth to display it at
            }
        }

        public void DrawStation(GameTime gameTime)
        {
            // Dividing by 720 makes the station turn at half the black holes' rate.
            spriteBatch.Draw(
            station, //What to draw
            level.station.drawrect, //Where to draw it
            null, //What part of the sprite we'll draw
            Color.White, //Tints it
            (float)(2 * Math.PI * level.station.animationcount / 720), //How much to rotate
            new Vector2(30, 30), //Sets the primary origin point
            0, //Flip status
            0.0f); //Depth to display it at
        }

        public void DrawLevelEnd(GameTime gameTime)
        {
            DrawBlackOutline("Good job. Press Start to continue", level.player.pos, font); //Draws Level End Screen
        }
        public void DrawLevelStart(GameTime gameTime)
        {
            // levelNum is 1-based, so level 1 shows LevelNames[0].
            DrawBlackOutline(LevelNames[levelNum - 1],
                new Vector2(level.startLevelMessPlace.X, level.startLevelMessPlace.Y - 50),
                font); //Draws Level Name
            DrawBlackOutline(level.startLevelMess, level.startLevelMessPlace, font); //Draws Level Start Message
        }
        public void DrawPauseMenu(GameTime gameTime)
        {
            DrawBlackOutline("Paused Press START to continue.\n\nPress BACK to restart the level.\n\nPress Y to go to the main menu.", level.player.pos, font); //Draws Pause Message
        }
        public void DrawDeadMessage(GameTime gameTime)
        {
            DrawBlackOutline("Exploded. Push BACK to restart", level.player.pos, font); //Draws Dead Message
        }
        public void DrawBackdrop(GameTime gameTime)
        {
            foreach (Backgrounds background in level.backgrounds)
            {
                // backdropnum must index one of the four loaded backdrops, 0 to 3.
                spriteBatch.Draw(backdrop[background.backdropnum], background.backrect, Color.White); //Draws the background
            }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);

           

            if (gameplaying) //If the game is playing
            {
                //Graphics, things that move in relation to our main movable camera
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, camera.camerTrans);
                DrawBackdrop(gameTime);
                DrawBlackHoles(gameTime);
                DrawShip(gameTime);
                DrawWells(gameTime);
                DrawFfields(gameTime);
                DrawAsteroids(gameTime);
                DrawWhiteHoles(gameTime);
                DrawStation(gameTime);
                DrawExplosions(gameTime);

                spriteBatch.End();

                //Hud elements, stuff that moves with our secondary non-mobile camera
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, camera.cameraInfo);                             
                //Checks to see if we need to show stuff
                if (finishedLevel)
                {   //Grey out background
                    // The overlay is 1280×720 and centred on the player, the size of the back
                    // buffer. Several overlays can be drawn in the same frame, each darkening the
                    // scene further.
                    spriteBatch.Draw(square, new Rectangle(
                (int)level.player.pos.X - 640, (int)level.player.pos.Y - 360, 1280, 720), Color.Black * 0.50f);
                    //Level Ending Screen
                    DrawLevelEnd(gameTime);
                }
                if (!level.player.alive) //Checks to see if the player is dead
                { //Grey out background
                    spriteBatch.Draw(square, new Rectangle(
                (int)level.player.pos.X - 640, (int)level.player.pos.Y - 360, 1280, 720), Color.Black * 0.50f);
                    DrawDeadMessage(gameTime);
                }
                if (startedLevel) //Checks to see if we're in the start level mode
                {   //Grey out background
                    spriteBatch.Draw(square, new Rectangle(
                (int)level.player.pos.X - 640, (int)level.player.pos.Y - 360, 1280, 720), Color.Black * 0.50f);
                    //Level Start Screen
                    DrawLevelStart(gameTime);
                }
                if (paused) //Checks to see if the game is paused
                {
                    //Game is paused; "Grey out background"
                    spriteBatch.Draw(square, new Rectangle(
                (int)level.player.pos.X - 640, (int)level.player.pos.Y - 360, 1280, 720), Color.Black * 0.50f);
                    //Pause Menu
                    DrawPauseMenu(gameTime);
                }       
                spriteBatch.End();
            }
            else if (gamemenu)
            {
                spriteBatch.Begin();
                //Start Menu Draw
                spriteBatch.Draw(spacefield, new Vector2(0, 0), Color.White); //Draws the background
                currentmenu.DrawMenu(gameTime, spriteBatch, LevelNames[levelNum - 1], menuNum); //Draws the menu
                spriteBatch.End();
            }
            
        }
        //Method to draw outlined text for messages
        public void DrawBlackOutline(string message, Vector2 pos, SpriteFont thisfont)
        {
            // Four black copies offset by one pixel form the outline. The white copy must be drawn
            // last so it sits on top.
            spriteBatch.DrawString(thisfont, message, new Vector2(pos.X - 1, pos.Y), Color.Black); //All these draw an outline on the fonts
            spriteBatch.DrawString(thisfont, message, new Vector2(pos.X + 1, pos.Y), Color.Black);
            spriteBatch.DrawString(thisfont, message, new Vector2(pos.X, pos.Y - 1), Color.Black);
            spriteBatch.DrawString(thisfont, message, new Vector2(pos.X, pos.Y + 1), Color.Black);
            spriteBatch.DrawString(thisfont, message, pos, Color.White);
        }
    }
}
