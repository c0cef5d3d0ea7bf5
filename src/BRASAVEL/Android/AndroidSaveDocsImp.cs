/*
 * Converts between Android bitmaps and the imaging library's PixelMap, and maps a file name to a
 * MIME type. GetPixelMapFromStream decodes a whole image stream into a 32-bit ARGB PixelMap one
 * pixel at a time. GetStreamFromPixelMap goes the other way: it copies a PixelMap's bytes into an
 * ARGB_8888 bitmap and returns it JPEG-encoded. The assembly attribute registers the class as the
 * Xamarin.Forms dependency for ISaveDocs.
 */
using Android.Content;
using Android.Graphics;
using Android.Webkit;
using Imaging.Library.Entities;
using Java.Nio;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(BRASAVEL.Android.AndroidSaveDocsImp))]

namespace BRASAVEL.Android
{
    public class AndroidSaveDocsImp : DocScanner.Utils.ISaveDocs
    {
        public string GetMimeType(string file)
        {
            // This fallback is returned when the name has no extension or the lookup throws.
            string mimeType = "*/*";

            try
            {
                string extension = MimeTypeMap.GetFileExtensionFromUrl(file);
                if (!string.IsNullOrEmpty(extension))
                {
                    mimeType = MimeTypeMap.Singleton?.GetMimeTypeFromExtension(extension.ToLower());
                }
            }
            catch (System.Exception)
            {

            }

            return mimeType;
        }

        public PixelMap GetPixelMapFromStream(System.IO.Stream stream)
        {
            BitmapRegionDecoder dec = BitmapRegionDecoder.NewInstance(stream, false);
            // The rectangle spans the full width and height, so the whole image is decoded.
            Bitmap bitmap = dec?.DecodeRegion(new Rect(0, 0, dec.Width, dec.Height), null);
            
            if (bitmap == null)
            {
                dec?.Recycle();
                return null;
            }

            int width = bitmap.Width;
            int height = bitmap.Height;
            PixelMap pixelmap = new PixelMap(width, height, 1.0, 1.0, Imaging.Library.Common.Enums.PixelFormat.Format32bppArgb, Imaging.Library.Common.Enums.ImageQuality.Level_3);

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    // GetPixel returns a packed ARGB int, so 0x80FF0000 yields A=0x80, R=0xFF, G=0
                    // and B=0.
                    int color = bitmap.GetPixel(x, y);
                    pixelmap[x, y] = new Pixel()
                    {
                        B = (byte)((color & 0x000000FF) >> 0),
                        G = (byte)((color & 0x0000FF00) >> 8),
                        R = (byte)((color & 0x00FF0000) >> 16),
                        A = (byte)((color & 0xFF000000) >> 24)
                    };
                }
            }

            // Recycle frees the native pixel memory, so neither object can be used after this.
            bitmap.Recycle();
            dec.Recycle();

            return pixelmap;
        }

        public System.IO.Stream GetStreamFromPixelMap(PixelMap pixelMap)
        {
            ByteBuffer buf = ByteBuffer.Wrap(pixelMap.ToByteArray());
            // Rewinding sets the position to zero so the copy reads from the first byte.
            buf.Rewind();
            Bitmap.Config conf = Bitmap.Config.Argb8888;

            if (conf == null)
            {
                return null;
            }

            Bitmap bitmap = Bitmap.CreateBitmap(pixelMap.Width, pixelMap.Height, conf);

            if (bitmap == null)
            {
                return null;
            }

            // Android throws if the buffer holds fewer than Width*Height*4 bytes.
            bitmap.CopyPixelsFromBuffer(buf);
            System.IO.MemoryStream stream = new System.IO.MemoryStream();

            // JPEG stores no alpha channel, so transparency is lost even at quality 100.
            bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
            bitmap.Recycle();
            // The stream is rewound so the caller reads the JPEG from its start.
            stream.Seek(0, System.IO.SeekOrigin.Begin);

            return stream;
        }
    }
}
