/*
 * Keeps one 2000 by 1230 backdrop tile that jumps across an eight by eight grid of tiles, so the
 * backdrop wraps around the ship as it travels.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Gravity_Well
{
    public class Backgrounds
    {
        public Rectangle backrect;
        Level level;
        public int backdropnum; 

        public Backgrounds(Vector2 pos, Level level, int i, int j)
        {
            // The tile ends at pos rather than starting there, so pos (0, 0) gives a tile spanning
            // X -2000 to 0 and Y -1230 to 0.
            backrect = new Rectangle((int)pos.X-2000, (int)pos.Y-1230, 2000, 1230);
            this.level = level;
            backdropnum = 3;
        }

        public void UpdateBackgrounds(Ship ship)
        {
            // Once the ship's existence area lies wholly left of this tile, the tile moves eight
            // widths (16000) left, to the far side of the grid; the other three checks do the same
            // for each direction.
            if (ship.existenceRect.Right < backrect.Left)
            {
                backrect = new Rectangle(backrect.X - 2000 * 8, backrect.Y, 2000, 1230);
            }
            if (ship.existenceRect.Left > backrect.Right)
            {
                backrect = new Rectangle(backrect.X + 2000 * 8, backrect.Y, 2000, 1230);
            }
            if (ship.existenceRect.Top > backrect.Bottom)
            {
                backrect = new Rectangle(backrect.X , backrect.Y + 1230 * 8, 2000, 1230);
            }
            if (ship.existenceRect.Bottom < backrect.Top)
            {
                backrect = new Rectangle(backrect.X, backrect.Y - 1230 * 8, 2000, 1230);
            }

        }
    }
}
