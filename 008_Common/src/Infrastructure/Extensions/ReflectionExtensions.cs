/*
 * Reflection shortcuts that set instance or static properties by name, test for interfaces and
 * attributes, enumerate classes across loaded assemblies and call non-public instance methods.
 * When a lookup finds nothing, the setters do nothing and the query helpers return null or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Common.Infrastructure.Extensions
{
    public static class ReflectionExtensions
    {
        public static void SetProperty<TElement>(this TElement element, string propertyName, object value)
        {
            // GetRuntimeProperty searches the element's runtime type rather than TElement,
            // including inherited public properties.
            var runtimeProperty = element.GetType().GetRuntimeProperty(propertyName);

            // Read-only or unknown properties are skipped silently; a value of the wrong type
            // still makes SetValue throw.
            if (runtimeProperty != null && runtimeProperty.CanWrite)
            {
                runtimeProperty.SetValue(element, value);
            }
        }

        public static void SetStaticProperty(this Type type, string propertyName, object value)
        {            
            var propertyInfo = type?.GetProperty(propertyName, BindingFlags.Static | BindingFlags.Public);

            if (propertyInfo != null && propertyInfo.CanWrite)
            {
                propertyInfo.SetValue(null, value);
            }
        }

        public static bool Implements(this Type type, Type interfaceType)
        {
            // The match uses the interface's simple name only, so a same-named interface from
            // another namespace also counts.
            var matchingInterface = type.GetInterface(interfaceType.Name);
            return matchingInterface != null;
        }

        public static bool HasCustomAttribute<TAttribute>(this Type type, bool inherit = true) where TAttribute : Attribute
        {
            return type.IsDefined(typeof(TAttribute), inherit);
        }

        public static IEnumerable<TAttribute> GetCustomAttributesOfField<TAttribute>(this Type type, string fieldName) where TAttribute : Attribute
        {
            var field = type.GetField(fieldName);
            var attributes = field?.GetCustomAttributes(typeof(TAttribute));
            return attributes?.Cast<TAttribute>();
        }

        #region Additional

        public static IEnumerable<Type> GetAllDerivedTypes(this Type currentType)
        {
            // The result includes currentType itself when it is a class, as well as abstract
            // subclasses.
            return GetAllTypes().Where(type => type.IsClass && currentType.IsAssignableFrom(type));
        }

        #endregion

        #region NonPublic

        public static object InvokeNonPublic(this object element, string methodName)
        {
            return element.InvokeNonPublic(methodName, new object[0]);
        }

        public static object InvokeNonPublic(this object element, string methodName, object[] args)
        {
            // Only instance methods are searched, by name alone, so several overloads with that
            // name make GetMethod throw.
            var method = element?.GetType().GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance);
            return method?.Invoke(element, args);
        }
        #endregion

        #region Private methods

        private static IEnumerable<Type> GetAllTypes()
        {
            // Dynamic assemblies are excluded before their types are listed.
            return AppDomain.CurrentDomain.GetAssemblies().Where(assembly => assembly.IsDynamic == false)
                                                          .SelectMany(assembly => assembly.GetTypes());
        }

        #endregion
    }
}
