using System;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework;

namespace Gravity_Well
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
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
                using (CrashDebugGame crashgame = new CrashDebugGame(e))
                {
                    crashgame.Run();
                }

            }
        }
        
    }
#endif
}
