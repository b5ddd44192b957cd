/*
 * Stores a black hole's position and a 10 by 10 box inset 10 pixels into its 30-pixel tile,
 * covering the tile's centre.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Gravity_Well
{
    public class BlackHole
    {
        public Vector2 pos;
        public Rectangle rect;
        public BlackHole(Vector2 pos)
        {
            this.pos = pos;
            rect = new Rectangle((int)pos.X + 10, (int)pos.Y + 10, 10, 10);
        }
    }
}
