// Stand-in for Telerik UI for Xamarin: the tree view and its Android renderer.
using System.Collections;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.TreeView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Context = Android.Content.Context;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace Telerik.XamarinForms.DataControls
{
    public class RadTreeView : View
    {
        public IEnumerable ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }
    }
}

namespace Telerik.XamarinForms.DataControls.TreeView
{
    public class TreeViewTemplateCell : ViewCell { }
}

namespace Telerik.XamarinForms.DataControlsRenderer.Android
{
    public class RadExtendedListView : RecyclerView
    {
        public RadExtendedListView(Context context) : base(context) { }
    }

    public class TreeViewRenderer : VisualElementRenderer
    {
        public TreeViewRenderer(Context context) : base(context) { }

        public RadExtendedListView Control { get; private set; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<RadTreeView> e) => Control = new RadExtendedListView(Context);

        public override void SetElement(VisualElement element)
        {
            var oldElement = (RadTreeView)Element;
            base.SetElement(element);
            var treeView = (RadTreeView)element;
            OnElementChanged(new ElementChangedEventArgs<RadTreeView>(oldElement, treeView));
            AddView(Control);
            foreach (var item in treeView.ItemsSource)
            {
                var cell = new TreeViewTemplateCell { View = (View)treeView.ItemTemplate.CreateContent(), BindingContext = item };
                Control.AddView(Registrar.Registered.GetHandlerForObject<CellRenderer>(cell).GetCell(cell, null, Control, Context));
            }
        }
    }
}
