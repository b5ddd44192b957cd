/*
 * One segment of the ship's trail: the ring slot it was written to, its start point, its length
 * (speed magnitude plus one), its direction in radians and its opacity.
 */
using Microsoft.Xna.Framework.Content;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Gravity_Well
{
    public class Line
    {
        public int time;
        public Vector2 pos;
        public float length;
        public float angle;
        /// <summary>
        /// Starts at 1 and falls by 0.02 on each ship update.
        /// </summary>
        public float transparency;

        public Line(int time, Vector2 pos, float length, float angle, float transparency) //line trail segment
        {
            this.time = time;
            this.pos = pos;
            this.length = length;
            this.angle = angle;
            this.transparency = transparency;
        }
    }
}
