/*
 * Defines two small mutable value types: GeoShape pairs a figure offset and a parent offset with
 * an OpenGisType, and Figure pairs a point offset with FigureAttributes.
 */
namespace SilverlightMaps
{
    internal struct GeoShape
    {
        public int figureOffset;
        public int parentOffset;
        public OpenGisType type;

        /// <summary>
        /// Copies each argument into its field with no range check.
        /// </summary>
        public GeoShape(int figureOffset, int parentOffset, OpenGisType type)
        {
            this.figureOffset = figureOffset;
            this.parentOffset = parentOffset;
            this.type = type;
        }
    }

    internal struct Figure
    {
        public int pointOffset;
        public FigureAttributes figureAttribute;

        public Figure(int pointOffset, FigureAttributes figureAttribute)
        {
            this.pointOffset = pointOffset;
            this.figureAttribute = figureAttribute;
        }
    }
}
