/*
 * Static holder for the app's Autofac container, assignable only within this assembly.
 */
using Autofac;

namespace Common.Infrastructure
{
    public static class IoC
    {
        public static IContainer Container { get; internal set; }
    }
}
