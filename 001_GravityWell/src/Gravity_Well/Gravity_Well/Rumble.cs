/*
 * Drives gamepad vibration for a set time. A Rumble_ method starts the motors and sets a
 * countdown, and Update, called each frame with the elapsed time, lowers the timer and stops the
 * motors once it is no longer positive.
 */
using Microsoft.Xna.Framework.Content;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Gravity_Well
{
    public class Rumble //contols controller vibration
    {
        float rumbleTimer;
        bool enableRumble;

        public Rumble()
        {
            enableRumble = false;
        }

        public void Update(float elapsed, PlayerIndex playerIndex)
        {
            if (enableRumble)
            {
                // The stop comes on the first call after the timer reaches zero or below, so
                // vibration can last one update past the set time.
                if (rumbleTimer > 0)
                {
                    rumbleTimer -= elapsed;
                }
                else
                {
                    enableRumble = false;
                    rumbleTimer = 0;
                    GamePad.SetVibration(playerIndex, 0, 0);
                }
            }
        }

        public void Rumble_GunShot(PlayerIndex playerIndex)
        {
            rumbleTimer = 0.15f;
            enableRumble = true;
            GamePad.SetVibration(playerIndex, 1.0f, 1.0f);
        }

        public void Rumble_Killed(PlayerIndex playerIndex)
        {
            // A much longer countdown at lower strength; its units are whatever Update is given as
            // elapsed.
            rumbleTimer = 300f;
            enableRumble = true;
            GamePad.SetVibration(playerIndex, 0.7f, 0.7f);
        }
    }
}
