/*
 * Starts the game and, if any exception escapes it, runs a second crash game built from that
 * exception instead.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Gravity_Well
{
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the game.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                Game1 game = new Game1();
                {
                    game.Run();
                    game.Dispose();
                }
            }
            catch (Exception e)
            {
                // The crash game is disposed by using; the main game is disposed only when Run
                // returns normally.
                using (CrashDebugGame game = new CrashDebugGame(e))
                {
                    game.Run();
                }
            }
        }
    }
}
