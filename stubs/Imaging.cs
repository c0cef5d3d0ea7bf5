// Stand-in for Imaging.Library: a pixel map and the enums that the project passes to it.
using System.Linq;
using Imaging.Library.Common.Enums;

namespace Imaging.Library.Common.Enums
{
    public enum PixelFormat { Format32bppArgb }

    public enum ImageQuality { Level_3 }
}

namespace Imaging.Library.Entities
{
    public struct Pixel
    {
        public byte A, R, G, B;
    }

    public class PixelMap
    {
        readonly Pixel[] pixels;

        public PixelMap(int width, int height, double dpiX, double dpiY, PixelFormat format, ImageQuality quality)
        {
            Width = width;
            Height = height;
            pixels = new Pixel[width * height];
        }

        public int Width { get; }
        public int Height { get; }

        public Pixel this[int x, int y]
        {
            get => pixels[y * Width + x];
            set => pixels[y * Width + x] = value;
        }

        // Rows top to bottom, each pixel as R, G, B, A.
        public byte[] ToByteArray() => pixels.SelectMany(p => new[] { p.R, p.G, p.B, p.A }).ToArray();
    }
}
