using Microsoft.Xna.Framework.Content;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Gravity_Well
{
    public class Forcefields
    {
        public Vector2 pos;
        public Rectangle rect;//detection rectangle
        /// <summary>
        /// Starts at 255, which is fully opaque.
        /// </summary>
        public int colornumb;//the forcefield were designed so they getting more transparent the closer they got so the colour would contantly change, this numb is the transparency number

        public Forcefields(Vector2 pos)
        {
            this.pos = pos;
            colornumb = 255;
            // Unlike wells and black holes, the detection box covers the whole 30 px tile.
            rect = new Rectangle((int)pos.X, (int)pos.Y, 30, 30);
        }
    }
}
