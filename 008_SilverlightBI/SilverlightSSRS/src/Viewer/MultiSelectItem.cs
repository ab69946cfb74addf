using System.ComponentModel;

namespace SilverlightSSRS
{
    /// <summary>
    /// One choice of a MultiSelectComboBox: its label, its value and whether it is selected. IsSelected
    /// reports its change (PropertyChanged) only while IsLoaded, so a selection made in code between
    /// IsLoaded = false and true does not reach the handlers; IsModified marks a change made by another
    /// item's handler (the "select all" item's guard).
    /// </summary>
    public class MultiSelectItem : INotifyPropertyChanged
    {
        bool isSelected;

        public MultiSelectComboBox ParentBox { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
        public string Value { get; set; }
        public object Tag { get; set; }
        public bool IsLoaded { get; set; }
        public bool IsModified { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value)
                    return;
                isSelected = value;
                if (!IsLoaded)
                    return;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
                if (ParentBox != null)
                    ParentBox.ProcessSelection();
            }
        }
    }
}
