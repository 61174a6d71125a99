// Stand-in for the XNA framework's drawing types (XNA 1/2 keep Color here): sprites are drawn with
// System.Drawing onto the GraphicsDevice's back buffer, which the game window shows.
using System.Drawing;

namespace Microsoft.Xna.Framework.Graphics
{
    public struct Color
    {
        internal System.Drawing.Color value;

        public static Color CornflowerBlue { get { return new Color { value = System.Drawing.Color.CornflowerBlue }; } }

        public static Color White { get { return new Color { value = System.Drawing.Color.White }; } }
    }

    public class GraphicsDevice
    {
        internal readonly Bitmap backBuffer;

        internal GraphicsDevice(int width, int height)
        {
            backBuffer = new Bitmap(width, height);
        }

        public void Clear(Color color)
        {
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(backBuffer))
                g.Clear(color.value);
        }
    }

    public class Texture2D
    {
        internal readonly Bitmap image;

        internal Texture2D(Bitmap image)
        {
            this.image = image;
        }
    }

    public class SpriteBatch
    {
        private readonly GraphicsDevice device;

        private System.Drawing.Graphics target;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            device = graphicsDevice;
        }

        public void Begin()
        {
            target = System.Drawing.Graphics.FromImage(device.backBuffer);
        }

        // Draws the source rectangle of the texture with its top left corner at position.
        public void Draw(Texture2D texture, Vector2 position, Rectangle sourceRectangle, Color color)
        {
            target.DrawImage(texture.image,
                new System.Drawing.Rectangle((int)position.X, (int)position.Y, sourceRectangle.Width, sourceRectangle.Height),
                new System.Drawing.Rectangle(sourceRectangle.X, sourceRectangle.Y, sourceRectangle.Width, sourceRectangle.Height),
                GraphicsUnit.Pixel);
        }

        // Draws the whole texture stretched into the destination rectangle.
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            target.DrawImage(texture.image,
                new System.Drawing.Rectangle(destinationRectangle.X, destinationRectangle.Y, destinationRectangle.Width, destinationRectangle.Height));
        }

        public void End()
        {
            target.Dispose();
        }
    }
}
