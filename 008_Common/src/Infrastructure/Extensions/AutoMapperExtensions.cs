/*
 * Shortens AutoMapper member configuration and converts nullable structs. Ignore and ForMember
 * wrap the library's ForMember and return the same map so calls can be chained, while GetT and
 * GetTN run the converter only when the nullable has a value and otherwise yield a fallback.
 */
using AutoMapper;
using System;
using System.Linq.Expressions;

namespace Common.Infrastructure.Extensions
{
	public static class AutoMapperExtensions
	{
		public static IMappingExpression<TSource, TDestination> Ignore<TSource, TDestination>(this IMappingExpression<TSource, TDestination> map, Expression<Func<TDestination, object>> selector)
		{
			map.ForMember(selector, opt => opt.Ignore());

			return map;
		}

		public static IMappingExpression<TSource, TDestination> ForMember<TSource, TDestination, T>(this IMappingExpression<TSource, TDestination> map, Expression<Func<TDestination, T>> destinationSelector, Func<TSource, T> sourceFunc)
		{
			// MapFrom is given a lambda that calls sourceFunc, so any compiled delegate can supply
			// the destination value.
			map.ForMember(destinationSelector, opt => opt.MapFrom(s => sourceFunc(s)));

			return map;
		}

		public static TOut GetT<TIn, TOut>(this TIn? value, Func<TIn, TOut> converter) where TIn : struct where TOut : struct
		{
			// Null yields default(TOut), for example 0 for int, so a missing value and a real zero
			// look the same; GetTN keeps the null instead.
			return value == null ? default : converter(value.Value);
		}

		public static TOut GetT<TIn, TOut>(this TIn? value, Func<TIn, TOut> converter, TOut defaultValue = null) where TIn : struct where TOut : class
		{
			return value == null ? defaultValue : converter(value.Value);
		}

		public static TOut? GetTN<TIn, TOut>(this TIn? value, Func<TIn, TOut> converter) where TIn : struct where TOut : struct
		{
			return value == null ? (TOut?)null : converter(value.Value);
		}
	}
}
