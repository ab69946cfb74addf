/*
 * Carries a single map marker: an integer ID, X/Y coordinates, a label, a description, a shape
 * color and a radius. The class is a DataContract, and every property is a DataMember, so all
 * seven values take part in DataContractSerializer round trips. Defaults are ID -1, empty strings,
 * blue and radius 10.
 */
using System.Windows;
using System.Runtime.Serialization;
using System.Windows.Media;
using System.Windows.Controls;

namespace SilverlightMaps.SlData
{
    [DataContract]
    public class Marker
    {
        /// <summary>
        /// -1 is the default ID when a marker is built with the parameterless constructor.
        /// </summary>
        private int _ID = -1;
        private string _Label = "";
        private string _Description = "";
        private Color _ShapeColor = Colors.Blue;
        private int _Radius = 10;
        private double _X;
        private double _Y;

        public Marker() { }

        /// <summary>
        /// Arguments come in the order id, position, label, color, radius and description, which
        /// differs from the field order.
        /// </summary>
        public Marker(int id, double x, double y, string label, Color shapeColor, int radius, string description)
        {
            _ID = id;
            _X = x;
            _Y = y;
            _Label = label;
            _Description = description;
            _Radius = radius;
            _ShapeColor = shapeColor;
        }

        #region Properties

        [DataMember]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        [DataMember]
        public double X
        {
            get { return _X; }
            set { _X = value; }
        }

        [DataMember]
        public double Y
        {
            get { return _Y; }
            set { _Y = value; }
        }

        [DataMember]
        public string Label
        {
            get { return _Label; }
            set { _Label = value; }
        }

        [DataMember]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        /// <summary>
        /// Color is a struct, so the serializer writes its channel values rather than a brush
        /// object.
        /// </summary>
        [DataMember]
        public Color ShapeColor
        {
            get { return _ShapeColor; }
            set { _ShapeColor = value; }
        }

        [DataMember]
        public int Radius
        {
            get { return _Radius; }
            set { _Radius = value; }
        }

        #endregion

    }
}
