// Stand-in for Mono.Android: the host types that the project calls, built for net10.0.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Java.Nio;
using SkiaSharp;

namespace Android.OS
{
    public enum BuildVersionCodes { M = 23, O = 26, R = 30 }

    public static class Build
    {
        public static string Fingerprint { get; set; } = "google/sdk_gphone_x86/generic_x86:11/RSR1/1:userdebug/dev-keys";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.R;
        }
    }

    public class Bundle { }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        // No library resources here, so there is nothing to update.
        public static void UpdateIdValues() { }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }

    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.Content
{
    public class Context
    {
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public float Density { get; set; } = 2;

        /// <summary>
        /// Android hands back a service the system owns; this stub instead creates the requested
        /// type with Activator once per Context and reuses it.
        /// </summary>
        public object GetSystemService(Java.Lang.Class serviceClass)
        {
            if (!services.TryGetValue(serviceClass.type, out var service))
                services[serviceClass.type] = service = Activator.CreateInstance(serviceClass.type);
            return service;
        }
    }

    public class Intent { }
}

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label, Icon, Theme;
        public bool MainLauncher;
        public ConfigChanges ConfigurationChanges;
        public SoftInput WindowSoftInputMode;
    }

    public static class Application
    {
        public static Context Context { get; } = new Context();
    }

    public class Activity : Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        public void DispatchActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }
}

namespace Java.Lang
{
    public class Class
    {
        internal Type type;

        public static Class FromType(Type type) => new Class { type = type };
    }
}

namespace Java.Nio
{
    public class ByteBuffer
    {
        internal byte[] array;
        internal int position;

        public static ByteBuffer Wrap(byte[] array) => new ByteBuffer { array = array };

        public ByteBuffer Rewind()
        {
            position = 0;
            return this;
        }
    }
}

namespace Android.Views
{
    public enum SoftInput { AdjustResize = 16 }

    public enum ImportantForAutofill { Auto = 0, Yes = 1, No = 2 }

    public class View : IDisposable
    {
        public View(Context context) => Context = context;

        public Context Context { get; }
        public ViewGroup Parent { get; internal set; }
        public int Width { get; private set; }
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        public bool IsLayoutRequested { get; private set; }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        /// <summary>
        /// Here the measure specs are taken as plain pixel sizes; Android's View decodes each spec
        /// into a mode and a size before setting the measured size.
        /// </summary>
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => SetMeasuredDimension(widthMeasureSpec, heightMeasureSpec);

        public void Layout(int l, int t, int r, int b)
        {
            Width = r - l;
            IsLayoutRequested = false;
            OnLayout(true, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }

        /// <summary>
        /// Only flags this view; Android's requestLayout also passes the request up to the parent.
        /// </summary>
        public virtual void RequestLayout() => IsLayoutRequested = true;

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool disposing) { }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }

        public List<View> Children { get; } = new List<View>();

        /// <summary>
        /// Android throws when the child already has a parent; this stub accepts it and only
        /// repoints Parent.
        /// </summary>
        public void AddView(View child)
        {
            Children.Add(child);
            child.Parent = this;
        }
    }
}

namespace Android.Views.Autofill
{
    public class AutofillManager
    {
        public int Commits { get; private set; }

        public void Commit() => Commits++;
    }
}

namespace Android.Widget
{
    public class EditText : View
    {
        public EditText(Context context) : base(context) { }

        public ImportantForAutofill ImportantForAutofill { get; set; }
        public string[] AutofillHints { get; private set; }

        public void SetAutofillHints(params string[] autofillHints) => AutofillHints = autofillHints;
    }
}

namespace Android.Webkit
{
    public class MimeTypeMap
    {
        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        public static string GetFileExtensionFromUrl(string url)
        {
            string path = url.Split('?', '#')[0];
            string name = path.Substring(path.LastIndexOf('/') + 1);
            int dot = name.LastIndexOf('.');
            return dot < 0 ? "" : name.Substring(dot + 1);
        }

        public string GetMimeTypeFromExtension(string extension) =>
            Stubs.MimeTypes.TryGetMimeType("." + extension, out var mimeType) ? mimeType : null;
    }
}

namespace Android.Graphics
{
    public class Rect
    {
        internal SKRectI rect;

        public Rect(int left, int top, int right, int bottom) => rect = new SKRectI(left, top, right, bottom);
    }

    public class Bitmap
    {
        readonly SKBitmap bitmap;

        // Bitmaps made and not yet recycled, for the tests to read.
        public static int Live;

        internal Bitmap(SKBitmap bitmap) { this.bitmap = bitmap; Live++; }

        public int Width => bitmap.Width;
        public int Height => bitmap.Height;

        public int GetPixel(int x, int y) => (int)(uint)bitmap.GetPixel(x, y);

        /// <summary>
        /// The config is ignored and pixels stay unpremultiplied, while Android's ARGB_8888 bitmaps
        /// are premultiplied by default.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config) =>
            new Bitmap(new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul));

        // ARGB_8888 pixels lie in memory as R, G, B, A bytes.
        public void CopyPixelsFromBuffer(ByteBuffer src)
        {
            Marshal.Copy(src.array, src.position, bitmap.GetPixels(), bitmap.ByteCount);
            src.position += bitmap.ByteCount;
        }

        public bool Compress(CompressFormat format, int quality, Stream stream) => bitmap.Encode(stream, format.format, quality);

        public void Recycle() { bitmap.Dispose(); Live--; }

        public class Config
        {
            public static readonly Config Argb8888 = new Config();
        }

        public class CompressFormat
        {
            internal SKEncodedImageFormat format;

            public static readonly CompressFormat Jpeg = new CompressFormat { format = SKEncodedImageFormat.Jpeg };
        }
    }

    public class BitmapRegionDecoder
    {
        readonly SKBitmap image;

        BitmapRegionDecoder(SKBitmap image) => this.image = image;

        public int Width => image.Width;
        public int Height => image.Height;

        /// <summary>
        /// Undecodable input gives null here, where Android throws IOException.
        /// </summary>
        public static BitmapRegionDecoder NewInstance(Stream stream, bool isShareable)
        {
            using var codec = SKCodec.Create(stream);
            return codec == null ? null : new BitmapRegionDecoder(SKBitmap.Decode(codec, codec.Info.WithColorType(SKColorType.Rgba8888).WithAlphaType(SKAlphaType.Unpremul)));
        }

        public Bitmap DecodeRegion(Rect rect, object options)
        {
            var region = new SKBitmap();
            return image.ExtractSubset(region, rect.rect) ? new Bitmap(region) : null;
        }

        public void Recycle() => image.Dispose();
    }
}

namespace AndroidX.RecyclerView.Widget
{
    public class LinearLayoutManager
    {
        public LinearLayoutManager(Context context) { }
    }

    public class RecyclerView : ViewGroup
    {
        LinearLayoutManager layoutManager;

        public RecyclerView(Context context) : base(context) { }

        public void SetLayoutManager(LinearLayoutManager layout) => layoutManager = layout;

        /// <summary>
        /// Stacks the added children one under another at the list's width, while Android's
        /// RecyclerView gets its items from an adapter through its layout manager.
        /// </summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            if (layoutManager == null)
                return;
            int y = 0;
            foreach (var child in Children)
            {
                child.Measure(Width, 0);
                child.Layout(0, y, child.MeasuredWidth, y + child.MeasuredHeight);
                y += child.MeasuredHeight;
            }
        }
    }
}
