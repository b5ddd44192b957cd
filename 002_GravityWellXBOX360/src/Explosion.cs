/*
 * Steps a one-shot explosion animation drawn from a 4-by-4 grid of 64-pixel frames, advancing one
 * frame every fifth update and clearing active after the last frame.
 */
using Microsoft.Xna.Framework;

namespace Gravity_Well
{
    public class Explosion
    {
        public Vector2 pos;
        public bool active;

        public int framei;
        public int framej;

        public int framecountdown;
        public bool reverse;

        public Rectangle[,] animationRect;

        public Explosion(Vector2 pos)
        {
            active = true;
            this.pos = pos;

            framecountdown = 0;
            framei = 0;

            reverse = false;

            InitialiseRectangles();
        }

        /// <summary>
        /// Call once per tick: framei walks across a row and framej moves down to the next row, so
        /// the sixteen frames take 80 calls before active goes false.
        /// </summary>
        public void UpdateExplosion()
        {
            framecountdown++;
            if (framecountdown == 5)
            {
                framei++;
                if (framei == 4)
                {
                    framej++;
                    framei = 0;
                    if (framej == 4)
                    {
                        active = false;
                    }
                }
                framecountdown = 0;
            }
        }

        public void InitialiseRectangles()
        {
            animationRect = new Rectangle[4, 4];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // Cell (i, j) is the 64-pixel square in column i and row j; for example framei
                    // 2 with framej 1 selects the rectangle at (128, 64).
                    animationRect[i, j] = new Rectangle(64 * i, 64 * j, 64, 64);
                }
            }
        }
    }
}
