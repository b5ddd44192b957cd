using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;

namespace Gravity_Well
{
    /// <summary>
    /// One preset effect sprite. change sets how fast it evolves.
    /// </summary>
    class Particle
    {
        public Vector2 pos;
        public Vector2 speed;
        public Color colour;
        public bool active;
        public Texture2D texture;
        public int lifespan;//sets how long the particle will last before disappearing
        public float rotation;
        public float layer;
        public float scale;
        public Vector2 centre;
        public float change;//all particle effects were preset values to represent specific effects, these determine how fast they change depending on the actual effect

        public Particle(Vector2 pos, Vector2 speed, Color colour, int lifespan, Texture2D texture, float rotation, float layer, float scale, float change)
        {
            this.pos = pos;
            this.speed = speed;
            this.colour = colour;
            this.lifespan = lifespan;
            this.texture = texture;
            active = true;
            this.rotation = rotation;//which direction the object is facing
            this.layer = layer;//which layer the object should be painted on, critical for explosion effects
            this.scale = scale;//size of the object
            // Integer division, so an odd width or height rounds down. For example, 31 gives 15.
            centre = new Vector2(texture.Width / 2, texture.Height / 2);//sets the centre of an object so rotation is correct
            this.change = change;
        }


    }
}
