/*
 * Declares one page of a navigation route on an enum field: the page type, its position, and which
 * payload keys to read. CreatePage converts each int in Arguments to a TArgument enum value and
 * reads the payload entry named after that value. It then passes either the first value or
 * CustomPageStateFunc's result as the restore state to PageRestoreManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore;
using Xamarin.Forms;

namespace Common.Infrastructure.PushNotification
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class NavigationPageAttribute : Attribute
    {
        public Type PageType { get; }

        public int PageIndex { get; }

        public int[] Arguments { get; }

        public Func<object[], object> CustomPageStateFunc { get; protected set;  }

        /// <summary>
        /// ProcessAsync rejects the whole route set if any member has no PageType.
        /// </summary>
        public bool CanBeProcessed => PageType != null;

        public NavigationPageAttribute(Type pageType, int pageIndex = 0, params int[] arguments)
        {
            PageType = pageType;
            PageIndex = pageIndex;
            Arguments = arguments;
        }

        public Page CreatePage<TArgument>(IDictionary<string, string> args)
            where TArgument : struct
        {
            var arguments = Arguments?.Select(arg => (TArgument)Enum.ToObject(typeof(TArgument), arg))?.Select(arg => args.TryGetValue<TArgument>(arg.ToString())).ToArray();

            var pageRestoreInfo = new PageRestoreInfo
            {
                Type = PageType,
                State = CustomPageStateFunc == null ? arguments.FirstOrDefault() : CustomPageStateFunc(arguments)
            };

            return PageRestoreManager.RestorePage(pageRestoreInfo);
        }
    }
}
