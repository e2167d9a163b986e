/*
 * Tags a field with a language code and the language's own name.
 */
using System;

namespace Common.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class LanguageAttribute : Attribute
    {
        public string Code { get; set; }
        public string NativeName { get; set; }
    }
}
