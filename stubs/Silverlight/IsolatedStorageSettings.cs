// Stand-in for Silverlight's IsolatedStorageSettings.ApplicationSettings: the application's settings,
// a dictionary kept in the user's isolated store (file "__ApplicationSettings", written by Save with
// the data-contract serializer, read back when the settings are first used).
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        const string FileName = "__ApplicationSettings";
        static IsolatedStorageSettings applicationSettings;
        readonly Dictionary<string, object> settings;

        IsolatedStorageSettings(Dictionary<string, object> settings)
        {
            this.settings = settings;
        }

        public static IsolatedStorageSettings ApplicationSettings
        {
            get { return applicationSettings ?? (applicationSettings = new IsolatedStorageSettings(Load())); }
        }

        public object this[string key]
        {
            get { return settings[key]; }
            set { settings[key] = value; }
        }

        public bool Contains(string key)
        {
            return settings.ContainsKey(key);
        }

        public void Add(string key, object value)
        {
            settings.Add(key, value);
        }

        public bool Remove(string key)
        {
            return settings.Remove(key);
        }

        /// <summary>
        /// Settings reach the store only when Save is called; Silverlight also saves
        /// ApplicationSettings when the application exits, which this stub does not.
        /// </summary>
        public void Save()
        {
            // This uses the assembly's user store, where Silverlight keeps these settings in the
            // application's user store.
            using (var store = IsolatedStorageFile.GetUserStoreForAssembly())
            using (var stream = store.OpenFile(FileName, FileMode.Create, FileAccess.Write))
                Serializer().WriteObject(stream, settings);
        }

        static Dictionary<string, object> Load()
        {
            try
            {
                using (var store = IsolatedStorageFile.GetUserStoreForAssembly())
                {
                    if (!store.FileExists(FileName))
                        return new Dictionary<string, object>();
                    using (var stream = store.OpenFile(FileName, FileMode.Open, FileAccess.Read))
                        return (Dictionary<string, object>)Serializer().ReadObject(stream);
                }
            }
            catch (Exception ex) when (ex is IsolatedStorageException || ex is SerializationException || ex is IOException)
            {
                return new Dictionary<string, object>();
            }
        }

        static DataContractSerializer Serializer()
        {
            return new DataContractSerializer(typeof(Dictionary<string, object>));
        }
    }
}
