/*
 * Fixes a member's JSON name; the contract resolver reads the constructor argument in place of
 * camel-casing.
 */
using System;

namespace Common.Api
{
    [AttributeUsage(AttributeTargets.All)]
    public class StrongJsonProperty : Attribute
    {
        public readonly string PropertyName;

        public StrongJsonProperty(string propertyName)
        {
            PropertyName = propertyName;
        }
    }
}
