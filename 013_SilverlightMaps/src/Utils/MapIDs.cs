/*
 * Holds process-wide lookup tables as static string-keyed dictionaries shared by every caller.
 * Creating a MapIDs instance adds nothing to them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SilverlightMaps.Utils
{
    public class MapIDs
    {

        public MapIDs()
        {

        }
        /// <summary>
        /// The numbers passed in are initial capacities that only pre-size storage. The
        /// dictionaries start empty and grow beyond these sizes as needed.
        /// </summary>
        public static Dictionary<string, string> oLabels = new Dictionary<string, string>(540);
        public static Dictionary<string, string> oParents = new Dictionary<string, string>(540);
        public static Dictionary<string, Dictionary<string, string>> oMaps = new Dictionary<string, Dictionary<string, string>>(11200);
        public static Dictionary<string, List<string>> oMapParents = new Dictionary<string, List<string>>(9000);
    }
}
