/*
 * Replaces the Telerik RadTreeView renderer on Android so that tree items sit in a linear list and
 * size themselves from their Xamarin.Forms content. When the native control exists, the renderer
 * registers a private cell renderer for TreeViewTemplateCell. That renderer wraps each ViewCell's
 * content renderer in a container view group. The container measures the Forms content at the
 * list's width and lays it out. It requests a new native layout when the content's measure is
 * invalidated by size, margin or measure changes. All containers share a reflection cache of the
 * invalidation args type and its Trigger property.
 */
using System;

using AndroidX.RecyclerView.Widget;

using Telerik.XamarinForms.DataControls.TreeView;
using Telerik.XamarinForms.DataControlsRenderer.Android;

using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

using Android.Content;

using RTreeView = Telerik.XamarinForms.DataControls.RadTreeView;
using TreeViewRenderer = Telerik.XamarinForms.DataControlsRenderer.Android.TreeViewRenderer;
using VisualElement = Xamarin.Forms.VisualElement;
using System.Reflection;
using Xamarin.Forms;
using Android.Views;

[assembly: ExportRenderer(typeof(RTreeView), typeof(BRASAVEL.Android.CustomTreeViewRenderer))]
namespace BRASAVEL.Android
{
    public class CustomTreeViewRenderer : TreeViewRenderer
    {
        public CustomTreeViewRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<RTreeView> e)
        {
            base.OnElementChanged(e);
            var listView = this.Control;

            if (listView != null)
            {
                // The registrar is global, so each TreeViewTemplateCell rendered after this uses
                // the custom cell renderer; this runs on every element change that has a control.
                Registrar.Registered.Register(typeof(TreeViewTemplateCell), typeof(CustomTreeViewTemplateCellRenderer));
                // A default LinearLayoutManager lays items out vertically.
                listView.SetLayoutManager(new LinearLayoutManager(this.Context));
            }
        }

        private class CustomTreeViewTemplateCellRenderer : CellRenderer
        {
            protected override global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, ViewGroup parent, Context context)
            {
                ViewCell viewCell = (ViewCell)item;
                // Reuses the renderer already attached to the cell's view, or creates and attaches
                // a new one when there is none or it has no element; convertView is not reused, so
                // each call returns a new container.
                var view = Platform.GetRenderer(viewCell.View);

                if (view == null || view.Element == null)
                {
                    view = Platform.CreateRendererWithContext(viewCell.View, context);
                    Platform.SetRenderer(viewCell.View, view);
                }

                return new TreeViewTemplateCellContainer(context, view, viewCell);
            }
        }

        private class TreeViewTemplateCellContainer : FormsViewGroup
        {
            protected readonly ViewCell viewCell;
            protected readonly IVisualElementRenderer view;
            private MethodInfo invalidateMeasureMethod;
            static Type invalidationEventArgsType;
            static PropertyInfo triggerProperty;

            public TreeViewTemplateCellContainer(Context context, IVisualElementRenderer view, ViewCell viewCell) : base(context)
            {
                this.viewCell = viewCell;
                this.view = view;
                this.AddView(view.View);
                // Subscribed here and removed in Dispose, so the container tracks the content's
                // measure changes for its whole lifetime.
                this.viewCell.View.MeasureInvalidated += OnMeasureInvalidated;

                // Finds the element's parameterless InvalidateMeasure, including non-public ones,
                // so that OnMeasure can clear cached sizes before it measures.
                this.invalidateMeasureMethod = this.view.Element.GetType().GetMethod("InvalidateMeasure", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.InvokeMethod, null, new Type[0], new ParameterModifier[0]);
            }

            protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
            {
                // Width comes from the parent, which must be a RadExtendedListView or the cast
                // throws; the incoming measure specs are not used.
                int columnWidth = ((RadExtendedListView)Parent).Width;

                this.invalidateMeasureMethod.Invoke(view.Element, new object[0]);
                var size = view.Element.Measure(double.PositiveInfinity, double.PositiveInfinity, MeasureFlags.IncludeMargins);
                // An explicit cell Height above zero wins; otherwise the measured request height
                // is used, converted to pixels, e.g. Height 0 and a request of 48 at density 2
                // gives 96 pixels.
                int height = (int)Context.ToPixels(viewCell.Height > 0 ? viewCell.Height : size.Request.Height);

                this.SetMeasuredDimension(columnWidth, height);
            }

            protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
            {
                var context = this.Context;
                // Converts the pixel bounds back to Forms units so that the content fills the
                // whole cell from its origin.
                double width = context.FromPixels(right - left);
                double height = context.FromPixels(bottom - top);
                Xamarin.Forms.Layout.LayoutChildIntoBoundingRegion(view.Element, new Xamarin.Forms.Rectangle(0, 0, width, height));
                view.UpdateLayout();
            }

            void OnMeasureInvalidated(object sender, EventArgs e)
            {
                var invalidationTrigger = TryGetInvalidationTrigger(e);
                // Only size request, margin or measure triggers request a layout; other triggers,
                // or args whose trigger can't be read, are ignored.
                if (invalidationTrigger != null && (invalidationTrigger.Value.HasFlag(InvalidationTrigger.SizeRequestChanged) ||
                                                    invalidationTrigger.Value.HasFlag(InvalidationTrigger.MarginChanged) ||
                                                    invalidationTrigger.Value.HasFlag(InvalidationTrigger.MeasureChanged)))
                {
                    RequestLayout();
                }
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing && viewCell != null && viewCell.View != null)
                {
                    viewCell.View.MeasureInvalidated -= OnMeasureInvalidated;
                    // Unsubscribes first, then clears the cell's view so the content is detached
                    // from this cell.
                    viewCell.View = null;
                }

                base.Dispose(disposing);
            }

            internal static InvalidationTrigger? TryGetInvalidationTrigger(EventArgs e)
            {
                var type = e.GetType();
                // Caches the type by its full name the first time such args arrive; until then,
                // any args return null.
                if (invalidationEventArgsType == null && type.FullName == "Xamarin.Forms.InvalidationEventArgs")
                {
                    invalidationEventArgsType = type;
                    triggerProperty = type.GetRuntimeProperty("Trigger");
                }

                if (type != invalidationEventArgsType)
                {
                    return null;
                }

                // Reads the Trigger value by reflection as the Forms InvalidationTrigger flags.
                return (InvalidationTrigger)triggerProperty.GetValue(e);
            }
        }
    }
}
