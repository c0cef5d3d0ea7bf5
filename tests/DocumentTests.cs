/*
 * Tests the platform's ISaveDocs and IEnvironment services, resolved through DependencyService
 * after the launcher start. They cover real-device detection from Build.Fingerprint and an
 * environment variable, MIME lookup by extension with a fallback, and conversion between image
 * streams and PixelMaps in both directions. The image tests compare Bitmap.Live before and after,
 * to show that every native bitmap made along the way is recycled.
 */
using System;
using System.IO;
using Android.Graphics;
using Android.OS;
using DocScanner.Utils;
using Imaging.Library.Common.Enums;
using Imaging.Library.Entities;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;
using static BRASAVEL.Tests.StartTests;

namespace BRASAVEL.Tests
{
    public class DocumentTests
    {
        [Fact]
        public void RunsInRealWorldOnlyOnADeviceOutsideTestCloud()
        {
            Start();
            var environment = DependencyService.Get<IEnvironment>();
            // The default fingerprint is saved so the finally block can put it back for the other
            // tests sharing the static Build.
            string emulator = Build.Fingerprint;
            try
            {
                // The default, a vbox86p fingerprint and null must all count as not real; only the
                // release fingerprint counts, and only while XAMARIN_TEST_CLOUD is unset.
                Assert.False(environment.IsRunningInRealWorld());
                Build.Fingerprint = "vbox86p/vbox86p:9/PI/1:userdebug";
                Assert.False(environment.IsRunningInRealWorld());
                Build.Fingerprint = null;
                Assert.False(environment.IsRunningInRealWorld());
                Build.Fingerprint = "samsung/beyond1/beyond1:11/RP1A/1:user/release-keys";
                Assert.True(environment.IsRunningInRealWorld());
                Environment.SetEnvironmentVariable("XAMARIN_TEST_CLOUD", "1");
                Assert.False(environment.IsRunningInRealWorld());
            }
            finally
            {
                // Restoring both here keeps a failed assert from leaking state into later tests.
                Environment.SetEnvironmentVariable("XAMARIN_TEST_CLOUD", null);
                Build.Fingerprint = emulator;
            }
        }

        [Fact]
        public void MimeTypeComesFromTheExtension()
        {
            Start();
            var docs = DependencyService.Get<ISaveDocs>();
            Assert.Equal("image/jpeg", docs.GetMimeType("scan.JPG"));
            Assert.Equal("application/pdf", docs.GetMimeType("docs/report.pdf"));
            Assert.Equal("*/*", docs.GetMimeType("README"));
        }

        [Fact]
        public void ImageStreamBecomesPixelMap()
        {
            Start();
            var docs = DependencyService.Get<ISaveDocs>();
            int live = Bitmap.Live;
            // Six colors fill a 3 by 2 image row by row, index i going to x = i % 3 and y = i / 3;
            // one color is half transparent, so alpha is checked too.
            var colors = new uint[] { 0xFFFF0000, 0xFF00FF00, 0xFF0000FF, 0x80FF0000, 0xFFFFFFFF, 0xFF102030 };
            using var image = new SKBitmap(new SKImageInfo(3, 2, SKColorType.Rgba8888, SKAlphaType.Unpremul));
            for (int i = 0; i < colors.Length; i++)
                image.SetPixel(i % 3, i / 3, colors[i]);
            var png = new MemoryStream();
            // PNG is lossless, so the comparison below can demand exact equality.
            image.Encode(png, SKEncodedImageFormat.Png, 100);
            png.Position = 0;

            var map = docs.GetPixelMapFromStream(png);
            Assert.Equal((3, 2), (map.Width, map.Height));
            for (int i = 0; i < colors.Length; i++)
            {
                var pixel = map[i % 3, i / 3];
                // Pixel fields are recombined as 0xAARRGGBB to match the source, e.g. A 0x80, R
                // 0xFF, G 0, B 0 gives 0x80FF0000.
                Assert.Equal(colors[i], (uint)(pixel.A << 24 | pixel.R << 16 | pixel.G << 8 | pixel.B));
            }
            // Three bytes are no image, so the service must return null rather than throw, and
            // still leave no bitmap alive.
            Assert.Null(docs.GetPixelMapFromStream(new MemoryStream(new byte[] { 1, 2, 3 })));
            Assert.Equal(live, Bitmap.Live);
        }

        [Fact]
        public void PixelMapBecomesJpegStream()
        {
            Start();
            int live = Bitmap.Live;
            // A 16 by 8 map, the left half opaque red and the right half opaque blue.
            var map = new PixelMap(16, 8, 1, 1, PixelFormat.Format32bppArgb, ImageQuality.Level_3);
            for (int y = 0; y < 8; y++)
                for (int x = 0; x < 16; x++)
                    map[x, y] = x < 8 ? new Pixel { A = 255, R = 255 } : new Pixel { A = 255, B = 255 };

            using var jpeg = DependencyService.Get<ISaveDocs>().GetStreamFromPixelMap(map);
            // The stream must come back rewound so a reader can decode it without seeking.
            Assert.Equal(0, jpeg.Position);
            Assert.Equal(live, Bitmap.Live);
            using var image = SKBitmap.Decode(jpeg);
            Assert.Equal((16, 8), (image.Width, image.Height));
            SKColor red = image.GetPixel(0, 0), blue = image.GetPixel(15, 7);
            // JPEG is lossy, so the corners are checked against thresholds instead of exact
            // values, and the message shows the decoded color on failure.
            Assert.True(red.Red > 200 && red.Blue < 60, red.ToString());
            Assert.True(blue.Blue > 200 && blue.Red < 60, blue.ToString());
        }
    }
}
