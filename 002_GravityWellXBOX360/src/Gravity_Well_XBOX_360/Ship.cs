/*
 * Tracks the player ship: position, speed, a 30 by 30 box, a ring of 60 trail segments and an
 * animation counter. Each MoveRectangle call rebuilds the box from pos, records a segment from the
 * previous box, then shifts the existence area by the current speed.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Gravity_Well
{
    public class Ship
    {
        public Vector2 pos;
        public Vector2 speed;
        public Rectangle playerRect;
        public Rectangle oldplayerRect;

        //Existence Rectangle means that off screen objects don't need to be updated.
        public Rectangle existenceRect;

        //Indicates whether the ship is a live or not
        public bool alive;
        public Line[] lines;
        public int linetype = 0;

        //animation frames for the ship
        public Rectangle[] animationrect;
        public int animationframe;
        public int animationcount;

        public Ship(Vector2 start)
        {
            pos = start;
            oldplayerRect = new Rectangle((int)pos.X, (int)pos.Y, 30, 30);
            // Filled up front so every slot holds a Line before any is overwritten.
            lines = new Line[60];
            InstantiateLines();
            MoveRectangle(this);
            alive = true;

            //instantiates rectangles of the animation
            animationrect = new Rectangle[4];
            animationrect[0] = new Rectangle(0, 0, 30, 30);
            animationrect[1] = new Rectangle(30, 0, 30, 30);
            animationrect[2] = new Rectangle(60, 0, 30, 30);
            animationrect[3] = new Rectangle(90, 0, 30, 30);
            animationframe = 0;
            animationcount = 0;

            // A 12000 by 4000 area starting 4000 left of and 2000 above the ship; a start at (100,
            // 100) gives X -3900 to 8100 and Y -1900 to 2100.
            existenceRect = new Rectangle((int)pos.X-4000, (int)pos.Y - 2000, 12000, 4000);
        }

        public void MoveRectangle(Ship ship)
        {
            ship.playerRect = new Rectangle((int)pos.X, (int)pos.Y, 30, 30);
            UpdateLines();
            // Saving the box after UpdateLines means the segment just recorded began at the box
            // from the previous call.
            oldplayerRect = playerRect;

            //Updates the animation
            animationcount++;
            // The counter cycles 0 to 359.
            if (animationcount == 360)
            {
                animationcount = 0;
            }

            existenceRect = new Rectangle((int)(existenceRect.X+speed.X), (int)(existenceRect.Y+speed.Y), 12000, 4000);
        }

        //Creates a speed-positional indicator for the ship
        public void UpdateLines()
        {
            float distance = (float)Math.Sqrt(speed.X * speed.X + speed.Y * speed.Y);
            double newAngle = Math.Atan2(speed.Y, speed.X);
            // Length is the speed's magnitude plus one, so a stopped ship still gets length 1;
            // speed (3, 4) gives length 6 and angle atan2(4, 3), about 0.93 radians.
            lines[linetype] = new Line(linetype, new Vector2(this.oldplayerRect.Center.X, this.oldplayerRect.Center.Y), distance + 1, (float)newAngle);
            linetype++;
            // Wraps the write slot, so after 60 calls the oldest segment is overwritten.
            if (linetype == 60)
            {
                linetype = 0;
            }
        }

        public void InstantiateLines()
        {
            for (int i = 0; i < 60; i++)
            {
                lines[i] = new Line(0, new Vector2(0), 0f, 0f);
            }
        }
    }
}
