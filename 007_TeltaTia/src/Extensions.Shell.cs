using System;
using System.IO;
using System.Runtime.Serialization;
using System.Windows;

namespace TeltaTia
{
    public static partial class Extensions
    {
        /// <summary>The nearest element of the given type above the element in the visual tree, or null.</summary>
        public static T GetVisualParent<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var parent = System.Windows.Media.VisualTreeHelper.GetParent(element); parent != null; parent = System.Windows.Media.VisualTreeHelper.GetParent(parent))
            {
                if (parent is T)
                    return (T)parent;
            }
            return null;
        }

        /// <summary>A copy of the object and all it holds (a data-contract round trip), e.g. of a settings dictionary.</summary>
        public static T DeepCopy<T>(this T source)
        {
            if (source == null)
                return default(T);
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, source);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        public static bool IsNotNullNorWhiteSpace(this string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }

        /// <summary>The size scaled by the factor (both sides).</summary>
        public static Size Change(this Size size, double factor)
        {
            return new Size(size.Width * factor, size.Height * factor);
        }

        /// <summary>The rest of the stream from its position, copied into a new memory stream at position 0.</summary>
        public static MemoryStream CloneToMemoryStream(this Stream stream)
        {
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Position = 0;
            return copy;
        }
    }
}
