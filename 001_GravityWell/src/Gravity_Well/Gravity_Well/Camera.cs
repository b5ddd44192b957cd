using Microsoft.Xna.Framework.Content;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Gravity_Well
{
    /// <summary>
    /// Both matrices put the point given as the change at (640, 360).
    /// </summary>
    class Camera //controls the position of the camera and what is seen on-screen
    {
        public Vector2 origin;
        public Matrix camerTrans = Matrix.Identity;
        public Matrix cameraInfo = Matrix.Identity;
        
        public Camera(Vector2 origin)
        {
            this.origin = origin;//original camera position
            

            // Before the first update there is no change offset, so world (0,0) lands at (640,360)
            // at 0.75 scale.
            camerTrans = Matrix.CreateScale(0.75f, 0.75f, 1) * Matrix.CreateTranslation(new Vector3(640, 360, 0));

            cameraInfo = Matrix.CreateTranslation(new Vector3(640, 360, 0));
        }

        public void UpdateCamera(Vector2 change, float zoom)
        {
            // Order is translate, then zoom, then recentre. With change (100,50) and zoom 0.5,
            // world (100,50) becomes (0,0), stays (0,0) when scaled, then ends at (640,360).
            camerTrans = Matrix.CreateTranslation(-1 * change.X, -1 * change.Y, 0) * Matrix.CreateScale(zoom, zoom, 1) * Matrix.CreateTranslation(new Vector3(640, 360, 0));//camera position minus change, multiplied by zoom, transaltes to ship position

            // The same transform with no zoom, so positions stay at full scale.
            cameraInfo = Matrix.CreateTranslation(-1 * change.X, -1 * change.Y, 0) * Matrix.CreateTranslation(new Vector3(640, 360, 0));
        }
    }
}
