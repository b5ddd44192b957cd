using System;
using Microsoft.Xna.Framework.Content;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Gravity_Well
{
    /// <summary>
    /// Keeps a 60-segment fading trail in a ring buffer.
    /// </summary>
    public class Ship
    {
        public Vector2 pos;
        public Vector2 speed;
        public Rectangle playerRect;
        public Rectangle oldplayerRect;
        public Rectangle existenceRect;//rectangle to check who exists in the level
        public bool alive;
        public int linetype=0;//linetype for entering past information into the lines being stored
        public Line[] lines;
        public Rectangle[] animationrect;//rectangle for the picture of the ship
        public int animationframe;
        public int animationcount;
        public bool xbounce;//x bounce means the ship has been hit on the x-axis- time will be stored that long
        public bool ybounce;

        public Ship(Vector2 start)
        {
            pos = start;
            // Set before MoveRectangle so the first trail segment starts at the spawn point.
            oldplayerRect = new Rectangle((int)pos.X, (int)pos.Y, 30, 30);
            lines = new Line[60];
            // Must run before MoveRectangle, because UpdateLines fades every slot.
            InstantiateLines();
            MoveRectangle(this);
            alive = true;
            animationrect = new Rectangle[4];
            animationrect[0] = new Rectangle(0, 0, 30, 30);
            animationrect[1] = new Rectangle(30, 0, 30, 30);
            animationrect[2] = new Rectangle(60, 0, 30, 30);
            animationrect[3] = new Rectangle(90, 0, 30, 30);
            animationframe = 0;
            animationcount = 0;
        }


        public void MoveRectangle(Ship ship)
        {
            // Uses this ship's pos even though the target is the ship parameter.
            ship.playerRect = new Rectangle((int)pos.X, (int)pos.Y, 30, 30);
            // Must run before oldplayerRect is updated, so the new segment starts at the previous
            // frame's centre.
            UpdateLines();
            oldplayerRect= playerRect;
            animationcount++;
            // Wraps at 360, so the count stays in 0 to 359.
            if(animationcount==360)
            {
                animationcount=0;
            }
        }

        public void UpdateLines()//updates the lines based on the of the position and speed of the ship
        {
            
            foreach(Line line in lines)
            {
                // A segment fades from 1 to 0 in 50 updates. It is overwritten 60 updates after it
                // was written.
                line.transparency -= 0.02f;
            }

            // The +1 below gives a ship at rest a 1 px segment. Atan2(0,0) is 0, so that segment
            // points right.
            float length = (float)Math.Sqrt((speed.X * speed.X) + (speed.Y * speed.Y));
            double angle = Math.Atan2(speed.Y, speed.X);

            lines[linetype] = new Line(linetype, new Vector2(oldplayerRect.Center.X, oldplayerRect.Center.Y), length + 1, (float)angle, 1);
            linetype++;
            // Wraps the write index so the newest segment replaces the oldest.
            if(linetype==60)
            {
                linetype=0;
            }

        }

        public void InstantiateLines()
        {
            for (int i = 0; i < 60; i++)
            {
                // Every slot needs an object, because UpdateLines changes all slots before any is
                // replaced.
                lines[i] = new Line(0, new Vector2(0, 0), 0, 0, 0);
            }
        }


    }
}
