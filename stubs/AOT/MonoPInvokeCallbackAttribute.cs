// Stands in for the engine's AOT.MonoPInvokeCallbackAttribute (marks methods that native code calls back; only needed by ahead-of-time builds).
using System;

namespace AOT
{
	[AttributeUsage(AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}
}
