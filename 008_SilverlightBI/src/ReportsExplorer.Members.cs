using System.ComponentModel;

namespace SilverlightBI
{
    /// <summary>The explorer's members that its other files call and none declares.</summary>
    public partial class ReportsExplorer
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
