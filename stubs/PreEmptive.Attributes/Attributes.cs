// Stand-in for the Dotfuscator obfuscator's attributes (PreEmptive.Attributes): ObfuscationAttribute
// and DoNotObfuscateControlAttribute, with the properties the product sets. They mark a type for the
// obfuscator, which is not run here.
using System;

namespace PreEmptive.Attributes
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    public sealed class ObfuscationAttribute : Attribute
    {
        public bool Exclude { get; set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class DoNotObfuscateControlAttribute : Attribute
    {
        public bool Ignore { get; set; }
    }
}
