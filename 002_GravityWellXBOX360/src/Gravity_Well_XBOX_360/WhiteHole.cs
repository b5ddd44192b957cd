/*
 * Holds only a white hole's position, the top-left corner of its tile.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Gravity_Well
{
    public class WhiteHole
    {
        public Vector2 pos;

        public WhiteHole(Vector2 pos)
        {
            this.pos = pos;
        }
    }
}
