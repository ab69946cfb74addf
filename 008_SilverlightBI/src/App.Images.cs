using System.Collections.Generic;

namespace SilverlightBI
{
    /// <summary>
    /// The report tree's own icons: a folder's by its name (spaces dropped, lower case) and a data connection's by
    /// its extension, each naming an image of /SilverlightBI;component/Images/ (as 001's App holds them).
    /// </summary>
    public partial class App
    {
        public static Dictionary<string, string> imagesFolders = new Dictionary<string, string>();
        public static Dictionary<string, string> imagesExtensions = new Dictionary<string, string>();
    }
}
