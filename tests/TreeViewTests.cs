/*
 * Checks that the app's tree-view renderer on Android gives cells the list width and the
 * density-scaled Forms height, and that a new height relayouts only the affected cell.
 */
using Android.Views;
using BRASAVEL.Android;
using Telerik.XamarinForms.DataControls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static BRASAVEL.Tests.StartTests;

namespace BRASAVEL.Tests
{
    public class TreeViewTests
    {
        [Fact]
        public void CellsTakeTheListWidthAndTheFormsHeight()
        {
            var activity = Start();
            // Density 2 turns the 30 dp HeightRequest into the 60 pixels asserted below.
            activity.Density = 2;
            var tree = new RadTreeView { ItemsSource = new[] { "scans", "invoices" }, ItemTemplate = new DataTemplate(() => new BoxView { HeightRequest = 30 }) };
            var renderer = Assert.IsType<CustomTreeViewRenderer>(Platform.CreateRendererWithContext(tree, activity));
            renderer.Control.Layout(0, 0, 500, 1000);

            var cells = renderer.Control.Children;
            Assert.Equal(2, cells.Count);
            Assert.All(cells, cell => Assert.Equal((500, 60), (cell.MeasuredWidth, cell.MeasuredHeight)));

            var box = (BoxView)((IVisualElementRenderer)((ViewGroup)cells[0]).Children[0]).Element;
            // Changing horizontal options alone must not request a layout, while a new height
            // must, and only on the cell holding the box.
            box.HorizontalOptions = LayoutOptions.End;
            Assert.False(cells[0].IsLayoutRequested);
            box.HeightRequest = 40;
            Assert.True(cells[0].IsLayoutRequested);
            Assert.False(cells[1].IsLayoutRequested);
        }
    }
}
