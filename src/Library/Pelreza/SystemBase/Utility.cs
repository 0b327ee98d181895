using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using System.Configuration;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;

namespace Pelreza.SystemBase
{
	public class Utility
	{
		public Utility()
		{
		}
		//----------------------------------------------------------------		
		// Use this function to throw exception:
		// Utility.Assert (x>10, "X must be greater than 10!");
		//----------------------------------------------------------------		
		public static void Assert (bool condition, string error) {
			// Everything is OK - no exception
			if (condition == true)
				return;

			// Throw the user's error
			throw new Exception (error);
		}

		//----------------------------------------------------------------		
		/// <summary>
		/// The "SetVariablesInString" function sets the variables of the PVccmdf file.
		/// The variables are strings in the form of "<<VariableName<<"
		///		<Parameters>
		///			<Name>StringWithVariables</Name>
		///			<Type>string</Type>
		///			<Desc>String that includes the variables.</Desc>
		///		</Parameters>
		///		<Parameters>
		///			<Name>VariableValueCollection</Name>
		///			<Type>PVNameObjectCollection</Type>
		///			<Desc>The Var/Value collection.</Desc>
		///		</Parameters>
		///		<Returns>
		///			<Type>string</Type>
		///			<Desc>String that includes the variables' values.</Desc>
		///		</Returns>
		/// </summary>
		public static string SetVariablesInString (string StringWithVariables,
			NameObjectCollection VariableValueCollection) {

			// Each entry is applied in turn to the result of the previous replacement, so a value
			// that itself contains "<<Other<<" may be replaced by a later entry.
			string returnValue = StringWithVariables;
			foreach(string variableName in VariableValueCollection) {
				// A null value becomes an empty string, so its placeholder is removed rather than
				// left in place.
				string variableValue = Convert.ToString (VariableValueCollection[variableName]);

				// The placeholder uses "<<" on both sides, e.g. "<<Host<<:80" with Host = "srv"
				// gives "srv:80". Names are trimmed before matching, and matching is case
				// sensitive.
				returnValue = returnValue.Replace ("<<" + variableName.Trim() + "<<",
					variableValue);
			}
			return returnValue;
		}

		//----------------------------------------------------------------		
		/// <summary>
		/// The "GetComputerIP" function returns the IP address of the computer that
		/// the component is running on. If the computer does not have an IP address,
		/// it returns 127.0.0.1
		///		<Returns>
		///			<Type>string</Type>
		///			<Desc>The computer's IP</Desc>
		///		</Returns>
		/// </summary>
		public static String GetComputerIP () {
			// Get server name
			String hostname = Dns.GetHostName();

			// Get the IP addresses available to this host
			IPHostEntry ipinfo = Dns.GetHostByName (hostname);
			// Only the first address in the list is returned when the host has several.
			System.Net.IPAddress [] ip = ipinfo.AddressList;
			if (ip.Length > 0) {
				return ip[0].ToString();
			} else {
				// Returned only when name resolution yields no addresses at all.
				return "127.0.0.1";
			}
		}

		//----------------------------------------------------------------		
		/// <summary>
		/// The "GetComputerName" function returns the name of the
		/// computer that the component is running on.
		///		<Returns>
		///			<Type>string</Type>
		///			<Desc>The computer's name</Desc>
		///		</Returns>
		/// </summary>
		public static String GetComputerName () {
			// Get server name
			String hostname = Dns.Resolve(Dns.GetHostName()).HostName;

			// An empty resolved name falls back to the loopback address text rather than a name.
			if (hostname.Length > 0) {
				return hostname.ToString();
			} else {
				return "127.0.0.1";
			}
		}
		//----------------------------------------------------------------		
		/// <summary>
		///<font size="2">
		///Call a method from an Assembly.
		///The method must be public static method (meaning we do not need
		///instance of the class to call it).
		///For example, I use this function to call a method in class Databases
		/// that resides in Databases.dll file.
		///</font>
		/// </summary>
		/// <param name="AssemblyFileName">string value [Required]
		///<font size="2">
		///The assembly file name.
		///If only file name is specified (without the full path) we need to make
		///sure that this file resides in the .\bin folder.
		///</font>
		/// </param>
		/// <param name="FullQualifiedMethodName">String - Full name of method in the form of: 
		///NameSpace.Class.Method</param>
		/// <param name="Args">object[]</param>
		/// <returns>
		/// MethodResult as object
		/// </returns>
		public static Object CallAssembly (String AssemblyFileName, String FullQualifiedMethodName, Object[] Args) {
			ParameterInfo parameter = null;

			// Create arguments list
			ArrayList argsList = new ArrayList();

			// Strip namespace/class from method name
			String [] methodPath = FullQualifiedMethodName.Split ('.');
			// The name is split on every dot and needs at least namespace, class and method, so
			// "Ns.Cls.Run" works but "Cls.Run" is rejected.
			if (methodPath == null || methodPath.Length < 3)
				throw new Exception ("Must specify full method name");

			// Everything before the last dot is the type name and the last part is the method,
			// e.g. "A.B.C.Run" gives type "A.B.C" and method "Run".
			String NameSpaceAndClassName = String.Join (".", methodPath, 0, methodPath.Length - 1);
			String MethodName = methodPath [methodPath.Length - 1];

			// Load the assembly
			Assembly loadedAssembly = Assembly.LoadFrom (AssemblyFileName);
			// Assembly.LoadFrom accepts a full path, or a file name resolved against the current
			// directory.
			if (loadedAssembly == null)
				throw new Exception (String.Format("Failed to load assembly{0}", AssemblyFileName));

			// Find the type
			Type type = loadedAssembly.GetType (NameSpaceAndClassName);
			if (type == null)
				throw new Exception (String.Format("Failed to load type:{0} from{1}", NameSpaceAndClassName, AssemblyFileName));

			// Find method
			MethodInfo method = type.GetMethod (MethodName);
			if (method == null)
				throw new Exception (String.Format("Failed to call {0} from{1}", FullQualifiedMethodName, AssemblyFileName));

			// Check how many parameters the method needs
			ParameterInfo[] parameters = method.GetParameters();

			// Verify amount of parameters
			if (parameters.Length != Args.Length)
				throw new Exception (String.Format 
					("The amount of parameters of {0} from {1} is not as expected",
						FullQualifiedMethodName, AssemblyFileName));

			// Try to change parameter types if needed
			try {
				// Each argument is converted to the declared parameter type in order, so a string
				// "5" can feed an int parameter; the value must be convertible by
				// Convert.ChangeType.
				for (int parameterIndex = 0; parameterIndex < parameters.Length; parameterIndex++) {
					// Kept outside the loop so the catch block can name the parameter whose
					// conversion failed.
					parameter = parameters [parameterIndex];
					argsList.Add (Convert.ChangeType (Args[parameterIndex], parameter.ParameterType));
				}
			} catch (Exception e) {
				// The original conversion error is kept as the inner exception.
				throw new Exception
					(String.Format ("Cast Parameter:{0} in {1} from {2} is required.", parameter.Name, FullQualifiedMethodName, AssemblyFileName), e);
			}

			// Last, invoke the method
			return method.Invoke(null, argsList.ToArray());
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Replaces environment variable placeholders with their values.
		/// A variable placeholders is an environment variable name 
		/// enclosed in percentage signs. Variable placeholders are case sensitive. 
		/// They can appear anywhere in the string.
		/// </summary>
		/// <param name="s">String to evaluate</param>
		/// <returns>
		/// A fully-qualified string in which each variable 
		/// placeholder is replaced with its value.
		/// </returns>
		//---------------------------------------------------------------------
		static string processName;

		/// <summary>
		/// The order matters: the namespace and process placeholders are filled first, then %NAME%
		/// environment variables, then appSettings keys. Values inserted from appSettings are not
		/// expanded for environment variables.
		/// </summary>
		public static string ExpandEnvironmentVariables (string s)
		{
			string returnValue = s;
			// The process name is read once and cached for every later call.
			if (processName == null) processName = Process.GetCurrentProcess().ProcessName;

			// Find out where we get called from
			StackTrace stackTrace = new StackTrace (true);
			// Frame 1 is the direct caller of this method, so the namespace reported is the
			// caller's, not this class's.
			StackFrame stackFrame = stackTrace.GetFrame(1);
			String nameSpaceOfMethod = stackFrame.GetMethod().ReflectedType.Namespace.ToString();
			String nameSpaceOfMethod_WithoutDots = nameSpaceOfMethod.Replace(".", "_");

			// Replace custom variables
			returnValue = returnValue.Replace ("<<CallingAssemblyNamespace<<", nameSpaceOfMethod);
			returnValue = returnValue.Replace ("<<CallingExe<<", processName);
			returnValue = returnValue.Replace ("<<CallingExeWithoutDots<<", processName.Replace(".", ""));

			// Expand environment variables
			try { returnValue = Environment.ExpandEnvironmentVariables (returnValue);} catch (Exception) {}

			// Replace appSettings variables
			foreach (string key in ConfigurationSettings.AppSettings.Keys) {
				// Keys are used exactly as stored in appSettings, with no trimming, unlike
				// SetVariablesInString.
				string variable = "<<" + key + "<<";
				string value = ConfigurationSettings.AppSettings[key];

				returnValue = returnValue.Replace (variable, value);
			}
			return returnValue;
		}

		/// <summary>
		///<font size="2">
		///Serialize the content into a string
		///</font>
		/// </summary>
		/// <param name="o">object</param>
		/// <returns>
		/// String
		/// </returns>
		public static String ToString (object o) {
			// The object is written to memory first, and the stream is rewound so the reader
			// starts at the beginning of the XML.
			Stream s = new MemoryStream();

			// Serialize the object
			XmlSerializer serializer = new XmlSerializer (o.GetType());
			serializer.Serialize (s, o);

			// Reset position in stream
			s.Seek (0, SeekOrigin.Begin);

			string info = "";
			StreamReader sr = new StreamReader (s);
			info = sr.ReadToEnd ();
			// Closing the reader also closes the underlying memory stream.
			sr.Close();

			return info;
		}


	}
}
