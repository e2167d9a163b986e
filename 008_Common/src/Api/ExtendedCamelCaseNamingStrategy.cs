/*
 * Camel-cases property names unless CurrentPropertyName holds an override set by the contract
 * resolver; a null or empty value falls back to camel case.
 */
using Newtonsoft.Json.Serialization;

namespace Common.Api
{
    public class ExtendedCamelCaseNamingStrategy : CamelCaseNamingStrategy
    {
        public string CurrentPropertyName { get; set; }

        protected override string ResolvePropertyName(string name)
        {
            if (!string.IsNullOrEmpty(CurrentPropertyName))
                return CurrentPropertyName;
            return base.ResolvePropertyName(name);
        }
    }
}
