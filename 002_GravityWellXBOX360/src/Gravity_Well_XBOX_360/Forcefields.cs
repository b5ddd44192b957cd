/*
 * Holds a force field's position and a 30 by 30 rectangle aligned to the level's 30-pixel tile.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Gravity_Well
{
    public class Forcefields
    {
        public Vector2 pos;
        public Rectangle rect;
        public Forcefields(Vector2 pos)
        {
            this.pos = pos;
            rect = new Rectangle((int)pos.X,(int)pos.Y,30,30);
        }
    }
}
