/*
 * Holds the fields of one licence entry as plain strings behind IRlmLicenceInfo, with no parsing
 * or validation. Callers fill it through the setters and can pass it to
 * LicenseFileInfo.AddLicense, which appends it to that object's Licenses list.
 */
using System;
using System.Diagnostics;
using Pelreza.Common;
using Pelreza.SpeedTrace.EvaluationRegistration;

namespace App.Resources
{
public sealed class LicenceInfo : IRlmLicenceInfo
{
	/// <summary>
	/// Each backing field starts as an empty string, so a property that is never set reads as ""
	/// rather than null.
	/// </summary>
	private string count = "";

	private string customer = "";

	private string disable = "";

	private string expiration = "";

	private string hostId = "";

	private string product = "";

	private string signature = "";

	private string vendor = "";

	private string version = "";

	[DebuggerStepThrough]
	[DebuggerNonUserCode]
	public LicenceInfo()
	{
	}

	public string Count
	{
		// DebuggerStepThrough and DebuggerNonUserCode on each accessor make the debugger step over
		// these bodies instead of into them.
		[DebuggerNonUserCode]
		[DebuggerStepThrough]
		get
		{
			return count;
		}
		[DebuggerStepThrough]
		[DebuggerNonUserCode]
		set
		{
			// Setters store the value exactly as given, with no trimming or checks, so assigning
			// null replaces the empty default.
			count = value;
		}
	}

	public string Customer
	{
		[DebuggerNonUserCode]
		[DebuggerStepThrough]
		get
		{
			return customer;
		}
		[DebuggerStepThrough]
		[DebuggerNonUserCode]
		set
		{
			customer = value;
		}
	}

	public string Disable
	{
		[DebuggerNonUserCode]
		[DebuggerStepThrough]
		get
		{
			return disable;
		}
		[DebuggerNonUserCode]
		[DebuggerStepThrough]
		set
		{
			disable = value;
		}
	}

	public string Expiration
	{
		[DebuggerStepThrough]
		[DebuggerNonUserCode]
		get
		{
			return expiration;
		}
		[DebuggerNonUserCode]
		[DebuggerStepThrough]
		set
		{
			expiration = value;
		}
	}

	public string HostId
	{
		[DebuggerStepThrough]
		[DebuggerNonUserCode]
		get
		{
			return hostId;
		}
		[DebuggerStepThrough]
		[DebuggerNonUserCode]
		set
		{
			hostId = value;
		}
	}

	public string Product
	{
		[DebuggerStepThrough]
		[DebuggerNonUserCode]
		get
		{
			return product;
		}
		[DebuggerNonUserCode]
		[DebuggerStepThrough]
		set
		{
			product = value;
		}
	}

	public string Signature
	{
		[DebuggerStepThrough]
		[DebuggerNonUserCode]
		get
		{
			return signature;
		}
		[DebuggerNonUserCode]
		[DebuggerStepThrough]
		set
		{
			signature = value;
		}
	}

	public string Vendor
	{
		[DebuggerStepThrough]
		[DebuggerNonUserCode]
		get
		{
			return vendor;
		}
		[DebuggerStepThrough]
		[DebuggerNonUserCode]
		set
		{
			vendor = value;
		}
	}

	public string Version
	{
		[DebuggerStepThrough]
		[DebuggerNonUserCode]
		get
		{
			return version;
		}
		[DebuggerStepThrough]
		[DebuggerNonUserCode]
		set
		{
			version = value;
		}
	}
}
}
