/*
 * A list box that acts as the selection adapter for the autocomplete box. It turns Enter, Up,
 * Down, Escape and left-mouse-up into Commit and Cancel events or into selection moves. The
 * IgnoringSelectionChanged flag is the shared state here. While it is set, a commit does not raise
 * Commit and instead clears the selection. The arrow-key handlers set the flag around their index
 * changes, and outside code can set it so that the next commit only resets the selection. A cancel
 * always clears the selection after its handlers run.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;

namespace SilverlightBI.Login
{
    public class ListBoxSelectionAdapter : System.Windows.Controls.ListBox, ISelectionAdapter
    {
        public ListBoxSelectionAdapter()
        {
            // Releasing the left button anywhere on the list commits the current selection, so a
            // click on an item picks it.
            this.MouseLeftButtonUp += new MouseButtonEventHandler(ListBoxSelectionAdapter_MouseLeftButtonUp);
        }

        /// <summary>
        /// When true, OnCommit clears the selection instead of raising Commit. AfterAdapterAction
        /// always leaves it false.
        /// </summary>
        bool _IgnoringSelectionChanged = false;
        public bool IgnoringSelectionChanged
        {
            get { return _IgnoringSelectionChanged; }
            set { _IgnoringSelectionChanged = value; }
        }

        public double RealWidth
        {
            // ActualWidth less 15, clamped at zero: a width of 200 gives 185, and a width of 10
            // gives 0.
            get { return ActualWidth - 15 < 0 ? 0 : ActualWidth - 15; }
        }

        private void ListBoxSelectionAdapter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.OnCommit();
        }

        /// <summary>
        /// This method handles key presses from the AutoCompleteBox.
        /// </summary>
        /// <param name="e">The KeyEventArgs sent to the AutoCompleteBox.</param>
        public void HandleKeyDown(KeyEventArgs e)
        {
            // Handle special keys - pass along the others
            switch (e.Key)
            {
                case Key.Enter:
                    OnCommit();
                    e.Handled = true;
                    break;

                case Key.Up:
                    // The flag is raised only while the index moves and is lowered before the
                    // handler returns, so a commit checked during the move counts as navigation.
                    _IgnoringSelectionChanged = true;
                    SelectedIndexDecrement();
                    _IgnoringSelectionChanged = false;
                    e.Handled = true;
                    break;
                case Key.Down:
                    // With Alt held, Down is left unhandled, so e.Handled stays false and the key
                    // passes on to other handlers.
                    if ((Keyboard.Modifiers & ModifierKeys.Alt) != 0)
                        break;
                    _IgnoringSelectionChanged = true;
                    SelectedIndexIncrement();
                    _IgnoringSelectionChanged = false;
                    e.Handled = true;
                    break;

                case Key.Escape:
                    OnCancel();
                    e.Handled = true;
                    break;
            }
        }

        #region Key action handlers

        /// <summary>
        /// The key action of moving down in the ListBox. If we are at the last
        /// item, we wrap to the "no selection" position.
        /// </summary>
        protected void SelectedIndexIncrement()
        {
            // With 3 items, index 2 becomes -1 (2+1 >= 3), and index -1 becomes 0. With an empty
            // list, the index always becomes -1.
            SelectedIndex = ((SelectedIndex + 1 >= Items.Count) ? -1 : SelectedIndex + 1);
        }

        /// <summary>
        /// The key action of moving up in the ListBox. If we are at the
        /// "no selection" position, we wrap to the last item.
        /// </summary>
        protected void SelectedIndexDecrement()
        {
            // From 0 the index drops to -1 (no selection). From -1 it wraps to Count-1, which is
            // again -1 for an empty list.
            if (SelectedIndex >= 0)
                SelectedIndex -= 1;
            else if (SelectedIndex == -1)
                SelectedIndex = Items.Count - 1;
        }

        #endregion Key action handlers

        #region ISelectionAdapter Support
        public event RoutedEventHandler Commit;

        protected virtual void OnCommit()
        {
            this.OnCommit(this, new RoutedEventArgs());
        }

        private void OnCommit(object sender, RoutedEventArgs e)
        {
            // While the flag is set, Commit subscribers are skipped and the selection is cleared
            // instead, which also lowers the flag.
            if (!_IgnoringSelectionChanged)
            {
                if (Commit != null)
                {
                    Commit(sender, e);
                }
            }
            else
                AfterAdapterAction();
        }

        public event RoutedEventHandler Cancel;

        protected virtual void OnCancel()
        {
            this.OnCancel(this, new RoutedEventArgs());
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            if (Cancel != null)
            {
                Cancel(sender, e);
            }

            // The selection is cleared even when Cancel has no subscribers.
            AfterAdapterAction();
        }

        private void AfterAdapterAction()
        {
            // The selection is cleared under the flag, and the flag is then set to false, so this
            // also resets a flag that outside code left raised.
            _IgnoringSelectionChanged = true;
            this.SelectedItem = null;
            this.SelectedIndex = -1;
            _IgnoringSelectionChanged = false;
        }

        public System.Windows.Automation.Peers.AutomationPeer CreateAutomationPeer()
        {
            // Returns the framework's peer for this list element to meet the interface.
            return FrameworkElementAutomationPeer.CreatePeerForElement(this);
        }

        object ISelectionAdapter.SelectedItem
        {
            get
            {
                return this.SelectedItem;
            }
            set
            {
                this.SelectedItem = value;
            }
        }

        IEnumerable ISelectionAdapter.ItemsSource
        {
            get
            {
                return this.ItemsSource;
            }
            set
            {
                this.ItemsSource = value;
            }
        }

        /// <summary>
        /// The interface event is forwarded to the list box's own SelectionChanged, so subscribers
        /// see the list's real selection changes.
        /// </summary>
        event SelectionChangedEventHandler ISelectionAdapter.SelectionChanged
        {
            add
            {
                base.SelectionChanged += value;
            }
            remove
            {
                base.SelectionChanged -= value;
            }
        }
        #endregion
    }
}
