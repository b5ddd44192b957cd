/*
 * Holds one asteroid's state: position, speed, a live flag, its level, a colour chosen by whether
 * it is heavy, and a 30 by 30 box placed at the start position.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Gravity_Well
{
    public class Asteroid
    {
        public Vector2 pos;
        public Vector2 speed;
        public Rectangle astRect;
        public bool heavy;
        public Color colour;
        public Level level;
        public bool alive;
        public Asteroid(Vector2 start, bool heavy, Level level)
        {            
            pos = start;            
            alive = true;
            this.heavy = heavy;
            this.level = level;

            if (heavy)
            {
                colour = Color.BurlyWood;
            }
            else
            {
                colour = Color.Orange;
            }           
            // The box is set once here from the start position and does not follow later changes
            // to pos.
            astRect = new Rectangle((int)pos.X, (int)pos.Y, 30, 30);
        }
    }
}
