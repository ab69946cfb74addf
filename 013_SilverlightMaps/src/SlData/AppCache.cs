/*
 * Holds parsed map data in memory for reuse. AppCache keeps a dictionary from a MapIndexName
 * (multi-map index plus map name) to a MapData. Each MapData holds the source XML element, the
 * list of Entity shapes and a bounding rectangle together with that rectangle's original extent.
 * Each Entity carries identity strings, canvas and label positions, a Silverlight Path and
 * TextBlock, Bing polygons and a ResContent. MapData.GetMapData is the shown way to fill the
 * original extent, so a MapData built any other way reports zero for it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Maps.MapControl;

namespace SilverlightMaps.SlData
{
    /// <summary>
    /// The application maps, the xml will be broken into the logical data and stored in a collection of entities.
    /// </summary>
    public class AppCache
    {        
        /// <summary>
        /// A collection of the map data, keyed by the multi-map index and map name.
        /// </summary>
        public Dictionary<MapIndexName, MapData> dbMapCache
        {
            // The getter hands out the live dictionary and the setter swaps the whole cache, so
            // every caller sees the same instance until it is replaced.
            get            { return _dbMapCache;           }
            set            { _dbMapCache = value;          }
        }
        /// <summary>
        /// Starts empty rather than null, so lookups and adds work before anything has been loaded.
        /// </summary>
        private Dictionary<MapIndexName, MapData> _dbMapCache = new Dictionary<MapIndexName, MapData>();


        /// <summary>
        /// No Equals or GetHashCode is defined, so the dictionary matches keys by reference. A
        /// lookup only succeeds with the very instance used when storing, not with a new key
        /// holding the same index and name.
        /// </summary>
        public class MapIndexName
        {
            private int _MultiMapIndex;
            public int MultiMapIndex
            {
                get          { return _MultiMapIndex;            }
                set          { _MultiMapIndex = value;           }
            }

            /// <summary>
            /// Defaults to an empty string, so an unset name is never null.
            /// </summary>
            private string _MapName = string.Empty;
            public string MapName
            {
                get          { return _MapName;                  }
                set          { _MapName = value;                 }
            }
        }

        /// <summary>
        /// Pairs one map's XML with the entities built from it and the area they cover.
        /// </summary>
        public class MapData
        {
            private XElement _xmlDataDoc;
            public XElement xmlDataDoc
            {
                get                         { return _xmlDataDoc;               }
                set                         { _xmlDataDoc = value;              }
            }

            /// <summary>
            /// Starts as an empty list. GetMapData replaces it with the caller's list itself, so
            /// later changes to that list show up here.
            /// </summary>
            private List<Entity> _Entities = new List<Entity>();

            /// <summary>
            /// Entities is a reference to all the shape data.
            /// </summary>
            public List<Entity> Entities
            {
                get                          { return _Entities;                }
                set                          { _Entities = value;               }
            }

            /// <summary>
            /// Same 100 by 100 rectangle that the setter falls back to, so a MapData never holds a
            /// zero-sized extent.
            /// </summary>
            private Rect _BoundingRect = new Rect(0, 0,100, 100);
            /// <summary>
            /// A rectangle that is the extent of all of the shapes in the map.
            /// An empty width or height falls back to a 100 by 100 rectangle.
            /// </summary>
            public Rect BoundingRect
            {
                get { return _BoundingRect;         }
                // A zero width or height throws away the whole value, position included. For
                // example, a Rect at (5, 5) sized 0 by 20 is stored as (0, 0, 100, 100).
                set { _BoundingRect =  (value.Width == 0 ||  value.Height == 0)? new Rect(0,0,100,100): value ; }
            }
            
            private double _OriginalWidth;
            public double OriginalWidth
            {
                get
                {
                    // Only GetMapData sets this field, so it stays 0 on instances built otherwise.
                    // A negative stored width is reported as 0.
                    if (_OriginalWidth >= 0)
                        return _OriginalWidth;
                    else
                        return 0;
                }
            }

            private double _OriginalHeight;
            public double OriginalHeight
            {
                get
                {
                    // Same clamp as the width: a negative stored height is reported as 0.
                    if (_OriginalHeight >= 0)
                        return _OriginalHeight;
                    else
                        return 0;
                }
            }
            /// <summary>
            /// Set from the rectangle as passed to GetMapData, so these keep the caller's position
            /// even when BoundingRect has fallen back to the origin.
            /// </summary>
            public double OriginalX { get; set; }
            public double OriginalY { get; set; }

            /// <summary>
            /// Static, so it always refers to the MapData built by the latest GetMapData call; each
            /// call overwrites it.
            /// </summary>
            private static MapData _MapData;
            /// <summary>
            /// Builds a MapData from entities, an extent and the XML they came from. The entities
            /// are taken as given, not parsed here.
            /// </summary>
            public static MapData GetMapData(List<Entity> Entities,Rect boundingRect,XElement xmlDataDoc)
            {
                    _MapData = new MapData();


                  _MapData._xmlDataDoc = xmlDataDoc;
                  _MapData._Entities = Entities;
                  // Goes through the property so the zero-size fallback applies. The lines below
                  // read the argument directly, so for a 0 by 50 input BoundingRect becomes 100 by
                  // 100 while OriginalWidth stays 0 and OriginalHeight 50.
                  _MapData.BoundingRect = boundingRect;
                  _MapData._OriginalHeight = boundingRect.Height;
                  _MapData._OriginalWidth = boundingRect.Width;
                  _MapData.OriginalX = boundingRect.X;
                  _MapData.OriginalY = boundingRect.Y;

                  return _MapData;
            }
        }

        /// <summary>
        /// A single shape of a map with its label, outline and data.
        /// </summary>
        public class Entity
        {
            /// <summary>
            /// Null until assigned, unlike EntityBingPath, which starts as an empty list, so
            /// readers must check for null here.
            /// </summary>
            public List<LocationCollection> BingPath = null;

            /// <summary>
            /// Starts empty so polygons can be added without creating the list first.
            /// </summary>
            public List<MapPolygon> EntityBingPath = new List<MapPolygon>();

            /// <summary>
            /// Every string field in Entity defaults to an empty string rather than null.
            /// </summary>
            private string _ID = string.Empty; 
            public string ID
            {
                get          { return _ID;                  }
                set          { _ID = value;                 }
            }

            private string _ParentID = string.Empty;
            public string ParentID
            {
                get          { return _ParentID;     }
                set          { _ParentID = value;    }
            }

            private string _ShortName = string.Empty;
            public string ShortName
            {
                get          { return _ShortName;            }
                set          { _ShortName = value;           }
            }

            private string _LongName = string.Empty;
            public string LongName
            {
                get          { return _LongName;             }
                set          { _LongName = value;            }
            }

            private string _GeoType = string.Empty;
            public string GeoType
            {
                get          { return _GeoType;              }
                set          { _GeoType = value;             }
            }

            private string _ToolTip = string.Empty;
            public string ToolTip
            {
                get          { return _ToolTip;              }
                set          { _ToolTip = value;             }
            }

            /// <summary>
            /// Canvas position, separate from X and Y below; all of these start at 0.
            /// </summary>
            private double _CanvasTop;
            public double CanvasTop
            {
                get { return _CanvasTop; }
                set { _CanvasTop = value; }
            }

            private double _CanvasLeft;
            public double CanvasLeft
            {
                get { return _CanvasLeft; }
                set { _CanvasLeft = value; }
            }
            
            private double _X;
            public double X
            {
                get                 { return _X;                }
                set                 { _X = value;               }
            }

            private double _Y;
            public double Y
            {
                get                 { return _Y;                }
                set                 { _Y = value;               }
            }

            /// <summary>
            /// False until set by a caller, since a bool field starts at false.
            /// </summary>
            private bool _LabelPositionSet;
            public bool LabelPositionSet
            {
                get                 { return _LabelPositionSet;             }
                set                 { _LabelPositionSet = value;            }
            }

            private double _Width;
            public double Width
            {
                get                 { return _Width;                }
                set                 { _Width = value;               }
            }

            private double _Height;
            public double Height
            {
                get                 { return _Height;               }
                set                 { _Height = value;              }
            }

            /// <summary>
            /// The shape of the entity as a path.
            /// </summary>
            private System.Windows.Shapes.Path _EntityPath = new System.Windows.Shapes.Path();
            /// <summary>
            /// Each entity gets its own new Path instance, because a Silverlight element can only
            /// sit in one parent at a time.
            /// </summary>
            public System.Windows.Shapes.Path EntityPath
            {
                get { return _EntityPath; }
                set { _EntityPath = value; }
            }

            /// <summary>
            /// The label displayed for the shape.
            /// </summary>
            private TextBlock _EntityLabel = new TextBlock();
            /// <summary>
            /// As with EntityPath, a separate TextBlock is created for each entity.
            /// </summary>
            public TextBlock EntityLabel
            {
                get          { return _EntityLabel;             }
                set          { _EntityLabel = value;            }
            }

            /// <summary>
            /// Starts as a new Data instance, so EntityData is not null on a fresh entity.
            /// </summary>
            private Data _EntityData = new Data();
            public Data EntityData
            {
                get          { return _EntityData;              }
                set          { _EntityData = value;             }
            }

            /// <summary>
            /// Starts as a new ResContent, so its names and points can be read without a null
            /// check.
            /// </summary>
            private ResContent _EntityResources = new ResContent();
            public ResContent EntityResources
            {
                get         { return _EntityResources;         }
                set         { _EntityResources = value;        }
            }

            /// <summary>
            /// Null by default, unlike the string fields, so callers must check before reading it.
            /// </summary>
            private byte[] _PathData;
            public byte[] PathData
            {
                get          { return _PathData;                }
                set          { _PathData = value;               }
            }

            /// <summary>
            /// Also null until assigned.
            /// </summary>
            private List<string> _XmlData;
            public List<string> XmlData
            {
                get         { return _XmlData;         }
                set         { _XmlData = value;        }
            }
            /// <summary>
            /// Starts as an empty string, matching the other string fields.
            /// </summary>
            private string _LabelData = "";
            public string LabelData
            {
                get         { return _LabelData;        }
                set         { _LabelData = value;        }
            }
        }
        /// <summary>
        /// Resource names and placement values for an entity, held apart from the entity's own ID
        /// and names, which are separate fields.
        /// </summary>
        public class ResContent
        {
            private string _ID = string.Empty;
            public string ID
            {
                get { return _ID; }
                set { _ID = value; }
            }

            private string _ShortName = string.Empty;
            public string ShortName
            {
                get { return _ShortName; }
                set { _ShortName = value; }
            }

            private string _LongName = string.Empty;
            public string LongName
            {
                get { return _LongName; }
                set { _LongName = value; }
            }
            private string _GeoType = string.Empty;
            public string GeoType
            {
                get { return _GeoType; }
                set { _GeoType = value; }
            }

            /// <summary>
            /// The optimal point and the Left and Top values start at 0 until a caller assigns
            /// them.
            /// </summary>
            private double _OptimalPointX;
            public double OptimalPointX
            {
                get { return _OptimalPointX; }
                set { _OptimalPointX = value; }
            }

            private double _OptimalPointY;
            public double OptimalPointY
            {
                get { return _OptimalPointY; }
                set { _OptimalPointY = value; }
            }

            private double _Left;
            public double Left
            {
                get { return _Left; }
                set { _Left = value; }
            }

            private double _Top;
            public double Top
            {
                get { return _Top; }
                set { _Top = value; }
            }
        }
    }
}
