// Stand-in for the Silverlight SDK's DataGrid (System.Windows.Controls.Data): the grid, its rows and cells and the
// template and text columns, built on WPF's types of the same names. The grid makes its rows, and each row its cells,
// as these types, so that a RowStyle or CellStyle written for DataGridRow or DataGridCell of this assembly applies to
// them; a row shows its cells on its background (no row header or details, as the SDK's grid shows by default). A
// cell's Stroke and StrokeThickness are its border's brush and width.
extern alias wpf;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class DataGrid : wpf::System.Windows.Controls.DataGrid
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DataGridRow();
        }
    }

    public class DataGridRow : wpf::System.Windows.Controls.DataGridRow
    {
        static readonly ControlTemplate RowTemplate = CreateTemplate();

        public DataGridRow()
        {
            Template = RowTemplate;
        }

        static ControlTemplate CreateTemplate()
        {
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            border.AppendChild(new FrameworkElementFactory(typeof(DataGridCellsPresenter)));
            return new ControlTemplate(typeof(DataGridRow)) { VisualTree = border };
        }
    }

    /// <summary>The presenter of a row's cells, making them as this assembly's DataGridCell.</summary>
    class DataGridCellsPresenter : wpf::System.Windows.Controls.Primitives.DataGridCellsPresenter
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DataGridCell();
        }
    }

    public class DataGridCell : wpf::System.Windows.Controls.DataGridCell
    {
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register("Stroke", typeof(Brush), typeof(DataGridCell),
            new PropertyMetadata(null, (d, e) => ((DataGridCell)d).BorderBrush = (Brush)e.NewValue));

        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(DataGridCell),
            new PropertyMetadata(0.0, (d, e) => ((DataGridCell)d).BorderThickness = new Thickness((double)e.NewValue)));

        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }
    }

    public class DataGridTemplateColumn : wpf::System.Windows.Controls.DataGridTemplateColumn
    {
    }

    public class DataGridTextColumn : wpf::System.Windows.Controls.DataGridTextColumn
    {
    }
}
