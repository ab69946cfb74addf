#pragma warning disable 1591

namespace SilverlightMaps {
    
    
    /// <summary>
    /// MapContainer
    /// </summary>
    public partial class MapContainer : System.Windows.Controls.UserControl {
        
        
        #line 678 "..\..\..\..\..\sqlbi-arcmap\SilverlightMaps\MapContainer.xaml"
        internal System.Windows.Controls.Grid pnlMapContainer;
        
        #line default
        #line hidden
        
        
        #line 680 "..\..\..\..\..\sqlbi-arcmap\SilverlightMaps\MapContainer.xaml"
        internal System.Windows.Controls.StackPanel pnlHeader;
        
        #line default
        #line hidden
        
        internal System.Windows.Controls.TextBlock txtTitle;
        
        internal System.Windows.Controls.TextBlock txtSubTitle;
        
        public System.Windows.Controls.ScrollViewer svMainMap;
        
        
        #line 686 "..\..\..\..\..\sqlbi-arcmap\SilverlightMaps\MapContainer.xaml"
        internal System.Windows.Controls.Canvas pnlZoomTransform;
        
        #line default
        #line hidden
        
        
        #line 687 "..\..\..\..\..\sqlbi-arcmap\SilverlightMaps\MapContainer.xaml"
        internal System.Windows.Controls.Canvas pnlMap;
        
        #line default
        #line hidden
        
        
        #line 688 "..\..\..\..\..\sqlbi-arcmap\SilverlightMaps\MapContainer.xaml"
        internal System.Windows.Media.TransformGroup transformGroup;
        
        #line default
        #line hidden
        
        
        #line 689 "..\..\..\..\..\sqlbi-arcmap\SilverlightMaps\MapContainer.xaml"
        internal System.Windows.Media.ScaleTransform scaleTransform;
        
        #line default
        #line hidden
        
        
        #line 690 "..\..\..\..\..\sqlbi-arcmap\SilverlightMaps\MapContainer.xaml"
        internal System.Windows.Media.TranslateTransform translateTransform;
        
        #line default
        #line hidden
        
        
        #line 744 "..\..\..\..\..\sqlbi-arcmap\SilverlightMaps\MapContainer.xaml"
        internal System.Windows.Controls.StackPanel pnlCoordinates;
        
        #line default
        #line hidden
        
        
        #line 745 "..\..\..\..\..\sqlbi-arcmap\SilverlightMaps\MapContainer.xaml"
        internal System.Windows.Controls.TextBlock lbLatitude;
        
        #line default
        #line hidden
        
        
        #line 746 "..\..\..\..\..\sqlbi-arcmap\SilverlightMaps\MapContainer.xaml"
        internal System.Windows.Controls.TextBlock tbLatitude;
        
        #line default
        #line hidden
        
        
        #line 762 "..\..\..\..\..\sqlbi-arcmap\SilverlightMaps\MapContainer.xaml"
        internal System.Windows.Controls.TextBlock lbLongitude;
        
        #line default
        #line hidden
        
        
        #line 763 "..\..\..\..\..\sqlbi-arcmap\SilverlightMaps\MapContainer.xaml"
        internal System.Windows.Controls.TextBlock tbLongitude;
        
        #line default
        #line hidden
        
        
        #line 65 "..\..\..\..\..\sqlbi-arcmap\SilverlightMaps\MapContainer.xaml"
        internal System.Windows.Controls.Canvas parentCanvas;
        
        #line default
        #line hidden
        
        
        #line 648 "..\..\..\..\..\sqlbi-arcmap\SilverlightMaps\MapContainer.xaml"
        internal SilverlightBI.Library.PopupWindow pnlVEViewer;
        
        #line default
        #line hidden
        
        
        #line 675 "..\..\..\..\..\sqlbi-arcmap\SilverlightMaps\MapContainer.xaml"
        internal SilverlightMaps.CustomControls.VEViewer ctrVEViewer;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/SilverlightMaps;component/MapContainer.xaml", System.UriKind.Relative));
            this.pnlMapContainer = ((System.Windows.Controls.Grid)(this.FindName("pnlMapContainer")));
            this.pnlHeader = ((System.Windows.Controls.StackPanel)(this.FindName("pnlHeader")));
            this.txtTitle = ((System.Windows.Controls.TextBlock)(this.FindName("txtTitle")));
            this.txtSubTitle = ((System.Windows.Controls.TextBlock)(this.FindName("txtSubTitle")));
            this.svMainMap = ((System.Windows.Controls.ScrollViewer)(this.FindName("svMainMap")));
            this.pnlZoomTransform = ((System.Windows.Controls.Canvas)(this.FindName("pnlZoomTransform")));
            this.pnlMap = ((System.Windows.Controls.Canvas)(this.FindName("pnlMap")));
            this.transformGroup = ((System.Windows.Media.TransformGroup)(this.FindName("transformGroup")));
            this.scaleTransform = ((System.Windows.Media.ScaleTransform)(this.FindName("scaleTransform")));
            this.translateTransform = ((System.Windows.Media.TranslateTransform)(this.FindName("translateTransform")));
            this.pnlCoordinates = ((System.Windows.Controls.StackPanel)(this.FindName("pnlCoordinates")));
            this.lbLatitude = ((System.Windows.Controls.TextBlock)(this.FindName("lbLatitude")));
            this.tbLatitude = ((System.Windows.Controls.TextBlock)(this.FindName("tbLatitude")));
            this.lbLongitude = ((System.Windows.Controls.TextBlock)(this.FindName("lbLongitude")));
            this.tbLongitude = ((System.Windows.Controls.TextBlock)(this.FindName("tbLongitude")));
            this.parentCanvas = ((System.Windows.Controls.Canvas)(this.FindName("parentCanvas")));
            this.pnlVEViewer = ((SilverlightBI.Library.PopupWindow)(this.FindName("pnlVEViewer")));
            this.ctrVEViewer = ((SilverlightMaps.CustomControls.VEViewer)(this.FindName("ctrVEViewer")));
        }
    }
}

#pragma warning restore 1591
