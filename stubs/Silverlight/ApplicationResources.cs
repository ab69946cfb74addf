// Stand-in for Silverlight's Application.GetResourceStream(Uri) as an App calls it: the resource of
// the application's package at the relative address, or null when the package holds none (WPF's
// throws IOException then).
using System.IO;
using System.Windows.Resources;

namespace System.Windows
{
    public partial class SilverlightApplication
    {
        public static new StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            try
            {
                return Application.GetResourceStream(uriResource);
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}
