/*
 * Builds and draws a menu as a list of text entries chosen by menu number, and keeps a matching
 * set of help strings. Entries read the Global settings only when they are built, so a music or
 * sound toggle shows its new label only after CreateMenuItems runs again. Menu 0 is the title
 * screen with one entry, menu 1 is the main menu, and any other number gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;

namespace Gravity_Well
{
    public class Menu//controls the menu system
    {
        public SpriteFont font;
        public List<MenuItems> menuItems;
        public Global global;
        
        /// <summary>
        /// Index lines up with menuChoice minus one, e.g. choice 3 (music) pairs with menuInfo[2].
        /// The last slot is filled only in trial mode.
        /// </summary>
        public string[] menuInfo;

        public Menu(SpriteFont font, int menuNum, Global global)
        {
            this.font = font;
            this.global = global;

            CreateMenuItems(menuNum);

            // The array has to exist before GenerateMenuInfo writes into it.
            menuInfo = new string[9];
            GenerateMenuInfo();
        }
        
        public void DrawMenu(GameTime gameTime, SpriteBatch spritebatch, string levelName, int menuNum)//draws the menu items onto the screen and identifies if the menu is the opening menu or a normal menu
        {

            // Each entry is drawn at its own position and colour, so the caller must already have
            // begun the SpriteBatch.
            foreach (MenuItems item in menuItems)
            {
                spritebatch.DrawString(font, item.menuString, item.pos, item.colour);

            }

            if (menuNum == 1)//writes the level name onto the menu
            {
                // This falls in the gap between "Level" at y 235 and the music entry at y 305.
                spritebatch.DrawString(font, levelName, new Vector2(300, 270), Color.Yellow);
            }
        }

        public void CreateMenuItems(int menuNum)//construct the menu items if their status allows it
        {
            menuItems = new List<MenuItems>();

            if (menuNum == 0)
            {
                menuItems.Add(new MenuItems("High Gravity Wells\n\n\n\npress start", new Vector2(300, 250), 0, true));
            }
            else if (menuNum == 1)
            {
                string sOnString;
                if (global.seOn)
                {
                    sOnString = "Sound Effects ON";
                }
                else
                {
                    sOnString = "Sound Effects OFF";
                }

                string mOnString;
                if (global.musicOn)
                {
                    mOnString = "Music ON";
                }
                else
                {
                    mOnString = "Music OFF";
                }

                // These highest-level values, 1 and then every nine levels after it, plus 0, get
                // the galaxy label instead of the level label.
                if (global.highestLevel == 0 || global.highestLevel == 1 || global.highestLevel == 10 || global.highestLevel == 19 || global.highestLevel == 28 || global.highestLevel == 37)
                {
                    menuItems.Add(new MenuItems("Begin Galaxy", new Vector2(300, 200), 1, true));
                }
                else
                {
                    menuItems.Add(new MenuItems("Begin Level", new Vector2(300, 200), 1, true));
                }
                // Entries are 35 pixels apart from y 200. The jump of 70 pixels before the music
                // entry leaves room for the level name.
                menuItems.Add(new MenuItems("Level", new Vector2(300, 235), 2, true));
                menuItems.Add(new MenuItems(mOnString, new Vector2(300, 305), 3, true));
                menuItems.Add(new MenuItems(sOnString, new Vector2(300, 340), 4, true));
                menuItems.Add(new MenuItems("Credits", new Vector2(300, 375), 5, true));
                menuItems.Add(new MenuItems("Reset Saved Data", new Vector2(300, 410), 6, true));
                menuItems.Add(new MenuItems("Adjust Brightness", new Vector2(300, 445), 7, true));


                // Trial mode inserts Purchase as choice 8 and moves Exit to choice 9 at y 515.
                // Otherwise Exit is choice 8, so any code acting on choice numbers must also check
                // trial mode.
                if (Guide.IsTrialMode)
                {
                    menuItems.Add(new MenuItems("Purchase Game", new Vector2(300, 480), 8, true));
                    menuItems.Add(new MenuItems("Exit Game", new Vector2(300, 515), 9, true));
                }
                else
                {
                    menuItems.Add(new MenuItems("Exit Game", new Vector2(300, 480), 8, true));
                }


            }
        }

        private void GenerateMenuInfo()//info displayed in the right-side of many of the menus
        {
            menuInfo[0] = "Press Start to begin.\nStart from any level you have played\nor start at the beginning of a galaxy\nand see how well you can complete it\nthe fewer restarts the better";
            menuInfo[1] = "Push left and right to select levels\nyou have previously played\nChoose a level at the start of a\ngalaxy and see how few restarts you \nneed to complete it";
            menuInfo[2] = "Push A to turn music on and off";
            menuInfo[3] = "Push A to turn sound effects on and off";
            menuInfo[4] = "Game: Mark Nornevia-Valsadex\n\nMusic: The Brook & Picnic\nFrom the album Colorfish by Sample Band\nVisit www.sampleband.example\n\nSound Effects:\n93741__Sample_User__Explosion\n22015__sampleuser__rythm_robot\nFrom www.freesounds.org";
            menuInfo[5] = "Hold RIGHT TRIGGER and Y\nto delete your saved game";
            menuInfo[6] = "Adjust the brightness";

            // This mirrors the trial-mode entry layout so the help text stays aligned with the
            // choices.
            if (Guide.IsTrialMode)
            {
                menuInfo[7] = "Purchase Game";
                menuInfo[8] = "Exit game";
            }
            else
            {
                menuInfo[7] = "Exit game";
            }
        }

    }
}
