/*
 * Asserts a condition only while a debugger is attached; the delegate form does not evaluate the
 * check otherwise.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using Authentic.Utile.Design;


namespace Authentic.Utile.Design
{
	public static class Check
	{
		public static void That(Boolean chked)
		{
			if(Debugger.IsAttached)
			{
				Debug.Assert(chked);
			}
		}
		public static void That(Func<Boolean> chk)
		{
			if (Debugger.IsAttached)
			{
				Debug.Assert(chk.Invoke());
			}
		}
	}
}
