using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;

namespace Gravity_Well
{
   
    /// <summary>
    /// Builds a level from a text grid in which each character is one 30 px tile.
    /// </summary>
    public class Level : IDisposable
    {
        #region Content
        /// <summary>
        /// Owns every texture loaded for this level. Dispose unloads them all together.
        /// </summary>
        private ContentManager content;
        public ContentManager Content
        {
            get { return content; }
        }
        #endregion

        public Wells[] gravitywell;//the possible wells in each level
        public Ship player;//the player
        public Texture2D[] wellsgraphic;//the graphic for the wells
        public Station station;//the station
        public Texture2D square;//texture of a square
        public List<Forcefields> forceFields;//list of force fields
        public List<Asteroid> asteroids;//possible asteroids
        public List<BlackHole> blackHoles;//possible black holes
        public List<WhiteHole> whiteHoles;//possible white holes
        public List<Explosion> explosions;//list of explosions being used
        public string startLevelMess;//start level message and position
        public Vector2 startLevelMessPlace;
        public Rectangle[] glintrect;//color glint around the station for galaxy end
        public int glintcount;//which glint is using
        public Rectangle limitRect;//rectangle which detects when the ship has left the map, resetting the game
        public bool asteroidCreated;//checks wether a new asteroid is created, a new one is created every time the player bounces off a non-heavy asteroid
        public List<Backgrounds> backgrounds;//list of backgrounds
        public int animationcount;//which frame the background glint is up to
        public Vector2[] finalcredits = new Vector2[4];


        public float maxSpeed = 10;//speed limits
        public float maxASpeed = 2;

        int gridWidth;//the level is setup based on an number of letters arranged as a grid and is stored in tiletypes so different FILES can be easily loaded, therefore this is how many letters there are in the sceen space
        int gridheight;
        char[,] tiletype;
        private int levelWidth;
        private int levelHeight;
        public Global global;//global info

        private static Random random = new Random();//to be used for the random generators


        public Level(IServiceProvider serviceProvider, string path, Global globalpass, int levelnum)//sets up the level by getting the content, getting the message and loading each tyle in the level
        {
            content = new ContentManager(serviceProvider, "Content");
            square = Content.Load<Texture2D>("Graphics\\30square");
            global = globalpass;
            startLevelMess = GetLevelMessage(levelnum);
            startLevelMessPlace = new Vector2(0, 0);
            wellsgraphic = new Texture2D[4];
            wellsgraphic[0] = Content.Load<Texture2D>("Graphics\\Y");
            wellsgraphic[1] = Content.Load<Texture2D>("Graphics\\B");
            wellsgraphic[2] = Content.Load<Texture2D>("Graphics\\A");
            wellsgraphic[3] = Content.Load<Texture2D>("Graphics\\X");
            
            // Slot i sits 4*i px further up and left with a fixed 60x60 size. Slot 0 is at (90,90)
            // and slot 29 at (-26,-26).
            glintrect = new Rectangle[30];

            for (int i = 0; i < 30; i++)
            {
                glintrect[i] = new Rectangle(90 - (4 * i), 90 - (4 * i), 60, 60);
            }

            animationcount = 0;
            glintcount = 0;

            backgrounds = new List<Backgrounds>();

            // Must run after backgrounds is created, because it adds to that list.
            GenerateBackgrounds();
            
            gravitywell = new Wells[4];
            
            for(int i=0;i<4;i++)
            {
                // Placeholder wells with controller 5, which gives black, and exists false. A well
                // letter missing from the file leaves its placeholder in place.
                gravitywell[i] = new Wells(new Vector2(0, 0), 5, wellsgraphic[0], false);
                
            }

            // These lists must exist before the grid is read, because LoadGameLevel adds to them.
            blackHoles = new List<BlackHole>();
            forceFields = new List<Forcefields>();
            asteroids = new List<Asteroid>();
            
            explosions = new List<Explosion>();
            whiteHoles = new List<WhiteHole>();
            
            List<string> stringSet = new List<string>();
            //reads the txt file and loads it into a stringSet Character array
            using (StreamReader reader = new StreamReader(TitleContainer.OpenStream(path)))
            {
                string line = reader.ReadLine();
                // The first line sets the width that every later line must match.
                int width = line.Length;

                while (line != null)
                {
                    stringSet.Add(line);
                    if (line.Length != width)
                        throw new Exception(string.Format("The length of line {0} is different from all preceeding lines.", stringSet.Count));
                    line = reader.ReadLine();
                }
                gridWidth = width;
                gridheight = stringSet.Count;
                tiletype = new char[width, stringSet.Count];

                for (int y = 0; y < gridheight; ++y)
                    for (int x = 0; x < gridWidth; ++x)
                    {
                        char tileType = stringSet[y][x];//goes through the stringSet letter by letter from left to right and passes it into the engine to convert into game objects
                        // Grid column and row are turned into pixels at 30 px per tile. Cell (3,2)
                        // loads at (90,60).
                        LoadGameLevel(tileType, x * 30, y * 30);
                    }

                
            }
        }

        //gets random intgers for the use of the asteroids
        private static int GetRandomInt(int min, int max)
        {
            // Next excludes its upper bound, so the +1 makes max reachable. (1,100) returns 1 to
            // 100.
            return random.Next(min, max + 1);
        }

        public void LoadGameLevel(char letter, int x, int y)//gets the actual positions in an x and y format, takes in a letter and loads it into the game accordingly
        { 
            Vector2 position = new Vector2(x, y);
            switch (letter)
            {
                case 'Y':
                    // Each well letter fills a fixed slot. A repeated letter overwrites the
                    // earlier well.
                    gravitywell[0] = new Wells(position, 0, wellsgraphic[0], true);
                    break;

                case 'B':
                    gravitywell[1] = new Wells(position, 1, wellsgraphic[1], true);
                    break;

                case 'A':
                    gravitywell[2] = new Wells(position, 2, wellsgraphic[2], true);
                    break;

                case 'X':
                    gravitywell[3] = new Wells(position, 3, wellsgraphic[3], true);
                    break;

                case 'b':
                    blackHoles.Add(new BlackHole(position));
                    break;

                case 'a':
                    // Spin is 0.001 to 0.1 per step. The asteroid starts at rest.
                    asteroids.Add(new Asteroid(position, false, this, GetRandomInt(1, 100) / 1000f, 0, 0));
                    break;

                case '8':
                    // '8' moves up, '2' down, '6' right and '4' left, each at 1 px per step.
                    asteroids.Add(new Asteroid(position, false, this, GetRandomInt(1, 100) / 1000f, 0, -1));
                    break;

                case '6':
                    asteroids.Add(new Asteroid(position, false, this, GetRandomInt(1, 100) / 1000f, 1, 0));
                    break;

                case '2':
                    asteroids.Add(new Asteroid(position, false, this, GetRandomInt(1, 100) / 1000f, 0, 1));
                    break;

                case '4':
                    asteroids.Add(new Asteroid(position, false, this, GetRandomInt(1, 100) / 1000f, -1, 0));
                    break;

                case 'h':
                    asteroids.Add(new Asteroid(position, true, this, 0, 0, 0));
                    break;

                case 'w':
                    whiteHoles.Add(new WhiteHole(position));
                    break;

                case 'f':
                    forceFields.Add(new Forcefields(position));
                    break;

                case 'P':
                    // If there is more than one 'P', the last one read wins, along with the
                    // message place and bounds that come from it.
                    player = new Ship(position);
                    startLevelMessPlace = new Vector2(player.pos.X - 450, player.pos.Y - 250);
                    // A 10000 px square whose centre is the ship's start point.
                    limitRect = new Rectangle((int)player.pos.X - 5000, (int)player.pos.Y - 5000, 10000, 10000);
                    break;

                case 'S':
                    station = new Station(position);
                    break;

                case '1':
                    finalcredits[0]=position;
                    break;

                case '3':
                    finalcredits[1] = position;
                    break;

                case '7':
                    finalcredits[2] = position;
                    break;

                case '9':
                    finalcredits[3] = position;
                    break;
            
                // 'g' falls through to default and places nothing.
                case 'g':
            
                default:
                    break;
            }
        }

        public void UpdateField()//updates the color change in the station field
        {
            // The glint moves on one slot every 4 calls, so all 30 slots cycle every 120 calls.
            animationcount++;
            if (animationcount == 4)
            {
                glintcount++;
                if (glintcount == 30)
                {
                    glintcount = 0;
                }
                animationcount = 0;
            }
        }

        public void GenerateBackgrounds()//generates backgrounds
        {
            // 30x30 tiles of 2000x1230. Their top-left corners run from x -22000 to 36000 and from
            // y -19680 to 15990.
            for (int j = 0; j < 30; j++)
            {
                for (int i = 0; i < 30; i++)
                {
                    backgrounds.Add(new Backgrounds(new Vector2(-20000 + (2000 * i), -18450 + (1230 * j)), this, j, i));
                }
            }

        }

        public string GetLevelMessage(int levelnum)//loads messages wheich either appear at the start of the galaxy or at the start of galaxies
        {
            // Numbers with no case of their own get "Good Luck!".
            switch(levelnum)
            {
                case 1:
                    return "Welcome to the High Gravity Wells team.\n\n Lets start with the basics. Your job is to get that spaceship into that spaceport.\nTo do this you need to operate the High Gravity Wells dotted about space.\nEach one can be operated from the remote control pad in front of you.\nJust hold to turn them on, and relase to turn off\nIf you fly into deep space push BACK to reset everything.\n\nGood Luck!";


                case 2:
                    return "I see everything's spread out here.\nDon't worry, just pull that left trigger to zoom out and find the spaceport.";

                case 3:
                    return "Hmmm, energy fields, or 'force fields' as most people call 'em.\nThese have been popping up throughout space.\nThey can't harm you, but the ship will bounce straight off them.\nTry and maneuver the ship past them.";

                case 4:
                    return "Be careful- asteroids.\nThese ones have dense concentrations of Element Patern474 in them\nAll that means to you is they're 'Heavy Asteroids',\nthey won't be affected by our High Gravity Wells\nHowever, if you crash the ship into them, expect to see an explosion.\nJust make sure you avoid them.";

                case 5:
                    return "Great more asteroids. And these ones aren't 'Heavy'.\nThey'll move towards the gravity wells same as your ship.\nIf you can, try and make them crash into other asteroids.";

                case 6:
                    return "Woah, Black Hole alert.\nThat thing's got its own gravitational field.\nGet too close and it'll suck you in.\nTry to avoid it. ";

                case 7:
                    return "Well ain't this a sight.\n White Holes, spitting energy and mass back into space.\nThese will repel your ship, and anything else.";

                case 8:
                    return "Hmm, some of the High Gravity Wells have gone missing.\nWell, we're just going to have to dock the ship using just these 2.";

                case 9:
                    return " ";

                case 20:
                    // The text for this level depends on trial status, checked each time it is
                    // built.
                    if (Guide.IsTrialMode)
                    {
                        return "Your trial is almost up.\nThis will be your last level\nTo see more please\npurchase the game.";
                    }
                    else
                    {
                        return "Good Luck";
                    }

                case 18:
                    return " ";

                case 27:
                    return " ";

                case 36:
                    return " ";

                case 45:
                    return " ";

                case 54:
                    return " ";

                case 53:
                    return "I'm impressed, you've made it to the final area.\nLets see if you can finish this.";

                case 55:
                    return " ";

                default:
                    return "Good Luck!";
            }
        }

        /// <summary>
        /// Searches for the first step count i at which the ship's path passes 1524 px horizontally
        /// or 858 px vertically, then places the asteroid there.
        /// </summary>
        public void AddCollisionAsteroid()//on player collision generates a new asteroid infront of the rocket which travels with the rocket
        {
            int i;
            // A ship at rest never meets the test, so nothing is added and asteroidCreated is left
            // unchanged. Speeds below about 0.15 px horizontally and 0.086 px vertically also run
            // out the 9999 steps.
            for (i = 0; i < 9999; i++)
            {
                if ((Math.Abs(player.speed.X * i) > 1524) || (Math.Abs(player.speed.Y * i) > 858))
                {
                    // At speed (10,0), i is 153, so the asteroid is 1520 px ahead and moves at -1
                    // px per step.
                    asteroids.Add(new Asteroid(new Vector2(player.pos.X - 10 + i * player.speed.X, player.pos.Y - 10 + i * player.speed.Y), false, this, 0, -0.1f * player.speed.X, -0.1f * player.speed.Y));
                    asteroidCreated = true;
                    break;
                }
            }
        }

        public void Dispose()
        {
            // Textures such as square and wellsgraphic come from this manager and are unusable
            // after this.
            Content.Unload();
        }

    }
}
