/*
 * Builds and draws the title and options menus. CreateMenuItems replaces the item list for menu
 * number 0, the title prompt, or 1, the options, reading the Global switches to word the labels;
 * DrawMenu then prints each item in its own colour.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Gravity_Well
{
    public class Menu
    {
        public SpriteFont font;
        public List<MenuItems> menuItems;
        public Global global;

        public Menu(SpriteFont font , int menuNum, Global global)
        {
            //Initialize variables
            this.font = font;
            this.global = global;
            CreateMenuItems(menuNum); //generate the starting menu
        }

        public void DrawMenu(GameTime gameTime, SpriteBatch spritebatch , string levelName, int menuNum)
        {
            foreach (MenuItems i in menuItems)
            {
                spritebatch.DrawString(font, i.menuString, i.pos, i.colour);
            }
            // Only menu 1 gets the level name, printed at (300, 270) in the gap between the Level
            // item at Y 235 and the Music item at Y 305.
            if (menuNum == 1)
            {
                spritebatch.DrawString(font, levelName, new Vector2(300, 270), Color.Yellow);
            }
        }

        public void CreateMenuItems(int menuNum)
        {
            // A fresh list on each call, so calling again after a setting changes rebuilds the
            // labels; any menu number other than 0 or 1 leaves the list empty.
            menuItems = new List<MenuItems>();

            if (menuNum == 0)
            {
                menuItems.Add(new MenuItems("Press Start", new Vector2(300, 300), 0, true));
            }
            else if (menuNum == 1)
            {                
                string difficulty;
                if (global.easy)
                {
                    difficulty = "Difficulty: Easy";
                }
                else
                {
                    difficulty = "Difficulty: Hard";
                }

                string soundEffect;
                if (global.seOn)
                {
                    soundEffect = "Sound Effects: ON";
                }
                else
                {
                    soundEffect = "Sound Effects: OFF";
                }

                string music;
                if (global.musicOn)
                {
                    music = "Music: ON";
                }
                else
                {
                    music = "Music: OFF";
                }
                // Items sit 35 pixels apart from Y 200, with one extra step skipped after Level to
                // leave room for the level name; menuChoice runs 1 to 8 in screen order.
                menuItems.Add(new MenuItems("Start Game", new Vector2(300, 200), 1, true));
                menuItems.Add(new MenuItems("Level", new Vector2(300, 235), 2, true));
                menuItems.Add(new MenuItems(music, new Vector2(300, 305), 3, true));
                menuItems.Add(new MenuItems(soundEffect, new Vector2(300, 340), 4, true));
                menuItems.Add(new MenuItems(difficulty, new Vector2(300, 375), 5, true));
                menuItems.Add(new MenuItems("Credits", new Vector2(300, 410), 6, true));
                menuItems.Add(new MenuItems("Delete Saved Data", new Vector2(300, 445), 7, true));
                menuItems.Add(new MenuItems("Exit Game", new Vector2(300, 480), 8, true));
            }
        }
    }
}
