using System;
using System.Collections;

namespace ChartDirector
{
	/// <summary>
	/// Represents the event parameters for web hotspot events such as OnMouseMove, OnClick, etc.
	/// </summary>
	public class WebHotSpotEventArgs
	{
	//@cond ONLY_FOR_INTERNAL_USE

		private Hashtable paramMap = new Hashtable();

		internal WebHotSpotEventArgs(string queryStr)
		{
			// Pairs split on character 30; an empty query still yields one pair with an empty
			// name.
			string[] queryParams = queryStr.Split((char) (30));
			for (int i = 0; i < queryParams.Length; ++i)
			{
				// A limit of two keeps later '=' characters inside the value.
				string[] narrowedQueryParams = queryParams[i].Split(new char[] { '=' }, 2);
				string key = narrowedQueryParams[0];
				string val = "";
				if (narrowedQueryParams.Length > 1)
					val = narrowedQueryParams[1];

				// Repeated names accumulate, joined by a string-table separator.
				if (paramMap.ContainsKey(key))
					paramMap[key] = paramMap[key] + Charting.StringTable.GetMessage(23228) + val;
				else
					paramMap[key] = val;
			}
	}

	//@endcond

		/// <summary>
		/// Accessor method for the parameters.
		/// </summary>
		/// <param name="index">Parameter name.</param>
		/// <value>Parameter value.</value>
		public String this[string index]
		{
			// Unknown names return null.
			get {return (string) paramMap[index];}
			set {paramMap[index] = value;}
		}

		/// <summary>
		/// Obtains the parameter Hashtable.
		/// </summary>
		public Hashtable AttrValues {get {return paramMap;}}
	}
}
