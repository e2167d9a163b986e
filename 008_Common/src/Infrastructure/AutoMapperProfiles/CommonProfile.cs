/*
 * Registers AutoMapper conversions for primitive and nullable values, and for parsing strings into
 * DateTime. The primitive and nullable maps are added only when running on iOS, while the
 * string-to-DateTime map applies on every platform.
 */
using AutoMapper;
using Common.Infrastructure.Converters;
using Xamarin.Forms;

namespace Common.Infrastructure.AutoMapperProfiles
{
    public class CommonProfile : Profile
    {
        public CommonProfile()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                CreateMap<byte[], byte[]>()
                    .ConvertUsing(val => val);

                // A null bool? maps to false, because only an exact true compares equal.
                CreateMap<bool?, bool>()
                    .ConvertUsing(val => val == true);

                // GetValueOrDefault turns null into zero here, and into DateTime.MinValue in the
                // DateTime map below.
                CreateMap<int?, int>()
                    .ConvertUsing(val => val.GetValueOrDefault());

                CreateMap<long?, long>()
                    .ConvertUsing(val => val.GetValueOrDefault());

                CreateMap<float?, float>()
                    .ConvertUsing(val => val.GetValueOrDefault());

                CreateMap<double?, double>()
                    .ConvertUsing(val => val.GetValueOrDefault());

                CreateMap<System.DateTime?, System.DateTime>()
                    .ConvertUsing(val => val.GetValueOrDefault());

                CreateMap<bool?, bool?>()
                    .ConvertUsing(val => val);

                CreateMap<int?, int?>()
                    .ConvertUsing(val => val);

                CreateMap<long?, long?>()
                    .ConvertUsing(val => val);

                // unchecked keeps the low 32 bits instead of throwing, so -1 maps to 4294967295
                // and 4294967296 maps to 0.
                CreateMap<long?, uint?>()
                    .ConvertUsing(val => val == null ? default(uint?) : unchecked((uint)val.Value));

                CreateMap<float?, float?>()
                    .ConvertUsing(val => val);

                CreateMap<double?, double?>()
                    .ConvertUsing(val => val);

                CreateMap<System.DateTime?, System.DateTime?>()
                    .ConvertUsing(val => val);
            }
            // StringToDateTimeConverter yields DateTime.MinValue for text it cannot parse.
            CreateMap<string, System.DateTime>()
                .ConvertUsing<StringToDateTimeConverter>();

        }
    }
}
