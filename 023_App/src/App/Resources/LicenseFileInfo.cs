/*
 * Groups a licence file's entries with its host and ISV strings, exposed through
 * IRlmLicenseFileInfo. The constructor creates the list, so Licenses is never null after
 * construction, and AddLicense appends entries to it one at a time.
 */
using System.Collections;
using System.Diagnostics;
using Pelreza.Common;
using Reprise;

namespace App.Resources
{
public sealed class LicenseFileInfo : IRlmLicenseFileInfo
{
	/// <summary>
	/// This is an untyped ArrayList, so nothing stops items of other types from being added and
	/// readers must cast each element.
	/// </summary>
	private ArrayList licenses;

	private string rlmHost = "";

	private string rlmHostMachine = "";

	private string rlmHostPort = "";

	/// <summary>
	/// This is the only string that starts from a looked-up resource value instead of an empty
	/// string.
	/// </summary>
	private string rlmIsvIsv1 = StringResources.GetString(409);

	private string rlmIsvIsv2 = "";

	[DebuggerStepThrough]
	[DebuggerNonUserCode]
	public LicenseFileInfo()
	{
		Licenses = new ArrayList();
	}

	public ArrayList Licenses
	{
		[DebuggerNonUserCode]
		[DebuggerStepThrough]
		get
		{
			return licenses;
		}
		[DebuggerNonUserCode]
		[DebuggerStepThrough]
		private set
		{
			// Because the setter is private, outside code can change the list's contents through
			// the getter but cannot replace the list.
			licenses = value;
		}
	}

	public string RlmHost
	{
		[DebuggerNonUserCode]
		[DebuggerStepThrough]
		get
		{
			return rlmHost;
		}
		[DebuggerNonUserCode]
		[DebuggerStepThrough]
		set
		{
			rlmHost = value;
		}
	}

	public string RlmHostMachine
	{
		[DebuggerNonUserCode]
		[DebuggerStepThrough]
		get
		{
			return rlmHostMachine;
		}
		[DebuggerStepThrough]
		[DebuggerNonUserCode]
		set
		{
			rlmHostMachine = value;
		}
	}

	public string RlmHostPort
	{
		[DebuggerStepThrough]
		[DebuggerNonUserCode]
		get
		{
			return rlmHostPort;
		}
		[DebuggerStepThrough]
		[DebuggerNonUserCode]
		set
		{
			rlmHostPort = value;
		}
	}

	public string RlmIsvIsv1
	{
		[DebuggerStepThrough]
		[DebuggerNonUserCode]
		get
		{
			return rlmIsvIsv1;
		}
		[DebuggerNonUserCode]
		[DebuggerStepThrough]
		set
		{
			rlmIsvIsv1 = value;
		}
	}

	public string RlmIsvIsv2
	{
		[DebuggerNonUserCode]
		[DebuggerStepThrough]
		get
		{
			return rlmIsvIsv2;
		}
		[DebuggerStepThrough]
		[DebuggerNonUserCode]
		set
		{
			rlmIsvIsv2 = value;
		}
	}

	[DebuggerStepThrough]
	[DebuggerNonUserCode]
	public void AddLicense(IRlmLicenceInfo license)
	{
		// The list has no null or duplicate check, so the same entry added twice appears twice.
		Licenses.Add(license);
	}
}
}
