namespace SilverlightOlap.Resources
{
    /// <summary>
    /// The analysis view's localized strings (resources SilverlightOlap.Resources.LocStrings of this
    /// assembly, from LocStrings.resx and its culture satellites), looked up by TalteVo.Translate;
    /// Culture is set by the applications to the user's language.
    /// </summary>
    public class LocStrings
    {
        private static System.Resources.ResourceManager resourceMan;

        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new System.Resources.ResourceManager("SilverlightOlap.Resources.LocStrings", typeof(LocStrings).Assembly);
                return resourceMan;
            }
        }

        public static System.Globalization.CultureInfo Culture { get; set; }
    }
}
