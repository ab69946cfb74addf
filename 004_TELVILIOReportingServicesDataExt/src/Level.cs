namespace TELVILIO.ReportingServices.DataExtension
{
    using  System.Xml.Serialization;

    /// <summary>
    /// A dimension level
    /// </summary>
    public sealed class Level : Field
    {
        /// <summary>
        /// The unique name of the level
        /// </summary>
        [XmlAttribute("UniqueName")]
        public string UniqueName;

        /// <summary>
        /// The caption of the level
        /// </summary>
        [XmlAttribute("Caption")]
        public string Caption;

        /// <summary>
        /// Constructor
        /// </summary>
        public Level() { }
        
        /// <summary>
        /// Constructor
        /// </summary>
        public Level(string uniqName, string caption)
        {
            this.UniqueName = uniqName;
            this.Caption = caption;
        }

    }
}
