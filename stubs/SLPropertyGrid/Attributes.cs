// Stand-in for SLPropertyGrid's attributes: the values a property may take (ValueList), its display
// name looked up in a resource class (LocalizedDisplayName: the resource key in the ResourceManager
// property of resourceType, else the given name) and the editor the grid shows it with (Editor).
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace SLPropertyGrid
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ValueListAttribute : Attribute
    {
        public ValueListAttribute(params object[] values)
        {
            Values = values ?? new object[0];
        }

        public object[] Values { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    public sealed class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        readonly string resourceKey;
        readonly Type resourceType;

        public LocalizedDisplayNameAttribute(string displayName, string resourceKey, Type resourceType)
            : base(displayName)
        {
            this.resourceKey = resourceKey;
            this.resourceType = resourceType;
            ResourceManager = "ResourceManager";
        }

        /// <summary>The name of resourceType's static property that holds its ResourceManager.</summary>
        public string ResourceManager { get; set; }

        public override string DisplayName
        {
            get
            {
                var property = resourceType == null ? null : resourceType.GetProperty(ResourceManager, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                var manager = property == null ? null : property.GetValue(null, null) as ResourceManager;
                string text = null;
                try
                {
                    text = manager == null ? null : manager.GetString(resourceKey);
                }
                catch (MissingManifestResourceException)
                {
                }
                return string.IsNullOrEmpty(text) ? DisplayNameValue : text;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    public sealed class EditorAttribute : Attribute
    {
        public EditorAttribute(Type editorType)
        {
            EditorType = editorType;
        }

        public Type EditorType { get; private set; }
    }
}
