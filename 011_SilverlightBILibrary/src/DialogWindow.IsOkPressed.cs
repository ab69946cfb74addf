namespace SilverlightBI.Library
{
    public partial class DialogWindow
    {
        /// <summary>Whether the dialog was closed with OK.</summary>
        public bool IsOkPressed
        {
            get { return DialogResult == true; }
        }
    }
}
