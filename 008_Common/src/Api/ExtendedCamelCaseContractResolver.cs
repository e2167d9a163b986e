/*
 * Lets a StrongJsonProperty attribute fix a member's JSON name while every other member stays
 * camel-cased. Before each property is built, the resolver writes the attribute's first
 * constructor argument, or an empty string, into its naming strategy, and the base CreateProperty
 * then asks that strategy for the name.
 */
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Common.Api
{
    public class ExtendedCamelCaseContractResolver : CamelCasePropertyNamesContractResolver
    {
        private ExtendedCamelCaseNamingStrategy _namingStraregy => (NamingStrategy as ExtendedCamelCaseNamingStrategy);

        public ExtendedCamelCaseContractResolver()
        {
            NamingStrategy = new ExtendedCamelCaseNamingStrategy();
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var attribute = member.CustomAttributes.FirstOrDefault(x => x.AttributeType == typeof(StrongJsonProperty));
            // The empty string for members without the attribute clears the previous member's
            // override, so it cannot carry over to the next property.
            _namingStraregy.CurrentPropertyName = attribute == null ? string.Empty : 
                attribute.ConstructorArguments.First().Value.ToString();
            return base.CreateProperty(member, memberSerialization);
        }
    }
}
