/*
 * Holds a trace project object model and can build a default one, load it, save it as XML, clone
 * it, and render the first target process's settings as a multi-line text summary. The
 * parameterless constructor builds a default project with one local target computer and one
 * process. That process's trigger, filter, buffer, callback and advanced objects are created up
 * front so the summary code can walk them without null checks. BuildProcessSection produces most
 * of the summary text. Along the way it may write a companion performance or memory settings file
 * named after the project GUID, and it may rewrite the process start arguments from its
 * application pool filter. Cycle figures use a processor clock speed read once through WMI and
 * cached in a static field. A static instrumentation flag, shared by all instances, changes the
 * pre-instrumented assembly lines.
 */
namespace Pelreza.SpeedTrace.TraceAgent.Configuration
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Security.Cryptography;
	using System.Xml.Serialization;
	using System.Management;
	using System.Security;
	using System.Diagnostics;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Soap;
	using System.Reflection;

	using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
	
	using Pelreza.SpeedTrace.Migration;
	
	using Persistence;
	
	
	/// <summary>
	///     This class represents a serializable version of the entire experimental settings of a profiling session.
	///     A collection of member functions below allow the core profiling settings to be set up and retrieved.
	/// </summary>
	[Serializable()]
	public partial class ConfigurationXPT
	{
		
		/// <summary>
		/// Runs Init, so a parameterless instance always starts with a complete default project.
		/// Object initializers, such as the one in FromProject, replace that project afterwards, so
		/// the default is built first and then dropped.
		/// </summary>
		public ConfigurationXPT()
		{
			Init();
		}

		/// <summary>
		/// Wraps the given project as it is and skips Init, so aProject may be null or partly
		/// populated. ToSummary and BuildProcessSection then assume that every nested object they
		/// dereference is present.
		/// </summary>
		public ConfigurationXPT(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project aProject)
		{
			this.Project = aProject;
		}
		
		/// <summary>
		/// Parses the project's GUID string, so a malformed string throws FormatException here.
		/// During parameterless construction _project is still null, so CreateDefaultProject
		/// receives Guid.Empty through this property.
		/// </summary>
		private Guid GUID
		{
			get
			{
				if(Project!=null) return new Guid(Project.GUID);
				return System.Guid.Empty;
			}
		}

		/// <summary>
		/// Cached processor clock speed in MHz, shared by every instance; zero means it has not
		/// been read yet.
		/// </summary>
		private static uint _clockSpeed;
		/// <summary>
		/// Queries WMI lazily on first read. Because zero also marks "not read", a failed query
		/// that returns 0 is not cached and is retried on every later read. Setting 0 through the
		/// setter forces a fresh query on the next read.
		/// </summary>
		private static uint ClockSpeed
		{
			get
			{
				if(_clockSpeed==0)
				{
					_clockSpeed = GetProcessorClockSpeed();
				}
				return _clockSpeed;
			}
			set
			{
				_clockSpeed = value;
			}
		}

		/// <summary>
		/// Builds the default project, then fills in the parts CreateDefaultProject leaves unset.
		/// The callback API gets empty DLL and function names, argument and return-value access
		/// off, and a 256-character string limit. The Advanced block gets permanent filtering and
		/// unmanaged tracing on, and disabled inlining and callback return value off. It must run
		/// after CreateDefaultProject, because it indexes TargetComputer[0].TargetProcess[0] and
		/// writes into Trigger.Start, which only that method creates.
		/// </summary>
		private void Init()
		{
			Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project aProject=CreateDefaultProject();
			
			// Project must be assigned before the next line, because aProcess is reached through
			// the Project property.
			Project = aProject;
			
			Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcess aProcess = Project.TargetComputer[0].TargetProcess[0];
			
			// Replaces the WakeupTime object that CreateDefaultProject already created with
			// another freshly constructed one.
			aProcess.Trigger.Start.WakeupTime=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStartWakeupTime();
			
			// Every callback gets a function object with an empty Name, so BuildProcessSection can
			// read Function.Name for any enabled callback without meeting null.
			aProcess.CallbackAPI=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPI()
			                                                                     {DllToBeCalled=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPIDllToBeCalled()
			                                                                                    {DllName=""}, TriggerFunctionCallbacks=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacks()
			                                                                                    {StartTriggerCallback=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStartTriggerCallback()
			                                                                                    {Function=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStartTriggerCallbackFunction()
			                                                                                    {Name=""}}, StopTriggerCallback=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStopTriggerCallback()
			                                                                                    {Function=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStopTriggerCallbackFunction()
			                                                                                    {Name=""}}}, EnterLeaveCallbacks=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacks()
			                                                                                    {MethodEnterCallback=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodEnterCallback()
			                                                                                    {Function=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodEnterCallbackFunction()
			                                                                                    {Name=""}}}};
			
			// The leave callback is attached after the initializer above, which only sets
			// MethodEnterCallback. This gives EnterLeaveCallbacks both members before
			// BuildProcessSection reads MethodLeaveCallback.Enabled unguarded.
			aProcess.CallbackAPI.EnterLeaveCallbacks.MethodLeaveCallback=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodLeaveCallback()
			                                                             {Function=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodLeaveCallbackFunction()
			                                                                                               {Name=""}};
			
			aProcess.CallbackAPI.TraceFunctionCallbacks=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacks()
			                                            {StartTraceCallback=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStartTraceCallback()
			                                                                {Function=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStartTraceCallbackFunction()
			                                                                {Name=""}}, StopTraceCallback=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStopTraceCallback()
			                                                                {Function=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStopTraceCallbackFunction()
			                                                                {Name=""}}};
			
			// With these defaults the summary prints "Maximum Callback String Length: 256" and
			// omits both access lines, since those lines appear only when Enabled is true.
			aProcess.CallbackAPI.CallbackAPIParameters=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters()
			                                           {AccessArguments=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessArguments()
			                                                            {Enabled=false}, AccessReturnValue=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessReturnValue()
			                                                            {Enabled=false}, MaxTraceStringLength=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersMaxTraceStringLength()
			                                                            {Value=256L}};
			
			// Only these four Advanced members are set here. Others, such as SystemEvents,
			// RecordCPUTimes and MemoryAllocationStrategy, keep whatever the type's constructor
			// gives them, and BuildProcessSection null-checks each of them before use.
			aProcess.Advanced=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessAdvanced()
			                  {FilterPermanent=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessAdvancedFilterPermanent()
			                                   {Enabled=true}, TraceUnmanagedCode=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessAdvancedTraceUnmanagedCode()
			                                   {Enabled=true}, DisableInlining=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessAdvancedDisableInlining()
			                                   {Enabled=false}, UseCallbackReturnValue=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessAdvancedUseCallbackReturnValue()
			                                   {Enabled=false}};
		}
		
		/// <summary>
		///     Load the configuration from a portable XML file, as written by SaveAs(string aFilePath).
		///     If the file can't be loaded and doesn't exist yet, an empty file is created.
		/// </summary>
		/// <param name="aFilePath">The full file path to the configuration file to be loaded.</param>
		/// <returns>
		/// The resultant ConfigurationXPT object on success, otherwise null.
		/// </returns>
		public static ConfigurationXPT LoadFromFile(string aFilePath)
		{
			//first try to load up the config as the newer format and give that precedence
			try
			{
				return FromProject(ProjectConverter.LoadProject(aFilePath));

			}
			catch(NotImplementedException ex)
			{
				// A NotImplementedException from loading or converting goes to the caller instead
				// of falling into the file-creation path below. Every other exception from that
				// call falls into the catch that follows.
				throw ex;
			}
			catch
			{
				// In this fallback path aConfig is never assigned, so it returns null whether or
				// not the file existed. The only difference is whether a new file is written
				// first.
				try
				{
					ConfigurationXPT aConfig = null;

					//create the file if it doesn't already exist
					if(!File.Exists(aFilePath))
					{
						// File.OpenWrite creates the missing file, and the SOAP formatter is then
						// handed the still-null aConfig to write into it.
						Stream aOutStream=File.OpenWrite(aFilePath);
						if(aOutStream != null)
						{
							IFormatter formatter = new SoapFormatter();
							formatter.Serialize(aOutStream, aConfig);
							aOutStream.Close();
						}
					}
					return aConfig;
				}
				catch(Exception ex)
				{
					// Any failure while probing or creating the file, such as an access error, is
					// rethrown with this message and the original exception as its inner
					// exception.
					throw new Exception("Configuration file format has unsupported content.", ex);
				}
			}
		}
		

		/// <summary>
		/// 	Create a configuration object that wraps an existing project.
		/// </summary>
		/// <param name="aProject">The project holding the settings.</param>
		/// <returns>The new configuration, or null on failure.</returns>
		public static ConfigurationXPT FromProject(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project aProject)
		{
			// Result stays null unless construction succeeds.
			ConfigurationXPT aConfig = null;

			try
			{
				// The parameterless constructor runs first and builds a default project through
				// Init. The initializer then replaces it with aProject, which may be null. An
				// exception from either step is swallowed below and null is returned.
				aConfig = new ConfigurationXPT {Project=aProject};
			}
			catch(Exception)
			{

			}
			return aConfig;
		}		
		
		/// <summary>
		/// This serializes the configuration to file, as XML.
		/// </summary>
		/// <param name="aFilePath">The full file path to the configuration file to be saved.</param>
		/// <returns>True on success.</returns>
		public virtual bool SaveAs(string aFilePath)
		{
			// Saving works on the live Project object, so the Name change below stays on this
			// configuration after the call.
			Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project aProject=null;
			
			aProject=Project;
			
			// The project's Name becomes the target path with every ".cfgx" replaced by ".cfg".
			// For example, saving to "run.cfgx" stores the Name "run.cfg" in the XML, while the
			// file itself is still written to "run.cfgx". A null Project throws
			// NullReferenceException here.
			aProject.Name = aFilePath;
			aProject.Name = aProject.Name.Replace(".cfgx",".cfg");
			
			Project = aProject;
			
			// The serializer is built from the project's runtime type, so a derived project type
			// is written with its own members.
			XmlSerializer ser = new XmlSerializer(aProject.GetType());
            // StreamWriter creates or truncates the file. The XML goes straight to its BaseStream,
            // and Close then closes that stream.
            StreamWriter writer = new StreamWriter(aFilePath);
			
			ser.Serialize(writer.BaseStream, aProject);
			writer.Close();
			// Reaching this line means success. Failures come out as exceptions, never as a false
			// return.
			return true;
		}

		////////////////////////////////////////////
		//
		// Helper methods
		//
		
		 private Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project CreateDefaultProject()
		 {
		     // Called from Init while Project is still null, so this is Guid.Empty for a fresh
		     // configuration.
		     Guid guid = GUID;
			 
			 // Any target computers in the converter's default project are discarded by the next
			 // statement, which installs a one-element array.
			 Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project aProject=ProjectConverter.CreateDefaultProject(guid);
			 
			 //fresh config - then init everything to be empty...
			 aProject.TargetComputer=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputer[1];
			 
			 // "." is the UNC form of the local machine's name.
			 const string LocalComputerUNCName = ".";
			 
			 // Both loops run exactly once, matching the one-element TargetComputer and
			 // TargetProcess arrays. Changing a loop bound without resizing its array would index
			 // past the end.
			 for (int t = 0; t < 1; t++)
             {

				 Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputer aTargetComputer=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputer();
				 
				 aProject.TargetComputer[t]=aTargetComputer;
				 
				 // Reads the Name of the computer object just created. A null, empty or
				 // whitespace-only name becomes "."; a non-blank name set by the type's
				 // constructor is kept.
				 string aName=aProject.TargetComputer[t].Name;
                 if (String.IsNullOrEmpty(aName) || String.IsNullOrEmpty(aName.Trim()))
                 {
                     aTargetComputer.Name = LocalComputerUNCName;
                 }
				 
				 aTargetComputer.TargetProcess = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcess[1];
				 
                 for (int p = 0; p < 1; p++)
                 {

					 // Each process gets fresh StartCommand, TraceBuffer, ThreadTracing, Filter
					 // and Trigger objects. BuildProcessSection reads these chains without null
					 // checks.
					 Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcess aTargetProcess=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcess();
					 
					 aTargetComputer.TargetProcess[p]=aTargetProcess;
					 
					 Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessStartCommand aStartCommand=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessStartCommand();
					 
					 aTargetProcess.StartCommand=aStartCommand;
					 
					 aTargetProcess.TraceBuffer=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTraceBuffer();
					 aTargetProcess.ThreadTracing=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessThreadTracing();
					 // Filter.List is created because BuildProcessSection reads
					 // Filter.List.Enabled unconditionally.
					 aTargetProcess.Filter=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessFilter()
					                       {List=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessFilterList()};
					 
					 // Builds the start chain down to a callstack with empty parent and method
					 // objects. The trigger section of BuildProcessSection dereferences
					 // Start.Arming.MethodBased.CallstackStartEvent without guards, so removing
					 // any link here makes the summary throw.
					 aTargetProcess.Trigger=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTrigger()
					                        {Start=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStart()
					                               {Arming=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStartArming()
					                                       {MethodBased=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBased()
					                                                {CallstackStartEvent=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEvent()
					                                                {Callstack=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Callstack()
					                                                {ParentMethod=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.CallstackParentMethod(), Method=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.CallstackMethod()}}}}}};
					 
					 // RecordingStartDelay is read by BuildProcessSection whenever Trigger is
					 // present, whether or not method-based arming is enabled.
					 aTargetProcess.Trigger.Start.Arming.MethodBased.CallstackStartEvent.RecordingStartDelay=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelay();
					 
					 aTargetProcess.Trigger.Start.WakeupTime=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStartWakeupTime();
					 
					 // The stop chain mirrors the start chain, so
					 // Stop.Disarming.MethodBased.CallstackStopEvent.Callstack exists in every
					 // default project.
					 aTargetProcess.Trigger.Stop=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStop()
					                             {Disarming=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStopDisarming()
					                                        {MethodBased=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBased()
					                                                 {CallstackStopEvent=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEvent()
					                                                 {Callstack=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Callstack()
					                                                 {ParentMethod=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.CallstackParentMethod(), Method=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.CallstackMethod()}}}}};
					 
					 // ReactivateStartTrigger must exist, because its IsCyclic value is printed on
					 // every summary that has a Trigger.
					 aTargetProcess.Trigger.Stop.Disarming.MethodBased.CallstackStopEvent.PostRecordingStopOperation=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEventPostRecordingStopOperation()
					                                                                                                 {ReactivateStartTrigger=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEventPostRecordingStopOperationReactivateStartTrigger()};
					 
					 // RecordingStopDelay is read through its Enabled and CPUThreshold members, so
					 // it must not be null.
					 aTargetProcess.Trigger.Stop.RecordingStopDelay=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStopRecordingStopDelay();
				 }
              }

			  return aProject;
		 }
		 
		/// <summary>
		///     Clone the entire configuration object.
		/// </summary>
		/// <param name="duplicateGUID">If true, the project is deep-copied and given a new GUID, otherwise the clone shares this object's project.</param>
		/// <returns>A copy of this object</returns>
		public virtual ConfigurationXPT Clone(bool duplicateGUID=true)
		{
			// The new configuration starts with its own default project from the parameterless
			// constructor.
			var newConfig = new ConfigurationXPT();
			// When duplicateGUID is true and Project is null, the clone keeps its fresh default
			// project rather than a null one. When duplicateGUID is false, both objects hold the
			// same Project instance, so an edit made through either one is seen by both.
			if (duplicateGUID)
			{
				if (Project != null) CloneProject(newConfig);
			}
			else
			{
				newConfig.Project = Project;
			}
			return newConfig;
		}

		/// <summary>
		/// Copies the project through XmlCloner and gives the copy a new GUID. WritePerformanceFile
		/// names its output file after this GUID, so the clone and the original write separate
		/// files.
		/// </summary>
		private void CloneProject(ConfigurationXPT aConfig)
		{
			try
			{
				XmlCloner xmlCloner = new XmlCloner();
				// If cloning throws, aConfig keeps the default project it was constructed with. If
				// the cloner returns null, the GUID assignment below throws, that exception is
				// swallowed, and aConfig.Project ends up null.
				aConfig.Project = (Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project)xmlCloner.CloneObject(Project);
				aConfig.Project.GUID = Guid.NewGuid().ToString();
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		///     Return the CPU speed in MHz.
		/// </summary>
		private static uint GetProcessorClockSpeed()
		{
			 // Binds to the WMI Win32_Processor instance whose DeviceID is CPU0, so only the first
			 // processor's speed is used. WMI reports CurrentClockSpeed in MHz.
			 ManagementObject aProcess=new ManagementObject(@"Win32_Processor.DeviceID='CPU0'"); 
             uint clockSpeed = 0;
             try
             {
                  // The property arrives boxed. The unboxing cast throws if it is null or of
                  // another type, and the catch then leaves 0, which the ClockSpeed getter treats
                  // as "not read".
                  clockSpeed = (uint)aProcess["CurrentClockSpeed"];
             }
             catch (Exception)
             {
             }
             aProcess.Dispose();
			return clockSpeed;
		}
		
		/// <summary>
		/// Uses the constructor that skips Init, so no default project is built. aProject must be
		/// non-null and have its first computer and process populated.
		/// </summary>
		public static string ToSummary(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project aProject)
		{
			ConfigurationXPT aConfig = new ConfigurationXPT(aProject);
			return aConfig.ToSummary();
		}

		
		/// <summary>
		/// Builds the full summary. The process section comes first, followed by the companion file
		/// path when one was written, the computer name, the application directory, allocation
		/// strategy flags, the trace file name and any extra lines. Project, its first computer and
		/// process, and that process's Advanced and TraceBuffer must be non-null, or a
		/// NullReferenceException is thrown.
		/// </summary>
		public string ToSummary()
		{
			Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcess aProcess=Project.TargetComputer[0].TargetProcess[0];
			
			// FileName starts empty. BuildProcessSection fills it only when it writes a companion
			// file, and an empty value suppresses the "Pre-saved config" line.
			string FileName=String.Empty;
			string aConfigString = BuildProcessSection(ref FileName);
			
			StringBuilder aSB=new StringBuilder(10000);
			
			aSB.Append(aConfigString);
			aSB.Append(Environment.NewLine);
			
			if(!String.IsNullOrEmpty(FileName))
			{
				aSB.AppendLine("Pre-saved config using GetWriteSectionString2: " + FileName);
			}
			
			// The value printed is the first target computer's Name, which is "." in a default
			// project.
			aSB.AppendLine("User Name: " + Project.TargetComputer[0].Name);
			// AppDir is a static setting read at call time, so the line reflects its value when
			// the summary is built.
			aSB.AppendLine("Working Directory: " +  SpeedTraceConfiguration.AppDir);
			aSB.Append(Environment.NewLine);
			
			Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessAdvancedMemoryAllocationStrategy aAllocStrat=aProcess.Advanced.MemoryAllocationStrategy;
			
			if(aAllocStrat!=null)
			{
				
				// Each flag prints only when it is both marked Specified and true. A false or
				// unspecified flag prints nothing, but the trailing blank line appears whenever
				// the strategy object exists.
				if((aAllocStrat.AllocateAtRecordStartSpecified) && (aAllocStrat.AllocateAtRecordStart))
				{
					aSB.AppendLine("AllocateAtRecordStart: " + true);
				}
				
				if((aAllocStrat.FreeAtRecordStopSpecified) && (aAllocStrat.FreeAtRecordStop))
				{
					aSB.AppendLine("FreeAtRecordStop: " + true);
				}
				
				aSB.Append(Environment.NewLine);
			}
			
			aSB.AppendLine("Trace File: " + aProcess.TraceBuffer.AutoSaveFileName);
			aSB.Append(Environment.NewLine);
			
			// ExtraLines.lines is appended as is; the NewLine that follows separates it from
			// anything added later.
			if(aProcess.ExtraLines?.lines!=null)
			{
				aSB.Append(aProcess.ExtraLines.lines);
			}
			
			aSB.Append(Environment.NewLine);
			return aSB.ToString();
		}		
		
		/// <summary>
		/// Appends one labelled line per setting of the first target process, in a fixed order, and
		/// returns the text. It also has side effects. It may write a companion file and return its
		/// path through FileName, and it may change the process's StartArguments and
		/// StartArgumentsEnabled. The trigger part assumes the full start and stop chains built by
		/// CreateDefaultProject are present. The trailing advanced part is guarded by a try block,
		/// so a failure there cuts the text short instead of throwing.
		/// </summary>
		public string BuildProcessSection(ref string FileName, bool forceUseClockSpeed=true)
		{
			// Reading ClockSpeed here, only when forceUseClockSpeed is true, is what triggers the
			// WMI query on first use.
			uint multiplier = 1;
			
			if(forceUseClockSpeed)
				multiplier = ClockSpeed;

			// The clock speed is in MHz, so this scales it to cycles per second. For example, 2400
			// MHz gives 2,400,000,000. The arithmetic is done in long, so any ClockSpeed fits
			// without wrapping around. When forceUseClockSpeed is false the
			// multiplier stays 1, giving 1,000,000, and every "cycles" figure below then equals
			// microseconds.
			long clockSpeed=(long)multiplier * 1000000;
			
			StringBuilder aSB=new StringBuilder(10000);
			// Only the first process of the first target computer is summarized; any other entries
			// are ignored.
			var aProcess = Project.TargetComputer[0].TargetProcess[0];
	
			aSB.Append(Environment.NewLine);

			aSB.Append("Id: ");
			aSB.Append(aProcess.Count); 
			aSB.Append(Environment.NewLine);
			
			aSB.AppendLine("User Name: " + Project.TargetComputer[0].Name);
			aSB.Append(Environment.NewLine);

			// Only shows whether a password is set. Null prints an empty value; any non-null
			// string, even an empty one, prints eight asterisks.
			aSB.AppendLine("Password: " + (Project.TargetComputer[0].Password == null ? "" : "********"));
			aSB.Append(Environment.NewLine);

			aSB.AppendLine("Password Enabled: " + Project.TargetComputer[0].PasswordEnabled);
			aSB.Append(Environment.NewLine);

			aSB.Append("Command: ");
			aSB.Append(aProcess.StartCommand.Location);
			aSB.Append(Environment.NewLine);
			aSB.Append("Enabled: ");
			aSB.Append(aProcess.Enabled);
			aSB.Append(Environment.NewLine);

			aSB.Append("Name: ");
			// The process name is shown only when the process is enabled; otherwise the label is
			// followed by an empty value.
			if(aProcess.Enabled)
				aSB.Append(aProcess.Name);
			aSB.Append(Environment.NewLine);
			// Arguments, URL and environment lines are omitted when their values are null or
			// empty, while the "Args Enabled" line always appears.
			if(!String.IsNullOrEmpty(aProcess.StartArguments))
			{
				aSB.Append("Args: " + aProcess.StartArguments);
				aSB.Append(Environment.NewLine);
			}
			aSB.Append("Args Enabled: " + aProcess.StartArgumentsEnabled.ToString());
			aSB.Append(Environment.NewLine);
			
			if(!String.IsNullOrEmpty(aProcess.StartCommand.LaunchUrl))
			{
				aSB.Append( "URL: " + aProcess.StartCommand.LaunchUrl);
				aSB.Append(Environment.NewLine);
			}
			
			if(!String.IsNullOrEmpty(aProcess.StartCommand.Environment))
			{
				aSB.Append("Environment: " + aProcess.StartCommand.Environment);
				aSB.Append(Environment.NewLine);
			}
			
			aSB.Append("Start From Desktop: " + aProcess.StartCommand.StartFromDesktop);
			aSB.Append(Environment.NewLine);

			
			try
			{
				// WritePerformanceFile appends a "Trace Buffer Duration Type" line to aSB before
				// it tries to write. That line therefore stays in the summary even if the write
				// then fails. Any exception is swallowed here, leaving FileName at its incoming
				// value.
				FileName = WritePerformanceFile(aSB,aProcess,Project.GUID);
			}
			catch{}

			aSB.Append("Lost Data: ");
			// The buffer kind's enum name is compared with the string at index 732 of
			// PackedStringTable. A match prints Limited; anything else prints Unlimited.
			if(aProcess.TraceBuffer.Kind.ToString()==PackedStringTable.ReadPackedString(732))
			{
				aSB.Append(ConfigProcess.EnumTraceType.Limited);
			}
			else
			{
				aSB.Append(ConfigProcess.EnumTraceType.Unlimited);
			}
			aSB.Append(Environment.NewLine);
			
			// Records whether crashed-process capture is enabled; this later picks which value
			// fills the second cache size line.
			bool aCrashedTraceContinuously = false;
			
			if(aProcess.Advanced.GetCrashedProcesses!=null)
			{
				if(aProcess.Advanced.GetCrashedProcesses.Enabled)
				{
					aSB.AppendLine("Crashed Trace Continuously: " + true);
					aCrashedTraceContinuously = true;
				}
			}
			
			
			aSB.Append("Output Directory: ");
			aSB.Append(aProcess.TraceBuffer.OutputStorageDirectory);
			aSB.Append(Environment.NewLine);

			aSB.Append("Output Directory Enabled: ");
			aSB.Append(aProcess.TraceBuffer.OutputStorageDirectoryEnabled);
			aSB.Append(Environment.NewLine);

			aSB.AppendLine("Auto Save To Disk: " + aProcess.TraceBuffer.AutoSaveToDisk);
			aSB.AppendLine("Auto Save Cache Size (%): " + aProcess.TraceBuffer.AutoSaveCacheSize);
			aSB.AppendLine("Auto Save Max Size (Mb): " + aProcess.TraceBuffer.AutoSaveMaxSize);

			// The maximum file count is printed only when its Specified flag is set, following the
			// XmlSerializer convention that optional value-type members carry a companion
			// Specified flag.
			if(aProcess.TraceBuffer.AutoSaveMaxNumberOfFilesSpecified)
			{
				aSB.AppendLine("Auto Save Max Number Of Files: " + aProcess.TraceBuffer.AutoSaveMaxNumberOfFiles);
			}

			aSB.Append("Auto Save Cache Size (%): ");
			// With crashed-process capture on, this repeats AutoSaveCacheSize. Otherwise it shows
			// TraceBuffer.Limit under the same label; for example, a cache size of 20 and a limit
			// of 50 print 20 and 50 respectively.
			aSB.Append(aCrashedTraceContinuously ? aProcess.TraceBuffer.AutoSaveCacheSize:aProcess.TraceBuffer.Limit);
			aSB.Append(Environment.NewLine);
			
			aSB.Append("Global Mem Size (Mb): ");
			aSB.Append(aProcess.Advanced.GlobalMemorySize);
			aSB.Append(Environment.NewLine);
			
			aSB.Append("Command Arguments: ");
			aSB.Append(aProcess.StartCommand.Arguments);
			aSB.Append(Environment.NewLine);
			
			// The arguments are captured before the application pool adjustment, so the
			// containment test below sees the value stored in the project.
			string writeSectionStartArguments=aProcess.StartArguments;
			
			
			// Changes the project itself. When an application pool filter is set,
			// StartArgumentsEnabled is forced true. StartArguments is replaced with
			// "(wp=<filter>)" unless it already contains the filter text, compared
			// case-insensitively. For example, filter "Pool1" with arguments "-v" becomes
			// "(wp=Pool1)", while "(WP=pool1)" is kept. Null arguments count as empty and are
			// always replaced.
			if(!String.IsNullOrEmpty(aProcess.ApplicationPoolFilter))
			{
				aProcess.StartArgumentsEnabled = true;
				
				bool argsFilterUpdated = !(writeSectionStartArguments ?? "").ToLower().Contains(aProcess.ApplicationPoolFilter.ToLower());
					
				if(argsFilterUpdated)
				{
					aProcess.StartArguments = "(wp=" + aProcess.ApplicationPoolFilter + ")";
					aProcess.StartArgumentsEnabled = true;
				}
			}
		
			aSB.Append("Start Arguments: ");
			aSB.Append(aProcess.StartArguments);
			aSB.Append(Environment.NewLine);
			
			// Inside this block only Trigger itself is null-checked. Arming, MethodBased,
			// CallstackStartEvent, RecordingStartDelay, Stop, Disarming, RecordingStopDelay and
			// PostRecordingStopOperation are dereferenced directly, so a project lacking any of
			// them throws here without being caught.
			if(aProcess.Trigger!=null)
			{
				Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Callstack aCallstack;
				
				aCallstack=aProcess.Trigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack;
			
				// Start method lines need method-based arming enabled and a callstack. The method
				// line is skipped when Method or its Name is null, and the parent line appears
				// only when a parent exists and is enabled.
				if(aProcess.Trigger.Start.Arming.MethodBased.Enabled && aCallstack!=null)
				{
					if(aCallstack.Method?.Name != null)
					{
						aSB.Append("Trigger Start - Method: " + aCallstack.Method.Name);
						aSB.Append(Environment.NewLine);
					}
					
					if(aCallstack.ParentMethod!=null)
					{
						if(aCallstack.ParentMethod.Enabled)
						{
							aSB.Append("Trigger Start - Parent Method: " + aCallstack.ParentMethod.Name);
							aSB.Append(Environment.NewLine);
						}
					}
				}
				
				aCallstack=aProcess.Trigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack;
				
				// The stop lines depend on Disarming.Enabled, not on the MethodBased flag that the
				// start side uses.
				if(aProcess.Trigger.Stop.Disarming.Enabled && aCallstack!=null)
				{
					if(aCallstack.Method?.Name != null)
					{
						aSB.Append("Trigger Stop - Method: " + aCallstack.Method.Name);
						aSB.Append(Environment.NewLine);
					}
					
					if(aCallstack.ParentMethod!=null)
					{
						if(aCallstack.ParentMethod.Enabled)
						{
							aSB.Append("Trigger Start - Parent Method: " + aCallstack.ParentMethod.Name);
							aSB.Append(Environment.NewLine);
						}
					}
				}

				// Both the label and the enabled or disabled value come from PackedStringTable.
				// The value is chosen by whether method-based arming is enabled.
				aSB.Append(PackedStringTable.ReadPackedString(1220));
				aSB.Append(aProcess.Trigger.Start.Arming.MethodBased.Enabled ? PackedStringTable.ReadPackedString(1272) : PackedStringTable.ReadPackedString(1261));
				aSB.Append(Environment.NewLine);

				aSB.Append("Non-Select Threads Wakeup Time (s): ");
				// Immediate arming prints Immediate; any other setting prints onCommand.
				aSB.Append(aProcess.Trigger.Start.Arming.Immediate ? ConfigProcess.EnumActivation.Immediate.ToString() : ConfigProcess.EnumActivation.onCommand.ToString() );
				aSB.Append(Environment.NewLine);

				aSB.Append("Trigger Start - WakeupTime Value (ms): ");

				// ToSeconds converts the wakeup value with its unit, so wakeUpTime is in seconds.
				// A unit outside the four handled cases gives 0.
				var wakeUpTime = ToSeconds(aProcess.Trigger.Start.WakeupTime.Value, aProcess.Trigger.Start.WakeupTime.Unit);
				aSB.AppendLine(wakeUpTime.ToString());

				aSB.Append("Trigger Start - WakeupTime CPU Threshold (%): ");
				aSB.AppendLine(aProcess.Trigger.Start.WakeupTime.CPUThreshold.ToString());
				aSB.Append("Trigger Start - WakeupTime CPU Threshold (cycles): ");
				// Cycles are the clock rate times seconds, truncated to a whole number. For
				// example, at 2400 MHz clockSpeed is 2,400,000,000, and a 500 ms wakeup time of
				// 0.5 s gives 1,200,000,000 cycles.
				long clockCycles = (long)(clockSpeed * wakeUpTime);
				aSB.AppendLine(clockCycles.ToString());

				if(aProcess.Trigger.Start.Arming.MethodBased.Enabled)
				{
					// Leading and trailing asterisks are stripped from the method name, then the
					// string at index 1135 of PackedStringTable is appended. For example, "*Foo*"
					// becomes "Foo" plus that suffix. A null name prints the suffix alone, because
					// concatenating null yields an empty string.
					Pelreza.SpeedTrace.Migration.TraceOutputV1_3.CallstackMethod aMethod=aProcess.Trigger.Start.Arming.MethodBased.CallstackStartEvent?.Callstack?.Method;
					string method=aMethod?.Name?.Trim(new[] { '*' });
					
					aSB.Append("Trigger Start - Callstack Method: ");
					aSB.Append(method + PackedStringTable.ReadPackedString(1135));
					aSB.Append(Environment.NewLine);
				
					Pelreza.SpeedTrace.Migration.TraceOutputV1_3.CallstackParentMethod aParent=aProcess.Trigger.Start.Arming.MethodBased.CallstackStartEvent?.Callstack?.ParentMethod;
					
					if(aParent!=null)
					{
						if(aParent.Enabled)
						{
							string parent=aParent?.Name?.Trim(new[] { '*' });
					
							aSB.Append("Trigger Start - Callstack Parent Method: ");
							aSB.Append(parent + PackedStringTable.ReadPackedString(1135));
							aSB.Append(Environment.NewLine);
						}
					}
					
					// NumberOfCalls is reached without null-conditional access, so
					// CallstackStartEvent must exist here.
					aSB.Append("Trigger Start - Number of Calls: ");
					aSB.Append(aProcess.Trigger.Start.Arming.MethodBased.CallstackStartEvent.NumberOfCalls);
					aSB.Append(Environment.NewLine);
				}
		
				aSB.Append("Trigger Start - Record Start Delay (s): ");
				
				// The start delay line always appears while Trigger exists, whether or not
				// method-based arming is enabled.
				var startDelaySeconds = ToSeconds
					(aProcess.Trigger.Start.Arming.MethodBased.CallstackStartEvent.RecordingStartDelay.Value,
					aProcess.Trigger.Start.Arming.MethodBased.CallstackStartEvent.RecordingStartDelay.Unit);
				
				aSB.Append(startDelaySeconds.ToString());
				aSB.Append(Environment.NewLine);
				
				aSB.Append("Trigger Start - Record Start Delay (cycles): ");

				// Uses the same formula as the wakeup time. For example, a 2 s delay at 3000 MHz
				// gives 6,000,000,000 cycles, which fits in a long.
				clockCycles = (long)(startDelaySeconds * clockSpeed);
				
				aSB.Append(clockCycles.ToString());
				aSB.Append(Environment.NewLine);
				
				aSB.Append(Environment.NewLine);

				aSB.Append("Trigger Stop Enabled:  ");
				aSB.Append(aProcess.Trigger.Stop.Disarming.Enabled);
				aSB.Append(Environment.NewLine);

				aSB.Append("Trigger Stop - Recording Stop Delay (ms): ");
				
				// The stop delay counts only when RecordingStopDelay is enabled. Otherwise "0" is
				// printed, and the cycles line below also comes out as 0.
				var StopDelaySeconds = 0d;
				if(aProcess.Trigger.Stop.RecordingStopDelay.Enabled)
				{
					StopDelaySeconds = ToSeconds(aProcess.Trigger.Stop.RecordingStopDelay.Value, aProcess.Trigger.Stop.RecordingStopDelay.Unit);
					aSB.Append(StopDelaySeconds.ToString());
				}
				else
				{
					aSB.Append("0");
				}
		
				aSB.Append(Environment.NewLine);
		
				// The threshold percentage is printed whether or not the stop delay is enabled.
				aSB.Append("Trigger Stop - Recording Stop Delay CPU Threshold (%): ");
				aSB.AppendLine(aProcess.Trigger.Stop.RecordingStopDelay.CPUThreshold.ToString());
				aSB.Append("Trigger Stop - Recording Stop Delay CPU Threshold (cycles): ");
				clockCycles = (long)(clockSpeed * StopDelaySeconds);
				aSB.Append(clockCycles.ToString());
				aSB.Append(Environment.NewLine);
		
				// On the stop side the parent method is printed before the method, the reverse of
				// the start side's order.
				if(aProcess.Trigger.Stop.Disarming.Enabled)
				{
					Pelreza.SpeedTrace.Migration.TraceOutputV1_3.CallstackParentMethod aParent=aProcess.Trigger.Stop.Disarming.MethodBased?.CallstackStopEvent?.Callstack?.ParentMethod;
					if(aParent!=null)
					{
						if(aParent.Enabled)
						{
							string parent=aParent.Name?.Trim(new[] { '*' });
		
							aSB.Append("Trigger Stop - Callstack Parent Method: ");
							aSB.Append(parent + PackedStringTable.ReadPackedString(1135));
							aSB.Append(Environment.NewLine);
						}
					}

					Pelreza.SpeedTrace.Migration.TraceOutputV1_3.CallstackMethod aMethod=aProcess.Trigger.Stop.Disarming.MethodBased?.CallstackStopEvent?.Callstack?.Method;
					
					string method=aMethod?.Name?.Trim(new[] { '*' });
		
					aSB.Append("Trigger Stop - Callstack Method: ");
					aSB.Append(method + PackedStringTable.ReadPackedString(1135));
					aSB.Append(Environment.NewLine);
		
					aSB.Append("Trigger Stop - Number of Returns: ");
					aSB.Append(aProcess.Trigger.Stop.Disarming.MethodBased.CallstackStopEvent.NumberOfReturns);
					aSB.Append(Environment.NewLine);
				}
		
				// IsCyclic is printed whenever Trigger exists, regardless of whether disarming is
				// enabled.
				aSB.Append("Trigger Stop - Reactivate Start Trigger: ");
				aSB.Append(aProcess.Trigger.Stop.Disarming.MethodBased.CallstackStopEvent.PostRecordingStopOperation.ReactivateStartTrigger.IsCyclic);
				aSB.Append(Environment.NewLine);
			}
		
			// isExcluded first holds the main filter list's Enabled flag. It is printed in the
			// "has been enabled" line and then reset before the data trace filter is handled.
			bool isExcluded=aProcess.Filter.List.Enabled;
			
			if (isExcluded)
			{
				// The include-exceptions line and its note appear only when the list is enabled
				// and the flag is marked Specified.
				if (aProcess.Filter.List.IncludeExceptionsSpecified)
				{		
					aSB.Append("Filter - Include Exceptions (enabled?): ");
					aSB.AppendLine(aProcess.Filter.List.IncludeExceptions.ToString());
					
					if (aProcess.Filter.List.IncludeExceptions)
					{
						aSB.AppendLine("(Note: extended .NET exceptions will be traced for some application software in the trace)");
					}
					else
					{
						aSB.AppendLine("(Note: extended .NET exceptions will not be traced for application software in the trace)");
					}
				}
			}

			// This note depends only on RecordAsyncOperations being specified and greater than
			// zero, not on any filter. A null SystemEvents makes the comparison with true fail and
			// skips it.
			if (aProcess.Advanced.SystemEvents?.RecordAsyncOperationsSpecified == true)
			{
				if (aProcess.Advanced.SystemEvents.RecordAsyncOperations > 0)
				{
					aSB.AppendLine("(Note: Timed click asynchronous delegate operations will be recorded in the trace. Exceptions visible to methods called via SyncPointCallbackFunctionName callback will still be distorted in the Trace View. System event asynchronous begin end methods will also be recorded in the trace. Other non-project asynchronous operations will also be traced.)");
					aSB.AppendLine("(Note: Exceptions visible to methods called via SyncPointCallbackFunctionName callback will still be distorted in the Trace View.)");
				}
			}
			
			if (isExcluded)
			{
				if (aProcess.Filter.List.ListEntry!=null)
				{
					foreach (Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ListEntry aTraceItem in aProcess.Filter.List.ListEntry)
					{
						// Entries that are neither included nor excluded are skipped. When both
						// flags are set, Excluded wins.
						if (aTraceItem.Included || aTraceItem.Excluded)
						{
							aSB.Append("List Include / Exclude Trace Entries: ");
							isExcluded = true;
							if (aTraceItem.Excluded)
							{
								aSB.Append(" Exclude ");
							}
							else
							{
								aSB.Append(" Include ");
							}
							aSB.AppendLine(aTraceItem.Value);
						}
					}
				}
			}
			
			// Since isExcluded is set true only inside a branch where it already was true, this
			// line reports the main filter list's Enabled flag.
			aSB.Append("List Include / Exclude Trace Entries has been enabled: ");
			aSB.AppendLine(isExcluded.ToString());
			isExcluded = false;
			
			bool hasDataTraceFilterEntries = false;
			
			// The data trace filter is listed only when the filter exists, its list is enabled and
			// it has entries. hasDataTraceFilterEntries becomes true only when the asynchronous
			// note is printed.
			if (aProcess.DataTraceFilter!=null)
			{
				if (aProcess.DataTraceFilter.List.Enabled)
				{
					if(aProcess.DataTraceFilter.List.ListEntry!=null)
					{
						aSB.Append("List Data Trace Include / Exclude Trace Entries: ");
						if (aProcess.Advanced.SystemEvents?.RecordAsyncOperationsSpecified == true)
						{
							if (aProcess.Advanced.SystemEvents.RecordAsyncOperations > 0)
							{
								aSB.AppendLine("(Note: Timed click asynchronous delegate operations will be recorded in the trace. Exceptions visible to methods called via SyncPointCallbackFunctionName Callback Value callback will still be distorted in the Trace View.  System event asynchronous begin end methods will also be recorded in the trace.  Other non project asynchronous operations will also be traced.)");
								aSB.AppendLine("(Note: Exceptions visible to methods called via SyncPointCallbackFunctionName Callback Value callback will still be distorted in the Trace View.)");
								hasDataTraceFilterEntries = true;
							}
						}
					
						// Re-reads the same Enabled flag checked above, so isExcluded is true from
						// here on inside this branch.
						isExcluded = aProcess.DataTraceFilter.List.Enabled;
						if (isExcluded)
						{
							if (aProcess.DataTraceFilter.List.IncludeExceptionsSpecified)
							{
								aSB.Append("List Data Trace Include / Exclude Trace Entries - Include Exceptions (enabled?): ");
								aSB.AppendLine(aProcess.DataTraceFilter.List.IncludeExceptions.ToString());
							
								if (aProcess.DataTraceFilter.List.IncludeExceptions)
								{
									aSB.AppendLine("(Note: extended .NET exceptions will be traced for some application software in the trace)");
								}
								else
								{
									aSB.AppendLine("(Note: extended .NET exceptions will not be traced for application software in the trace)");
								}
							}
						}

						if (isExcluded)
						{
							foreach (Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ListEntry aTraceItem in aProcess.DataTraceFilter.List.ListEntry)
							{
								if(!aTraceItem.Included && !aTraceItem.Excluded)
									continue;
								
								aSB.Append("List Data Trace Include / Exclude Trace Entries: ");
								isExcluded = true;
								
								if (aTraceItem.Excluded)
								{
									aSB.Append(" Exclude ");
								}
								else
								{
									aSB.Append(" Include ");
								}
									
								aSB.AppendLine(aTraceItem.Value);
							}
						}
						
						// Within this branch isExcluded is already true, so the line prints True;
						// unlike the other "enabled" lines it is appended without a line break.
						if (isExcluded || hasDataTraceFilterEntries)
						{
							aSB.Append(String.Format("List Data Trace Include / Exclude Trace Entries has been enabled: {0}", true));
						}
						else
						{
							aSB.Append(String.Format("List Data Trace Include / Exclude Trace Entries has been enabled: {0}", false));
						}
					}
				}
			}
			
			// Three cases. With user trace enabled, fixed lines are printed and the asynchronous
			// note is added when that setting is specified and positive. With user trace disabled,
			// the block prints when the setting is merely specified, without checking its value.
			// With no UserTrace object, the setting must be both specified and positive.
			if(aProcess.Advanced.UserTrace != null)
			{
				if(aProcess.Advanced.UserTrace.Enabled)
				{
					aSB.AppendLine(String.Format("User Trace has been enabled: {0}",true));
					aSB.AppendLine(String.Format("User Trace can be started from a user defined macro (Trace.UsrTraceGroup.Grp_Start/Grp_Stop from FuncMacros.cs): {0}",true));
					aSB.Append("List Data Trace Include / Exclude Trace Entries: ");
					if(aProcess.Advanced.SystemEvents?.RecordAsyncOperationsSpecified == true)
					{
						if(aProcess.Advanced.SystemEvents.RecordAsyncOperations > 0)
						{
							aSB.AppendLine("(Note: Timed click asynchronous delegate operations will be recorded in the trace. Exceptions visible to methods called via SyncPointCallbackFunctionName Callback Value callback will still be distorted in the Trace View.  System event asynchronous begin end methods will also be recorded in the trace.  Other non project asynchronous operations will also be traced.)");
							aSB.AppendLine("(Note: Exceptions visible to methods called via SyncPointCallbackFunctionName Callback Value callback will still be distorted in the Trace View.)");
						}
					}
					aSB.AppendLine(String.Format("List Data Trace Include / Exclude Trace Entries List has been enabled: {0}",true));
				}
				else
				{
					if(aProcess.Advanced.SystemEvents?.RecordAsyncOperationsSpecified == true)
					{
						aSB.AppendLine(String.Format("User Trace has been enabled: {0}",false));
						aSB.AppendLine(String.Format("User Trace can be started from a user defined macro (Trace.UsrTraceGroup.Grp_Start/Grp_Stop from FuncMacros.cs): {0}",true));
						aSB.AppendLine("List Data Trace Include / Exclude Trace Entries: ");
						aSB.AppendLine("(Note: Timed click asynchronous delegate operations will be recorded in the trace. Exceptions visible to methods called via SyncPointCallbackFunctionName Callback Value callback will still be distorted in the Trace View.  System event asynchronous begin end methods will also be recorded in the trace.  Other non project asynchronous operations will also be traced.)");
						aSB.AppendLine("(Note: Exceptions visible to methods called via SyncPointCallbackFunctionName Callback Value callback will still be distorted in the Trace View.)");
						aSB.AppendLine(String.Format("List Data Trace Include / Exclude Trace Entries List has been enabled: {0}",true));
					}
				}
			}
			else
			{
				if(aProcess.Advanced.SystemEvents?.RecordAsyncOperationsSpecified == true)
				{
					if(aProcess.Advanced.SystemEvents.RecordAsyncOperations > 0)
					{
						aSB.AppendLine(String.Format("User Trace has been enabled: {0}",false));
						aSB.AppendLine(String.Format("User Trace can be started from a user defined macro (Trace.UsrTraceGroup.Grp_Start/Grp_Stop from FuncMacros.cs): {0}",true));
						aSB.AppendLine("List Data Trace Include / Exclude Trace Entries: ");
						aSB.AppendLine("(Note: Timed click asynchronous delegate operations will be recorded in the trace. Exceptions visible to methods called via SyncPointCallbackFunctionName Callback Value callback will still be distorted in the Trace View.  System event asynchronous begin end methods will also be recorded in the trace.  Other non project asynchronous operations will also be traced.)");
						aSB.AppendLine("(Note: Exceptions visible to methods called via SyncPointCallbackFunctionName Callback Value callback will still be distorted in the Trace View.)");
						aSB.AppendLine(String.Format("List Data Trace Include / Exclude Trace Entries List has been enabled: {0}",true));
					}
				}
			}

			// hasThreadFilters is reused several times. It first tracks listed CPU trace filter
			// entries, is reset for the thread filter, and is then carried into the blackbox
			// listing.
			bool hasThreadFilters = false;
			
			if(aProcess.Advanced!=null)
			{
				if(aProcess.Advanced.RecordCPUTimes!=null)
				{
					// The CPU trace filter is listed only when RecordCPUTimes.Type is 2, which the
					// label printed later calls External. The enabled line appears for that type
					// even when no filter exists.
					if(aProcess.Advanced.RecordCPUTimes.Type==2)
					{
						if(aProcess.CPUTraceFilter!=null)
						{
							if(aProcess.CPUTraceFilter.List.Enabled)
							{
								if(aProcess.CPUTraceFilter.List.ListEntry!=null)
								{
									foreach(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ListEntry aTraceItem in aProcess.CPUTraceFilter.List.ListEntry)
									{
										if (aTraceItem.Included || aTraceItem.Excluded)
										{
											aSB.Append("List Data Record Trace Only Specified Threads: ");
											hasThreadFilters = true;
											if (aTraceItem.Excluded)
											{
												aSB.Append(" Exclude ");
											}
											else
											{
												aSB.Append(" Include ");
											}
											aSB.AppendLine(aTraceItem.Value);
										}
									}
								}
							}
						}
					
						aSB.Append("List Record Trace Only Specified Threads has been enabled: ");
						aSB.AppendLine(hasThreadFilters.ToString());
					}
				}
			}
			
			// Each system event kind prints only when its flag is both Specified and true. Its
			// data-capture limit prints only when capture is also Specified and true.
			if(aProcess.Advanced!=null)
			{
				if(aProcess.Advanced.SystemEvents!=null)
				{
					if(aProcess.Advanced.SystemEvents.RecordAsyncOperationsSpecified)
					{
						if(aProcess.Advanced.SystemEvents.RecordAsyncOperations > 0)
						{
							aSB.AppendLine("(Note: Timed click asynchronous delegate operations will be recorded in the trace. Exceptions visible to methods called via SyncPointCallbackFunctionName Callback Value callback will still be distorted in the Trace View.  System event asynchronous begin end methods will also be recorded in the trace.  Other non project asynchronous operations will also be traced.)");
						}
					}
					
					if(aProcess.Advanced.SystemEvents.RecordFileIOSpecified)
					{
						if(aProcess.Advanced.SystemEvents.RecordFileIO)
						{
							aSB.AppendLine("File IO Event Tracing");
							
							if(aProcess.Advanced.SystemEvents.CaptureFileIOWithDataSpecified)
							{
								if(aProcess.Advanced.SystemEvents.CaptureFileIOWithData)
								{
									aSB.AppendLine("Capture File IO Data: " + aProcess.Advanced.SystemEvents.FileIODataLimit.ToString());
								}
							}
						}
					}
				
					if(aProcess.Advanced.SystemEvents.RecordNetworkSpecified)
					{
						if(aProcess.Advanced.SystemEvents.RecordNetwork)
						{
							aSB.AppendLine("Network Event Tracing");
							
							if(aProcess.Advanced.SystemEvents.CaptureNetworkWithDataSpecified)
							{
								if(aProcess.Advanced.SystemEvents.CaptureNetworkWithData)
								{
									aSB.AppendLine("Capture Network Data: " + aProcess.Advanced.SystemEvents.NetworkDataLimit.ToString());
								}
							}
						}
					}

					if(aProcess.Advanced.SystemEvents.RecordRegistrySpecified)
					{
						if(aProcess.Advanced.SystemEvents.RecordRegistry)
						{
							aSB.AppendLine("Registry Event Tracing");
							
							if(aProcess.Advanced.SystemEvents.CaptureRegistryWithDataSpecified)
							{
								if(aProcess.Advanced.SystemEvents.CaptureRegistryWithData)
								{
									aSB.AppendLine("Capture Registry Data: " + aProcess.Advanced.SystemEvents.RegistryDataLimit.ToString());
								}
							}
						}
					}
					
					if(aProcess.Advanced.SystemEvents.RecordDebugOutputSpecified)
					{
						if(aProcess.Advanced.SystemEvents.RecordDebugOutput)
						{
							aSB.AppendLine("Debug Output Event Tracing");
						}
					}
				}
			}
		
			// PERFORMANCE COUNTERS:
			if(aProcess.PerformanceCounter?.List?.PerformanceCounterEntry!=null)
			{
				// The header shows the enabled flag, the entry count and the refresh rate. Each
				// entry is listed even when the list itself is disabled.
				ProjectTargetComputerTargetProcessPerformanceCounterList performanceCounter=aProcess.PerformanceCounter.List;
				
				aSB.AppendLine(String.Format("Performance Counters (Enabled?): {0}, Number Specified: {1}, Refresh Period = {2}", performanceCounter.Enabled,performanceCounter.PerformanceCounterEntry.Length,performanceCounter.RefreshRate));
			
				foreach(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.PerformanceCounterEntry aPerformanceCounter in performanceCounter.PerformanceCounterEntry)
				{
					aSB.AppendLine(String.Format("Performance Counter - {0} : {1}", aPerformanceCounter.IsEnabled,aPerformanceCounter.Path));
				}
			}
			
			if(aProcess.UserMarksDataProvider?.List?.UserMarksDataProviderEntry!=null)
			{
				ProjectTargetComputerTargetProcessUserMarksDataProviderList userMarksDataProviders=aProcess.UserMarksDataProvider.List;
				
				aSB.AppendLine(String.Format("User Defined Marks Data Providers (Enabled?): {0}, Providers specified: {1}",userMarksDataProviders.Enabled,userMarksDataProviders.UserMarksDataProviderEntry.Length));
			
				foreach(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.UserMarksDataProviderEntry aUMDPS in userMarksDataProviders.UserMarksDataProviderEntry)
				{
					// The provider configuration text itself is not printed, only its folded
					// SHA256 value. Equal configuration strings print equal numbers, and an empty
					// or null one prints 0.
					aSB.AppendLine(String.Format("User Defined Data Provider - Enabled: {0} : Provider Type (Hash): {1} : SHA256 Hash: {2}", aUMDPS.IsEnabled,aUMDPS.ProviderType,ComputeUInt64SHA256HashValueUIntProviderType(aUMDPS.ProviderConfiguration)));
				}
			}
			
			hasThreadFilters = false;
			
			if (aProcess.ThreadFilter!=null)
			{
				if(aProcess.ThreadFilter.List.Enabled)
				{
					if(aProcess.ThreadFilter.List.ListEntry!=null)
					{
						foreach (Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ListEntry aTraceItem in aProcess.ThreadFilter.List.ListEntry)
						{
							if (aTraceItem.Included || aTraceItem.Excluded)
							{
								aSB.Append("List Record Trace Only Specified Threads: ");
								
								hasThreadFilters = true;
								if(aTraceItem.Excluded)
								{
									aSB.Append(" Exclude ");
								}
								else
								{
									aSB.Append(" Include ");
								}
								aSB.AppendLine(aTraceItem.Value);
							}
						}
					}
				}
			}

			// This line always appears. It prints False when there is no thread filter, when its
			// list is disabled, or when no entry is marked included or excluded.
			aSB.Append("List Record Trace Only Specified Threads has been enabled: ");
			aSB.AppendLine(hasThreadFilters.ToString());
			
			// traceSystemInternals is true only when TraceSystemInternals is specified and false,
			// which is the case reported below as filtering system internals. BlackboxFilter is
			// dereferenced without a null check.
			bool traceSystemInternals=(aProcess.Filter.TraceSystemInternalsSpecified) && (aProcess.Filter.TraceSystemInternals==false);
			bool focusMypCode=(aProcess.BlackboxFilter.FocusMyCodeEnabledSpecified) && (aProcess.BlackboxFilter.FocusMyCodeEnabled);
		
			if(focusMypCode)
			{
				aSB.AppendLine(@"Quick - Focus My Code Only: True");
			}
			else
			{
				aSB.AppendLine(@"Quick - Focus My Code Only: False");
			}
			
			string strQuickFocusMe=null;
			// Normalizes the focus list. For example, "A.B; C.D;;" loses its trailing semicolons,
			// splits into "A.B" and " C.D", and each part is trimmed. The string at index 1135 is
			// appended to each part unless it already ends with it, and the parts are rejoined
			// with ";".
			if(!String.IsNullOrEmpty(aProcess.BlackboxFilter.FocusMyCode))
			{
				string strMyFocusNamespaces = aProcess.BlackboxFilter.FocusMyCode.TrimEnd(';');
				
				string[] splitStrings = strMyFocusNamespaces.Split(new[] {';'},StringSplitOptions.RemoveEmptyEntries);
				
				for(int i=0;i<splitStrings.Length;i++)
				{
					splitStrings[i]=splitStrings[i].Trim();
					
					if(!splitStrings[i].EndsWith(PackedStringTable.ReadPackedString(1135)))
						splitStrings[i]+= PackedStringTable.ReadPackedString(1135);
				}
				
				strQuickFocusMe=String.Join(";",splitStrings);
				
				aSB.AppendLine("Quick - Focus My Code Items: " + strQuickFocusMe);
			}

			// In this branch the blackbox entries are listed only when focus-my-code is also on,
			// and only if the list has entries.
			if(traceSystemInternals)
			{
				aSB.AppendLine("Quick - Filter System Internals: " + true);
				aSB.AppendLine("(Note: Quick-Filter criteria overrides blacklist so system internals will not be instrumented or traced.)");
		
				if (aProcess.BlackboxFilter.List.IncludeExceptionsSpecified)
				{
					aSB.Append("Blackbox List Include / Exclude Entries - Include Exceptions (Enabled?): ");
					aSB.AppendLine(aProcess.BlackboxFilter.List.IncludeExceptions.ToString());
					
					if(aProcess.BlackboxFilter.List.IncludeExceptions)
					{
						aSB.AppendLine("(Note: extended .NET exceptions will be traced for application software in the trace)");
					}
					
				}
				
				if(focusMypCode)
				{
					if(aProcess.BlackboxFilter.List.ListEntry!=null)
					{
						
						aSB.Append("Blackbox List Include/Exclude Entries: ");
						aSB.AppendLine(Environment.NewLine);
		
						foreach(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ListEntry aBItem in aProcess.BlackboxFilter.List.ListEntry)
						{
							if (!aBItem.Included && !aBItem.Excluded)
								continue;
							
							aSB.Append("Blackbox List Include/Exclude Entries - EntryType: ");
							
							// The flag is not reset after the thread-filter section, so a True
							// left there also shows in this enabled line.
							hasThreadFilters = true;	//repurpose
							if(aBItem.Excluded)
							{
								aSB.Append(" Exclude ");
							}
							else
							{
								aSB.Append(" Include ");
							}
							aSB.AppendLine(aBItem.Value);
						}
						
						aSB.AppendLine("-------------");
						aSB.AppendLine(String.Format(" Blackbox List Include / Exclude Entries has been enabled: {0} ",hasThreadFilters));
						aSB.AppendLine(Environment.NewLine);
					}
				}
			}
			else if(focusMypCode)
			{
				aSB.AppendLine("Blackboxing Filter Application Code: " + true);
				
				aSB.AppendLine("Blackbox List Include/Exclude Entries: " );
				if(aProcess.BlackboxFilter.List.ListEntry!=null)
				{
					foreach(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ListEntry aBItem in aProcess.BlackboxFilter.List.ListEntry)
					{
						if (!aBItem.Included && !aBItem.Excluded)
							continue;
						
						hasThreadFilters = true;	//repurpose
						if(aBItem.Excluded)
						{
							aSB.Append(" Exclude ");
						}
						else
						{
							aSB.Append(" Include " + "(" + aBItem.Group + ") ");
						}
						aSB.AppendLine(aBItem.Value);
					}
				}
			}
			
			// One line built from two PackedStringTable entries, independent of the project.
			aSB.Append(PackedStringTable.ReadPackedString(4534));
			aSB.AppendLine(PackedStringTable.ReadPackedString(1261));
			
			ProjectTargetComputerTargetProcessThreadTracingKind aThreadingMode=aProcess.ThreadTracing.Kind;
			
			// Any threading kind other than these three prints no thread line.
			if(aThreadingMode==ProjectTargetComputerTargetProcessThreadTracingKind.All)
			{
				aSB.AppendLine("Thread Trace Setting: Record trace for ALL threads ");
			}
			else if (aThreadingMode==ProjectTargetComputerTargetProcessThreadTracingKind.CurrentCallStack)
			{
				aSB.AppendLine("Thread Trace Setting: Record trace for CURRENT CALL STACK ");
			}
			else if (aThreadingMode==ProjectTargetComputerTargetProcessThreadTracingKind.CurrentThread)
			{
				aSB.AppendLine("Thread Trace Setting: Record trace for CURRENT ACTIVE THREAD ");
			}
			
			aSB.Append(Environment.NewLine);
			aSB.Append("Debug Mode: ");
			// Always prints Normal; the project has no influence on this line.
			aSB.AppendLine(ConfigProcess.EnumDebugMode.Normal.ToString());

			Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPI aCallbackAPI=aProcess.CallbackAPI;
			
			// Once DllToBeCalled exists, the trigger, enter/leave and trace callback objects and
			// CallbackAPIParameters are dereferenced without checks; Init creates all of them. The
			// DLL name is expanded with FileInfo.FullName, so a relative name is resolved against
			// the current directory.
			if(aCallbackAPI?.DllToBeCalled!=null)
			{
				if(aCallbackAPI.DllToBeCalled.DllName!=null)
				{
					if(aCallbackAPI.DllToBeCalled.DllName!="")
					{
						FileInfo aFileInfo=new FileInfo(aCallbackAPI.DllToBeCalled.DllName);
						
						aSB.Append("Callback DLL: ");
						aSB.Append(aFileInfo.FullName);
						aSB.Append(Environment.NewLine);
					}
				}

				if(aCallbackAPI.TriggerFunctionCallbacks.StartTriggerCallback.Enabled)
				{
					aSB.Append("Start Trigger Callback Function: ");
					aSB.Append(aCallbackAPI.TriggerFunctionCallbacks.StartTriggerCallback.Function.Name);
					aSB.Append(Environment.NewLine);
				}

				if(aCallbackAPI.TriggerFunctionCallbacks.StopTriggerCallback.Enabled)
				{
					aSB.Append("Stop Trigger Callback Function: ");
					aSB.Append(aCallbackAPI.TriggerFunctionCallbacks.StopTriggerCallback.Function.Name);
					aSB.Append(Environment.NewLine);
				}

				if(aCallbackAPI.EnterLeaveCallbacks.MethodEnterCallback.Enabled)
				{
					aSB.Append("Method Enter Callback Function: ");
					aSB.Append(aCallbackAPI.EnterLeaveCallbacks.MethodEnterCallback.Function.Name);
					aSB.Append(Environment.NewLine);
				}

				if(aCallbackAPI.EnterLeaveCallbacks.MethodLeaveCallback.Enabled)
				{
					aSB.Append("Method Leave Callback Function: ");
					aSB.Append(aCallbackAPI.EnterLeaveCallbacks.MethodLeaveCallback.Function.Name);
					aSB.Append(Environment.NewLine);
				}

				if(aCallbackAPI.TraceFunctionCallbacks.StartTraceCallback.Enabled)
				{
					aSB.Append("Start Trace Callback Function: ");
					aSB.Append(aCallbackAPI.TraceFunctionCallbacks.StartTraceCallback.Function.Name);
					aSB.Append(Environment.NewLine);
				}

				if(aCallbackAPI.TraceFunctionCallbacks.StopTraceCallback.Enabled)
				{
					aSB.Append("Stop Trace Callback Function: ");
					aSB.Append(aCallbackAPI.TraceFunctionCallbacks.StopTraceCallback.Function.Name);
					aSB.Append(Environment.NewLine);
				}
				
				// The access lines print only when the flag is true, so they always show True when
				// present.
				if(aCallbackAPI.CallbackAPIParameters.AccessArguments != null)
				{
					if(aCallbackAPI.CallbackAPIParameters.AccessArguments.Enabled)
					{
						aSB.Append("Access Callback Arguments: ");
						aSB.Append(aCallbackAPI.CallbackAPIParameters.AccessArguments.Enabled);
						aSB.Append(Environment.NewLine);
					}
				}
				
				if(aCallbackAPI.CallbackAPIParameters.AccessReturnValue != null)
				{
					if(aCallbackAPI.CallbackAPIParameters.AccessReturnValue.Enabled)
					{
						aSB.Append("Access Callback Return Value: ");
						aSB.Append(aCallbackAPI.CallbackAPIParameters.AccessReturnValue.Enabled);
						aSB.Append(Environment.NewLine);
					}
				}
				
				if(aCallbackAPI.CallbackAPIParameters.MaxTraceStringLength != null)
				{
					aSB.Append("Maximum Callback String Length: ");
					aSB.Append(aCallbackAPI.CallbackAPIParameters.MaxTraceStringLength.Value.ToString());
					aSB.Append(Environment.NewLine);
				}
			}

			// Any exception in the advanced block stops the remaining advanced lines. Lines
			// already appended are kept, and the method still returns its text.
			try
			{
				if(aProcess.Advanced!=null)
				{
					if(aProcess.Advanced.FilterPermanent!=null)
					{
						// FilterPermanent.Enabled is printed as is; the threshold below is printed
						// whenever FilterPermanent exists.
						aSB.Append("Filter Out Permanently Tiny Methods: ");
						aSB.Append(aProcess.Advanced.FilterPermanent.Enabled);
						aSB.Append(Environment.NewLine);
						
						if(aProcess.Advanced.FilterPermanent.IncludeTinyMethodsSpecified)
						{
							if(aProcess.Advanced.FilterPermanent.IncludeTinyMethods)
							{
								aSB.AppendLine("(Note: includes tiny methods)");
							}
							else
							{
								aSB.AppendLine("(Note: filters out tiny methods)");
							}
						}
						aSB.Append("Optimization Small Method Threshold: ");
						aSB.Append(aProcess.Advanced.FilterPermanent.TinyMethodsSizeLimit);
						aSB.AppendLine(" (if optimizations disabled)");
					}
		
					if(aProcess.Advanced.AccessSnapshots!=null)
					{
						aSB.Append("Enable Always Selected/Excluded Snapshot Functions: ");
						aSB.Append(aProcess.Advanced.AccessSnapshots.Enabled);
						aSB.Append(Environment.NewLine);
					}
		
					if(aProcess.Advanced.EnableJITCompilation!=null)
					{
						aSB.Append("Enable JIT Compilation: ");
						aSB.Append(aProcess.Advanced.EnableJITCompilation.Enabled);
						aSB.Append(Environment.NewLine);
					}
					
					if(aProcess.Advanced.RecordCPUTimes != null) 
					{
						aSB.Append("Record CPU Times: ");
						aSB.Append(aProcess.Advanced.RecordCPUTimes.Enabled);
						aSB.Append(Environment.NewLine);
						
						// Type 1 converts the threshold as Threshold × clockSpeed / 1,000,000,
						// which equals Threshold × MHz, the number of cycles in Threshold
						// microseconds. For example, 10 at 2400 MHz gives 24,000. Any other type
						// prints the external line.
						if(aProcess.Advanced.RecordCPUTimes.Type==1)
						{
							aSB.Append("Record CPU Times(fixed) (in cycles): ");

							long cyclesValue = (long)(aProcess.Advanced.RecordCPUTimes.Threshold * clockSpeed / 1000000);
							aSB.Append(cyclesValue);
							aSB.Append(Environment.NewLine);
						}
						else
						{
							aSB.Append("Record CPU Times(Propagate from external to profiler - milliseconds)");
							aSB.Append(Environment.NewLine);
						}
						aSB.Append("Record CPU Times: ");
						aSB.Append(aProcess.Advanced.RecordCPUTimes.Type);
						aSB.AppendLine(" [ Fixed = 1, External = 2 ]");
					}

					if(aProcess.Advanced.DisableInlining!=null)
					{
						aSB.Append("Disable Method Inlining (jitter optimization): ");
						aSB.Append(aProcess.Advanced.DisableInlining.Enabled);
						aSB.Append(Environment.NewLine);
					}

					if(aProcess.Advanced.UsePreInstrumentedAssemblies!=null)
					{
						aSB.Append("Use Pre-Instrumented Assemblies: ");
						aSB.Append(aProcess.Advanced.UsePreInstrumentedAssemblies.Enabled);
						aSB.Append(Environment.NewLine);
					}

					// Printed when the static IsInstrumentationActive flag is set or the project
					// carries the setting. With the static flag set, the value is the string at
					// index 1272, and GeneratePreInstrumentedAssemblies is not read at all, so it
					// may be null.
					if((IsInstrumentationActive) ||(aProcess.Advanced.GeneratePreInstrumentedAssemblies!=null))
					{
						aSB.Append("Generate Pre-Instrumented Assemblies: ");
						
						if(IsInstrumentationActive)
						{
							aSB.Append(PackedStringTable.ReadPackedString(1272));
						}
						else
						{
							aSB.Append(aProcess.Advanced.GeneratePreInstrumentedAssemblies.Enabled);
						}
							
						aSB.Append(Environment.NewLine);
					
						const string fileNameDefault=@"BinInstrumentation\Instrumented";
					
						Assembly assembly = Assembly.GetExecutingAssembly();
						// Starts from the executing assembly's directory. When the assembly loads
						// from the global assembly cache that location is the cache folder, so
						// AppDir is used instead. The fixed relative name is then concatenated as
						// is.
						string instrumentationDir = Path.GetDirectoryName(assembly.Location);
					
						if (assembly.GlobalAssemblyCache)
						{
							instrumentationDir = SpeedTraceConfiguration.AppDir;
						}
					
						string fileName = instrumentationDir + fileNameDefault;
					
						aSB.Append("Pre-Instrumented Assembly Directory: ");
						aSB.Append(fileName);
						aSB.Append(Environment.NewLine);
					}
	
					if(aProcess.Advanced.DisableThreadMonitoring!=null)
					{
						// The line appears only when Enabled is false, so it always reads False.
						if(!aProcess.Advanced.DisableThreadMonitoring.Enabled)
						{
							aSB.Append("Disable Thread Monitoring: ");
							aSB.Append(aProcess.Advanced.DisableThreadMonitoring.Enabled);
							aSB.Append(Environment.NewLine);
						}
					}

					if(aProcess.Advanced.ThreadSuspendMonitoring!=null)
					{
						// "Off" is printed when the object is missing, when its flag is
						// unspecified, or when it is false.
						if(aProcess.Advanced.ThreadSuspendMonitoring.EnabledSpecified)
						{
							if(aProcess.Advanced.ThreadSuspendMonitoring.Enabled)
							{
								aSB.Append("Profile Thread Suspensions: On");
								aSB.Append(Environment.NewLine);
							}
							else
							{
								aSB.Append("Profile Thread Suspensions: Off");
								aSB.Append(Environment.NewLine);
							}
						}
						else
						{
								aSB.Append("Profile Thread Suspensions: Off");
								aSB.Append(Environment.NewLine);
						}
					}
					else
					{
							aSB.Append("Profile Thread Suspensions: Off");
							aSB.Append(Environment.NewLine);
					}
		
					if(aProcess.Advanced.TraceGCDetails!=null)
					{
						// A TraceGCDetails object whose flag is unspecified prints nothing,
						// whereas a missing object prints the "Don't" line.
						if(aProcess.Advanced.TraceGCDetails.EnabledSpecified)
						{
							if(aProcess.Advanced.TraceGCDetails.Enabled)
							{
								aSB.Append("Trace User Code (GC)");
								aSB.Append(Environment.NewLine);
							}
							else
							{
								aSB.Append("Don't Trace User Code (GC)");
								aSB.Append(Environment.NewLine);
							}
						}
					}
					else
					{
							aSB.Append("Don't Trace User Code (GC)");
							aSB.Append(Environment.NewLine);
					}
		
					if(aProcess.Advanced.ShowInternalInformation!=null)
					{
						if(aProcess.Advanced.ShowInternalInformation.ShowFunctionMapperOverheadSpecified)
						{
							if(aProcess.Advanced.ShowInternalInformation.ShowFunctionMapperOverhead)
							{
								aSB.Append("Show Function Mapper Overhead: True");
								aSB.Append(Environment.NewLine);
							}
						}
					}
		
					// This line needs the Specified flag as well as Enabled, while the interval
					// line further down checks only Enabled.
					if(aProcess.Advanced.WriteSyncPoints!=null)
					{
						if(aProcess.Advanced.WriteSyncPoints.EnabledSpecified)
						{
							if(aProcess.Advanced.WriteSyncPoints.Enabled)
							{
								aSB.Append("Use Sync Points (deprecated): ");
								aSB.Append(aProcess.Advanced.WriteSyncPoints.Enabled);
								aSB.Append(Environment.NewLine);
							}
						}
					}
		
					if(aProcess.Advanced.UseCallbackReturnValue!=null)
					{
						if(aProcess.Advanced.UseCallbackReturnValue.Enabled)
						{
							aSB.Append("Use Callback Return Value: ");
							aSB.Append(aProcess.Advanced.UseCallbackReturnValue.Enabled);
							aSB.Append(Environment.NewLine);
						}
					}

					if(aProcess.Advanced.TraceUnmanagedCode!=null)
					{
						aSB.Append("Trace Unmanaged Code: ");
						aSB.Append(aProcess.Advanced.TraceUnmanagedCode.Enabled);
						aSB.Append(Environment.NewLine);
					}
					
					if(aProcess.Advanced.RestrictToOneCpu!=null)
					{
						if(aProcess.Advanced.RestrictToOneCpu.Enabled)
						{
							aSB.Append("Restrict Process To CPU: Enabled");
							aSB.Append(Environment.NewLine);
							// Affinity is printed through ToString exactly as stored, with no
							// conversion to a CPU list.
							aSB.Append("Restrict To CPU: " + aProcess.Advanced.RestrictToOneCpu.Affinity.ToString());
							aSB.Append(Environment.NewLine);
						}
						else
						{
							aSB.Append("Restrict Process To CPU: Disabled");
							aSB.Append(Environment.NewLine);
						}
					}

					if(aProcess.Advanced.WriteSyncPoints!=null)
					{
						if(aProcess.Advanced.WriteSyncPoints.Enabled)
						{
							if(aProcess.Advanced.WriteSyncPoints.SyncPointIntervalInBytesSpecified)
							{
								aSB.Append("Sync Point Interval (in bytes): " + aProcess.Advanced.WriteSyncPoints.SyncPointIntervalInBytes.ToString());
								aSB.Append(Environment.NewLine);
							}
						}
					}
				}
			}
			catch(Exception)
			{
			}

			return aSB.ToString();
		}
		
		/// <summary>
		/// Builds a companion settings file and returns its path. Performance settings are checked
		/// first, so when both performance and memory settings are present only the performance
		/// section is written. With neither, it returns an empty string without touching aSB or the
		/// disk. The file holds a duration type line, the section, the filtering lines and an
		/// overheads line.
		/// </summary>
		private static string WritePerformanceFile(StringBuilder aSB,
			Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcess aProcess,
			string guidString)
		{
			// Falls back to OutputDir when the buffer's output directory is null or empty.
			string ourDirPath=aProcess.TraceBuffer.OutputStorageDirectory;
			
			if(String.IsNullOrEmpty(ourDirPath))
			{
				ourDirPath=SpeedTraceConfiguration.OutputDir;
			}
		
			StringBuilder aSB_Z=new StringBuilder();
			
			// The summary and the file get paired duration-type lines. For example, with
			// performance settings the summary shows "SetIE" and the file "SetBegEnd".
			if(HasPerformanceSettings(aProcess))
			{
				aSB.AppendLine("Trace Buffer Duration Type: SetIE");	
				aSB_Z.AppendLine("Trace Buffer Duration Type: SetBegEnd");
				WritePerformanceSection(aSB_Z, aProcess);
			}
			else if(HasMemorySettings(aProcess))
			{
				aSB.AppendLine("Trace Buffer Duration Type: SetInstantDeltaAndIE");
 				aSB_Z.AppendLine("Trace Buffer Duration Type: SetInstantDeltaAndBegEnd");
				WriteMemorySection(aSB_Z, aProcess);
			}
			else
			{
				return String.Empty;
			}
			
			WriteFilteringSection(aSB_Z, aProcess);
			// The line prefix comes from PackedStringTable, followed by the RTAProfilerOverheads
			// setting read at call time.
			aSB_Z.AppendLine(PackedStringTable.ReadPackedString(6449) + SpeedTraceConfiguration.RTAProfilerOverheads);
			
			// Trim removes leading and trailing whitespace, including the final newline.
			string content = aSB_Z.ToString().Trim();
			
			try
			{
				// The file is named by the GUID string alone, with no extension, and
				// File.WriteAllText overwrites any earlier file. A null guidString makes
				// Path.Combine throw ArgumentNullException. Exceptions are traced and rethrown to
				// BuildProcessSection, which swallows them.
				string filePath = Path.Combine(ourDirPath, guidString);
				File.WriteAllText(filePath, content);
				return filePath;
			}
			catch(Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex);
				throw;
			}
		}

		/// <summary>
		/// True only when Performance exists and PerformanceType is non-empty and differs, by
		/// ordinal comparison, from the string at index 1822. A null section or an empty type gives
		/// false.
		/// </summary>
		public static bool HasPerformanceSettings(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcess aProcess)
		{
			bool performanceIntrusion = false;
			
			Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessPerformance performance=aProcess.Performance;
			
			if(performance!=null)
			{
				if(!String.IsNullOrEmpty(performance.PerformanceType))
				{
					if(performance.PerformanceType!=PackedStringTable.ReadPackedString(1822))
					{
						performanceIntrusion=true;
					}
				}
			}
			
			return performanceIntrusion;
		}

		/// <summary>
		/// True when Memory exists and any one of its five capture or tracking flags is set. Other
		/// memory flags, such as file IO or network events, do not count.
		/// </summary>
		public static bool HasMemorySettings(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcess aProcess)
		{
			bool memoryIntrusion = false;
			
			Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessMemory memory=aProcess.Memory;

			if(memory!=null)
			{
				if(memory.CaptureMemoryOverview || memory.CaptureMemoryHeapDetails || memory.EnableGCRootTracking || memory.EnableGDIResourceTracking || memory.RecordManagedAllocStacks)
				{
					memoryIntrusion=true;
				}
			}
			
			return memoryIntrusion;
		}

		/// <summary>
		/// Each line is the prefix at index 9237, then the label, a "?" and the value. For example,
		/// label "Filter Name" with value "app" gives the prefix plus "Filter Name?app". A null
		/// value leaves nothing after the "?".
		/// </summary>
		private static void WriteFilteringSection(StringBuilder output,
			Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcess aProcess)
		{
			void CombineString(string value, string label)
			{
				output.AppendLine(PackedStringTable.ReadPackedString(9237) + label + "?" + value);
			}
			
			CombineString(aProcess.StartCommand.Location, "Filter Code Location");
			CombineString(aProcess.StartCommand.Arguments, "Filter Code Arguments");
			CombineString(aProcess.StartCommand.WorkingDirectory, "Filter Working Directory");
			CombineString(aProcess.Name, "Filter Name");
			CombineString(aProcess.StartArguments, "Filter Start Arguments");
			CombineString(aProcess.Count, "Filter Code Count");
		}

		/// <summary>
		/// Creates an empty Performance section when none exists so the reads below never meet
		/// null; the new object stays on the project.
		/// </summary>
		private static void WritePerformanceSection(StringBuilder output,
			Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcess aProcess)
		{
			if(aProcess.Performance==null)
			{
				aProcess.Performance=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessPerformance();
			}

			output.Append("Performance Include Async Operations: ");
			output.Append(aProcess.Performance.IncludeAsyncOperations);
			output.Append(Environment.NewLine);
			output.Append("Performance JIT Events: ");
			output.Append(aProcess.Performance.EnableJITEvents);
			output.Append(Environment.NewLine);
			output.Append("Performance GC Events: ");
			output.Append(aProcess.Performance.EnableGCEvents);
			output.Append(Environment.NewLine);
			output.Append("Performance Performance Timeline: ");
			output.Append(aProcess.Performance.EnablePerformanceTimeline);
			output.Append(Environment.NewLine);
			output.Append("Performance Performance Timeline Rate: ");
			output.Append(aProcess.Performance.PerformanceTimelineSnapshotRate);
			output.Append(Environment.NewLine);
			output.Append("Performance Profiling Rate (ms): ");
			output.Append(aProcess.Performance.ProfilerSamplingRateMs);
			output.Append(Environment.NewLine);
			output.Append("Performance Debug Events: ");
			output.Append(aProcess.Performance.EnableDebugEvents);
			output.Append(Environment.NewLine);
			output.Append("Performance File IO Events: ");
			output.Append(aProcess.Performance.EnableFileIoEvents);
			output.Append(Environment.NewLine);
			output.Append("Performance File IO Events Data Capture: ");
			output.Append(aProcess.Performance.IncludeFileIoEventsData);
			output.Append(Environment.NewLine);
			output.Append("Performance File IO Events Data Limit (b): ");
			output.Append(aProcess.Performance.FileIoEventsDataLimit);
			output.Append(Environment.NewLine);
			
			output.Append("Performance Network Events: ");
			output.Append(aProcess.Performance.EnableNetworkEvents);
			output.Append(Environment.NewLine);
			output.Append("Performance Network Events Data Capture: ");
			output.Append(aProcess.Performance.IncludeNetworkEventsData);
			output.Append(Environment.NewLine);
			output.Append("Performance Network Events Data Limit (b): ");
			output.Append(aProcess.Performance.NetworkEventsDataLimit);
			output.Append(Environment.NewLine);
			
			output.Append("Performance Append Performance Instrumentation MyFocus: ");
			output.Append(aProcess.Performance.PerformanceInstrumentationMyFocusEnabled);
			output.Append(Environment.NewLine);
			output.Append("Performance Value Of Performance Instrumentation MyFocus: ");
			output.Append(GetPerformanceInstrumentationMyFocus(aProcess.Performance));
			output.Append(Environment.NewLine);
			output.Append("Performance Value Of Performance Instrumentation MyFocus Type: ");
			output.Append(aProcess.Performance.PerformanceInstrumentationMyFocusType);
			output.Append(Environment.NewLine);
			output.Append("Performance Value Of Performance Instrumentation MyFocusMySimplify: ");
			output.Append(aProcess.Performance.PerformanceInstrumentationMySimplify);
			output.Append(Environment.NewLine);
			output.Append("Performance Append Performance Type: ");
			output.Append(aProcess.Performance.PerformanceType);
			output.Append(Environment.NewLine);
			output.Append("Performance Value Of Performance Enable JIT Inlining: ");
			output.Append(aProcess.Performance.PerformanceEnableJITInlining);
			output.Append(Environment.NewLine);
			output.Append("Performance Append Performance Instrumentation Enable Selective Instrumentation: ");
			output.Append(aProcess.Performance.PerformanceInstrumentationEnableSelectiveInstrumentation);
			output.Append(Environment.NewLine);
			output.Append("Performance Append Performance Instrumentation Include Entries: ");
			// Square brackets are removed from the entry lists, so "[A];[B]" becomes "A;B". A null
			// list appends nothing.
			output.Append(aProcess.Performance?.PerformanceInstrumentationIncludeEntries?.Replace("[","")?.Replace("]",""));
			output.Append(Environment.NewLine);
			output.Append("Performance Append Performance Instrumentation Exclude Entries: ");
			output.Append(aProcess.Performance?.PerformanceInstrumentationExcludeEntries?.Replace("[","")?.Replace("]",""));
			output.Append(Environment.NewLine);
		}
		
		/// <summary>
		/// For MyFocusType 1, each ";"-separated part of MySimplify is wrapped in method markers.
		/// For example, "A;B" gives
		/// "([MethodName][ProjectMethod]A[EndProjectMethod][EndMethodName])" followed by the same
		/// form for B. A trailing ";" yields one wrapper with an empty name, and a null MySimplify
		/// throws. Any other type returns MyFocus unchanged.
		/// </summary>
		private static string GetPerformanceInstrumentationMyFocus(ProjectTargetComputerTargetProcessPerformance performanceSection)
		{
			if(performanceSection.PerformanceInstrumentationMyFocusType==1)
			{
				var aSB = new StringBuilder();
				
				string myFocusSimple=performanceSection.PerformanceInstrumentationMySimplify;
					
				string[] myFocus=myFocusSimple.Split(';');
					
				foreach(var subMethodNamespace in myFocus)
				{
					aSB.Append("([MethodName][ProjectMethod]" +  subMethodNamespace + "[EndProjectMethod][EndMethodName])");
				}
				
				return aSB.ToString();
			}
			
			return performanceSection.PerformanceInstrumentationMyFocus;
		}
		
		/// <summary>
		/// Creates an empty Memory section when none exists; the new object stays on the project.
		/// Several settings, such as file IO, network and debug events, are written twice in this
		/// section.
		/// </summary>
		private static void WriteMemorySection(StringBuilder output,
			Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcess aProcess)
		{
			if(aProcess.Memory==null)
			{
				aProcess.Memory=new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessMemory();
			}
			
			output.Append("Memory File IO Events: ");
			output.Append(aProcess.Memory.EnableFileIoEvents);
			output.Append(Environment.NewLine);
			output.Append("Memory File IO Events Data Capture: ");
			output.Append(aProcess.Memory.FileIoEventsDataLimit);
			output.Append(Environment.NewLine);
			output.Append("Memory File IO Events Data Limit (b): ");
			output.Append(aProcess.Memory.IncludeFileIoEventsData);
			output.Append(Environment.NewLine);
			
			output.Append("Memory Network Events: ");
			output.Append(aProcess.Memory.EnableNetworkEvents);
			output.Append(Environment.NewLine);
			output.Append("Memory Network Events Data Capture: ");
			output.Append(aProcess.Memory.NetworkEventsDataLimit);
			output.Append(Environment.NewLine);
			output.Append("Memory Network Events Data Limit (b): ");
			output.Append(aProcess.Memory.IncludeNetworkEventsData);
			output.Append(Environment.NewLine);
			
			output.Append("Memory Debug Events: ");
			output.Append(aProcess.Memory.EnableDebugEvents);
			output.Append(Environment.NewLine);
			output.Append("Memory Enable Focus: ");
			output.Append(aProcess.Memory.AllocationStacksEnableFocus);
			output.Append(Environment.NewLine);
			output.Append("Memory Allocation Focus Stack: ");
			output.Append(aProcess.Memory.AllocationStacksEnableFocus);
			output.Append(Environment.NewLine);
			output.Append("Memory Allocation Focus Value: ");
			output.Append(aProcess.Memory.AllocationStacksFocus);
			output.Append(Environment.NewLine);
			output.Append("Memory GC Events: ");
			output.Append(aProcess.Memory.EnableGCEvents);
			output.Append(Environment.NewLine);
			
			output.Append("Memory Includes CLR Stacks: ");
			output.Append(aProcess.Memory.AllocationStacksIncludeFrameworkMethods);
			output.Append(Environment.NewLine);
			output.Append("Performance Dispose: ");
			output.Append(aProcess.Memory.EnableDisposeTracking);
			output.Append(Environment.NewLine);
			output.Append("Memory GC Root Tracking: ");
			output.Append(aProcess.Memory.EnableGCRootTracking);
			output.Append(Environment.NewLine);
			output.Append("Memory Overview: ");
			output.Append(aProcess.Memory.CaptureMemoryOverview);
			output.Append(Environment.NewLine);
			output.Append("Memory Capture Heap Details: ");
			output.Append(aProcess.Memory.CaptureMemoryHeapDetails);
			output.Append(Environment.NewLine);
			output.Append("Memory AllocStak: ");
			output.Append(aProcess.Memory.RecordManagedAllocStacks);
			output.Append(Environment.NewLine);
			output.Append("Memory GCrooting Enabled: ");
			output.Append(aProcess.Memory.EnableGDIResourceTracking);
			output.Append(Environment.NewLine);
			output.Append("Memory Debug Events: ");
			output.Append(aProcess.Memory.EnableDebugEvents);
			output.Append(Environment.NewLine);
			output.Append("Memory File IO Events: ");
			output.Append(aProcess.Memory.EnableFileIoEvents);
			output.Append(Environment.NewLine);
			output.Append("Memory File IO Events Data Capture: ");
			output.Append(aProcess.Memory.IncludeFileIoEventsData);
			output.Append(Environment.NewLine);
			output.Append("Memory File IO Events Data Limit (b): ");
			output.Append(aProcess.Memory.FileIoEventsDataLimit);
			output.Append(Environment.NewLine);
			output.Append("Memory Network Events: ");
			output.Append(aProcess.Memory.EnableNetworkEvents);
			output.Append(Environment.NewLine);
			// The label for this line is read from index 9117 of PackedStringTable.
			output.Append(PackedStringTable.ReadPackedString(9117));
			output.Append(aProcess.Memory.IncludeNetworkEventsData);
			output.Append(Environment.NewLine);
			output.Append("Memory Network Events Data Limit (b): ");
			output.Append(aProcess.Memory.NetworkEventsDataLimit);
			output.Append(Environment.NewLine);
		}

		/// <summary>
		///     Generate a SHA256 hash of the bytes in the given string and fold it into a 64 bit value.
		/// </summary>
		/// <param name="valueToProcess">The string to hash.</param>
		/// <returns>The folded hash value, or 0 for an empty string.</returns>
		private static ulong ComputeUInt64SHA256HashValueUIntProviderType(string valueToProcess)
		{
			// Stays 0 for null or empty input.
			ulong hashValue64 = 0;
			
			if(!String.IsNullOrEmpty(valueToProcess))
			{
				// Encoding.Unicode gives UTF-16 little-endian bytes, so the hash depends on that
				// encoding as well as the text.
				byte[] provider = System.Text.Encoding.Unicode.GetBytes(valueToProcess);
				
				var sha256Hash = new SHA256Managed();
                // SHA256 gives 32 bytes. The three 64-bit words at byte offsets 0, 8 and 24 are
                // read with the machine's byte order and combined by XOR.
                var retVal = sha256Hash.ComputeHash(provider);
                var sValue0 = BitConverter.ToUInt64(retVal, 0);
                var sValue1 = BitConverter.ToUInt64(retVal, 8);
                var sValue2 = BitConverter.ToUInt64(retVal, 24);

				hashValue64=sValue0 ^ sValue1 ^ sValue2;
			}
			return hashValue64;
		}
		
		/// <summary>
		/// Converts a value in the start-delay unit enum to seconds. For example, 250 milliseconds
		/// gives 0.25, 2 minutes gives 120, and 1500 microseconds gives 0.0015. Any unit not listed
		/// returns 0. The same conversion is used for the wakeup time and the stop delay.
		/// </summary>
		private double ToSeconds(double value, Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit unit)
		{
			switch (unit)
			{
				case Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.milliseconds:
					return value / 1000d;
				case Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.seconds:
					return value;
				case Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.minutes:
					return value * 60d;
				case Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.microseconds:
					return value / 1000000d;
				default:
					return 0d;
			}
		}
		
		/// <summary>
		/// A static flag shared by all instances. It only affects the pre-instrumented assembly
		/// lines of BuildProcessSection.
		/// </summary>
		public static bool IsInstrumentationActive
		{
			get
			{
				return _IsInstrumentationActive;
			}
			set
			{
				_IsInstrumentationActive = value;
			}
		}
		
		/// <summary>
		/// A plain property with no validation. GUID, SaveAs, Clone and the summary methods all
		/// read it, and they assume it is non-null except where they check.
		/// </summary>
		public Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project Project
		{
			get
			{
				return _project;
			}
			set
			{
				_project = value;
			}
		}
		
		/// <summary>
		/// Backing field for Project; null until Init or a caller assigns it.
		/// </summary>
		Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project _project;
		
		
		/// <summary>
		/// Backing field for IsInstrumentationActive; false until set.
		/// </summary>
		private static bool _IsInstrumentationActive;


	}
}
