/*
 * Loads one level from a text file of equal-length lines, one character per 30-pixel tile, and
 * builds every object the level holds. The constructor loads textures into a content manager owned
 * by this level, sets up placeholder wells and the 64 backdrop tiles, then passes each character
 * with its pixel position to LoadGameLevel, which adds the matching object. UpdateField advances
 * the glint frame counter, and Dispose unloads the level's content.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.IO;
#endregion

namespace Gravity_Well
{
    /// <summary>
    /// A level built from a grid of tile letters describing wells, hazards, the ship and the station.
    /// </summary>
    public class Level : IDisposable
    {
        /// <summary>
        /// A manager private to this level, so Dispose can unload just this level's assets.
        /// </summary>
        private ContentManager content;
        public ContentManager Content
        {
            get { return content; }
        }

        //Variables
        public Wells[] gravitywell;
        public Ship player;
        public Texture2D[] wellsgraphic;
        public Station station;
        public Texture2D square;
        public List<Forcefields> forceFields;
        public List<Asteroid> asteroids;
        public List<BlackHole> blackHoles;
        public List<WhiteHole> whiteHoles;
        public List<Explosion> explosions;        
        public string startLevelMess;
        public Vector2 startLevelMessPlace;
        /// <summary>
        /// Thirty 60 by 60 glint frames; glintcount cycles over the same 0 to 29 range.
        /// </summary>
        public Rectangle[] glintrect;
        public int glintcount;
        public List<Backgrounds> backgrounds;
        public int animationcount;

        private int gridWidth;
        private int gridheight;
        public float maxSpeed = 10f;
        public float maxASpeed = 2f;
        private char[,] tiletype;

        public Level(IServiceProvider serviceProvider, string path, Global global, int levelnum)
        {
            // Create a new content manager to load content used just by this level.
            content = new ContentManager(serviceProvider, "Content");

            //Instantiate the square texture2D that is basic for the game.
            square = Content.Load<Texture2D>(@"Graphics\30square");            
            // Levels 1 to 8 get their own briefing; any other number gets the default text.
            startLevelMess = GetLevelMessage(levelnum);
            // Stays at (0, 0) unless a 'P' tile sets it relative to the ship.
            startLevelMessPlace = new Vector2(0, 0);

            //Instantiate the gravity well variables
            wellsgraphic = new Texture2D[4];
            // The order Y, B, A, X matches well slots 0 to 3 in LoadGameLevel.
            wellsgraphic[0] = Content.Load<Texture2D>(@"Graphics\Y");
            wellsgraphic[1] = Content.Load<Texture2D>(@"Graphics\B");
            wellsgraphic[2] = Content.Load<Texture2D>(@"Graphics\A");
            wellsgraphic[3] = Content.Load<Texture2D>(@"Graphics\X");

            //Instantiate glint things
            glintrect = new Rectangle[30];
            for (int i = 0; i < 30; i++)
            {
                // Frame i starts at (90 - 4i, 90 - 4i), so the window slides 4 pixels up and left
                // per frame: frame 0 at (90, 90), frame 29 at (-26, -26).
                glintrect[i] = new Rectangle(90 - 4 * i, 90 - 4 * i, 60, 60);
            }
            animationcount = 0;
            glintcount = 0;

            //Instantiate background stars stuff
            backgrounds = new List<Backgrounds>();
            GenerateBackgrounds();

            gravitywell = new Wells[4];
            for (int i = 0; i < 4; i++)
            {
                // Each slot starts as a placeholder at (0, 0) with controller 5 and exists false;
                // only wells named in the file replace theirs, so a level with two wells keeps two
                // placeholders.
                gravitywell[i] = new Wells(new Vector2(0, 0), 5, wellsgraphic[0], false);
            }
            
            //Initialize various lists
            blackHoles = new List<BlackHole>();
            forceFields = new List<Forcefields>();
            asteroids = new List<Asteroid>();
            explosions = new List<Explosion>();
            whiteHoles = new List<WhiteHole>();

            // Load the level file
            int gridWidth;
            List<string> lines = new List<string>();
            using (StreamReader reader = new StreamReader(TitleContainer.OpenStream(path)))
            {
                string line = reader.ReadLine();
                // The first line sets the width that every later line must match.
                gridWidth = line.Length;
                while (line != null)
                {
                    lines.Add(line);
                    // A line of a different length stops loading with an exception naming its
                    // 1-based line number, counted after the line is added.
                    if (line.Length != gridWidth)
                        throw new Exception(String.Format("The length of line {0} is different from all preceeding lines.", lines.Count));
                    line = reader.ReadLine();
                }
            }

            // Allocate the tile grid.
            this.gridheight = lines.Count;
            this.gridWidth = gridWidth;
            // Allocated here with the grid's size, indexed as [x, y].
            tiletype = new char[gridWidth, lines.Count];

            // Loop over every tile position,
            for (int y = 0; y < gridheight; ++y)
            {
                for (int x = 0; x < this.gridWidth; ++x)
                {
                        // Indexing lines[y][x] is safe because every line has the same length;
                        // column 3, row 2 becomes pixel position (90, 60).
                        char tileletter = lines[y][x];
                        LoadGameLevel(tileletter, x*30, y*30);
                }
            }
        }

        private static int GetRandomInt(int min, int max)
        {
            // Next excludes its upper bound, so adding one makes max inclusive: (1, 3) returns 1,
            // 2 or 3.
            return random.Next(min, max + 1);
        }

        /// <summary>
        /// One generator shared by every level, seeded once.
        /// </summary>
        private static System.Random random = new System.Random();

        public void LoadGameLevel(char letter, int x, int y)
        {
            Vector2 pos = new Vector2(x, y);
            // Letters not listed, and 'g', add nothing, so any other character acts as empty
            // space.
            switch (letter)
            {
                //Gravity wells
                case 'Y':
                    // A repeated well letter overwrites the earlier well in that slot, so the last
                    // one read wins.
                    gravitywell[0] = new Wells(pos, 0, wellsgraphic[0], true);
                    break;
                case 'B':
                    gravitywell[1] = new Wells(pos, 1, wellsgraphic[1], true);
                    break;
                case 'A':
                    gravitywell[2] = new Wells(pos, 2, wellsgraphic[2], true);
                    break;
                case 'X':
                    gravitywell[3] = new Wells(pos, 3, wellsgraphic[3], true);
                    break;

                //Black hole
                case 'b':
                    // Black holes, asteroids, white holes and force fields go into lists, so any
                    // number of each may appear.
                    blackHoles.Add(new BlackHole(pos));
                    break;

                //Asteroids
                case 'a':
                    asteroids.Add(new Asteroid(pos, false, this));
                    break;
                case 'h':
                    asteroids.Add(new Asteroid(pos, true, this));
                    break;

                case 'w':
                    whiteHoles.Add(new WhiteHole(pos));
                    break;

                //Player spawn point
                case 'P': //spawn point
                    // A second 'P' replaces the first ship; with no 'P', player stays null.
                    player = new Ship(pos);
                    // Places the briefing 450 left of and 250 above the spawn, so a spawn at (600,
                    // 300) puts it at (150, 50).
                    startLevelMessPlace = new Vector2(player.pos.X - 450, player.pos.Y - 250);
                    break;
                //Station - goal
                case 'S':
                    // As with the ship, the last 'S' wins, and with none station stays null.
                    station = new Station(pos);
                    break;

                //Force Field
                case 'f':
                    forceFields.Add(new Forcefields(pos));
                    break;
                case 'g':
                    break;

            }
        }

        /// <summary>
        /// glintcount steps once every fourth call and wraps from 29 to 0, so one full glint cycle
        /// takes 120 calls.
        /// </summary>
        public void UpdateField()
        {
            //Update the animation frame for forcefields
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

        public void GenerateBackgrounds()
        {
            // Rows i and columns j of an 8 by 8 grid; as each tile ends at its pos, the grid
            // covers X -10000 to 6000 and Y -3690 to 6150, the same eight-tile span each tile
            // jumps by.
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    backgrounds.Add(new Backgrounds(new Vector2(-8000 + 2000 * j, -2460 + 1230 * i), this, i, j));
                }
            }
        }

        public string GetLevelMessage(int levelnum)
        {
            switch (levelnum)
            {
                case 1: return "Welcome to the High Gravity Wells team.\n\n Lets start with the basics. Your job is to get that spaceship into that spaceport.\nTo do this you need to operate the High Gravity Wells dotted about space.\nEach one can be turned on or off from the remote control pad in front of you.\nTry not to hit them, and if you fly into deep space push BACK to reset everything.\n\nGood Luck!";
                case 2: return "I see everything's spread out here.\nDon't worry, just pull that left trigger to zoom out and find the spaceport.";
                case 3: return "Hmmm, energy fields, or 'force fields' as most people call 'em.\nThese have been popping up throughout space.\nThey can't harm you, but the ship will bounce straight off them.\nTry and maneuver the ship past them.";
                case 4: return "Be careful- asteroids.\nThese ones have dense concentrations of Element Patern474 in them\nAll that means to you is they're 'Heavy Asteroids',\nthey won't be affected by our High Gravity Wells\nHowever, if you crash the ship into them, expect to see an explosion.\nJust make sure you avoid them.";
                case 5: return "Great more asteroids. And these ones aren't Heavy.\nThey'll move towards the gravity wells same as your ship.\nIf you can, try and make them crash into other asteroids.";
                case 6: return "Woah, Black Hole alert.\nThat thing's got its own gravitational field.\nGet too close and it'll suck you without spitting you out.\nAvoid at all costs. ";
                case 7: return "Well ain't this a sight.\n A White Hole, spitting energy and mass back into space.\nThese will repel your ship, but be careful, sometimes they spit out asteroids.";
                case 8: return "Hmm, some of the High Gravity Wells have gone missing.\nWell, we're just going to have to dock the ship using just these 2.";
                default: return "Good Luck!";
            }
        }

        /// <summary>
        /// Unloads all content for the level.
        /// </summary>
        public void Dispose()
        {
            // Unloads everything this level's manager loaded, such as the tile and well textures.
            Content.Unload();
        }
    }
}
