using Microsoft.Xna.Framework.Content;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Gravity_Well
{
    /// <summary>
    /// One instance carries settings and progress across levels and menus.
    /// </summary>
    public class Global
    {
        //Do not change either of the first 2 variables, changing them will cause your save data to become inaccessible and you'll overwrite the old save
        public static string containerName = "GravityWell_Save";//Name of the container used to store high score data...
        public static string fileName_options = "GravityWell_Options";//Name of the file used to store options data...

        public Level currLevel;
        public int startlevel;//starting level
        public int highestLevel;//highest level
        /// <summary>
        /// Six slots. 5001 marks a slot the player has not set.
        /// </summary>
        public int[] score;//score data

        public bool musicOn = true;//whether music is on and off
        public bool seOn = true;//switches sound effects on and off
        public bool brightnessChosen = false;//whether the player has chosen the brightness

        public float brightfloat=0.4f;//brightness of the backdrop, from 0 (black) to 1

        public static EasyStorage.IAsyncSaveDevice SaveDevice;//identifies the storage device

        public Global()
        {
            // The loop bound must match the array length of 6.
            score = new int[6];

            for (int i = 0; i < 6; i++)
            {
                // Any real score must stay below 5001 to count as set.
                score[i] = 5001;//sets the score to max, implying that the scores haven't been setup by the player
            }

        }
    }
}
