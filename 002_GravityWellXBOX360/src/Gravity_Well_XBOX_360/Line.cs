/*
 * Holds one trail segment: its slot index, start point, length and angle in radians, recorded as
 * the ship moves.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Gravity_Well
{
    public class Line
    {
        public int time;
        public Vector2 pos;
        public float length;
        public float angle;
        public Line(int time, Vector2 pos, float length, float angle)
        {
            this.time = time;
            this.pos = pos;
            this.length = length;
            this.angle = angle;
        }
    }
}
