/*
 * Computes per-tick velocity contributions from gravity sources to ships and asteroids. Every
 * method takes the offset to a target point, divides it by its length times a^(distance + b), and
 * clamps each component to ±Maxvel separately, so a diagonal result can reach √2·Maxvel in length.
 * The methods differ in the target point, the constants a, b and Maxvel, whether a dead Wells
 * gives zero or a 200-unit cutoff applies, and whether the vector is negated to push away instead
 * of pull.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace Gravity_Well
{
    class Velocities
    {
        public Velocities()
        {
        }
        /// <summary>
        /// Pulls a ship toward the centre of a live well's rect. With a = 1.003 and b = -100 the
        /// speed is 1 at distance 100, grows closer in and shrinks further out: at 300, h ≈ 1.82,
        /// so the speed is about 0.55.
        /// </summary>
        public static Vector2 Velocity(Ship ship, Wells well)
        {
            if (well.alive == false)
            {
                return (new Vector2(0, 0));
            }
            else
            {
                float Maxvel = 1;

                double a = 1.003;
                double b = -100;

                float dx = well.rect.Center.X - ship.pos.X;
                float dy = well.rect.Center.Y - ship.pos.Y;

                float d = (well.rect.Center.X - ship.pos.X) * (well.rect.Center.X - ship.pos.X) +
                    (well.rect.Center.Y - ship.pos.Y) * (well.rect.Center.Y - ship.pos.Y);

                double f = Math.Sqrt(d);
                float f1 = (float)f;
                // h = 1.003^(f - 100); at distance 50, h ≈ 0.86, so a purely horizontal offset of
                // 50 gives vx ≈ 1.16, which the clamp below cuts to Maxvel.
                double g = Math.Pow(a, f + b);
                float h = (float)g;
                // dx / f1 is the unit direction; dividing by h as well scales it to a speed of
                // 1/h.
                float vx = dx / (h * f1);
                float vy = dy / (h * f1);

                // Each axis is clamped on its own, so the direction can shift when only one
                // component is cut.
                if (vx > Maxvel)
                {
                    vx = Maxvel;
                }
                if (vx < -1 * Maxvel)
                {
                    vx = -1 * Maxvel;
                }
                if (vy > Maxvel)
                {
                    vy = Maxvel;
                }
                if (vy < -1 * Maxvel)
                {
                    vy = -1 * Maxvel;
                }

                return (new Vector2(vx, vy));
            }
        }

        /// <summary>
        /// Same pull applied to an asteroid, but aimed at the well's startpos rather than its rect
        /// centre. With a = 1.004 the speed falls off faster with distance: at 300, h = 1.004^200 ≈
        /// 2.22, giving a speed of about 0.45.
        /// </summary>
        public static Vector2 VelocityA(Asteroid asteroid, Wells well)
        {
            if (well.alive == false)
            {
                return (new Vector2(0, 0));
            }
            else
            {
                float Maxvel = 1;

                double a = 1.004;
                double b = -100;

                float dx = well.startpos.X - asteroid.pos.X;
                float dy = well.startpos.Y - asteroid.pos.Y;

                float d = (well.startpos.X - asteroid.pos.X) * (well.startpos.X - asteroid.pos.X) +
                    (well.startpos.Y - asteroid.pos.Y) * (well.startpos.Y - asteroid.pos.Y);

                double f = Math.Sqrt(d);
                float f1 = (float)f;
                double g = Math.Pow(a, f + b);
                float h = (float)g;
                float vx = dx / (h * f1);
                float vy = dy / (h * f1);

                if (vx > Maxvel)
                {
                    vx = Maxvel;
                }
                if (vx < -1 * Maxvel)
                {
                    vx = -1 * Maxvel;
                }
                if (vy > Maxvel)
                {
                    vy = Maxvel;
                }
                if (vy < -1 * Maxvel)
                {
                    vy = -1 * Maxvel;
                }

                return (new Vector2(vx, vy));
            }
        }

        /// <summary>
        /// Pulls a ship toward a black hole's pos shifted by (-25, -25). With a = 1 and b = 0, h is
        /// always 1, so inside 200 units the result is the unit direction whatever the distance,
        /// and beyond 200 it is zero.
        /// </summary>
        public static Vector2 VelocityB(Ship ship, BlackHole well)
        {
            float Maxvel = 5;

            double a = 1.0;
            double b = 0;

            float dx = well.pos.X - 25 - ship.pos.X;
            float dy = well.pos.Y - 25 - ship.pos.Y;

            float d = (well.pos.X - 25 - ship.pos.X) * (well.pos.X - 25 - ship.pos.X) +
                (well.pos.Y - 25 - ship.pos.Y) * (well.pos.Y - 25 - ship.pos.Y);

            double f = Math.Sqrt(d);
            if(f>200)
            {
                return (new Vector2(0, 0));
            }
            float f1 = (float)f;
            double g = Math.Pow(a, f + b);
            float h = (float)g;
            float vx = dx / (h * f1);
            float vy = dy / (h * f1);

            if (vx > Maxvel)
            {
                vx = Maxvel;
            }
            if (vx < -1 * Maxvel)
            {
                vx = -1 * Maxvel;
            }
            if (vy > Maxvel)
            {
                vy = Maxvel;
            }
            if (vy < -1 * Maxvel)
            {
                vy = -1 * Maxvel;
            }

            return (new Vector2(vx, vy));
        }

        /// <summary>
        /// Asteroid counterpart of VelocityB with Maxvel 1: a unit-length pull inside 200 units and
        /// zero outside.
        /// </summary>
        public static Vector2 VelocityC(Asteroid asteroid, BlackHole well)
        {
            float Maxvel = 1;

            double a = 1.0;
            double b = 0;

            // The asteroid side is offset by (+15, +15) and the hole side by (-25, -25), so the
            // pull is measured between these two shifted points.
            float dx = well.pos.X - 25 - (asteroid.pos.X + 15);
            float dy = well.pos.Y - 25 - (asteroid.pos.Y + 15);

            float d = (well.pos.X - 25 - (asteroid.pos.X + 15)) * (well.pos.X - 25 - (asteroid.pos.X + 15)) +
                (well.pos.Y - 25 - (asteroid.pos.Y + 15)) * (well.pos.Y - 25 - (asteroid.pos.Y + 15));

            double f = Math.Sqrt(d);
            float f1 = (float)f;
            if (f > 200)
            {
                return (new Vector2(0, 0));
            }
            double g = Math.Pow(a, f + b);
            float h = (float)g;
            float vx = dx / (h * f1);
            float vy = dy / (h * f1);
           
            if (vx > Maxvel)
            {
                vx = Maxvel;
            }
            if (vx < -1 * Maxvel)
            {
                vx = -1 * Maxvel;
            }
            if (vy > Maxvel)
            {
                vy = Maxvel;
            }
            if (vy < -1 * Maxvel)
            {
                vy = -1 * Maxvel;
            }

            return (new Vector2(vx, vy));
        }

        /// <summary>
        /// Pushes an asteroid away from a white hole: the pull is computed toward pos and then
        /// negated on return.
        /// </summary>
        public static Vector2 VelocityD(Asteroid asteroid, WhiteHole well)
        {
            float Maxvel = 1;

            double a = 1.003;
            double b = 0;

            float dx = well.pos.X - asteroid.pos.X;
            float dy = well.pos.Y - asteroid.pos.Y;

            float d = (well.pos.X - asteroid.pos.X) * (well.pos.X - asteroid.pos.X) +
                (well.pos.Y - asteroid.pos.Y) * (well.pos.Y - asteroid.pos.Y);

            double f = Math.Sqrt(d);
            float f1 = (float)f;
            if (f > 200)
            {
                return (new Vector2(0, 0));
            }
            // Here b is 0, so h = 1.003^f and the speed is 1/h; for example, it is about 0.74 at
            // distance 100 and 0.55 at 200, just before the cutoff.
            double g = Math.Pow(a, f + b);
            float h = (float)g;
            float vx = dx / (h * f1);
            float vy = dy / (h * f1);

            if (vx > Maxvel)
            {
                vx = Maxvel;
            }
            if (vx < -1 * Maxvel)
            {
                vx = -1 * Maxvel;
            }
            if (vy > Maxvel)
            {
                vy = Maxvel;
            }
            if (vy < -1 * Maxvel)
            {
                vy = -1 * Maxvel;
            }

            return (new Vector2(-vx, -vy));
        }

        /// <summary>
        /// Pushes a ship straight away from a white hole's pos. With a = 1 the speed is 1 inside
        /// 200 units and zero beyond, and the result is negated as in VelocityD.
        /// </summary>
        public static Vector2 VelocityF(Ship ship, WhiteHole well)
        {
            float Maxvel = 5;

            double a = 1.0;
            double b = 0;

            float dx = well.pos.X - ship.pos.X;
            float dy = well.pos.Y - ship.pos.Y;

            float d = (well.pos.X - ship.pos.X) * (well.pos.X - ship.pos.X) +
                (well.pos.Y - ship.pos.Y) * (well.pos.Y - ship.pos.Y);

            double f = Math.Sqrt(d);
            if (f > 200)
            {
                return (new Vector2(0, 0));
            }
            float f1 = (float)f;
            double g = Math.Pow(a, f + b);
            float h = (float)g;
            float vx = dx / (h * f1);
            float vy = dy / (h * f1);

            if (vx > Maxvel)
            {
                vx = Maxvel;
            }
            if (vx < -1 * Maxvel)
            {
                vx = -1 * Maxvel;
            }
            if (vy > Maxvel)
            {
                vy = Maxvel;
            }
            if (vy < -1 * Maxvel)
            {
                vy = -1 * Maxvel;
            }

            return (new Vector2(-vx, -vy));
        }
    }
}
