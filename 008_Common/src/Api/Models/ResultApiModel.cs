/*
 * API result shapes: one with any content map, one whose content map carries typed Data, and a
 * shorthand that uses the plain ApiContentMap<TData>.
 */
namespace Common.Api.Models
{
    public class SimpleResultApiModel<TContentMap> : BaseResultApiModel
        where TContentMap : BaseApiContentMap
    {
        public TContentMap ContentMap { get; set; }
    }

    public class ResultApiModel<TContentMap, TData> : BaseResultApiModel
        where TContentMap: ApiContentMap<TData>
    {
        public TContentMap ContentMap { get; set; }
    }

    public class ResultApiModel<TData> : ResultApiModel<ApiContentMap<TData>, TData>
    {
    }
}
