/*
 * One backdrop tile whose 2000 by 1230 rectangle ends at the given position, e.g. pos (0,0) gives
 * a box from (-2000,-1230) to (0,0).
 */
using Microsoft.Xna.Framework.Content;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Gravity_Well
{
    public class Backgrounds
    {
        public Rectangle backrect;
        Level level;
        public int backdropnum;
        
        public Backgrounds(Vector2 pos, Level level, int i, int j)
        {
            backrect = new Rectangle((int)pos.X-2000, (int)pos.Y-1230, 2000, 1230);
            this.level = level;
            backdropnum = 3;
        }
    }
}
