/*
 * Shows an edit form for a TextBlock label and copies the edited settings back onto it. A grid of
 * seven rows and two columns pairs translated captions with editors. Each editor starts from the
 * label's current text, size, weight, style, alignment, color and font. Changes go to the label
 * only in the DialogWindow's OkClick handler. Its ValidateClose handler keeps the window open
 * while the text is blank. The color swatch opens a ColorPicker whose choice only repaints the
 * swatch, so a new color reaches the label only through OkClick.
 */
using SilverlightBI.Library;
using SilverlightDM;
using SilverlightOlap;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
namespace SilverlightBI
{
  public partial class CanvasReceiver : UserControl, IOpenSave, IMainPage, INotifyPropertyChanged
  {
    /// <summary>
    /// Editing happens in local controls, and the closures below capture them together with tb. The
    /// label itself stays untouched until OkClick runs.
    /// </summary>
    internal void EditTextBlock(TextBlock tb)
    {
      Grid grid = new Grid()
      {
        Margin = SilverlightBI.CanvasReceiver.margin
      };
      // There is one auto-sized row per edited property, seven in all, in the order value, size,
      // bold, italic, centered, color and font.
      grid.RowDefinitions.Add(new RowDefinition()
      {
        Height = GridLength.Auto
      });
      grid.RowDefinitions.Add(new RowDefinition()
      {
        Height = GridLength.Auto
      });
      grid.RowDefinitions.Add(new RowDefinition()
      {
        Height = GridLength.Auto
      });
      grid.RowDefinitions.Add(new RowDefinition()
      {
        Height = GridLength.Auto
      });
      grid.RowDefinitions.Add(new RowDefinition()
      {
        Height = GridLength.Auto
      });
      grid.RowDefinitions.Add(new RowDefinition()
      {
        Height = GridLength.Auto
      });
      grid.RowDefinitions.Add(new RowDefinition()
      {
        Height = GridLength.Auto
      });
      // Column 0 holds the bold captions and column 1 holds the matching editor, both sized to
      // their content.
      grid.ColumnDefinitions.Add(new ColumnDefinition()
      {
        Width = GridLength.Auto
      });
      grid.ColumnDefinitions.Add(new ColumnDefinition()
      {
        Width = GridLength.Auto
      });
      // Each caption passes a resource key and an English fallback to TalteVo.Translate, and the
      // colon is added after translating.
      TextBlock textBlock = new TextBlock()
      {
        Text = TalteVo.Translate("rsValue", "Value") + ":",
        FontWeight = FontWeights.Bold,
        Margin = SilverlightBI.CanvasReceiver.margin,
        VerticalAlignment = VerticalAlignment.Center
      };
      grid.Children.Add(textBlock);
      Grid.SetRow(textBlock, 0);
      Grid.SetColumn(textBlock, 0);
      TextBox textBox = new TextBox()
      {
        Text = tb.Text,
        VerticalAlignment = VerticalAlignment.Center
      };
      grid.Children.Add(textBox);
      Grid.SetRow(textBox, 0);
      Grid.SetColumn(textBox, 1);
      textBlock = new TextBlock()
      {
        Text = TalteVo.Translate("rsFontSize", "Font Size") + ":",
        FontWeight = FontWeights.Bold,
        Margin = SilverlightBI.CanvasReceiver.margin,
        VerticalAlignment = VerticalAlignment.Center
      };
      grid.Children.Add(textBlock);
      Grid.SetRow(textBlock, 1);
      Grid.SetColumn(textBlock, 0);
      NumericUpDown numericUpDown = new NumericUpDown();
      numericUpDown.MinWidth = 80.0;
      numericUpDown.DecimalPlaces = 2;
      // A minimum of 0.25 keeps the font size positive, and two decimals allow sizes such as
      // 10.50.
      numericUpDown.Minimum = 0.25;
      numericUpDown.Margin = SilverlightBI.CanvasReceiver.margin;
      numericUpDown.HorizontalAlignment = HorizontalAlignment.Center;
      numericUpDown.Value = tb.FontSize;
      // OkClick reads the size through this alias.
      NumericUpDown numericUpDown2 = numericUpDown;
      grid.Children.Add(numericUpDown2);
      Grid.SetRow(numericUpDown2, 1);
      Grid.SetColumn(numericUpDown2, 1);
      textBlock = new TextBlock()
      {
        Text = TalteVo.Translate("rsBold", "Bold") + ":",
        FontWeight = FontWeights.Bold,
        Margin = SilverlightBI.CanvasReceiver.margin,
        VerticalAlignment = VerticalAlignment.Center
      };
      grid.Children.Add(textBlock);
      Grid.SetRow(textBlock, 2);
      Grid.SetColumn(textBlock, 0);
      // Any weight other than Normal shows as checked. A SemiBold label therefore appears bold,
      // and it becomes ExtraBold if OK is pressed with the box still checked.
      CheckBox checkBox = new CheckBox()
      {
        IsChecked = new bool?(tb.FontWeight != FontWeights.Normal),
        Margin = SilverlightBI.CanvasReceiver.margin,
        VerticalAlignment = VerticalAlignment.Center,
        HorizontalAlignment = HorizontalAlignment.Center
      };
      grid.Children.Add(checkBox);
      Grid.SetRow(checkBox, 2);
      Grid.SetColumn(checkBox, 1);
      textBlock = new TextBlock()
      {
        Text = TalteVo.Translate("rsItalic", "Italic") + ":",
        FontWeight = FontWeights.Bold,
        Margin = SilverlightBI.CanvasReceiver.margin,
        VerticalAlignment = VerticalAlignment.Center
      };
      grid.Children.Add(textBlock);
      Grid.SetRow(textBlock, 3);
      Grid.SetColumn(textBlock, 0);
      // Any style other than Normal shows as checked. An Oblique label would be saved back as
      // Italic.
      CheckBox checkBox2 = new CheckBox()
      {
        IsChecked = new bool?(tb.FontStyle != FontStyles.Normal),
        Margin = SilverlightBI.CanvasReceiver.margin,
        VerticalAlignment = VerticalAlignment.Center,
        HorizontalAlignment = HorizontalAlignment.Center
      };
      grid.Children.Add(checkBox2);
      Grid.SetRow(checkBox2, 3);
      Grid.SetColumn(checkBox2, 1);
      textBlock = new TextBlock()
      {
        Text = TalteVo.Translate("rsCentered", "Centered") + ":",
        FontWeight = FontWeights.Bold,
        Margin = SilverlightBI.CanvasReceiver.margin,
        VerticalAlignment = VerticalAlignment.Center
      };
      grid.Children.Add(textBlock);
      Grid.SetRow(textBlock, 4);
      Grid.SetColumn(textBlock, 0);
      // Only Center counts as checked. A Right-aligned label shows unchecked, and OK then sets it
      // to Left.
      CheckBox checkBox3 = new CheckBox()
      {
        IsChecked = new bool?(tb.TextAlignment == TextAlignment.Center),
        Margin = SilverlightBI.CanvasReceiver.margin,
        VerticalAlignment = VerticalAlignment.Center,
        HorizontalAlignment = HorizontalAlignment.Center
      };
      grid.Children.Add(checkBox3);
      Grid.SetRow(checkBox3, 4);
      Grid.SetColumn(checkBox3, 1);
      textBlock = new TextBlock()
      {
        Text = TalteVo.Translate("rsColor", "Color") + ":",
        FontWeight = FontWeights.Bold,
        Margin = SilverlightBI.CanvasReceiver.margin,
        VerticalAlignment = VerticalAlignment.Center
      };
      grid.Children.Add(textBlock);
      Grid.SetRow(textBlock, 5);
      Grid.SetColumn(textBlock, 0);
      // The swatch starts with the label's own foreground brush. This is why reading its color
      // below treats the fill as a SolidColorBrush.
      Rectangle rectangle = new Rectangle()
      {
        Width = 16.0,
        Height = 16.0,
        Fill = tb.Foreground
      };
      grid.Children.Add(rectangle);
      Grid.SetRow(rectangle, 5);
      Grid.SetColumn(rectangle, 1);
      rectangle.MouseLeftButtonUp += new MouseButtonEventHandler(delegate (object s2, MouseButtonEventArgs e2)
      {
        ColorPicker dialog = new ColorPicker()
        {
          SelectedColor = ((SolidColorBrush) rectangle.Fill).Color
        };
        // The picker only replaces the swatch's brush with a new one. The label keeps its old
        // brush if the dialog is cancelled.
        dialog.ColorSelected += new ColorPicker.ColorSelectedHandler(delegate (Color s3)
        {
          rectangle.Fill = new SolidColorBrush(s3);
        });
        dialog.Show(((SolidColorBrush) rectangle.Fill).Color);
      });
      textBlock = new TextBlock()
      {
        Text = TalteVo.Translate("rsFont", "Font") + ":",
        FontWeight = FontWeights.Bold,
        Margin = SilverlightBI.CanvasReceiver.margin,
        VerticalAlignment = VerticalAlignment.Center
      };
      grid.Children.Add(textBlock);
      Grid.SetRow(textBlock, 6);
      Grid.SetColumn(textBlock, 0);
      ComboBox comboBox = new ComboBox()
      {
        Width = 160.0,
        Margin = SilverlightBI.CanvasReceiver.margin,
        VerticalAlignment = VerticalAlignment.Center
      };
      // The font list is fixed. The label's current font is selected only if its name matches one
      // of these entries exactly.
      comboBox.Items.Add("Arial");
      comboBox.Items.Add("Arial Black");
      comboBox.Items.Add("Comic Sans MS");
      comboBox.Items.Add("Courier New");
      comboBox.Items.Add("Georgia");
      comboBox.Items.Add("Lucida Sans Unicode");
      comboBox.Items.Add("Portable User Interface");
      comboBox.Items.Add("Times New Roman");
      comboBox.Items.Add("Trebuchet MS");
      comboBox.Items.Add("Verdana");
      comboBox.Items.Add("Webdings");
      // Selection works by string equality with FontFamily.ToString(). If nothing matches,
      // SelectedIndex stays -1 and OK leaves the font alone.
      comboBox.SelectedItem = tb.FontFamily.ToString();
      grid.Children.Add(comboBox);
      Grid.SetRow(comboBox, 6);
      Grid.SetColumn(comboBox, 1);
      DialogWindow dialogWindow = new DialogWindow();
      dialogWindow.OkClick += new EventHandler(delegate (object p, EventArgs m)
      {
        tb.Text = textBox.Text;
        tb.FontSize = numericUpDown2.Value;
        // Every check box is created with a non-null IsChecked, so .Value can be read directly.
        // Bold maps to ExtraBold rather than Bold.
        tb.FontWeight = checkBox.IsChecked.Value ? FontWeights.ExtraBold : FontWeights.Normal;
        tb.FontStyle = checkBox2.IsChecked.Value ? FontStyles.Italic : FontStyles.Normal;
        // This assigns whatever brush the swatch holds: the original one, or the one made by the
        // last pick.
        tb.Foreground = rectangle.Fill;
        tb.TextAlignment = checkBox3.IsChecked.Value ? TextAlignment.Center : TextAlignment.Left;
        // Without a selection the label keeps its existing FontFamily, because no name from the
        // fixed list can be built.
        if (comboBox.SelectedIndex > -1)
        {
          tb.FontFamily = new FontFamily(comboBox.SelectedValue.ToString());
        }
      });
      dialogWindow.ValidateClose += new ClosingEventHandler(delegate (object p, ClosingEventArgs m)
      {
        // Text that is empty or only whitespace is refused with a translated warning. Setting
        // AllowClose to false keeps the form open so the user can correct it.
        if (string.IsNullOrWhiteSpace(textBox.Text))
        {
          MessageWindow.ShowWarning(TalteVo.Translate("rsEnterValue", "Please, enter a valid value."), null);
          m.AllowClose = false;
        }
        else
        {
          m.AllowClose = true;
        }
      });
      // The grid becomes the window content under a translated title, and all later work happens
      // in the handlers wired above.
      dialogWindow.Show(TalteVo.Translate("rsEditLabel", "Edit Label"), grid);
    }
  }
}
