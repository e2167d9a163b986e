/*
 * Reads and writes a page's saved state through reflection: GetPageState calls a public SaveState
 * method if the page type has one, and SetPageState passes state back through RestoreState on
 * pages that implement IRestorablePage<>.
 */
using Common.Extensions;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Common.Infrastructure.PageRestore
{
	public static class PageExtensions
	{
		public static object GetPageState(this Page page)
		{
			const string staticMethod = "SaveState";

			var staticMethodInfo = page.GetType().GetMethod(staticMethod);
			staticMethodInfo = staticMethodInfo ?? page.GetType().GetMethod(staticMethod);

			// A page type without a public SaveState yields null state.
			var state = staticMethodInfo?.Invoke(page, new object[0]);

			return state;
		}

		public static void SetPageState(this Page page, object state)
		{
		    var pageType = page.GetType();

		    const string instanceMethod = "RestoreState";
			if (pageType.Implements(typeof(IRestorablePage<>)))
			{
				var methodInfo = pageType.GetMethod(instanceMethod);

			    if (methodInfo != null)
				{
					// State that went through JSON comes back as a JToken, so it is converted to
					// the type of RestoreState's first parameter before the call.
					if (state is JToken jToken)
					{
						var paramType = methodInfo.GetParameters()?.FirstOrDefault()?.ParameterType;
						if (paramType != null)
						{
							state = jToken.ToObject(paramType);
						}
					}

					// A null state skips RestoreState entirely.
					if (state != null)
					{
						methodInfo.Invoke(page, new[] { state });
					}
				}
			}
		}
	}
}
