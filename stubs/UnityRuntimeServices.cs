/*
 * Stand-in for UnityScript's runtime helper, which the scripts converted from UnityScript call for
 * late-bound method calls: Invoke calls the named method on its target by reflection.
 */
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			try
			{
				return target.GetType().InvokeMember(name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}
	}
}
