using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Any.Core.AOPProcessor;

namespace Any.Core
{
    /// <summary>
    /// Wraps an object in a proxy of one of its interfaces that asks a processor before each
    /// call.
    /// </summary>
    public static class AopManager
    {
        /// <summary>
        /// A proxy of interface T over the target. A call the processor allows goes to the
        /// target; a refused one is not made and returns its type's default (false for a permit).
        /// </summary>
        public static T CreateDynaProxy<T>(object target, PermissionProcessor processor)
        {
            return (T)new DynaProxy(typeof(T), target, processor).GetTransparentProxy();
        }

        private sealed class DynaProxy : RealProxy
        {
            private readonly object _Target;
            private readonly PermissionProcessor _Processor;

            public DynaProxy(Type type, object target, PermissionProcessor processor)
                : base(type)
            {
                _Target = target;
                _Processor = processor;
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                MethodInfo method = (MethodInfo)call.MethodBase;
                object[] args = call.Args;
                try
                {
                    if (!_Processor.IsAllowed(_Target, method, args))
                    {
                        Type type = method.ReturnType;
                        object refused = type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
                        return new ReturnMessage(refused, null, 0, call.LogicalCallContext, call);
                    }
                    object result = method.Invoke(_Target, args);
                    return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
                }
                catch (TargetInvocationException ex)
                {
                    return new ReturnMessage(ex.InnerException, call);
                }
                catch (Exception ex)
                {
                    return new ReturnMessage(ex, call);
                }
            }
        }
    }
}
