// Stands in for the analytics service's Unity.Services.Analytics.ConsentCheckException (the consent check failed).
using System;

namespace Unity.Services.Analytics
{
	public class ConsentCheckException : Exception
	{
		public ConsentCheckException(string message) : base(message)
		{
		}
	}
}
