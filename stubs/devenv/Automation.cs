// Part of the stand-in for Visual Studio (see DTEImpl.cs).
using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Cyrarel.Unite.DevEnv
{
	/// <summary>
	/// Serves an automation interface of EnvDTE from a stand-in object: a call is forwarded to the
	/// stand-in's public member of the same name and parameter count, and a result that the
	/// interface declares as another interface is served the same way. A member that the
	/// stand-in lacks throws NotImplementedException.
	/// </summary>
	public class Automation : RealProxy
	{
		private object m_Target;

		private Automation(object target, Type type) : base(type)
		{
			m_Target = target;
		}

		public static object Wrap(object target, Type type)
		{
			if (target == null || !type.IsInterface || type.IsInstanceOfType(target))
			{
				return target;
			}
			return new Automation(target, type).GetTransparentProxy();
		}

		public override IMessage Invoke(IMessage msg)
		{
			IMethodCallMessage call = (IMethodCallMessage)msg;
			MethodInfo method = (MethodInfo)call.MethodBase;
			object[] args = call.Args;
			try
			{
				object result = Find(method).Invoke(m_Target, args);
				return new ReturnMessage(Wrap(result, method.ReturnType), args, args.Length, call.LogicalCallContext, call);
			}
			catch (TargetInvocationException e)
			{
				return new ReturnMessage(e.InnerException, call);
			}
			catch (Exception e)
			{
				return new ReturnMessage(e, call);
			}
		}

		private MethodInfo Find(MethodInfo method)
		{
			if (method.DeclaringType == typeof(object))
			{
				return method;
			}
			foreach (MethodInfo impl in m_Target.GetType().GetMethods())
			{
				if (impl.Name == method.Name && impl.GetParameters().Length == method.GetParameters().Length)
				{
					return impl;
				}
			}
			throw new NotImplementedException("The Visual Studio stand-in does not serve " + method.DeclaringType.Name + "." + method.Name + ".");
		}
	}
}
