/*
 * Builds the sprite transform matrices that centre the view on a point: camerTrans also scales by
 * the zoom, cameraInfo does not.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Gravity_Well
{
    class Camera
    {
        public Vector2 origin;
        public Matrix camerTrans = Matrix.Identity;
        public Matrix cameraInfo = Matrix.Identity;

        public Camera(Vector2 origin)
        {
            this.origin = origin;
            camerTrans = Matrix.CreateScale(.75f, .75f, 1f) * Matrix.CreateTranslation(new Vector3(640, 360, 0));
            cameraInfo = Matrix.CreateTranslation(new Vector3(640, 360, 0));
        }

        public void UpdateCamera(Vector2 change , float zoom)
        {
            // Order matters: shift by -change so the followed point sits at the origin, scale
            // about it, then move it to screen point (640, 360); change (1000, 500) at zoom 0.5
            // puts world (1000, 500) at (640, 360).
            camerTrans =  Matrix.CreateTranslation(-1*change.X, -1*change.Y, 0) * Matrix.CreateScale(zoom, zoom, 1f) * Matrix.CreateTranslation(new Vector3(640, 360, 0));
            cameraInfo = Matrix.CreateTranslation(-1*change.X, -1*change.Y, 0)* Matrix.CreateTranslation(new Vector3(640, 360, 0));
        }   
    }
}
