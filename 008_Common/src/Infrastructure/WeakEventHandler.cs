/*
 * Event handler adapter that holds its subscriber only through a weak reference, so a subscribed
 * Handler does not keep that subscriber alive. Each call rebuilds a delegate from the stored
 * method and the live target, and does nothing once the target has been collected.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace Common.Infrastructure
{
    [DebuggerNonUserCode]
    public sealed class WeakEventHandler<TEventArgs> where TEventArgs : EventArgs
    {
        private readonly MethodInfo _method;

        private readonly WeakReference _targetReference;

        public WeakEventHandler(EventHandler<TEventArgs> callback)
        {
            _method = callback.GetMethodInfo();
            _targetReference = new WeakReference(callback.Target, true);
        }

        [DebuggerNonUserCode]
        public void Handler(object sender, TEventArgs e)
        {
            var target = _targetReference.Target;
            if (target != null)
            {
                var callback = (Action<object, TEventArgs>)_method
                    .CreateDelegate(typeof(Action<object, TEventArgs>), target);
                callback?.Invoke(sender, e);
            }
        }
    }
}
