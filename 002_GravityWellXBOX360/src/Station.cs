/*
 * Holds a station's position, a 30-by-30 rect centred on it, a 60-by-60 drawrect whose corner sits
 * at it, and a counter that UpdateStation cycles.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Gravity_Well
{
    public class Station
    {
        public Vector2 pos;
        public Rectangle rect;
        public Rectangle drawrect;
        public Rectangle[] animationrect;
        public int animationframe;
        public int animationcount;

        public Station(Vector2 pos)
        {
            animationframe = 0;
            animationcount = 0;
            this.pos = pos;
            rect = new Rectangle((int)pos.X - 15, (int)pos.Y - 15, 30, 30);
            drawrect = new Rectangle((int)pos.X, (int)pos.Y, 60, 60);
         }

        public void UpdateStation()
        {
            animationcount += 1;
            // animationcount runs from 0 to 719 and then wraps, so it repeats every 720 calls.
            if (animationcount == 720)
            {
                animationcount = 0;
            }
        }
    }
}
