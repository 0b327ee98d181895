/*
 * A console controller that drives SpeedTrace sessions. It reads commands either from a prompt or,
 * when a path is passed as the first argument, line by line from that file. Each line has its
 * environment variables expanded and goes to ProcessCommand, which matches it against fixed
 * lower-case prefixes and hands the rest of the line to a handler. Handlers pull "/name value"
 * options out with ExtractArgumentFromString and call TraceSession, TraceResult or Profile. Two
 * fields carry state across commands: s_ConfigFile, used to resolve relative target paths, and
 * s_Session, used to fill in "$session".
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.IO;
using Pelreza.SpeedTrace.Recording;
using Pelreza.SpeedTrace.Analysis;
using System.Linq;

namespace TraceController
{
    class Program
    {
        /// <summary>
        /// Path of the command file from args[0]; stays null in interactive mode, which turns off
        /// config-relative resolution of target paths in StartNewSession.
        /// </summary>
        static string s_ConfigFile;
        /// <summary>
        /// Most recent session created by StartNewSession; GetSessionId reads its SessionID to
        /// replace "$session", so that placeholder needs an earlier start command in the same run.
        /// </summary>
        static TraceSession s_Session;

        /// <summary>
        /// With no arguments it runs an endless prompt loop; otherwise it runs each line of the
        /// file named by args[0] and then ends the process.
        /// </summary>
        static void Main(string[] args)
        {
            // HandleUserInput never returns normally, so control only comes back here through an
            // exception; the config-file code below is not reached in this mode.
            if (args.Length == 0)
            {
                // Re-enters the prompt after each error, so one failing command prints its
                // exception and the tool keeps accepting input.
                while (true)
                {
                    try
                    {
                        HandleUserInput();
                    }
                    catch (Exception ex)
                    {
                        WriteException(ex);
                    }
                }
            }

            // Config mode: if the file cannot be opened, the StreamReader constructor throws
            // outside any try, so no command runs.
            s_ConfigFile = args[0];
            Console.WriteLine("Using Configfile {0}", s_ConfigFile);
            StreamReader reader = new StreamReader(s_ConfigFile);
            while (!reader.EndOfStream)
            {
                try
                {
                    string line = reader.ReadLine();
                    Console.WriteLine();
                    Console.Write("Executing Command from SpeedTrace Configuration File: {0}", line);
                    // Expansion happens after echoing, so the console shows the line as written,
                    // while ProcessCommand receives the expanded text with its original casing
                    // kept.
                    line = System.Environment.ExpandEnvironmentVariables(line);
                    ProcessCommand(line);
                }
                catch (EndOfStreamException)
                {
                    // Stops reading early; any other exception is printed and the next line is
                    // still run.
                    break;
                }
                catch (Exception ex)
                {
                    WriteException(ex);
                }
            }

            // Reached once every line has run; a "#", "@" or "q" line would already have ended the
            // process inside ProcessCommand, skipping the lines after it.
            ExitImmediately();
        }

        /// <summary>
        /// Shuts down by disposing every TraceSession, waiting one second, then killing its own
        /// process rather than returning from Main.
        /// </summary>
        static void ExitImmediately()
        {
            TraceSession.DisposeAllSessions();
            Thread.Sleep(1000);
            // Killing the process ends it even while the prompt loop is still running, so nothing
            // after this call runs.
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// Prints a result on a fresh line in green, then restores the previous console colour so
        /// later output is not tinted.
        /// </summary>
        static void WriteResultString(String content)
        {
            Console.WriteLine();
            ConsoleColor prevColor = Console.ForegroundColor;
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine(content);
            Console.ForegroundColor = prevColor;
        }

        /// <summary>
        /// Prints the full exception text, including stack trace and inner exceptions, in red, then
        /// restores the previous colour.
        /// </summary>
        private static void WriteException(Exception ex)
        {
            ConsoleColor prevColor = Console.ForegroundColor;
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine("ERROR:");
            Console.WriteLine(ex.ToString());

            Console.ForegroundColor = prevColor;
        }

        /// <summary>
        /// Runs one prompt per iteration and never returns; an exception from ProcessCommand leaves
        /// this method and is caught in Main, which calls it again.
        /// </summary>
        static void HandleUserInput()
        {
            while (true)
            {
                Console.Write("speedtracetool: ");
                // Input is lower-cased before dispatch, so in interactive mode the arguments
                // handed to handlers (paths, session ids, app pool names) arrive lower-case too.
                ProcessCommand(System.Environment.ExpandEnvironmentVariables(Console.ReadLine().Trim().ToLower()));
            }
        }

        /// <summary>
        /// Matches the trimmed, lower-cased command against prefixes in a fixed order; the first
        /// match runs and returns, and anything unmatched shows the help text.
        /// </summary>
        static void ProcessCommand(string command)
        {
            // Keeps the original casing for arguments; because it is trimmed the same way as the
            // matched copy, each prefix length lines up with it for the Substring calls below.
            string commandOrig = command.Trim();

            command = command.Trim().ToLower();

            // Lines starting with "#" or "@", and a bare "q", end the whole process at once rather
            // than being skipped.
            if (command.StartsWith("#"))
            {
                ExitImmediately();
            }

            if (command.StartsWith("@"))
            {
                ExitImmediately();
            }

            if (command.Equals("q"))
            {
                ExitImmediately();
            }

            // Drops a trailing " //" remark from the copy used for matching only; the argument
            // text cut from commandOrig below still contains it.
            int pos = command.IndexOf(" //");
            if (pos >= 0)
            {
                command = command.Substring(0, pos);
            }

            command = command.Trim();

            if (string.IsNullOrEmpty(command))
            {
                return;
            }

            // A "connect" command only prints the help text.
            const String connectCommand = "connect ";

            if (command.StartsWith(connectCommand))
            {
                ShowHelp();
                return;
            }

            const string debuggingComm = "start session /";

            // Uses Contains rather than StartsWith because the line may begin with an optional
            // "name=>" prefix; the full original line is passed on so StartNewSession can split
            // it.
            if (command.Contains(debuggingComm))
            {
                StartNewSession(commandOrig);
                return;
            }

            // Each handler below gets the original-case text after its prefix; for example "list
            // sessions /server host:9" passes "server host:9".
            const string infoComm = "get session status /";
            if (command.StartsWith(infoComm))
            {
                DisplaySessionInfo(commandOrig.Substring(infoComm.Length));
                return;
            }

            const string listSessionComm = "list sessions /";
            if (command.StartsWith(listSessionComm))
            {
                DisplayTraceSessions(commandOrig.Substring(listSessionComm.Length));
                return;
            }

            const string listAttachableProcessesComm = "list processes /";
            if (command.StartsWith(listAttachableProcessesComm))
            {
                DisplayCLR4Processes(commandOrig.Substring(listAttachableProcessesComm.Length));
                return;
            }

            const string listWebSitesComm = "list websites /";
            if (command.StartsWith(listWebSitesComm))
            {
                DisplayWebSites(commandOrig.Substring(listWebSitesComm.Length));
                return;
            }

            const string listAppPoolsComm = "list apppools /";
            if (command.StartsWith(listAppPoolsComm))
            {
                DisplayAppPools(commandOrig.Substring(listAppPoolsComm.Length));
                return;
            }

            // The accepted keyword is "recording /", for example "recording /session 12 /stop".
            const String recordComm = "recording /";

            if (command.StartsWith(recordComm))
            {
                DoRecording(commandOrig.Substring(recordComm.Length));
                return;
            }

            const String reportComm = "report /";

            if (command.StartsWith(reportComm))
            {
                DoReport(commandOrig.Substring(reportComm.Length));
                return;
            }

            const String exportComm = "export /";
            if (command.StartsWith(exportComm))
            {
                ExportProfile(commandOrig.Substring(exportComm.Length));
                return;
            }

            const string recycleAppPoolComm = "recycle /";
            if (command.StartsWith(recycleAppPoolComm))
            {
                RecycleAppPool(commandOrig.Substring(recycleAppPoolComm.Length));
                return;
            }

            const string sleepComm = "sleep /";
            if (command.StartsWith(sleepComm))
            {
                Sleep(commandOrig.Substring(sleepComm.Length));
                return;
            }

            const String shutdownAgentCommand = "shutdown agent /";

            if (command.StartsWith(shutdownAgentCommand))
            {
                ShutdownAgent();
                return;
            }

            const String launchAgentCommand = "launch agent /";
            if (command.StartsWith(launchAgentCommand))
            {     
                RestartAgent();
                return;
            }

            // Unrecognised commands fall through to the help text instead of raising an error.
            ShowHelp();
        }

        /// <summary>
        /// Prints static usage text only; it reads no state and has no other effect.
        /// </summary>
        static void ShowHelp()
        {
            Console.WriteLine("This is the speedtrace command line tool.");
            Console.WriteLine("Available commands are:");
            Console.WriteLine("- start session /attach <processNameOrPid> /apppool <apppoolname> /server <web site name> /output <filename>");
            Console.WriteLine("  Starts a new trace session. You can attach the new session to");
            Console.WriteLine("  - a running process using the /attach option to refer to a process name or ");
            Console.WriteLine("    process ID or to");
            Console.WriteLine("  - an application recycling cycle of an IIS8 JIT compliled apppool using /apppool to specify ");
            Console.WriteLine("    apppool name, or to");
            Console.WriteLine("  - a site of IIS 8 JIT-compiled apppool applications listening to a specitic server app using /server to specify the website name");
            Console.WriteLine("  ");
            Console.WriteLine("  - /output <filename> option is optional. ");
            Console.WriteLine("- get session status /session <sessionId or output file>");
            Console.WriteLine("  Shows status information for the specified session.");
            Console.WriteLine("- record /session <sessionId>[/start | /stop]");
            Console.WriteLine("  Starts or stops recording for the specified session.");
            Console.WriteLine("- list sessions /server <host of traceagent>");
            Console.WriteLine("  Lists the currently available trace sessions.");
            Console.WriteLine("- list processes /server <host of traceagent>");
            Console.WriteLine("  Lists the currently available CLR 4.x processes for type /type=processes or");
            Console.WriteLine("  Lists the currently available apppools for type /type=apppools or");
            Console.WriteLine("  Lists the currently available websites for type /type=websites on the specific host");
            Console.WriteLine("  When server parameter is not specified then the current machine is used");
            Console.WriteLine("- list apppools /server <host of traceagent>");
            Console.WriteLine("  Lists the currently available app pools on the specific host");
            Console.WriteLine("  When server parameter is not specified then the current machine is used");
            Console.WriteLine("- get state /apppool <apppool name> ");
            Console.WriteLine("  Gets the status of the specified application pool");
            Console.WriteLine("- recycle /apppool <apppool name> ");
            Console.WriteLine("  Recyles the specified application pool");
            Console.WriteLine("- list websites /server <host of traceagent>");
            Console.WriteLine("  Lists the currently available websites on the specific host");
            Console.WriteLine("  When server parameter is not specified then the current machine is used");
            Console.WriteLine("- shutdown agent /server <host of traceagent>");
            Console.WriteLine("  Stops the specifed TraceAgentService, so that it is unloaded from memory");
            Console.WriteLine("  and the AppDomain started by SpeedTrace recorder used by instumented instance of CLR can be unloaded");
            Console.WriteLine("- launch agent /server <host of traceagent>");
            Console.WriteLine("  Launches TraceAgentProcess.exe with right credentials it is the same as [sc start traceagentservice] ");
            Console.WriteLine("- report /server <host of traceagent> /session <sessionId~outputfile> [/output <outputfile> | /compareto <outputfile> | /operators <function pattern>]");
            Console.WriteLine("   /Output specifies path to a functionstat.csv file where the profile will be written");
            Console.WriteLine("   /CompareTo specifies a reference for the comparison.");
            Console.WriteLine("   /Operators speicifieds the filters to be used for this report. Filters are separated by comma.");
            Console.WriteLine();
            Console.WriteLine("- report folder /inputFolder <output folder of recording> /outputFolder <functionstat.csv> [/compareToFolder <input folder> /compareToFunctions <functionstat.csv>]");
            Console.WriteLine("   /InputFolder argument points to the recording output folder containing ETW files");
            Console.WriteLine("   /OutputFolder argument points to the functionstat.csv file the will containt the analysis report.");
            Console.WriteLine("            The output folder can be omitted and the report CSV is written to the input folder.");
            Console.WriteLine("   /CompareToFolder compares the one input folder to another input folder to compare profiles.");
            Console.WriteLine("            The compareToFolder can be omitted and the operators are compared.");
            Console.WriteLine("   /CompareToFunctions Comapres input folder against an already created report file.");
            Console.WriteLine("            The compareToFunctions can be omitted if it is specified then no compareToFolder");
            Console.WriteLine("            argument can be specified.");
            Console.WriteLine("- export /server /session <sessionId~outputfile> /output <output file> [/compareto <outputfile>]");
            Console.WriteLine("  Exports the specified profile as a CSV file");
            Console.WriteLine("  The file is formatted as an Excel CSV file and therefore located");
            Console.WriteLine("  side by side with the profile.");
            Console.WriteLine("  The /CompareTo parameter specifies a profile for comparison");
            Console.WriteLine();
            Console.WriteLine();
        }

        /// <summary>
        /// Builds a TraceSession from an optional "name=&gt;" prefix, a target path and options,
        /// stores it in s_Session, then waits on WaitForProcessAttach with -1.
        /// </summary>
        static void StartNewSession(String strCommand)
        {
            string prefix = "start session /";
            string sessionName = null;

            // For "web=>start session /..." the session name is "web" and the rest starts at
            // "start"; the name is not trimmed.
            if (strCommand.Contains("=>"))
            {
                int pos = strCommand.IndexOf("=>");
                sessionName = strCommand.Substring(0, pos);
                strCommand = strCommand.Substring(pos + 2);
            }

            // Cuts the prefix by length alone, so the text after "=>" must begin directly with
            // "start session /" with no spaces in between.
            strCommand = strCommand.Substring(prefix.Length);

            string operators = GetOperatorsArg(strCommand);
            string serverName = GetServerArg(strCommand);
            // The first argument is the target: for "\"C:\\a b\\x.exe\" /operators f",
            // ValidateArgumentString returns the quoted path and the quotes are trimmed off.
            string targetPath = ValidateArgumentString(strCommand).Trim(new char[] { '"' });

            // Only in config mode, a target that does not exist as given is retried relative to
            // the config file's folder and replaced only if that file exists.
            if (!File.Exists(targetPath) && s_ConfigFile != null)
            {
                string configRelativePath = Path.Combine(Path.GetDirectoryName(s_ConfigFile), targetPath);
                if (File.Exists(configRelativePath))
                {
                    targetPath = configRelativePath;
                }
            }

            string outputFilename = null;
            // An empty /attach value leaves outputFilename null, and TraceSession receives null
            // for it.
            string pid = GetAttachArg(strCommand);

            if (!string.IsNullOrEmpty(pid))
            {
                int id;

                // A non-numeric /attach value is matched as a substring of the process-name
                // column, so "w3" would match "w3wp"; the first matching row with a numeric id
                // wins.
                if (!Int32.TryParse(pid, out id))
                {
                    foreach (String strEntry in TraceSession.ListClr4Processes(serverName).Split(new char[] { '\n' }))
                    {
                        String strglrEntry = strEntry.TrimEnd(new char[] { '\r' });
                        System.Diagnostics.Trace.WriteLine(String.Format("Scanning: |{0}|, looking for name {1}", strglrEntry, pid));
                        String[] cols = strglrEntry.Split(new char[] { '\t' });
                        // Rows from ListClr4Processes are tab-separated; column 0 is the machine,
                        // 1 the process id, 4 the name and 6 the executable, and rows with fewer
                        // than 7 columns are skipped.
                        if (cols.Length >= 7)
                        {
                            String machine = cols[0];
                            String procId = cols[1];
                            String processName = cols[4];
                            String processExe = cols[6];

                            System.Diagnostics.Trace.WriteLine(String.Format(@"Looking at {0}:{1}, {2}, {3}", machine, procId, processName, processExe));

                            if (processName.Contains(pid))
                            {
                                if (Int32.TryParse(procId, out id))
                                {
                                    // The output name joins the executable column and the id; an
                                    // executable column of "app" and id 4120 give "app_4120".
                                    outputFilename = processExe + "_" + id.ToString();
                                    System.Diagnostics.Trace.WriteLine("Using location " + outputFilename);
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A numeric /attach value is compared against each row's parsed id for exact
                    // equality; with no matching row, outputFilename stays null.
                    foreach (String strEntry in TraceSession.ListClr4Processes(serverName).Split(new char[] { '\n' }))
                    {
                        String strglrEntry = strEntry.TrimEnd(new char[] { '\r' });
                        System.Diagnostics.Trace.WriteLine(String.Format("Scanning: |{0}|, looking for name {1}", strglrEntry, pid));
                        String[] cols = strglrEntry.Split(new char[] { '\t' });
                        if (cols.Length >= 7)
                        {
                            String machine = cols[0];
                            String procId = cols[1];
                            String processName = cols[4];
                            String processExe = cols[6];

                            System.Diagnostics.Trace.WriteLine(String.Format(@"Looking at {0}:{1}, {2}, {3}", machine, procId, processName, processExe));

                            int parsedId;
                            if (Int32.TryParse(procId, out parsedId))
                            {
                                if (parsedId == id)
                                {
                                    outputFilename = processExe + "_" + id.ToString();
                                    System.Diagnostics.Trace.WriteLine("Using location " + outputFilename);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Now start the new session.
            s_Session = new TraceSession(targetPath, sessionName, operators, serverName, outputFilename);

            // s_Session is assigned before this wait, so "$session" in later commands refers to
            // this session.
            bool success = s_Session.WaitForProcessAttach(-1);
        }

        /// <summary>
        /// The session is chosen by /session, or by /outputfile mapped through the session list, on
        /// the /server host or the localhost default.
        /// </summary>
        static void DisplaySessionInfo(String strCommand)
        {
            String serverName = GetServerArg(strCommand);
            String sessionId = GetSessionId(serverName, strCommand);

            WriteResultString(TraceSession.GetSessionInfo(serverName, sessionId));
        }

        /// <summary>
        /// This and the three listing methods below differ only in which TraceSession list they
        /// call; each prints the returned text in green followed by a blank line.
        /// </summary>
        static void DisplayTraceSessions(String strCommand)
        {
            String serverName = GetServerArg(strCommand);

            WriteResultString(TraceSession.ListTraceSessions(serverName));

            Console.WriteLine();
        }

        static void DisplayCLR4Processes(String strCommand)
        {
            String serverName = GetServerArg(strCommand);

            WriteResultString(TraceSession.ListClr4Processes(serverName));

            Console.WriteLine();
        }

        static void DisplayWebSites(String strCommand)
        {
            String serverName = GetServerArg(strCommand);

            WriteResultString(TraceSession.ListWebSites(serverName));

            Console.WriteLine();
        }

        static void DisplayAppPools(String strCommand)
        {
            String serverName = GetServerArg(strCommand);

            WriteResultString(TraceSession.ListAppPools(serverName));

            Console.WriteLine();
        }

        /// <summary>
        /// Needs a resolvable session; the action flag is then tested with Contains in the order
        /// /start, /stop, /detach, so the first one present in the text wins.
        /// </summary>
        static void DoRecording(String strCommand)
        {
            string serverName = GetServerArg(strCommand);

            String strSessionId = GetSessionId(serverName, strCommand);

            // Neither /session nor a matching /outputfile gave an id, so only the help text is
            // shown.
            if (strSessionId == null)
            {
                ShowHelp();
                return;
            }

            if (strCommand.Contains("/start"))
            {
                TraceSession.StartRecording(serverName, strSessionId);
            }
            else if (strCommand.Contains("/stop"))
            {
                TraceSession.StopRecording(serverName, strSessionId);
                // Read the session info so that we know were the results were saved.
                String recordResult = ExtractOutputRedirectionFromSessionInfo(serverName, strSessionId);
                // After stopping, the output location comes from the session info; nothing is
                // printed if that info has fewer than two lines.
                if (recordResult != null)
                    WriteResultString(String.Format("The profile has been written to {0}", recordResult));
            }
            else if (strCommand.Contains("/detach"))
            {
                TraceSession.Detach(serverName, strSessionId);
            }
            else
            {
                ShowHelp();
                return;
            }
        }

        /// <summary>
        /// Takes the last tab-separated column of the second line of GetSessionInfo; for
        /// "h\n7\tC:\\out\r\n" it returns "C:\\out", and it returns null when there is no second
        /// line.
        /// </summary>
        static string ExtractOutputRedirectionFromSessionInfo(string serverName, string strSessionId)
        {
            string[] info = TraceSession.GetSessionInfo(serverName, strSessionId).Split(new char[] { '\n' });
            if (info.Length >= 2)
            {
                string[] args = info[1].Split(new char[] { '\t' });
                return args[args.Length - 1].TrimEnd(new char[] { '\r', '\n' });
            }
            return null;
        }

        /// <summary>
        /// Resolves where a recorded profile lives, opens it or compares it with another one, and
        /// writes a CSV of functions only when /output is given.
        /// </summary>
        static void DoReport(String strCommand)
        {
            String profileLocation = null;
            String compareto = null;
            String outputLocation = null;

            String serverName = GetServerArg(strCommand);
            String profileSource = GetSessionId(serverName, strCommand);

            // Without a resolvable session, the first argument is taken as the profile location
            // itself, with surrounding quotes removed.
            if (profileSource == null)
            {
                profileLocation = ValidateArgumentString(strCommand).Trim(new char[] { '"' });
                outputLocation = GetOutputArg(strCommand);
                compareto = GetCompareToArg(strCommand);
            }
            else
            {
                profileLocation = ExtractOutputRedirectionFromSessionInfo(serverName, profileSource);
                outputLocation = GetOutputArg(strCommand);
                compareto = GetCompareToArg(strCommand);
            }

            // An empty or missing /compareto opens a single profile; otherwise the profile is
            // compared against the given reference.
            if (string.IsNullOrEmpty(compareto))
            {
                Profile p = TraceResult.OpenProfile(profileLocation);
                // Opening or comparing happens even without /output; the CSV step is the only one
                // that depends on it.
                if (outputLocation != null)
                {
                    p.ExportFunctionsAsCSV(outputLocation);
                }
            }
            else
            {
                Profile p = TraceResult.CompareProfiles(profileLocation, compareto);
                if (outputLocation != null)
                {
                    p.ExportFunctionsAsCSV(outputLocation);
                }
            }
        }

        /// <summary>
        /// Exports a profile using /output as the file name, read through GetExportOutputArg, so a
        /// quoted value keeps its leading quote.
        /// </summary>
        static void ExportProfile(String strCommand)
        {
            string outputFilename = GetExportOutputArg(strCommand);

            // The first argument names the profile source; text containing "~" is treated as a
            // session~output list, anything else as a directory.
            String sessionId = ValidateArgumentString(strCommand).Trim(new char[] { '"' });

            if (!sessionId.Contains("~"))
            {
                Profile p = TraceResult.OpenProfileFromDirectory(sessionId, outputFilename);
            }
            else
            {
                // Entries are split on commas with empty ones dropped; for "a~x,b~y" the list is
                // ["a~x","b~y"], and the whole list is passed on each pass of the loop.
                string[] al = sessionId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string session1 in al)
                {
                    TraceResult.OpenProfile((IEnumerable<string>)al, outputFilename);
                }
            }
        }

        /// <summary>
        /// Recycles the app pool named by /apppool on the /server host, or on the localhost
        /// default; a missing /apppool value is passed as an empty string.
        /// </summary>
        private static void RecycleAppPool(string strCommand)
        {
            string serverName = GetServerArg(strCommand);

            string appPoolName = GetAppPoolArg(strCommand);

            TraceSession.RecycleAppPool(serverName, appPoolName);
        }

        /// <summary>
        /// Pauses the command stream, which is mainly useful between config-file lines, for the
        /// /timeout value in milliseconds.
        /// </summary>
        private static void Sleep(string strCommand)
        {
            string serverName = GetServerArg(strCommand);

            int timeout;

            // A missing /timeout yields "", which fails TryParse and leads to the error message
            // instead of a sleep.
            if (int.TryParse(GetTimeoutArg(strCommand), out timeout))
            {
                Thread.Sleep(timeout);
            }
            else

                Console.Error.WriteLine("Error setting sleep timeout: " + strCommand);
        }

        private static void ShutdownAgent()
        {
            TraceSession.ShutdownAgent();
        }

        /// <summary>
        /// Attempts a shutdown first and ignores any failure, for example when no agent is running,
        /// then starts the agent executable from SpeedTraceConfiguration.TraceAgentPath.
        /// </summary>
        private static void RestartAgent()
        {
            try
            {
                TraceSession.ShutdownAgent();
            }
            catch
            {
                // this is nothing realy, this can just fail
            }

            ProcessStartInfo processStartInfo = new ProcessStartInfo(SpeedTraceConfiguration.TraceAgentPath);

            Process process = Process.Start(SpeedTraceConfiguration.TraceAgentPath);
        }

        /// <summary>
        /// With no /server option the default is "localhost:" plus TraceSession.ServerPort, for
        /// example "localhost:9000" if the port were 9000.
        /// </summary>
        static String GetServerArg(String command)
        {
            string argument = "/server ";
            string defaultServer = string.Format("localhost:{0}", TraceSession.ServerPort);
            return ExtractArgumentFromString(command, argument, defaultServer);
        }

        /// <summary>
        /// Returns the raw /output value without quote trimming, or null when the option is absent.
        /// </summary>
        static String GetExportOutputArg(String command)
        {
            string argument = "/output ";
            return ExtractArgumentFromString(command, argument, null);
        }

        /// <summary>
        /// The attach, timeout and app pool getters return "" rather than null when the option is
        /// absent, so callers test for emptiness.
        /// </summary>
        static String GetAttachArg(String command)
        {
            string argument = "/attach ";
            return ExtractArgumentFromString(command, argument, "");
        }

        static String GetTimeoutArg(String command)
        {
            string argument = "/timeout ";
            return ExtractArgumentFromString(command, argument, "");
        }

        static String GetAppPoolArg(String command)
        {
            string argument = "/apppool ";
            return ExtractArgumentFromString(command, argument, "");
        }

        /// <summary>
        /// Prefers /session; without it the /outputfile value is mapped to an id through the
        /// session list, and with neither option the result is null.
        /// </summary>
        static String GetSessionId(String serverName, String command)
        {
            string argument = "/session ";
            string sessionId = ExtractArgumentFromString(command, argument, null);
            if (sessionId == null)
            {
                argument = "/outputfile ";
                sessionId = ExtractArgumentFromString(command, argument, null);
                // When /outputfile is also absent, null is compared against each row and never
                // matches, so null is returned after the server has been queried.
                sessionId = FindSessionByOutput(serverName, sessionId);
                return sessionId;
            }

            sessionId = sessionId.Trim();
            // Replaces "$session" with the id of the session started earlier in this run; if none
            // was started, s_Session is null and this throws NullReferenceException, which the
            // caller's loop reports.
            if (sessionId.Contains("$session"))
            {
                sessionId = sessionId.Replace("$session", s_Session.SessionID);
            }
            return sessionId;
        }

        /// <summary>
        /// Scans ListTraceSessions rows as tab-separated "id, output, ..." and returns the id of
        /// the first row whose second column equals output exactly, with case counting; otherwise
        /// null.
        /// </summary>
        static String FindSessionByOutput(String serverName, String output)
        {
            foreach (String strEntry in TraceSession.ListTraceSessions(serverName).Split(new char[] { '\n' }))
            {
                String[] cols = strEntry.Trim(new char[] { '\r' }).Split(new char[] { '\t' });
                if (cols.Length >= 2)
                {
                    String sessionId = cols[0];
                    if (cols[1] == output)
                    {
                        return sessionId;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// This and the next two getters return null for an absent option, and otherwise strip
        /// surrounding quotes and any trailing CR/LF from the value.
        /// </summary>
        static String GetOperatorsArg(String command)
        {
            string argument = "/operators ";
            string value = ExtractArgumentFromString(command, argument, null);
            if (value == null)
            {
                return value;
            }
            return value.Trim(new char[] { '"' }).TrimEnd(new char[] { '\r', '\n' });
        }

        static String GetOutputArg(String command)
        {
            string argument = "/output ";
            string value = ExtractArgumentFromString(command, argument, null);
            if (value == null)
            {
                return value;
            }
            return value.Trim(new char[] { '"' }).TrimEnd(new char[] { '\r', '\n' });
        }

        static String GetCompareToArg(String command)
        {
            string argument = "/compareto ";
            string value = ExtractArgumentFromString(command, argument, null);
            if (value == null)
            {
                return value;
            }
            return value.Trim(new char[] { '"' }).TrimEnd(new char[] { '\r', '\n' });
        }

        /// <summary>
        /// Finds the first case-insensitive occurrence of parameter and returns the text after it
        /// up to the next " /" or the end; an absent parameter yields defaultValue.
        /// </summary>
        static String ExtractArgumentFromString(String command, String parameter, String defaultValue)
        {
            // Lower-casing only the search copy keeps the index valid for command, so the value is
            // returned in its original case.
            int parameterIndex = command.ToLower().IndexOf(parameter);

            if (parameterIndex >= 0)
            {
                // For "/session 12 /start" and "/session ", the value starts at index 9 and the
                // next " /" is at 11, giving "12".
                parameterIndex += parameter.Length;
                int end = command.IndexOf(" /", parameterIndex);
                // A quoted value ends at the next quote instead, so spaces and " /" inside quotes
                // are kept; the result keeps the opening quote but not the closing one.
                if (command[parameterIndex] == '"')
                {
                    end = command.IndexOf("\"", parameterIndex + 1);
                }
                // A missing end marker means the value runs to the end of the command, which also
                // covers an unclosed quote.
                if (end >= 0)
                {
                    return command.Substring(parameterIndex, (end - parameterIndex));
                }

                return command.Substring(parameterIndex);
            }

            // Callers pass null, "" or a server address here, which decides how they detect an
            // absent option.
            return defaultValue;
        }

        /// <summary>
        /// Returns the leading positional argument of an option string, which callers use as a
        /// path, profile location or session list.
        /// </summary>
        static String ValidateArgumentString(String command)
        {
            command = command.Trim();

            // A quoted argument is returned with both quotes included, so callers trim them; with
            // no closing quote the whole trimmed string is returned.
            if (command.StartsWith("\""))
            {
                int closingQuote = command.IndexOf("\"", 1);
                if (closingQuote >= 0)
                {
                    return command.Substring(0, closingQuote + 1);
                }

                return command;
            }

            // Searching from index 1 means a string that starts with " /" is not cut to nothing;
            // "C:\\p.etl /output x" gives "C:\\p.etl".
            int end = command.IndexOf(" /", 1);
            if (end >= 0)
            {
                return command.Substring(0, end);
            }

            return command;
        }
    }
}
