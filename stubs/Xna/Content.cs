// Stand-in for the XNA framework's ContentManager: an asset such as "image\\moban" is the PNG file
// image/moban.png under the working directory.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        private readonly List<Bitmap> loaded = new List<Bitmap>();

        public ContentManager(System.IServiceProvider serviceProvider)
        {
        }

        public T Load<T>(string assetName)
        {
            string path = assetName.Replace('\\', Path.DirectorySeparatorChar) + ".png";
            Bitmap image = new Bitmap(path);
            loaded.Add(image);
            return (T)(object)new Texture2D(image);
        }

        public void Unload()
        {
            foreach (Bitmap image in loaded)
                image.Dispose();
            loaded.Clear();
        }
    }
}
