/*
 * Marks a class with a flag saying whether restoring is enabled for it.
 */
using System;

namespace Common.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PageRestoringAttribute : Attribute
    {
        public bool IsRestoringEnabled { get; set; }
    }
}
