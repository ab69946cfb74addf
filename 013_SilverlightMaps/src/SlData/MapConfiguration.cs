using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Browser;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Media.Effects;
using SilverlightMaps.SlData;


using System.Windows.Printing;
using System.Windows.Threading;
using Microsoft.Maps.MapControl;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using Microsoft.Maps.MapControl.Core;
using System.ServiceModel;
using SilverlightMaps.GISMapService;

using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using SilverlightMaps.Utils;

#region MapConfiguration
namespace SilverlightMaps.SlData
{
    /// <summary>
    /// Settings for one map view. Most values start from DefaultValues and are plain get/set pairs.
    /// Only setters that call RaisePropertyChanged tell bound views about a change; a view bound to
    /// any other property keeps the value it first read. The long constructor writes straight to
    /// the backing fields, so no setter checks and no notifications run while it fills them.
    /// </summary>
    public class MapConfiguration : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing delegate for PropertyChanged. Only the add and remove accessors below replace
        /// it, each with an atomic swap; RaisePropertyChanged reads it.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Custom accessors let handlers be added and removed from any thread without a lock.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Delegates are immutable, so each attempt builds a new combined delegate from a
                // snapshot. It is published only if the field still holds that snapshot.
                PropertyChangedEventHandler current = _propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
                    // CompareExchange returns what the field held before the call. If that differs
                    // from previous, another thread changed the list in between, and the loop
                    // retries with the newer value so no handler is lost.
                    current = Interlocked.CompareExchange(ref _propertyChanged, combined, previous);
                }
                while (current != previous);
            }
            // Same retry pattern as add. Removing a handler that was never added leaves the list
            // unchanged. Removing the last one leaves the field null.
            remove
            {
                PropertyChangedEventHandler current = _propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    // Delegate.Remove takes off only the last occurrence of value, so a handler
                    // added twice must be removed twice.
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref _propertyChanged, combined, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Tells bound views that propertyName changed. Binding matches on this string, so it must
        /// equal the property name exactly; a misspelt name updates nothing and raises no error.
        /// With no handlers attached nothing happens.
        /// </summary>
        public void RaisePropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private UserControl _UC;

        public UserControl UC
        {
            get { return _UC; }
            set { _UC = value; }
        }
        private double _MapContainerWidht;

        public double MapContainerWidht
        {
            get { return _MapContainerWidht; }
            set { _MapContainerWidht = value; }
        }
        private double _MapContainerHeight;

        public double MapContainerHeight
        {
            get { return _MapContainerHeight; }
            set { _MapContainerHeight = value; }
        }


       
        
        private double _UCWidth = 120;
        /// <summary>
        /// Get or Set the UserControl width.
        /// </summary>
        public double UCWidth
        {
            get { return _UCWidth; }
            set { _UCWidth = value; }
        }

        private double _UCHeight = 120;
        /// <summary>
        /// Get or Set the UserControl height.
        /// </summary>
        public double UCHeight
        {
            get { return _UCHeight;}
            set { _UCHeight = value; }
        }
        private double _ZoomScale = 1;
        /// <summary>
        /// Get or Set the Windows Zoom scale.
        /// </summary>
        public double ZoomScale
        {
            get {
                // A stored zero or infinity reads as 1. Together with the setter, this means the
                // getter never returns 0, NaN or an infinity, so callers can multiply or divide by
                // it directly.
                if (_ZoomScale == 0 || double.IsInfinity(_ZoomScale)
                    ) return 1;//default values;
                return _ZoomScale; }
            set {
                // NaN and infinities are stored as 1. Zero is stored as given and only turns into
                // 1 on read: setting 0 stores 0 but reads 1, while setting NaN stores and reads 1.
                // Negative values pass through unchanged.
                _ZoomScale = double.IsNaN(value) || double.IsInfinity(value) ? 1 : value; }
        }

        private string _CurretMapName = string.Empty;
        /// <summary>
        /// Get or Set the current map name.
        /// </summary>
        public string CurretMapName
        {
            get
            {
                return _CurretMapName;
            }
            set
            {
                _CurretMapName = value;
            }
        }

        /// <summary>
        /// Get or Set the area width.
        /// </summary>
        private double _AreaWidth;

        public double AreaWidth
        {
            get { return _AreaWidth; }
            set { _AreaWidth = value; }
        }
        private double _AreaHeight;

        public double AreaHeight
        {
            get { return _AreaHeight; }
            set { _AreaHeight = value; }
        }

        /// <summary>
        /// Get or Set UseGIS property.        
        /// </summary>
        private bool _UseGIS;

        public bool UseGIS
        {
            get { return _UseGIS; }
            set
            {
                // MapName casing, and through it the key used by Markers, depends on this flag.
                // Flipping it makes a mixed-case map name read differently, so Markers may then
                // return another entry.
                _UseGIS = value;
                RaisePropertyChanged("UseGIS");
            }
        }



        /// <summary>
        /// Get or Set the LeftProperty.
        /// </summary>
        private double _LeftProperty;

        public double LeftProperty
        {
            get { return _LeftProperty; }
            set { _LeftProperty = value; }
        }

        /// <summary>
        /// Get or Set the TopProperty.
        /// </summary>
        private double _TopProperty;

        public double TopProperty
        {
            get { return _TopProperty; }
            set { _TopProperty = value; }
        }


        private bool _LocalShowLabels = true;
        /// <summary>
        /// Get or Set whether labels are shown locally.
        /// </summary>
        public bool LocalShowLabels
        {
            get { return _LocalShowLabels; }
            set { _LocalShowLabels = value; }
        }

        private string _HttpMapLocation = "";
        private string _ErrorMessage = string.Empty;
        /// <summary>
        /// Get or Set the error message.
        /// </summary>
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }

       
           
         private TextAlignment _legendTextAlignment = DefaultValues.LegendTextAlignment;
         /// <summary>
         /// Gets or sets the legend text alignment.
         /// </summary>
         public TextAlignment LegendTextAlignment
         {
             get { return _legendTextAlignment; }
             set { _legendTextAlignment = value; }
         }
            

         /// <summary>
         /// Get or Set the legend text measurements.
         /// </summary>
         private double _legendMaxTextWidth;

         public double legendMaxTextWidth
         {
             get { return _legendMaxTextWidth; }
             set { _legendMaxTextWidth = value; }
         }
         private double _legendAllTextWidth;

         public double legendAllTextWidth
         {
             get { return _legendAllTextWidth; }
             set { _legendAllTextWidth = value; }
         }
         private double _legendMaxTextHeight;

         public double legendMaxTextHeight
         {
             get { return _legendMaxTextHeight; }
             set { _legendMaxTextHeight = value; }
         }
         private double _ResizeOldActualWidth;

         public double ResizeOldActualWidth
         {
             get { return _ResizeOldActualWidth; }
             set { _ResizeOldActualWidth = value; }
         }
         private double _ResizeOldActualHeight;

         public double ResizeOldActualHeight
         {
             get { return _ResizeOldActualHeight; }
             set { _ResizeOldActualHeight = value; }
         }


         /// <summary>
         /// Get or Set the last mouse click position.
         /// </summary>
         private double _LastMouseClickX;

         public double LastMouseClickX
         {
             get { return _LastMouseClickX; }
             set { _LastMouseClickX = value; }
         }
         private double _LastMouseClickY;

         public double LastMouseClickY
         {
             get { return _LastMouseClickY; }
             set { _LastMouseClickY = value; }
         }

         /// <summary>
         /// Get or Set whether loading of the license file has started.
         /// </summary>
         private bool _IsStartLoadLicenseFile;
         public bool IsStartLoadLicenseFile
         {
             get { return _IsStartLoadLicenseFile; }
             set { _IsStartLoadLicenseFile = value; }
         }


         private bool _IsStartLoadXAMLFile;       
         public bool IsStartLoadXAMLFile
         {
             get { return _IsStartLoadXAMLFile; }
             set { _IsStartLoadXAMLFile = value; }
         }

         private bool _IsZoomMouseWheelEnable;
         public bool IsZoomMouseWheelEnable
         {
             get { return _IsZoomMouseWheelEnable; }
             set { _IsZoomMouseWheelEnable = value; }
         }

         /// <summary>
         /// Get or Set for Form.asfx data direct or not.
         /// </summary>
         private bool _IsDataDirect;

         public bool IsDataDirect
         {
             get { return _IsDataDirect; }
             set { _IsDataDirect = value; }
         }

         private bool _IsXmlSetLegend;
         public bool IsXmlSetLegend
         {
             get { return _IsXmlSetLegend; }
             set { _IsXmlSetLegend = value; }
         }


         /// <summary>
         /// Get or Set the Map path that will be use in a URL for the map.
         /// </summary>
         private string _XmlMapPath = string.Empty;
        /// <summary>
        /// Get or Set the Map path
        /// </summary>
        public string XmlMapPath
        {
            get { return _XmlMapPath; }
            // Null becomes an empty string. If the trimmed text starts with "/", one slash is cut
            // off the trimmed text: " /maps/a.xml" becomes "maps/a.xml" and "//maps" becomes
            // "/maps". A value without a leading slash is kept as given, surrounding spaces
            // included.
            set { _XmlMapPath = value == null ? "" : value.Trim().StartsWith("/") ? value.Trim().Substring(1) : value; }
        }
        /// <summary>
        /// Get or Set the Data path that will be use in a URL for the data.
        /// </summary>
        private string _XmlDataPath = string.Empty;
        /// <summary>
        /// Get or Set the Data path
        /// </summary>
        public string XmlDataPath
        {
            get { return _XmlDataPath; }
            // Null becomes an empty string. Any other value ends with "/" so a file name can be
            // appended directly: "data" and " data " both become "data/". A value that already
            // ends in "/" after trimming is kept as given, including any leading spaces.
            set { _XmlDataPath = value == null ? "" : value.Trim().EndsWith("/") ? value : value.Trim() + "/"; }
        }

        private char[] splitter = { '/' };

        /// <summary>
        /// Get or Set the XmlMap name that will be use in a URL for the map.
        /// </summary>
        private string _XmlMapName = string.Empty;
        /// <summary>
        /// Get or Set the XmlMap name that will be use in a URL for the map.
        /// </summary>
        public string MapName
        {
            get 
            {
                // With GIS the name keeps its case. Otherwise it is lower-cased with the current
                // culture, so "World" reads "world". The same read value is the key into
                // MapMarkers.
                return this.UseGIS ? 
                    _XmlMapName : 
                    _XmlMapName.ToLower();
            }
            // All spaces are removed before storing: "North America" becomes "NorthAmerica". A
            // null value throws, because Replace is called on it.
            set { _XmlMapName = value.Replace(" ", ""); } 
        }


        private bool _UseCache;
        /// <summary>
        /// Get or Set whether the cache is used.
        /// </summary>
        public bool UseCache
        {
            get { return _UseCache;}
            set { _UseCache = value;  }
        }


        /// <summary>
        /// Get or Set the endpoint of the GIS map service.
        /// </summary>
        private string _GISMapServiceEndpoint = string.Empty;
        /// <summary>
        /// Get or Set the endpoint of the GIS map service.
        /// </summary>
        public string GISMapServiceEndpoint
        {
            get
            {
                // The stored text keeps its case; only the read value is lower-cased. A null
                // stored value throws on read.
                return _GISMapServiceEndpoint.ToLower();
            }
            set { _GISMapServiceEndpoint = value; }
        }


        /// <summary>
        /// Get or Set the XmlData name that will be use in a URL for the data.
        /// </summary>
        private string _XmlDataJS = string.Empty;
        /// <summary>
        /// Get or Set the XmlData name that will be use in a URL for the data.
        /// </summary>
        public string XmlDataFile
        {
            get { return _XmlDataJS; }
            set { _XmlDataJS = value; }
        }

        /// <summary>
        /// Get or Set Is Load data use the URL.
        /// </summary>
        private bool _IsLoadDataFile;

        public bool IsLoadDataFile
        {
            get { return _IsLoadDataFile; }
            set { _IsLoadDataFile = value; }
        }


        /// <summary>
        /// Get or Set that Legent Percent the sreen.
        /// </summary>
        private double _LegendPercent = 0.2;

        public double LegendPercent
        {
            get { return _LegendPercent; }
            set { _LegendPercent = value; }
        }

        private double _UnknownAreaValue;
        /// <summary>
        /// Gets or sets the value of UnknowAreaValue.
        /// </summary>
        public double UnknownAreaValue
        {
            get { return _UnknownAreaValue; }
            set { _UnknownAreaValue = value; }
        }
        private Stream _zipStream;

        public Stream zipStream
        {
            get { return _zipStream; }
            set { _zipStream = value; }
        }


        private int _KeyModulus = 262169;
        /// <summary>
        /// Gets or sets the key modulus.
        /// </summary>
        public int KeyModulus
        {
            get { return _KeyModulus; }
            set { _KeyModulus = value; }
        }
        private int _KeyExponent = 19;
        /// <summary>
        /// Gets or sets the key exponent.
        /// </summary>
        public int KeyExponent
        {
            get { return _KeyExponent; }
            set { _KeyExponent = value; }
        }

        private string _DecryptedPassword = string.Empty;
        /// <summary>
        /// Gets or sets the value of the Password.
        /// </summary>
        public string DecryptedPassword
        {
            get { return _DecryptedPassword; }
            set { _DecryptedPassword = value; }
        }


        /// <summary>
        /// Can be true or false.
        /// </summary>
        private bool _SetMarkers;

        public bool SetMarkers
        {
            get { return _SetMarkers; }
            set { _SetMarkers = value; }
        }
        private bool _MoveMarkers;

        /// <summary>
        /// Can be true or false. 
        /// </summary>
        public bool MoveMarkers
        {
            get { return _MoveMarkers; }
            set { _MoveMarkers = value; }
        }

        private List<GISPath> _GisData = new List<GISPath>();
        /// <summary>
        /// Gets or sets the GIS paths.
        /// </summary>
        public List<GISPath> GisData
        {
            get { return _GisData; }
            set { _GisData = value; }
        }

        private List<GISPath> _GisDataBing = new List<GISPath>();
        /// <summary>
        /// Gets or sets the GIS paths for Bing Maps.
        /// </summary>
        public List<GISPath> GisDataBing
        {
            get { return _GisDataBing; }
            set { _GisDataBing = value; }
        }

        /// <summary>
        /// Public field, so replacing it raises no change notification. It starts as the invariant
        /// culture's format: "." for decimals and "," for groups.
        /// </summary>
        public System.Globalization.NumberFormatInfo DefaultNumberFormat = CultureInfo.InvariantCulture.NumberFormat;
        /// <summary>
        /// Fixed to en-US so numbers in XAML text use "." as the decimal separator whatever the
        /// user's culture. The field itself cannot be reassigned.
        /// </summary>
        public readonly System.Globalization.NumberFormatInfo XamlNumberFormat = new CultureInfo("en-US").NumberFormat;
        

        /// <summary>
        /// Get or Set for check Cache is Utilize.
        /// </summary>
        public bool IsCachingEnabled = IsolatedStorageFile.IsEnabled;

        /// <summary>
        /// Can be true or false. 
        /// </summary>
        private bool _IsShapefile;

        public bool IsShapefile
        {
            get { return _IsShapefile; }
            set
            {
                _IsShapefile = value;
                // Bound views are told when the shapefile mode changes.
                RaisePropertyChanged("IsShapefile");
            }
        }

        #region Config_XML
        private bool _DrillDown = DefaultValues.DrillDown;
        /// <summary>
        /// Can be true or false.
        /// </summary>
        

        public bool DrillDown
        {
            get { return _DrillDown; }
            set { _DrillDown = value; }
        }


        private bool _Animation = DefaultValues.Animation;
        /// <summary>
        /// Can be true or false.
        /// </summary>
        
        public bool Animation
        {
            get { return _Animation; }
            set
            {
                _Animation = value;
                RaisePropertyChanged("Animation");
            }
        }

        private double _AnimationSpeed = DefaultValues.AnimationSpeed;
        /// <summary>
        /// Gets or sets the animation speed.
        /// </summary>
        public double AnimationSpeed
        {
            get 
                {
                return _AnimationSpeed;
            }
            set { _AnimationSpeed = value; }
        }

        private bool _ShowLabels = DefaultValues.ShowLabels;
        /// <summary>
        /// Can be true or false.
        /// </summary>
       
        public bool ShowLabels
        {
            get 
            { 
                return _ShowLabels; 
            }
            set
            {
                _ShowLabels = value;
                RaisePropertyChanged("ShowLabels");
            }
        }
        private bool _ShowMenuButton = DefaultValues.ShowMenuButton;
        /// <summary>
        /// Can be true or false.
        /// </summary>
        public bool ShowMenuButton
        {
            get
            {
                return _ShowMenuButton;
            }
            set
            {
                _ShowMenuButton = value;
            }
        }
        

        private bool _IncludeNameInLabels = DefaultValues.IncludeNameInLabels;
        /// <summary>
        /// Can be true or false.
        /// </summary>
        public bool IncludeNameInLabels
        {
            get { return _IncludeNameInLabels; }
            set
            {
                _IncludeNameInLabels = value;
                RaisePropertyChanged("IncludeNameInLabels");
            }
        }

        private bool _IncludeValueInLabels = DefaultValues.IncludeValueInLabels;
        /// <summary>
        /// Can be true or false.
        /// </summary>
        public bool IncludeValueInLabels
        {
            get { return _IncludeValueInLabels; }
            set { _IncludeValueInLabels = value;
            RaisePropertyChanged("IncludeValueInLabels");
            }
        }

        private bool _UseSNameInLabels = DefaultValues.UseSNameInLabels;
        /// <summary>
        /// Can be true or false.
        /// </summary>
        public bool UseSNameInLabels
        {
            get { return _UseSNameInLabels; }
            set
            {
                _UseSNameInLabels = value;
                RaisePropertyChanged("UseSNameInLabels");
            }
        }

        private bool _UseSNameInToolTip = DefaultValues.UseSNameInToolTip;
        /// <summary>
        /// Can be true or false.
        /// </summary>
        public bool UseSNameInToolTip
        {
            get { return _UseSNameInToolTip; }
            set
            {
                _UseSNameInToolTip = value;
                RaisePropertyChanged("UseSNameInToolTip");
            }
        }

        private bool _ShowShadowOnMap = DefaultValues.ShowShadowOnMap;
        /// <summary>
        /// Can be true or false.
        /// </summary>
        public bool ShowShadowOnMap
        {
            get { return _ShowShadowOnMap; }
            set
            {
                _ShowShadowOnMap = value;
                // The field must be assigned before ShowShadowControl runs. That setter ignores
                // the value passed to it and recomputes from both shadow fields, so it has to see
                // the new value here. Example: with path shadow off, setting this to false leaves
                // the control flag false.
                ShowShadowControl = value;
                RaisePropertyChanged("ShowShadowOnMap");
            }
        }
       
        private bool _ShowShadowOnPath = DefaultValues.ShowShadowOnPath;
        /// <summary>
        /// Can be true or false.
        /// </summary>
        public bool ShowShadowOnPath
        {
            get { return _ShowShadowOnPath; }
            set
            {
                _ShowShadowOnPath = value;
                // Same order rule as ShowShadowOnMap. The control flag ends up as map OR path, so
                // setting this to false while the map shadow is on still leaves it true.
                ShowShadowControl = value;
                RaisePropertyChanged("ShowShadowOnPath");
            }
        }

        private bool _ShowShadowControl = DefaultValues.ShowShadowControl;
        /// <summary>
        /// Can be true or false.
        /// </summary>
       
        public bool ShowShadowControl
        {
            get { return _ShowShadowControl; }
            set
            {

                // The incoming value is always discarded; the flag becomes the OR of the two
                // shadow fields. Setting ShowShadowControl to false while either shadow is on
                // stores true. Until one of these setters runs, the flag keeps its DefaultValues
                // value, which need not match the two shadow fields.
                if (_ShowShadowOnMap || _ShowShadowOnPath)
                    value = true;
                else value = false;
                _ShowShadowControl = value;
                RaisePropertyChanged("ShowShadowControl");
            }
        }

        private bool _ShowMap3D = DefaultValues.ShowMap3D;
        private bool _IsFirst3D = true;
        public bool ShowMap3D
        {
            get { return _ShowMap3D; }
            set {
                // Every assignment, even of the same value, resets _IsFirst3D to true before bound
                // views are told.
                _IsFirst3D = true;
                _ShowMap3D = value;
            RaisePropertyChanged("ShowMap3D");
            }
        }

        private double _ShadowDepth = DefaultValues.ShadowDepth;
        public double ShadowDepth
        {
            get { return _ShadowDepth; }
            set { _ShadowDepth = value; }
        }

        private double _ShadowBlurRadius = DefaultValues.ShadowBlurRadius;
        /// <summary>
        /// Gets or sets the shadow blur radius.
        /// </summary>
        public double ShadowBlurRadius
        {
            get { return _ShadowBlurRadius; }
            set { _ShadowBlurRadius = value; }
        }

        private int _ShadowDirection = DefaultValues.ShadowDirection;
        /// <summary>
        /// Shows the shadow angle in degrees.
        /// </summary>
        public int ShadowDirection
        {
            get { return _ShadowDirection; }
            set { _ShadowDirection = value; 
            RaisePropertyChanged("ShadowDirection");
            }
        }

        private Color _ShadowColor = DefaultValues.ShadowColor;
        /// <summary>
        /// Gets or sets the shadow color.
        /// </summary>
        public Color ShadowColor
        {
            get { return _ShadowColor; }
            set { _ShadowColor = value;
            RaisePropertyChanged("ShadowColor");
            }
        }

        private DropShadowEffect _MapEffects;

        public DropShadowEffect MapEffects
        {
            get { return _MapEffects; }
            set { _MapEffects = value; 
            RaisePropertyChanged("MapEffects");
            }
        }

        private DropShadowEffect _PathEffects;

        public DropShadowEffect PathEffects
        {
            get { return _PathEffects; }
            set { _PathEffects = value; 
            RaisePropertyChanged("PathEffects");
            }
        }




        private bool _ShowBevel = DefaultValues.ShowBevel;
        /// <summary>
        /// Specify whether the map points and arrow anchors to be created with a
        /// bevel effect. Can be true or false.
        /// </summary>
        public bool ShowBevel
        {
            get { return _ShowBevel; }
            set { _ShowBevel = value; }
        }

        private string _ClickURL = DefaultValues.ClickURL;
        /// <summary>
        /// Specify a function or URL user want to execute for anchor.
        /// </summary>
        public string ClickURL
        {
            get { return _ClickURL; }
            set { _ClickURL = value; }
        }

        private bool _DefaultAnimation = DefaultValues.DefaultAnimation;
        /// <summary>
        /// Gets or sets whether the default animation is played.
        /// </summary>
        public bool DefaultAnimation
        {
            get { return _DefaultAnimation; }
            set { _DefaultAnimation = value; }
        }

        private bool _HoverOnEmpty = DefaultValues.HoverOnEmpty;
        /// <summary>
        /// Specify what happens when the user hovers the mouse over an area that has no data.
        /// </summary>
        public bool HoverOnEmpty
        {
            get { return _HoverOnEmpty; }
            set { _HoverOnEmpty = value; }
        }

        private bool _ShowPrintMenuItem = DefaultValues.ShowPrintMenuItem;
        /// <summary>
        /// Specify whether the context menu should have a print option.
        /// </summary>
        public bool ShowPrintMenuItem
        {
            get { return _ShowPrintMenuItem; }
            set { _ShowPrintMenuItem = value; }
        }

        private bool _ExposeHoverEvent = DefaultValues.ExposeHoverEvent;
        /// <summary>
        /// Specify whether the hover event over a data object is exposed.
        /// </summary>
        public bool ExposeHoverEvent
        {
            get { return _ExposeHoverEvent; }
            set { _ExposeHoverEvent = value; }
        }

        private string _MapTitle = DefaultValues.MapTitle;
        /// <summary>
        /// Caption text for map.
        /// </summary>
        public string MapTitle
        {
            get { return _MapTitle; }
            set { _MapTitle = value;
            RaisePropertyChanged("MapTitle");
            }
        }

        private string _MapSubtitle = DefaultValues.MapSubtitle;
        /// <summary>
        /// Sub-caption text for map
        /// </summary>
        public string MapSubtitle
        {
            get { return _MapSubtitle; }
            set { _MapSubtitle = value;
            RaisePropertyChanged("MapSubtitle");
            }
        }

        private bool _ShowMapTitle = DefaultValues.ShowMapTitle;
        /// <summary>
        /// Whether to show map title?
        /// </summary>
        public bool ShowMapTitle
        {
            get { return _ShowMapTitle; }
            set { _ShowMapTitle = value;
            RaisePropertyChanged("ShowMapTitle");
            }
        }

        private bool _TitleOverMap = DefaultValues.TitleOverMap;
        /// <summary>
        /// Specify whether the map title will be overlapping the real chart area
        /// or whether it will be separate.
        /// </summary>
        public bool TitleOverMap
        {
            get { return _TitleOverMap; }
            set { _TitleOverMap = value; }
        }

        private string _BackLink = DefaultValues.BackLink;
        /// <summary>
        /// Gets or sets the URL that is linked to the Back button.
        /// </summary>
        public string BackLink
        {
            get { return _BackLink; }
            set { _BackLink = value; }
        }

        private bool _MapAllowDrag = DefaultValues.MapAllowDrag;
        /// <summary>
        /// Whether to allow map to be dragable inside its own area?
        /// </summary>
        public bool MapAllowDrag
        {
            get { return _MapAllowDrag; }
            set { _MapAllowDrag = value; }
        }

        private double _ZoomFactorNavMenu = DefaultValues.ZoomFactorNavMenu;
        /// <summary>
        /// Gets or sets the zoom factor of the navigation menu.
        /// </summary>
        public double ZoomFactorNavMenu
        {
            get { return _ZoomFactorNavMenu; }
            set { _ZoomFactorNavMenu = value; }
        }

        private bool _NavMenuToolbar = DefaultValues.NavMenuToolbar;
        /// <summary>
        /// Whether to show the navigation toolbar.
        /// </summary>
        public bool NavMenuToolbar
        {
            get { return _NavMenuToolbar; }
            set
            {
                _NavMenuToolbar = value;
                RaisePropertyChanged("NavMenuToolbar");
            }
        }

        private int _legendTempalate = DefaultValues.LegendTempalate;
        /// <summary>
        /// Gets or sets the LegendTempalate
        /// </summary>
        public int LegendTempalate
        {
            get { return _legendTempalate; }
            set { _legendTempalate = value; }
        }




        //BEGIN SLIDER PROPERTIES
        /// <summary>
        /// Property to get or set RotationX.
        /// </summary>
        private double _RotationX = DefaultValues.RotationX;

        public double RotationX
        {
            get { return _RotationX; }
            set
            {
                _RotationX = value;
                RaisePropertyChanged("RotationX");
            }
        }


        /// <summary>
        /// Property to get or set RotationY.
        /// </summary>
        private double _RotationY = DefaultValues.RotationY;

        public double RotationY
        {
            get { return _RotationY; }
            set
            {
                _RotationY = value;
                RaisePropertyChanged("RotationY");
            }
        }

        private double _RotationZ = DefaultValues.RotationZ;

        public double RotationZ
        {
            get { return _RotationZ; }
            set
            {
                _RotationZ = value;
                RaisePropertyChanged("RotationZ");
            }
        }

        /// <summary>
        /// Property to get or set Depth.
        /// </summary>
        private int _Depth3D = DefaultValues.Depth3D;

        public int Depth3D
        {
            get { return _Depth3D; }
            set
            {
                // Clamped to 3..20 inclusive before storing and notifying: 1 becomes 3 and 25
                // becomes 20. The field initializer from DefaultValues does not pass through this
                // clamp.
                if (value < 3) value = 3;
                if (value > 20) value = 20;
                _Depth3D = value;
                RaisePropertyChanged("Depth3D");
            }
        }
        
        
        private List<OptionStyle> _dbStyle = new List<OptionStyle>();
        


        #endregion

        #region Chart
        /// <summary>
        /// Pairs a style name with a style file. Both start as empty strings rather than null.
        /// </summary>
        public class OptionStyle
        {
            private string _StyleName = string.Empty;
            public string StyleName
            {
                get { return _StyleName; }
                set { _StyleName = value; }
            }
            private string _StyleFile = string.Empty;
            public string StyleFile
            {
                get { return _StyleFile; }
                set { _StyleFile = value; }
            }
            public OptionStyle()
            {
            }
            
        }


        /// <summary>
        /// Public field. Entries added or removed here raise no change notification.
        /// </summary>
        public Dictionary<string, string> NamesMapping = new Dictionary<string, string>();

        private bool _ShowCanvasBorder = DefaultValues.ShowCanvasBorder;
        /// <summary>
        /// Gets or sets whether Bing Maps will show.
        /// </summary>
        private bool _ShowBingMaps = DefaultValues.ShowBingMaps;
        public bool ShowBingMaps
        {
            get { return _ShowBingMaps; }
            set { _ShowBingMaps = value; }
        }


        private string _BingToken = DefaultValues.BingToken;
        /// <summary>
        /// Gets or sets the Bing Maps token.
        /// </summary>
        public string BingToken
        {
            get { return _BingToken; }
            set { _BingToken = value; }
        }

        /// <summary>
        /// Gets or sets whether the canvas border is shown.
        /// </summary>
        public bool ShowCanvasBorder
        {
            get { return _ShowCanvasBorder; }
            set { _ShowCanvasBorder = value; }
        }

        private string _CanvasBorderColor = DefaultValues.CanvasBorderColor;
        /// <summary>
        /// Gets or sets the value for CanvasBorderColor.
        /// </summary>
        public string CanvasBorderColor
        {
            get { return _CanvasBorderColor; }
            set { _CanvasBorderColor = value; }
        }

        private Thickness _CanvasBorderThickness = DefaultValues.CanvasBorderThickness;
        /// <summary>
        /// Gets or sets the value for Canvas BorderThickness.
        /// </summary>
        public Thickness CanvasBorderThickness
        {
            get { return _CanvasBorderThickness; }
            set { _CanvasBorderThickness = value; }
        }


        private string _CanvasBorderAlpha = DefaultValues.CanvasBorderAlpha;
        /// <summary>
        /// Gets or sets the value for CanvasBorderAlpha.
        /// </summary>
        public string CanvasBorderAlpha
        {
            get { return _CanvasBorderAlpha; }
            set { _CanvasBorderAlpha = value; }
        }

        private LinearGradientBrush _BGColor = DefaultValues.BGColor;
        /// <summary>
        /// Gets or sets background brush for chart area.
        /// </summary>
        public LinearGradientBrush BGColor
        {
            get
            {
                return _BGColor; 
            }
            set
            {
                _BGColor = value;
                RaisePropertyChanged("BGColor");
            }
        }

        private double _BGAlpha = DefaultValues.BGAlpha;
        /// <summary>
        /// Gets or sets background alpha for chart area.
        /// </summary>
        public double BGAlpha
        {
            get { return _BGAlpha; }
            set
            {
                _BGAlpha = value;
                RaisePropertyChanged("BGAlpha");
            }
        }

        private int _BGRatio = DefaultValues.BGRatio;
        /// <summary>
        /// Gets or sets background ratio for chart area.
        /// </summary>
        public int BGRatio
        {
            get { return _BGRatio; }
            set
            {
                _BGRatio = value;
                RaisePropertyChanged("BGRatio");
            }
        }

        private int _BGAngle = DefaultValues.BGAngle;
        /// <summary>
        /// Gets or sets an angle for chart background.
        /// </summary>
        public int BGAngle
        {
            get { return _BGAngle; }
            set
            {
                _BGAngle = value;
                RaisePropertyChanged("BGAngle");
            }
        }

        private SolidColorBrush _BorderColor = DefaultValues.BorderColor;
        /// <summary>
        /// Gets or sets border brush.
        /// </summary>
        public SolidColorBrush BorderColor
        {
            get {
                return _BorderColor;
            }
            set
            {
                _BorderColor = value;
                RaisePropertyChanged("BorderColor");
            }
        }

        private double _BorderAlpha = DefaultValues.BorderAlpha;
        /// <summary>
        /// Gets or sets border alpha. This property accepts border
        /// alpha ranging between 0 and 1, both inclusive.
        /// </summary>
        public double BorderAlpha
        {
            get { return _BorderAlpha; }
            set { 
                // The value goes through Functions.CheckOpacity, which receives a message for
                // out-of-range input. Whatever it returns is stored and announced.
                _BorderAlpha = Functions.CheckOpacity(value, "BorderAlpha need to be between 0 and 1");
                RaisePropertyChanged("BorderAlpha");
            }
        }
        private double _BorderThickness = DefaultValues.BorderThickness;
        /// <summary>
        /// Gets or sets border thickness. This property accepts border
        /// thickness ranging between 0 and 100, both inclusive.
        /// </summary>
        public double BorderThickness
        {
            get { return _BorderThickness; }
            // Passed through Functions.FilterRange with bounds 0 and 100, without a change
            // notification. BorderThicknessProperty is a separate value: it has no range check,
            // but it does notify.
            set { _BorderThickness = Functions.FilterRange(value, 0,100 , "BorderThickness need to be between 0 and 100"); }
        }

        /// <summary>
        /// Starts from the same default as BorderThickness but is stored apart from it. Changing
        /// one never changes the other.
        /// </summary>
        private double _BorderThicknessProperty = DefaultValues.BorderThickness;
        /// <summary>
        /// Gets or sets border thickness.
        /// </summary>
        public double BorderThicknessProperty
        {
            get { return _BorderThicknessProperty; }
            set
            {
                _BorderThicknessProperty = value;
                RaisePropertyChanged("BorderThicknessProperty");
            }
        }
        
        private LinearGradientBrush _FillColor = DefaultValues.FillColor;
        /// <summary>
        /// Gets or sets fill brush (plot).
        /// </summary>
        public LinearGradientBrush FillColor
        {
            get { return _FillColor; }
            set
            {
                _FillColor = value;
                RaisePropertyChanged("FillColor");
            }
        }

        private double _FillAlpha = DefaultValues.FillAlpha;
        /// <summary>
        /// Gets or sets fill alpha. Values below 0.3 are read as 0.2.
        /// </summary>
        public double FillAlpha
        {
            // Stored values below 0.3 read as 0.2: 0.1 and 0.25 both read 0.2, while 0.3 reads
            // 0.3. The field keeps the original value.
            get { return _FillAlpha < .3 ? .2 : _FillAlpha; }
            // Checked by Functions.CheckOpacity on the way in. The getter's floor still applies on
            // every read afterwards.
            set { _FillAlpha = 
                Functions.CheckOpacity(value, "FillAlpha need to be between 0.2 and 1");
                RaisePropertyChanged("FillAlpha");
            }
        }

        private LinearGradientBrush _ConnectorColor = DefaultValues.ConnectorColor;
        /// <summary>
        /// Gets or sets connector brush for plot area.
        /// </summary>
        public LinearGradientBrush ConnectorColor
        {
            get { return _ConnectorColor; }
            set { _ConnectorColor = value; }
        }

        private int _ConnectorAlpha = DefaultValues.ConnectorAlpha;
        /// <summary>
        /// Gets or sets connector alpha for plot area. This property accepts connector
        /// alpha ranging between 0 and 100, both inclusive.
        /// </summary>
        public int ConnectorAlpha
        {
            get { return _ConnectorAlpha; }
            set
            {
                // Passed through Functions.FilterRange with bounds 0 and 100. This property is an
                // int, so its scale is 0..100, not a fraction. No change notification.
                _ConnectorAlpha = Functions.FilterRange(value, 0, 100, "ConnectorAlpha need to be between 0 and 1");
            }
        }

        private bool _UseHoverColor = DefaultValues.UseHoverColor;
        /// <summary>
        /// Gets or sets whether the hover color is applied when the user hovers the mouse.
        /// </summary>
        public bool UseHoverColor
        {
            get { return _UseHoverColor; }
            set { _UseHoverColor = value;
            RaisePropertyChanged("UseHoverColor");
            }
        }
        private LinearGradientBrush _HoverColor = DefaultValues.HoverColor;
        /// <summary>
        /// Gets or sets hover brush.
        /// </summary>
        public LinearGradientBrush HoverColor
        {
            get { return _HoverColor; }
            set { _HoverColor = value;
            RaisePropertyChanged("HoverColor");
            }
        }

        private string _LabelSepChar = DefaultValues.LabelSepChar;
        /// <summary>
        /// Gets or sets the value for LabelSepChar.
        /// </summary>
        public string LabelSepChar
        {
            get { return _LabelSepChar; }
            set { _LabelSepChar = value; }
        }

        private bool _FormatNumber = DefaultValues.FormatNumber;
        /// <summary>
        /// Gets or sets whether numbers are formatted.
        /// </summary>
        public bool FormatNumber
        {
            get { return _FormatNumber; }
            set { _FormatNumber = value; }
        }

        private bool _FormatNumberScale = DefaultValues.FormatNumberScale;
        /// <summary>
        /// Gets or sets whether numbers are shortened with a number scale.
        /// </summary>
        public bool FormatNumberScale
        {
            get { return _FormatNumberScale; }
            set { _FormatNumberScale = value; }
        }

        private string _DefaultNumberScale = DefaultValues.DefaultNumberScale;
        /// <summary>
        /// Gets or sets the default number scale.
        /// </summary>
        public string DefaultNumberScale
        {
            get { return _DefaultNumberScale; }
            set { _DefaultNumberScale = value; }
        }

        private string _NumberScaleUnit = DefaultValues.NumberScaleUnit;
        /// <summary>
        /// Gets or sets the units of the number scale.
        /// </summary>
        public string NumberScaleUnit
        {
            get { return _NumberScaleUnit; }
            set { _NumberScaleUnit = value; }
        }

        private string _NumberScaleValue = DefaultValues.NumberScaleValue;
        /// <summary>
        /// Gets or sets the values of the number scale.
        /// </summary>
        public string NumberScaleValue
        {
            get { return _NumberScaleValue; }
            set { _NumberScaleValue = value; }
        }

        private string _NumberPrefix = DefaultValues.NumberPrefix;
        /// <summary>
        /// Gets or sets the prefix put before numbers.
        /// </summary>
        public string NumberPrefix
        {
            get { return _NumberPrefix; }
            set { _NumberPrefix = value; }
        }

        private string _NumberSuffix = DefaultValues.NumberSuffix;
        /// <summary>
        /// Gets or sets the suffix put after numbers.
        /// </summary>
        public string NumberSuffix
        {
            get { return _NumberSuffix; }
            set { _NumberSuffix = value; }
        }

        private string _DecimalSeparator = DefaultValues.DecimalSeparator;
        /// <summary>
        /// Gets or sets the value for DecimalSeparator.
        /// </summary>
        public string DecimalSeparator
        {
            get { return _DecimalSeparator; }
            set { _DecimalSeparator = value; }
        }


        private string _ThousandSeparator = DefaultValues.ThousandSeparator;
        /// <summary>
        /// Gets or sets the value for ThousandSeparator.
        /// </summary>
        public string ThousandSeparator
        {
            get { return _ThousandSeparator; }
            set { _ThousandSeparator = value; }
        }

        private string _InDecimalSeparator = DefaultValues.InDecimalSeparator;
        /// <summary>
        /// Gets or sets the value for InDecimalSeparator.
        /// </summary>
        public string InDecimalSeparator
        {
            get { return _InDecimalSeparator; }
            set { _InDecimalSeparator = value; }
        }
        private string _InThousandSeparator = DefaultValues.InThousandSeparator;
        /// <summary>
        /// Gets or sets the value for InThousandSeparator.
        /// </summary>
        public string InThousandSeparator
        {
            get { return _InThousandSeparator; }
            set { _InThousandSeparator = value; }
        }


        private int _Decimals = DefaultValues.Decimals;
        /// <summary>
        /// Gets or sets the value for Decimals.
        /// </summary>
        public int Decimals
        {
            get { return _Decimals; }
            set { _Decimals = value; }
        }


        /// <summary>
        /// Built once from DefaultValues.BaseFont when the object is created. MarkerFont starts
        /// from the same default but is a separate string, so changing BaseFont leaves markers
        /// unchanged.
        /// </summary>
        private FontFamily _BaseFont = new FontFamily(DefaultValues.BaseFont);
        /// <summary>
        /// Gets or sets base font for chart.
        /// </summary>
        public FontFamily BaseFont
        {
            get { return _BaseFont; }
            set
            {
                _BaseFont = value;
                RaisePropertyChanged("BaseFont");
            }
        }


        private double _BaseFontSize = DefaultValues.BaseFontSize;
        /// <summary>
        /// Gets or sets base font size for chart. Values below 1 are stored as 10.
        /// </summary>
        public double BaseFontSize
        {
            get { return _BaseFontSize; }
            set
            {
                // Sizes below 1, including 0 and negatives, are stored as 10: 0.5 becomes 10,
                // while 1 stays 1.
                _BaseFontSize = value < 1 ? 10 : value;
                RaisePropertyChanged("BaseFontSize");
            }
        }

        /// <summary>
        /// Starts from the same default as BaseFontSize but has no below-1 rule and is stored apart
        /// from it.
        /// </summary>
        private double _BaseFontSizeProperty = DefaultValues.BaseFontSize;
        /// <summary>
        /// Gets or sets base font size for chart. This is the base font size of the chart. This attribute takes font size as an integer, no unit required.
        /// </summary>
        public double BaseFontSizeProperty
        {
            get { return _BaseFontSizeProperty; }
            set
            {
                _BaseFontSizeProperty = value;
                RaisePropertyChanged("BaseFontSizeProperty");
            }
        }

        private string _BaseFontColor = DefaultValues.BaseFontColor;

        /// <summary>
        /// Gets or sets label font brush.
        /// </summary>
        private SolidColorBrush _LabelFontColor = DefaultValues.LabelFontColor;
        public SolidColorBrush LabelFontColor
        {
            get
            {
                return _LabelFontColor;
            }
            set
            {
                // A brush whose colour has alpha 0 is replaced by a new black brush, because a
                // fully transparent label colour would hide the labels. A null brush throws, since
                // its Color is read.
                _LabelFontColor = value.Color.A == 0 ? new SolidColorBrush(Colors.Black) : value;
            RaisePropertyChanged("LabelFontColor");
            }
        }

        private bool _LabelFontWeight = DefaultValues.LabelFontWeight;
        /// <summary>
        /// Gets or sets the value for LabelFontWeight.
        /// </summary>
        public bool LabelFontWeight
        {
            get { return _LabelFontWeight; }
            set { _LabelFontWeight = value;
            RaisePropertyChanged("LabelFontWeight");
            }
        }

        private bool _ImageSave = DefaultValues.ImageSave;
        /// <summary>
        /// Gets or sets the value for ImageSave.
        /// </summary>
        public bool ImageSave
        {
            get { return _ImageSave; }
            set { _ImageSave = value; }
        }

        private string _ImageSaveURL = DefaultValues.ImageSaveURL;
        /// <summary>
        /// Gets or sets the value for ImageSaveURL.
        /// </summary>
        public string ImageSaveURL
        {
            get { return _ImageSaveURL; }
            set { _ImageSaveURL = value; }
        }

        private string _ImageSaveDialogColor = DefaultValues.ImageSaveDialogColor;
        /// <summary>
        /// Gets or sets the value for ImageSaveDialogColor.
        /// </summary>
        public string ImageSaveDialogColor
        {
            get { return _ImageSaveDialogColor; }
            set { _ImageSaveDialogColor = value; }
        }

        private string _ImageSaveDialogFontColor = DefaultValues.ImageSaveDialogFontColor;
        /// <summary>
        /// Gets or sets the value for ImageSaveDialogFontColor.
        /// </summary>
        public string ImageSaveDialogFontColor
        {
            get { return _ImageSaveDialogFontColor; }
            set { _ImageSaveDialogFontColor = value; }
        }


        /// <summary>
        /// Shares its starting value with BaseFont. After construction the two are independent.
        /// </summary>
        private string _MarkerFont = DefaultValues.BaseFont;
        /// <summary>
        /// Gets or sets the value for MarkerFont.
        /// </summary>
        public string MarkerFont
        {
            get { return _MarkerFont; }
            set { _MarkerFont = value; }
        }

        /// <summary>
        /// Shares its starting value with BaseFontSize, without the below-1 rule.
        /// </summary>
        private double _MarkerFontSize = DefaultValues.BaseFontSize;
        /// <summary>
        /// Gets or sets the value for MarkerFontSize.
        /// </summary>
        public double MarkerFontSize
        {
            get { return _MarkerFontSize; }
            set { _MarkerFontSize = value; }
        }


        /// <summary>
        /// Starts from the same default colour text as the base font colour. The two are
        /// independent afterwards.
        /// </summary>
        private string _MarkerFontColor = DefaultValues.BaseFontColor;
        /// <summary>
        /// Gets or sets the value for MarkerFontColor.
        /// </summary>
        public string MarkerFontColor
        {
            get { return _MarkerFontColor; }
            set { _MarkerFontColor = value; }
        }

        private bool _ShowMarkerToolTip = DefaultValues.ShowMarkerToolTip;
        /// <summary>
        /// Gets or sets the value for ShowMarkerToolTip.
        /// </summary>
        public bool ShowMarkerToolTip
        {
            get { return _ShowMarkerToolTip; }
            set { _ShowMarkerToolTip = value; }
        }

        private bool _ShowMarkerLabels = DefaultValues.ShowMarkerLabels;
        /// <summary>
        /// Gets or sets the value for ShowMarkerLabels.
        /// </summary>
        public bool ShowMarkerLabels
        {
            get { return _ShowMarkerLabels; }
            set { _ShowMarkerLabels = value; }
        }

        private int _MarkerLabelPadding = DefaultValues.MarkerLabelPadding;
        /// <summary>
        /// Gets or sets the value for MarkerLabelPadding.
        /// </summary>
        public int MarkerLabelPadding
        {
            get { return _MarkerLabelPadding; }
            set { _MarkerLabelPadding = value; }
        }
        private string _MarkerBgColor = DefaultValues.MarkerBgColor;
        /// <summary>
        /// Gets or sets the value for MarkerBgColor.
        /// </summary>
        public string MarkerBgColor
        {
            get { return _MarkerBgColor; }
            set { _MarkerBgColor = value; }
        }

        private string _MarkerBorderColor = DefaultValues.MarkerBorderColor;
        /// <summary>
        /// Gets or sets the value for MarkerBorderColor.
        /// </summary>
        public string MarkerBorderColor
        {
            get { return _MarkerBorderColor; }
            set { _MarkerBorderColor = value; }
        }

        private int _MarkerRadius = DefaultValues.MarkerRadius;
        /// <summary>
        /// Gets or sets the value for MarkerRadius.
        /// </summary>
        public int MarkerRadius
        {
            get { return _MarkerRadius; }
            set { _MarkerRadius = value; }
        }

        private Thickness _MarkerConnThickness = DefaultValues.MarkerConnThickness;
        /// <summary>
        /// Gets or sets the value for MarkerConnThickness.
        /// </summary>
        public Thickness MarkerConnThickness
        {
            get { return _MarkerConnThickness; }
            set { _MarkerConnThickness = value; }
        }

        private string _MarkerConnColor = DefaultValues.MarkerConnColor;
        /// <summary>
        /// Gets or sets the value for MarkerConnColor.
        /// </summary>
        public string MarkerConnColor
        {
            get { return _MarkerConnColor; }
            set { _MarkerConnColor = value; }
        }



        private int _MarkerConnAlpha = DefaultValues.MarkerConnAlpha;
        /// <summary>
        /// Gets or sets the value for MarkerConnAlpha.
        /// </summary>
        public int MarkerConnAlpha
        {
            get { return _MarkerConnAlpha; }
            set { _MarkerConnAlpha = value; }
        }

        private bool _MarkerConnDashed = DefaultValues.MarkerConnDashed;
        /// <summary>
        /// Gets or sets the value for MarkerConnDashed.
        /// </summary>
        public bool MarkerConnDashed
        {
            get { return _MarkerConnDashed; }
            set { _MarkerConnDashed = value; }
        }

        private int _MarkerConnDashLen = DefaultValues.MarkerConnDashLen;
        /// <summary>
        /// Gets or sets the value for MarkerConnDashLen.
        /// </summary>
        public int MarkerConnDashLen
        {
            get { return _MarkerConnDashLen; }
            set { _MarkerConnDashLen = value; }
        }

        private int _MarkerConnDashGap = DefaultValues.MarkerConnDashGap;
        /// <summary>
        /// Gets or sets the value for MarkerConnDashGap.
        /// </summary>
        public int MarkerConnDashGap
        {
            get { return _MarkerConnDashGap; }
            set { _MarkerConnDashGap = value; }
        }

        private bool _ShowToolTip = DefaultValues.ShowToolTip;
        /// <summary>
        /// Gets or sets the value for ShowToolTip.
        /// </summary>
        public bool ShowToolTip
        {
            get { return _ShowToolTip; }
            set { _ShowToolTip = value; }
        }

        private string _ToolTipBgColor = DefaultValues.ToolTipBgColor;
        /// <summary>
        /// Gets or sets the value for ToolTipBgColor.
        /// </summary>
        public string ToolTipBgColor
        {
            get { return _ToolTipBgColor; }
            set { _ToolTipBgColor = value; }
        }
        private string _ToolTipBorderColor = DefaultValues.ToolTipBorderColor;
        /// <summary>
        /// Gets or sets the value for ToolTipBorderColor.
        /// </summary>
        public string ToolTipBorderColor
        {
            get { return _ToolTipBorderColor; }
            set { _ToolTipBorderColor = value; }
        }
        private string _ToolTipSepChar = DefaultValues.ToolTipSepChar;
        /// <summary>
        /// Gets or sets the value for ToolTipSepChar.
        /// </summary>
        public string ToolTipSepChar
        {
            get { return _ToolTipSepChar; }
            set { _ToolTipSepChar = value; }
        }


        private int _LegendPadding = DefaultValues.LegendPadding;
        /// <summary>
        /// Gets or sets the Legend Padding
        /// </summary>
        public int LegendPadding
        {
            get { return _LegendPadding; }
            set { _LegendPadding = value; }
        }

        private int _MapLeftMargin = DefaultValues.MapLeftMargin;
        /// <summary>
        /// Gets or sets the value for MapLeftMargin.
        /// </summary>
        public int MapLeftMargin
        {
            get { return _MapLeftMargin; }
            set { _MapLeftMargin = value; }
        }

        private int _MapRightMargin = DefaultValues.MapRightMargin;
        /// <summary>
        /// Gets or sets the value for MapRightMargin.
        /// </summary>
        public int MapRightMargin
        {
            get { return _MapRightMargin; }
            set { _MapRightMargin = value; }
        }

        private int _MapTopMargin = DefaultValues.MapTopMargin;
        /// <summary>
        /// Gets or sets the value for MapTopMargin.
        /// </summary>
        public int MapTopMargin
        {
            get { return _MapTopMargin; }
            set { _MapTopMargin = value; }
        }

        private int _MapBottomMargin = DefaultValues.MapBottomMargin;
        /// <summary>
        /// Gets or sets the value for MapBottomMargin.
        /// </summary>
        public int MapBottomMargin
        {
            get { return _MapBottomMargin; }
            set { _MapBottomMargin = value; }
        }

        private bool _ShowLegend = DefaultValues.ShowLegend;
        /// <summary>
        /// Gets or sets the value for ShowLegend.
        /// </summary>
        public bool ShowLegend
        {
            get { return _ShowLegend; }
            set { _ShowLegend = value; }
        }

        private string _GeoHierarchy = "";
        /// <summary>
        /// Get or Set GeoHierarchy.
        /// </summary>
        public string GeoHierarchy
        {
            get { return _GeoHierarchy; }
            set { _GeoHierarchy = value; }
        }

        private bool _ShowLegendHeader = DefaultValues.ShowLegendHeader;
        /// <summary>
        /// Gets or sets Whether to show legend header?
        /// </summary>
        public bool ShowLegendHeader
        {
            get { return _ShowLegendHeader; }
            set { _ShowLegendHeader = value;
            RaisePropertyChanged("ShowLegendHeader");
            }
        }

        private string _LegendCaption = DefaultValues.LegendCaption;
        /// <summary>
        /// Gets or sets Caption for legend.
        /// </summary>
        public string LegendCaption
        {
            get { return _LegendCaption; }
            set { _LegendCaption = value; }
        }

        private string _LegendPosition = DefaultValues.LegendPosition;
        /// <summary>
        /// Gets or sets the value for LegendPosition.
        /// </summary>
        public string LegendPosition
        {
            get { return _LegendPosition; }
            set { _LegendPosition = value; }
        }

        private string _LegendBgColor = DefaultValues.LegendBgColor;
        /// <summary>
        /// Gets or sets the value for LegendBgColor.
        /// </summary>
        public string LegendBgColor
        {
            get { return _LegendBgColor; }
            set { _LegendBgColor = value; }
        }

        private int _LegendBgAlpha = DefaultValues.LegendBgAlpha;
        /// <summary>
        /// Gets or sets the value for LegendBgAlpha.
        /// </summary>
        public int LegendBgAlpha
        {
            get { return _LegendBgAlpha; }
            set { _LegendBgAlpha = value; }
        }

        private string _LegendBorderColor = DefaultValues.LegendBorderColor;
        /// <summary>
        /// Gets or sets the value for LegendBorderColor.
        /// </summary>
        public string LegendBorderColor
        {
            get { return _LegendBorderColor; }
            set { _LegendBorderColor = value; }
        }


        private Thickness _LegendBorderThickness = DefaultValues.LegendBorderThickness;
        /// <summary>
        /// Gets or sets the value for LegendBorderThickness.
        /// </summary>
        public Thickness LegendBorderThickness
        {
            get { return _LegendBorderThickness; }
            set { _LegendBorderThickness = value; }
        }


        private int _LegendBorderAlpha = DefaultValues.LegendBorderAlpha;
        /// <summary>
        /// Gets or sets the value for LegendBorderAlpha.
        /// </summary>
        public int LegendBorderAlpha
        {
            get { return _LegendBorderAlpha; }
            set { _LegendBorderAlpha = value; }
        }

        private bool _LegendShadow = DefaultValues.LegendShadow;
        /// <summary>
        /// Gets or sets the value for LegendShadow.
        /// </summary>
        public bool LegendShadow
        {
            get { return _LegendShadow; }
            set { _LegendShadow = value; }
        }
        private bool _LegendAllowDrag = DefaultValues.LegendAllowDrag;
        /// <summary>
        /// Gets or sets the value for LegendAllowDrag.
        /// </summary>
        public bool LegendAllowDrag
        {
            get { return _LegendAllowDrag; }
            set { _LegendAllowDrag = value; }
        }

        private string _LegendScrollBgColor = DefaultValues.LegendScrollBgColor;
        /// <summary>
        /// Gets or sets the value for LegendScrollBgColor.
        /// </summary>
        public string LegendScrollBgColor
        {
            get { return _LegendScrollBgColor; }
            set { _LegendScrollBgColor = value; }
        }
        private string _LegendScrollBarColor = DefaultValues.LegendScrollBarColor;
        /// <summary>
        /// Gets or sets the value for LegendScrollBarColor.
        /// </summary>
        public string LegendScrollBarColor
        {
            get { return _LegendScrollBarColor; }
            set { _LegendScrollBarColor = value; }
        }
        private string _LegendScrollBtnColor = DefaultValues.LegendScrollBtnColor;
        /// <summary>
        /// Gets or sets the value for LegendScrollBtnColor.
        /// </summary>
        public string LegendScrollBtnColor
        {
            get { return _LegendScrollBtnColor; }
            set { _LegendScrollBtnColor = value; }
        }


        private bool _UseLegendEndColor = DefaultValues.UseLegendEndColor;
        /// <summary>
        /// Gets or sets whether the legend end colors are used.
        /// </summary>
        public bool UseLegendEndColor
        {
            get { return _UseLegendEndColor; }
            set
            { _UseLegendEndColor = value;
            RaisePropertyChanged("UseLegendEndColor");
            }
        }

        private Color _LegendPositiveColor = DefaultValues.LegendPositiveColor;
        /// <summary>
        /// Gets or sets the legend positive color.
        /// </summary>
        public Color LegendPositiveColor
        {
            get { return _LegendPositiveColor; }
            set
            { 
                _LegendPositiveColor = value;
                RaisePropertyChanged("LegendPositiveColor");
            }
        }


        private Color _LegendNegativeColor = DefaultValues.LegendNegativeColor;
        /// <summary>
        /// Gets or sets the legend negative color.
        /// </summary>
        public Color LegendNegativeColor
        {
            get { return _LegendNegativeColor; }
            set
            { 
                _LegendNegativeColor = value;
                RaisePropertyChanged("LegendNegativeColor");
            }
        }

        private Color _LegendPosEndColor = DefaultValues.LegendPosEndColor;
        /// <summary>
        /// Gets or sets the value for LegendPosEndColor.
        /// </summary>
        public Color LegendPosEndColor
        {
            get { return _LegendPosEndColor; }
            set
            { 
                _LegendPosEndColor = value;
                RaisePropertyChanged("LegendPosEndColor");
            }
        }
        private Color _LegendNegEndColor = DefaultValues.LegendNegEndColor;
        /// <summary>
        /// Gets or sets the value for LegendNegEndColor.
        /// </summary>
        public Color LegendNegEndColor
        {
            get { return _LegendNegEndColor; }
            set
            { 
                _LegendNegEndColor = value;
                RaisePropertyChanged("LegendNegEndColor");
            }
        }

        private ColorRangeObs _ColorRangeList = new ColorRangeObs();
        /// <summary>
        /// Gets or sets the ColorRangeList property.
        /// </summary>
        public ColorRangeObs ColorRangeList
        {
            get { return _ColorRangeList; }
            set { _ColorRangeList = value; }
        }

         private DataList _DataList = new DataList();
        /// <summary>
        /// Gets or sets the DataList property.
        /// </summary>
        public DataList DataList
        {
            get { return _DataList; }
            set { _DataList = value; }
        }


        /// <summary>
        /// Markers for every map. The outer key is the map name exactly as MapName reads it, so it
        /// follows that getter's casing. The inner key is an integer id.
        /// </summary>
        private Dictionary<string, Dictionary<int, Marker>> _MapMarkers = new Dictionary<string, Dictionary<int, Marker>>();
        /// <summary>
        /// Gets or sets the MapMarkers property.
        /// </summary>
        public Dictionary<string, Dictionary<int, Marker>> MapMarkers
        {
            get { return _MapMarkers; }
            set { _MapMarkers = value; }
        }

        /// <summary>
        /// Gets or sets the Markers property.
        /// </summary>
        public Dictionary<int, Marker> Markers
        {
            get { 
                // Reading Markers has a side effect. An empty or whitespace map name is replaced
                // by "N/A" through the MapName setter, so the replacement stays in MapName. With
                // UseGIS off the key then reads "n/a"; with it on, "N/A".
                if (string.IsNullOrWhiteSpace(MapName)) MapName = "N/A";
                // The first read for a map creates and stores an empty dictionary. The getter
                // returns null only if null was set for that map.
                if (!_MapMarkers.ContainsKey(MapName))
                    _MapMarkers.Add(this.MapName, new Dictionary<int, Marker>());
                return _MapMarkers[this.MapName];
            }
            set {
                // Same empty-name rule as the getter. The dictionary is stored under the name as
                // read after that replacement.
                if (string.IsNullOrWhiteSpace(MapName)) MapName = "N/A";
                // Adds the dictionary for the current map or replaces the existing one. A null
                // value is stored as given and later returned by the getter. Entries for other
                // maps are untouched.
                if (!_MapMarkers.ContainsKey(MapName))
                    _MapMarkers.Add(this.MapName, value);
                else
                    _MapMarkers[this.MapName] = value;
                
            }
        }

        private Styles _Styles = new Styles();
        /// <summary>
        /// Gets or sets the Styles property.
        /// </summary>
        public Styles Styles
        {
            get { return _Styles; }
            set { _Styles = value; }
        }

        /// <summary>
        /// Stays -1 unless the long constructor or a caller assigns it.
        /// </summary>
        public int SeriesID = -1;

        /// <summary>
        /// Every setting keeps its field initializer, mostly from DefaultValues. No notifications
        /// are raised.
        /// </summary>
        public MapConfiguration()
        {
        }

        /// <summary>
        /// Builds settings from a mix of text and typed values. Values go into the backing fields,
        /// so setter rules (ranges, clamping, floors, shadow recomputation) and change
        /// notifications do not run. Text passed to int.Parse after GetDefaultParameter throws
        /// FormatException on text such as "1.5" or "10px". It throws OverflowException beyond the
        /// int range. The second argument of each GetDefaultParameter call is the fallback given to
        /// it.
        /// </summary>
        public MapConfiguration(bool Animation, string AnimationSpeed, bool ShowLabels, bool ShowMenuButton,
            bool IncludeNameInLabels, bool IncludeValueInLabels, bool UseSNameInLabels, bool UseSNameInToolTip,
            string MapTitle, string MapSubtitle, bool ShowMapTitle, string BackLink, double ZoomFactorNavMenu,
            int LegendTempalate, bool ShowShadow, double ShadowDeep, double ShadowBlurRadius, Color ShadowColor,
            bool ShowBevel, string ClickURL, bool DefaultAnimation, bool ShowPrintMenuItem, bool ExposeHoverEvent,
            bool ShowCanvasBorder, string CanvasBorderColor, Thickness CanvasBorderThickness, string CanvasBorderAlpha,
            string BGColor, string BGAlpha, string BGRatio, string BGAngle, SolidColorBrush BorderColor,
            string BorderAlpha, string FillColor, int FillAlpha, string ConnectorColor, int ConnectorAlpha,
            string UseHoverColor, string HoverColor, string LabelSepChar, string FormatNumber, bool FormatNumberScale,
            string DefaultNumberScale, string NumberScaleUnit, string NumberScaleValue, string NumberPrefix,
            string NumberSuffix, string DecimalSeparator, string ThousandSeparator, string InDecimalSeparator,
            string InThousandSeparator, int Decimals, string BaseFont, string BaseFontSize, string BaseFontColor,
            bool ImageSave, string ImageSaveURL, string ImageSaveDialogColor, string ImageSaveDialogFontColor,
            string MarkerFont, double MarkerFontSize, string MarkerFontColor, bool ShowMarkerToolTip,
            bool ShowMarkerLabels, string MarkerLabelPadding, string MarkerBgColor, string MarkerBorderColor,
            int MarkerRadius, Thickness MarkerConnThickness, string MarkerConnColor, int MarkerConnAlpha,
            bool MarkerConnDashed, int MarkerConnDashLen, int MarkerConnDashGap, bool ShowToolTip,
            string ToolTipBgColor, string ToolTipBorderColor, string ToolTipSepChar, int LegendPadding,
            string MapLeftMargin, string MapRightMargin, string MapTopMargin, string MapBottomMargin,
            bool ShowLegend, string LegendCaption, string LegendPosition, string LegendBgColor, int LegendBgAlpha,
            string LegendBorderColor, Thickness LegendBorderThickness, int LegendBorderAlpha, bool LegendShadow,
            bool LegendAllowDrag, string LegendScrollBgColor, string LegendScrollBarColor, string LegendScrollBtnColor,
            ColorRangeObs ColorRangeList, Dictionary<int, Marker> Markers, Styles Styles, int SeriesID)
        {
            // Set first; nothing below depends on it.
            this.SeriesID = SeriesID;

            // General
            _Animation = Animation;
            // Parsed as an int even though AnimationSpeed is a double, so "1.5" throws. The
            // fallback is "2".
            _AnimationSpeed = int.Parse(Functions.GetDefaultParameter(AnimationSpeed, "2"));
            _ShowLabels = ShowLabels;
            _ShowMenuButton = ShowMenuButton;
            _IncludeNameInLabels = IncludeNameInLabels;
            _IncludeValueInLabels = IncludeValueInLabels;
            _UseSNameInLabels = UseSNameInLabels;
            _UseSNameInToolTip = UseSNameInToolTip;

            // Shadow and effects
            _ShowShadowOnMap = ShowShadow;
            // The shadow fields here, including _ShowShadowOnMap above, are written directly.
            // ShowShadowControl therefore keeps its DefaultValues value instead of being
            // recomputed from the map and path shadow flags.
            _ShadowDepth = ShadowDeep;
            _ShadowBlurRadius = ShadowBlurRadius;
            _ShadowColor = ShadowColor;
            _ShowBevel = ShowBevel;
            _ClickURL = ClickURL;
            _DefaultAnimation = DefaultAnimation;
            _ShowPrintMenuItem = ShowPrintMenuItem;
            _ExposeHoverEvent = ExposeHoverEvent;

            // Titles and navigation
            _MapTitle = MapTitle;
            _MapSubtitle = MapSubtitle;
            _ShowMapTitle = ShowMapTitle;
            _BackLink = BackLink;
            _ZoomFactorNavMenu = ZoomFactorNavMenu;
            _legendTempalate = LegendTempalate;

            // Canvas and background
            _ShowCanvasBorder = ShowCanvasBorder;
            _CanvasBorderColor = CanvasBorderColor;
            _CanvasBorderThickness = CanvasBorderThickness;
            // Stays text, with "100" as the fallback.
            _CanvasBorderAlpha = Functions.GetDefaultParameter(CanvasBorderAlpha, "100");
            // Background colour, alpha, ratio and angle go through the Utils.Extensions validators
            // with the matching DefaultValues entry as fallback. ValidateDouble also receives this
            // configuration.
            _BGColor = Utils.Extensions.ValidateColor(BGColor, DefaultValues.BGColor);
            _BGAlpha = Utils.Extensions.ValidateDouble(BGAlpha, DefaultValues.BGAlpha, this);
            _BGRatio = Utils.Extensions.ValidateInt(BGRatio, DefaultValues.BGRatio);
            _BGAngle = Utils.Extensions.ValidateInt(BGAngle, DefaultValues.BGAngle);

            // Plot
            _BorderColor = BorderColor;
            // Parsed as an integer with "100" as the fallback, so decimal text such as "0.5"
            // throws. The BorderAlpha setter's CheckOpacity call is not applied here.
            _BorderAlpha = int.Parse(Functions.GetDefaultParameter(BorderAlpha, "100"));
            _FillColor = Utils.Extensions.ValidateColor(FillColor, DefaultValues.FillColor);
            // The int is stored directly. The getter's floor still applies on read: 0 reads 0.2
            // and 50 reads 50.
            _FillAlpha = FillAlpha;
            _ConnectorColor = Utils.Extensions.ValidateColor(ConnectorColor, DefaultValues.ConnectorColor);
            // Stored without the FilterRange call the ConnectorAlpha setter makes.
            _ConnectorAlpha = ConnectorAlpha;
            // Text converted by Functions.BoolConvert, with "1" as the fallback.
            _UseHoverColor = Functions.BoolConvert(Functions.GetDefaultParameter(UseHoverColor, "1"));
            _HoverColor = Functions.GetDefaultParameter(HoverColor, DefaultValues.HoverColor);
            _LabelSepChar = LabelSepChar;

            // Number formatting
            _FormatNumber = Functions.BoolConvert(Functions.GetDefaultParameter(FormatNumber, "1"));
            _FormatNumberScale = FormatNumberScale;
            _DefaultNumberScale = DefaultNumberScale;
            _NumberScaleUnit = NumberScaleUnit;
            _NumberScaleValue = NumberScaleValue;
            _NumberPrefix = NumberPrefix;
            _NumberSuffix = NumberSuffix;
            // The output separators fall back to "." and ",". The input separators below have no
            // fallback and are stored as passed, null included.
            _DecimalSeparator = Functions.GetDefaultParameter(DecimalSeparator, ".");
            _ThousandSeparator = Functions.GetDefaultParameter(ThousandSeparator, ",");
            _InDecimalSeparator = InDecimalSeparator;
            _InThousandSeparator = InThousandSeparator;
            _Decimals = Decimals;

            // Fonts and image saving
            _BaseFont = new FontFamily(Functions.GetDefaultParameter(BaseFont, "Verdana"));
            // Parsed as an int with "10" as the fallback, so "10.5" throws. The setter's below-1
            // rule is skipped, so "0" is stored as 0.
            _BaseFontSize = int.Parse(Functions.GetDefaultParameter(BaseFontSize, "10"));
            _BaseFontColor = Functions.GetDefaultParameter(BaseFontColor, "000000");
            _ImageSave = ImageSave;
            _ImageSaveURL = ImageSaveURL;
            _ImageSaveDialogColor = ImageSaveDialogColor;
            _ImageSaveDialogFontColor = ImageSaveDialogFontColor;

            // Markers
            _MarkerFont = MarkerFont;
            _MarkerFontSize = MarkerFontSize;
            _MarkerFontColor = MarkerFontColor;
            _ShowMarkerToolTip = ShowMarkerToolTip;
            _ShowMarkerLabels = ShowMarkerLabels;
            // Integer text with "0" as the fallback.
            _MarkerLabelPadding = int.Parse(Functions.GetDefaultParameter(MarkerLabelPadding, "0"));
            _MarkerBgColor = MarkerBgColor;
            _MarkerBorderColor = MarkerBorderColor;
            _MarkerRadius = MarkerRadius;
            _MarkerConnThickness = MarkerConnThickness;
            _MarkerConnColor = MarkerConnColor;
            _MarkerConnAlpha = MarkerConnAlpha;
            _MarkerConnDashed = MarkerConnDashed;
            _MarkerConnDashLen = MarkerConnDashLen;
            _MarkerConnDashGap = MarkerConnDashGap;

            // Tool tips
            _ShowToolTip = ShowToolTip;
            _ToolTipBgColor = ToolTipBgColor;
            _ToolTipBorderColor = ToolTipBorderColor;
            _ToolTipSepChar = ToolTipSepChar;

            // Margins
            _LegendPadding = LegendPadding;
            // Each margin is integer text with "5" as the fallback; decimal text throws.
            _MapLeftMargin = int.Parse(Functions.GetDefaultParameter(MapLeftMargin, "5"));
            _MapRightMargin = int.Parse(Functions.GetDefaultParameter(MapRightMargin, "5"));
            _MapTopMargin = int.Parse(Functions.GetDefaultParameter(MapTopMargin, "5"));
            _MapBottomMargin = int.Parse(Functions.GetDefaultParameter(MapBottomMargin, "5"));

            // Legend
            _ShowLegend = ShowLegend;
            _LegendCaption = LegendCaption;
            // "RIGHT" is the fallback when no position is given.
            _LegendPosition = Functions.GetDefaultParameter(LegendPosition, "RIGHT");
            _LegendBgColor = LegendBgColor;
            _LegendBgAlpha = LegendBgAlpha;
            _LegendBorderColor = LegendBorderColor;
            _LegendBorderThickness = LegendBorderThickness;
            _LegendBorderAlpha = LegendBorderAlpha;
            _LegendShadow = LegendShadow;
            _LegendAllowDrag = LegendAllowDrag;
            _LegendScrollBgColor = LegendScrollBgColor;
            _LegendScrollBarColor = LegendScrollBarColor;
            _LegendScrollBtnColor = LegendScrollBtnColor;

            // Collections
            _ColorRangeList = ColorRangeList;
            // Assigned through the Markers property, so the dictionary lands under the current map
            // name. At this point the name is still empty: MapName becomes "N/A" and, with UseGIS
            // at its default of false, the markers are stored under "n/a". Once a real map name is
            // set, reading Markers returns that map's entry, not these.
            this.Markers = Markers;
            // Stored by reference as passed; a null argument is kept as null.
            _Styles = Styles;
        }
        #endregion Chart
    }
}

#endregion
