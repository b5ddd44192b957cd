/*
 * Holds one asteroid's state: position, velocity, collision box, colour and spin. Heavy and normal
 * asteroids differ in colour and in where the box sits relative to pos.
 */
using Microsoft.Xna.Framework.Content;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Gravity_Well
{
    public class Asteroid
    {
        public Vector2 pos;
        public Vector2 speed;
        public Rectangle astRect;
        public bool heavy;//whether the asteroid is heavy
        public Color colour;
        public Level level;
        public bool alive;
        /// <summary>
        /// The level loader passes a random spin of 0.001 to 0.1 for normal asteroids and 0 for
        /// heavy ones.
        /// </summary>
        public float rotation;
        public float currentrotation;

        public Asteroid(Vector2 start, bool heavy, Level level, float rotation, float speedX, float speedY)
        {
            pos = start;
            alive = true;
            this.heavy = heavy;
            this.level = level;
            this.rotation = rotation;

            if (heavy) //sets colour and rectangle for heavy and normal asteroids
            {
                colour = Color.BurlyWood;
                astRect = new Rectangle((int)pos.X, (int)pos.Y, 30, 30);
            }
            else
            {
                colour = Color.Orange;
                // Shifting by half the 30-pixel size centres the box on pos, e.g. pos (100,100)
                // gives a box from (85,85) to (115,115); a heavy asteroid's box starts at pos
                // instead.
                astRect = new Rectangle((int)pos.X - 15, (int)pos.Y - 15, 30, 30);
            }

            speed = new Vector2(speedX, speedY);
        }
              
    }
}
