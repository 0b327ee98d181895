/*
 * Licence exception that can carry an integer status, which it keeps in the Exception.Data
 * dictionary.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using App.Resources;

namespace Pelreza.LicenseManager
{
[Serializable]
public class LicenceException : Exception
{
	[DebuggerNonUserCode]
	[DebuggerStepThrough]
	public LicenceException()
	{
	}

	[DebuggerNonUserCode]
	[DebuggerStepThrough]
	public LicenceException(string a, int b)
		: base(a)
	{
		RlmStatus = b;
	}

	[DebuggerStepThrough]
	[DebuggerNonUserCode]
	public LicenceException(string a)
		: base(a)
	{
	}

	[DebuggerNonUserCode]
	[DebuggerStepThrough]
	public LicenceException(string a, Exception b)
		: base(a, b)
	{
	}

	public int RlmStatus
	{
		[DebuggerNonUserCode]
		[DebuggerStepThrough]
		get
		{
			// A status must be stored first; otherwise the lookup returns null and the int cast
			// throws.
			return (int)Data[StringResources.GetString(2785)];
		}
		[DebuggerNonUserCode]
		[DebuggerStepThrough]
		set
		{
			// Data.Add throws if the key already exists, so the status can be set only once per
			// instance.
			Data.Add(StringResources.GetString(2785), value);
		}
	}
}
}
