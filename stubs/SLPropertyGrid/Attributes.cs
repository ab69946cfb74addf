// Stand-in for SLPropertyGrid (Silverlight property grid): the attributes that describe a property to
// the grid (display name and category from a resource class, list of values, editor to use).
using System;
using System.Reflection;
using System.Resources;

namespace SLPropertyGrid
{
    /// <summary>
    /// Caption of a property: the string resName of the resource class's ResourceManager, or
    /// displayName when there is none.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class LocalizedDisplayNameAttribute : Attribute
    {
        public LocalizedDisplayNameAttribute(string displayName, string resName, Type resourceType)
        {
            DisplayName = displayName;
            ResName = resName;
            ResourceType = resourceType;
            ResourceManager = "ResourceManager";
        }

        public string DisplayName { get; private set; }
        public string ResName { get; private set; }
        public Type ResourceType { get; private set; }

        /// <summary>
        /// Name of the resource class's static ResourceManager property.
        /// </summary>
        public string ResourceManager { get; set; }

        public string Text
        {
            get { return PropertyTools.Lookup(ResourceType, ResourceManager, ResName, DisplayName); }
        }
    }

    /// <summary>
    /// Group of a property in the grid, looked up like LocalizedDisplayName.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class LocalizedCategoryAttribute : Attribute
    {
        public LocalizedCategoryAttribute(string category, string resName, Type resourceType)
        {
            Category = category;
            ResName = resName;
            ResourceType = resourceType;
        }

        public string Category { get; private set; }
        public string ResName { get; private set; }
        public Type ResourceType { get; private set; }

        public string Text
        {
            get { return PropertyTools.Lookup(ResourceType, "ResourceManager", ResName, Category); }
        }
    }

    /// <summary>
    /// Values a ComboBoxEditor offers for the property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValueListAttribute : Attribute
    {
        public ValueListAttribute(params object[] values)
        {
            Values = values;
        }

        public object[] Values { get; private set; }
    }

    /// <summary>
    /// Editor (a PropertyEditor type) the grid shows for the property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class EditorAttribute : Attribute
    {
        public EditorAttribute(Type editorType)
        {
            EditorType = editorType;
        }

        public Type EditorType { get; private set; }
    }

    public enum CustomEditorEditStyle
    {
        /// <summary>
        /// Edited in place.
        /// </summary>
        Inline,
        /// <summary>
        /// Edited in a pop-up opened from the row.
        /// </summary>
        Dialog
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class CustomEditorAttribute : Attribute
    {
        public CustomEditorAttribute(Type editorType, CustomEditorEditStyle editStyle)
        {
            EditorType = editorType;
            EditStyle = editStyle;
        }

        public Type EditorType { get; private set; }
        public CustomEditorEditStyle EditStyle { get; private set; }
    }

    /// <summary>
    /// Reading the attributes of a property.
    /// </summary>
    public static class PropertyTools
    {
        internal static string Lookup(Type resourceType, string managerProperty, string resName, string fallback)
        {
            if (resourceType == null || string.IsNullOrEmpty(resName))
                return fallback;
            var property = resourceType.GetProperty(managerProperty ?? "ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            var manager = property == null ? null : property.GetValue(null, null) as ResourceManager;
            string text = null;
            try
            {
                text = manager == null ? null : manager.GetString(resName);
            }
            catch (MissingManifestResourceException)
            {
            }
            return string.IsNullOrEmpty(text) ? fallback : text;
        }

        public static T GetAttribute<T>(PropertyInfo property) where T : Attribute
        {
            return (T)Attribute.GetCustomAttribute(property, typeof(T), true);
        }

        public static string GetDisplayName(PropertyInfo property)
        {
            var localized = GetAttribute<LocalizedDisplayNameAttribute>(property);
            return localized != null ? localized.Text : property.Name;
        }

        public static string GetCategory(PropertyInfo property)
        {
            var localized = GetAttribute<LocalizedCategoryAttribute>(property);
            if (localized != null)
                return localized.Text;
            var category = GetAttribute<System.ComponentModel.CategoryAttribute>(property);
            return category != null ? category.Category : "Misc";
        }

        /// <summary>
        /// Shown unless [Browsable(false)]; read-only properties are shown too (disabled).
        /// </summary>
        public static bool IsBrowsable(PropertyInfo property)
        {
            var browsable = GetAttribute<System.ComponentModel.BrowsableAttribute>(property);
            return property.CanRead && property.GetIndexParameters().Length == 0 && (browsable == null || browsable.Browsable);
        }
    }
}
