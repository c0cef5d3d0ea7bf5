/*
 * Declares the platform services for documents: MIME lookup, conversion between image streams and
 * PixelMaps, and real-device detection.
 */
using System.IO;
using Imaging.Library.Entities;

namespace DocScanner.Utils
{
    public interface ISaveDocs
    {
        string GetMimeType(string file);
        PixelMap GetPixelMapFromStream(Stream stream);
        Stream GetStreamFromPixelMap(PixelMap pixelMap);
    }

    public interface IEnvironment
    {
        bool IsRunningInRealWorld();
    }
}
