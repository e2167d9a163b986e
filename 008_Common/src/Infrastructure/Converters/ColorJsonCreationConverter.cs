/*
 * Reads a Xamarin.Forms Color from a JSON object with R, G, B and A number properties; writing is
 * left to the serializer's default behaviour.
 */
using System;
using Newtonsoft.Json.Converters;
using Xamarin.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Common.Infrastructure.Converters
{
    public class ColorJsonCreationConverter : CustomCreationConverter<Color>
    {
        public override bool CanWrite => false;

        public override bool CanRead => true;

        public override Color Create(Type objectType)
        {
            return new Color();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            var obj = JObject.Load(reader);
            // Each channel is passed to FromRgba as a double, so stored values are expected in the
            // 0 to 1 range.
            return Color.FromRgba(obj["R"].Value<double>(), obj["G"].Value<double>(), obj["B"].Value<double>(), obj["A"].Value<double>());
        }
    }
}
