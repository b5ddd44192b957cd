/*
 * Describes one gravity well: its start position, controller slot 0 to 3, its texture, a 10 by 10
 * box at the centre of its 30-pixel tile, and whether the level actually places it.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Gravity_Well
{
    public class Wells
    {
        public Vector2 startpos;
        public int controller;
        public Color wellcolour;
        public bool alive;
        public bool exists;
        public Texture2D wellgraphic;
        public Rectangle rect;
        public Wells(Vector2 start, int controller, Texture2D wellgraphic, bool exists)
        {
            startpos = start;
            this.controller = controller;
            this.exists = exists;
            this.wellgraphic = wellgraphic;
            rect = new Rectangle((int)startpos.X+10,(int)startpos.Y+10,10,10);
            // Slots 0 to 3 map to yellow, red, green and blue; any other value, such as the 5 used
            // for Level's placeholder wells, gets black.
            switch (controller)
            {
                case 0: wellcolour = Color.Yellow; break;
                case 1: wellcolour = Color.Red; break;
                case 2: wellcolour = Color.Green; break;
                case 3: wellcolour = Color.Blue; break;
                default: wellcolour = Color.Black; break;
            }
        }
    }
}
