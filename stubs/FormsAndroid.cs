// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init, the activity, renderers, effects and Platform.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Activity = Android.App.Activity;
using AView = Android.Views.View;
using Bundle = Android.OS.Bundle;
using Context = Android.Content.Context;
using EditText = Android.Widget.EditText;
using ViewGroup = Android.Views.ViewGroup;

[assembly: Dependency(typeof(ResourcesProvider))]
[assembly: ExportRenderer(typeof(Entry), typeof(EntryRenderer))]

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new PlatformServices();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

            /// <summary>
            /// Runs the action at once on the calling thread, and IsInvokeRequired is always false;
            /// Forms on Android posts such actions to the UI thread's looper.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            /// <summary>
            /// Sizes come from WidthRequest and HeightRequest, floored at zero, where Forms on
            /// Android measures the native view; an unset request of -1 gives 0.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
                new SizeRequest(new Size(Math.Max(0, view.WidthRequest), Math.Max(0, view.HeightRequest)));

            /// <summary>
            /// From here on each member throws NotSupportedException, while Forms on Android
            /// supplies tickers, hashes, named colors and sizes, streams, storage, URI opening,
            /// quitting and timers.
            /// </summary>
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Color GetNamedColor(string name) => throw new NotSupportedException();
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    public class FormsAppCompatActivity : Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application) =>
            Platform.SetRenderer(application.MainPage, Platform.CreateRendererWithContext(application.MainPage, this));
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }
        AView View { get; }
        void SetElement(VisualElement element);
        void UpdateLayout();
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public static class ContextExtensions
    {
        public static float ToPixels(this Context self, double dp) => (float)Math.Ceiling(dp * self.Density);

        public static double FromPixels(this Context self, double pixels) => pixels / self.Density;
    }

    public abstract class PlatformEffect : PlatformEffect<ViewGroup, AView> { }

    public class FormsViewGroup : ViewGroup
    {
        public FormsViewGroup(Context context) : base(context) { }
    }

    public class VisualElementRenderer : FormsViewGroup, IVisualElementRenderer, IEffectControlProvider
    {
        public VisualElementRenderer(Context context) : base(context) { }

        public VisualElement Element { get; private set; }
        public AView View => this;

        public virtual void SetElement(VisualElement element)
        {
            Element = element;
            foreach (var child in ((IElementController)element).LogicalChildren.OfType<VisualElement>())
            {
                var renderer = Platform.CreateRendererWithContext(child, Context);
                Platform.SetRenderer(child, renderer);
                AddView(renderer.View);
            }
            element.EffectControlProvider = this;
        }

        public void UpdateLayout()
        {
            var bounds = Element.Bounds;
            Layout((int)Context.ToPixels(bounds.Left), (int)Context.ToPixels(bounds.Top), (int)Context.ToPixels(bounds.Right), (int)Context.ToPixels(bounds.Bottom));
        }

        public void RegisterEffect(Effect effect)
        {
            if (effect is PlatformEffect platformEffect)
            {
                platformEffect.SetContainer(this);
                platformEffect.SetControl((AView)(this as EntryRenderer)?.Control ?? this);
            }
        }
    }

    public class EntryRenderer : VisualElementRenderer
    {
        public EntryRenderer(Context context) : base(context)
        {
            Control = new EditText(context);
            AddView(Control);
        }

        public EditText Control { get; }
    }

    public class CellRenderer : IRegisterable
    {
        public AView GetCell(Cell item, AView convertView, ViewGroup parent, Context context) => GetCellCore(item, convertView, parent, context);

        protected virtual AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context) => throw new NotSupportedException();
    }

    public static class Platform
    {
        static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        public static IVisualElementRenderer GetRenderer(VisualElement bindable) => (IVisualElementRenderer)bindable.GetValue(RendererProperty);

        public static void SetRenderer(VisualElement bindable, IVisualElementRenderer value) => bindable.SetValue(RendererProperty, value);

        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context) ?? new VisualElementRenderer(context);
            renderer.SetElement(element);
            return renderer;
        }
    }
}
