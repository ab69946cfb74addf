// Stand-in for Silverlight's IsolatedStorageFile.IsEnabled: whether the user's isolated store can be
// opened (here the assembly's store of the user).
namespace System.IO.IsolatedStorage
{
    public static partial class SilverlightIsolatedStorageExtensions
    {
        extension(IsolatedStorageFile)
        {
            public static bool IsEnabled
            {
                get
                {
                    try
                    {
                        using (IsolatedStorageFile.GetUserStoreForAssembly())
                            return true;
                    }
                    catch (IsolatedStorageException)
                    {
                        return false;
                    }
                }
            }
        }
    }
}
