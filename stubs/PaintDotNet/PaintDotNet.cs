// Stand-in for Paint.NET (a Windows program that no registry serves): the surface, colour and
// plug-in info types that the WaveText plug-in and its example host call, over the real System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace PaintDotNet
{
    public struct ColorBgra
    {
        public byte B;
        public byte G;
        public byte R;
        public byte A;
    }

    // Holds a Bitmap and reads and writes it pixel by pixel, so that what a Graphics draws on
    // CreateAliasedBitmap() the indexer reads: libgdiplus does not write through a Bitmap made over a buffer.
    public class Surface
    {
        private Bitmap bitmap;

        public Surface(int width, int height)
        {
            bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
        }

        public Rectangle Bounds
        {
            get { return new Rectangle(0, 0, bitmap.Width, bitmap.Height); }
        }

        public ColorBgra this[int x, int y]
        {
            get
            {
                Color color = bitmap.GetPixel(x, y);
                return new ColorBgra { B = color.B, G = color.G, R = color.R, A = color.A };
            }
            set { bitmap.SetPixel(x, y, Color.FromArgb(value.A, value.R, value.G, value.B)); }
        }

        /// <summary>
        /// Gives the same held Bitmap on every call, which the identity checks in the host and
        /// tests need. Paint.NET creates a new Bitmap on each call.
        /// </summary>
        public Bitmap CreateAliasedBitmap()
        {
            return bitmap;
        }
    }

    public class RenderArgs
    {
        public RenderArgs(Surface surface)
        {
            Surface = surface;
        }

        public Surface Surface { get; private set; }

        public Graphics Graphics
        {
            get { return Graphics.FromImage(Surface.CreateAliasedBitmap()); }
        }
    }

    public struct Pair<T, U>
    {
        public Pair(T first, U second)
        {
            First = first;
            Second = second;
        }

        public T First { get; }
        public U Second { get; }

        public override string ToString()
        {
            return First + ", " + Second;
        }
    }

    public static class Pair
    {
        public static Pair<T, U> Create<T, U>(T first, U second)
        {
            return new Pair<T, U>(first, second);
        }
    }

    public class ImageResource
    {
        public Image Image { get; private set; }

        public static ImageResource FromImage(Image image)
        {
            return new ImageResource { Image = image };
        }
    }

    public interface IPluginSupportInfo
    {
        string Author { get; }
        string Copyright { get; }
        string DisplayName { get; }
        Version Version { get; }
        Uri WebsiteUri { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PluginSupportInfoAttribute : Attribute
    {
        public PluginSupportInfoAttribute(Type pluginSupportInfoProvider)
        {
            PluginSupportInfoProvider = pluginSupportInfoProvider;
        }

        public Type PluginSupportInfoProvider { get; private set; }
        public string DisplayName { get; set; }
    }
}
