/*
 * Static entry point that creates localized resource bindings by forwarding to the IResourceBinder
 * resolved from the Autofac container.
 */
using Autofac;
using Common.Infrastructure.Localization.Interfaces;
using Xamarin.Forms;

namespace Common.Infrastructure.Localization
{
    public static class ResourceProvider
    {
        /// <summary>
        /// The binder is resolved once, when the class is first used, so IoC.Container must be
        /// built before then.
        /// </summary>
        private static IResourceBinder ResourceBinder { get; } = IoC.Container.Resolve<IResourceBinder>();

        public static Binding CreateBinding<TResource>(string name) => ResourceBinder.CreateBinding<TResource>(name);
    }
}
