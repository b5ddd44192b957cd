/*
 * Shared game settings and progress: the current level, the starting and highest level, difficulty
 * and sound switches, plus static save names and one save device for the whole game.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;
#endregion

namespace Gravity_Well
{
    public class Global
    {
        //Set up save data
        public static string fileName_options = "GravityWell_Options";      
        public static string containerName = "GravityWell_Save";

        public Level currLevel;
        public int startlevel;
        public int highestLevel;   

        public bool easy;
        public bool musicOn;        
        public bool seOn;

        public static EasyStorage.IAsyncSaveDevice SaveDevice;
    }
}
