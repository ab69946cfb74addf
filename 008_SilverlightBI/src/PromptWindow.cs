/*
 * Builds a form of count label/text-box pairs inside a two-column grid and makes it the window's
 * content; the OK/Cancel buttons come from the base constructor. In the Left layout each pair
 * shares one row, with the label in column 0 and the box in column 1. In the Top layout each pair
 * takes two rows and both controls span both columns. The accessors hand out the internal arrays
 * themselves, so callers set label text and read box text through them.
 */
using System.Windows;
using System.Windows.Controls;

namespace SilverlightBI
{
    /// <summary>
    /// A window that asks for a few values: a label and a text box on each row (the label left of its box or above
    /// it), OK and Cancel. The callers set the labels' texts and read the boxes when it closes with OK.
    /// </summary>
    public class PromptWindow : RadWindowEx
    {
        public enum LabelPositionEnum
        {
            Left,
            Top
        }

        readonly TextBlock[] _labels;
        readonly TextBox[] _texts;

        /// <summary>
        /// count fixes the number of pairs; zero gives an empty grid, and a negative count throws
        /// when the arrays are allocated.
        /// </summary>
        public PromptWindow(int count, LabelPositionEnum labelPosition)
            : base(SystemButtons.OkCancel)
        {
            _labels = new TextBlock[count];
            _texts = new TextBox[count];

            var grid = new Grid() { Margin = new Thickness(10) };
            // The first column is as wide as the widest label, and the second takes the rest of
            // the width.
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            for (int i = 0; i < count; i++)
            {
                _labels[i] = new TextBlock() { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(3) };
                _texts[i] = new TextBox() { MinWidth = 250, Margin = new Thickness(3) };

                if (labelPosition == LabelPositionEnum.Left)
                {
                    grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    // The label keeps the default column 0.
                    Grid.SetRow(_labels[i], i);
                    Grid.SetRow(_texts[i], i);
                    Grid.SetColumn(_texts[i], 1);
                }
                else
                {
                    grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    // Pair i uses rows 2i and 2i+1, so pair 2 sits in rows 4 and 5.
                    Grid.SetRow(_labels[i], 2 * i);
                    Grid.SetRow(_texts[i], 2 * i + 1);
                    Grid.SetColumnSpan(_labels[i], 2);
                    Grid.SetColumnSpan(_texts[i], 2);
                }
                grid.Children.Add(_labels[i]);
                grid.Children.Add(_texts[i]);
            }
            this.Content = grid;
        }

        /// <summary>
        /// The array returned is the window's own, so its elements are the controls that are on
        /// screen.
        /// </summary>
        public TextBlock[] GetAllLabelControls()
        {
            return _labels;
        }

        public TextBox[] GetAllTextControls()
        {
            return _texts;
        }

        public TextBox GetTextControl(int index)
        {
            // An index outside 0..count-1 throws IndexOutOfRangeException.
            return _texts[index];
        }
    }
}
