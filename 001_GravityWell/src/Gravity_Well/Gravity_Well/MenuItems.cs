/*
 * One menu entry: text, screen position, the choice number its menu gives it and a selectable
 * flag. Colour starts white and is what the menu draws it in.
 */
using Microsoft.Xna.Framework.Content;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Gravity_Well
{
    public class MenuItems
    {
        public string menuString;
        public Vector2 pos;
        /// <summary>
        /// The title screen uses 0; main-menu entries count up from 1.
        /// </summary>
        public int menuChoice;
        public bool selectable;
        public Color colour;

        public MenuItems(string menuString, Vector2 pos, int menuChoice, bool selectable)
        {
            this.menuString = menuString;
            this.pos = pos;
            this.selectable = selectable;
            this.menuChoice = menuChoice;
            colour = Color.White;
        }
    }
}
