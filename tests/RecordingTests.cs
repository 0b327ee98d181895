using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Serialization;
using IPTraceRemoteObject;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceAgentSecurityV1_0;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.Recording;
using Pelreza.SpeedTrace.TraceAgent;
using Pelreza.SpeedTrace.TraceAgent.RemoteObject;
using Xunit;

namespace SpeedTrace.Tests
{
    /// <summary>
    /// The recording jobs. TraceSession's licence check refuses on this machine, so the jobs
    /// behind it are driven as TraceSession drives them: its messages, through AgentCommunicator,
    /// to the agent program of out/.
    /// </summary>
    public class RecordingTests : IClassFixture<RecordingTests.Agent>
    {
        private readonly Agent agent;

        public RecordingTests(Agent agent)
        {
            this.agent = agent;
        }

        /// <summary>
        /// The agent program, started in a folder of its own whose configuration gives it a free
        /// port and whose IIS configuration has one site and two pools.
        /// </summary>
        public sealed class Agent : IDisposable
        {
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "agent-" + Guid.NewGuid().ToString("N"));
            public readonly int Port;
            private readonly Process process;

            public Agent()
            {
                Directory.CreateDirectory(Path.Combine(Folder, "system32", "inetsrv", "config"));
                File.WriteAllText(Path.Combine(Folder, "system32", "inetsrv", "config", "applicationHost.config"),
                    "<configuration><system.applicationHost><applicationPools><add name='DefaultAppPool' managedRuntimeVersion='v4.0' />" +
                    "<add name='Shop' autoStart='false'><processModel identityType='SpecificUser' userName='shop' /></add></applicationPools>" +
                    "<sites><site name='Default Web Site' id='1'><application path='/' applicationPool='Shop'><virtualDirectory path='/' physicalPath='/srv/www' />" +
                    "</application><bindings><binding protocol='http' bindingInformation='*:8080:' /></bindings></site></sites></system.applicationHost></configuration>");
                Port = WriteConfiguration(Folder);
                process = Start(Folder, "mono", "\"" + Path.Combine(Programs.OutDir, "TraceAgent.exe") + "\"", info => info.EnvironmentVariables["windir"] = Folder);
                WaitForAgent(Port, "the agent program of the tests").Dispose();
            }

            public AgentCommunicator Connect(string sessionId = "0")
            {
                var com = new AgentCommunicator("localhost", Port, false) { SessionId = sessionId };
                Assert.True(com.SendRegistrationMessage(), "the agent did not answer the registration");
                return com;
            }

            public void Dispose()
            {
                if (!process.HasExited)
                    process.Kill();
                Directory.Delete(Folder, true);
            }
        }

        internal static int FreePort()
        {
            using (var probe = new UdpClient(0))
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        }

        internal static int WriteConfiguration(string folder)
        {
            int port = FreePort();
            using (var file = File.Create(Path.Combine(folder, "SpeedTraceConfiguration.xml")))
                new XmlSerializer(typeof(TraceAgentConfiguration)).Serialize(file, new TraceAgentConfiguration { Port = port, SchemaVersion = TraceAgentConfigurationConverter.LatestVersion });
            return port;
        }

        internal static Process Start(string folder, string file, string arguments, Action<ProcessStartInfo> setUp = null)
        {
            var info = new ProcessStartInfo(file, arguments) { UseShellExecute = false, WorkingDirectory = folder, RedirectStandardOutput = true, RedirectStandardError = true };
            setUp?.Invoke(info);
            return Process.Start(info);
        }

        /// <summary>Waits for the agent's first answer to YouThere; fails naming the agent when none comes.</summary>
        internal static AgentCommunicator WaitForAgent(int port, string agent)
        {
            var com = new AgentCommunicator("localhost", port, false);
            try
            {
                Programs.WaitUntil(() => com.SendMessageWaitResponse(null, com.CreateMsgTypeMessage(Msg.s_YouThere), out _, 500),
                    agent + " answering " + Msg.s_YouThere + " on port " + port);
                return com;
            }
            catch
            {
                com.Dispose();
                throw;
            }
        }

        private static object Send(AgentCommunicator com, object message)
        {
            object response;
            Assert.True(com.SendMessageWaitResponse(null, message, out response, (int)Programs.Bound.TotalMilliseconds), "the agent did not answer " + message);
            return response;
        }

        /// <summary>
        /// What TraceSession sends for TraceController's example project and an attach to target.
        /// </summary>
        private static string ProjectXml(string target)
        {
            var serializer = new XmlSerializer(typeof(Project));
            Project project;
            using (var file = File.OpenRead(Path.Combine(Programs.OutDir, "Attach.xpt")))
                project = (Project)serializer.Deserialize(file);
            project.TargetComputer[0].TargetProcess[0].Name = target;
            project.TargetComputer[0].TargetProcess[0].Advanced.TestAutomation = new ProjectTargetComputerTargetProcessAdvancedTestAutomation();
            var text = new StringWriter();
            serializer.Serialize(text, project);
            return text.ToString();
        }

        private static UDP_RSState WaitFor(BlockingCollection<UDP_RSState> states, Msg.EnumState state)
        {
            UDP_RSState received;
            while (states.TryTake(out received, Programs.Bound))
            {
                if (received.RemoteServerState == state)
                    return received;
            }
            throw new TimeoutException("the agent reported no " + state + " within " + Programs.Bound.TotalSeconds + " s");
        }

        /// <summary>Sends the project for this process and waits until the agent reports it attached.</summary>
        private static BlockingCollection<UDP_RSState> Attach(AgentCommunicator com, Func<string, string> project)
        {
            var states = new BlockingCollection<UDP_RSState>();
            com.AddMessageListener(typeof(UDP_RSState), (c, info) =>
            {
                states.Add((UDP_RSState)info._objectReceived);
                info._beginInvoke_delegate(new UDP_Ack());
            });
            int pid = Process.GetCurrentProcess().Id;
            string reply = (string)Send(com, new StringClass { content = project(ProjectXml("tests_" + pid)) });
            Assert.StartsWith(Msg.s_ConfigOK + "$", reply);
            com.SessionId = reply.Split('$')[1];
            Assert.Equal((uint)pid, WaitFor(states, Msg.EnumState.SERVER_STATE_ATTACHED).ProcessID);
            return states;
        }

        [Fact]
        public void SessionAttachesRecordsStopsSavesItsTraceAndDetaches()
        {
            using (var com = agent.Connect())
            {
                var states = Attach(com, xml => xml);
                int pid = Process.GetCurrentProcess().Id;

                Assert.IsType<UDP_Ack>(Send(com, com.CreateMsgTypeMessage(Msg.s_Start, 0)));
                WaitFor(states, Msg.EnumState.SERVER_STATE_RECORDING);
                Thread.Sleep(300);
                Assert.IsType<UDP_Ack>(Send(com, com.CreateMsgTypeMessage(Msg.s_Stop, 0)));
                WaitFor(states, Msg.EnumState.SERVER_STATE_STOPPED);
                string traceFile = WaitFor(states, Msg.EnumState.STATE_TRACE_SAVED).TraceFile;
                Assert.Contains(pid.ToString(), File.ReadLines(traceFile).First());
                Assert.True(File.ReadLines(traceFile).Count() > 4, "no samples in " + traceFile);

                Assert.IsType<UDP_Ack>(Send(com, com.CreateMsgTypeMessage(Msg.s_ClearConfig, 0)));
                WaitFor(states, Msg.EnumState.SERVER_STATE_DETACHED);
            }
        }

        [Fact]
        public void AProjectWithoutSystemEventsAttaches()
        {
            using (var com = agent.Connect())
            {
                var states = Attach(com, xml => xml.Replace("<SystemEvents />", ""));
                Assert.IsType<UDP_Ack>(Send(com, com.CreateMsgTypeMessage(Msg.s_ClearConfig, 0)));
                WaitFor(states, Msg.EnumState.SERVER_STATE_DETACHED);
            }
        }

        [Fact]
        public void ProjectThatCantBeReadIsRefusedAndAMissingAgentDoesNotAnswer()
        {
            using (var com = agent.Connect())
                Assert.StartsWith(Msg.s_ConfigNotOK + "$0$", (string)Send(com, new StringClass { content = "<Project><TargetComputer>" }));
            using (var nobody = new AgentCommunicator("localhost", FreePort(), false))
            {
                object response;
                Assert.False(nobody.SendMessageWaitResponse(null, nobody.CreateMsgTypeMessage("ListAppPools"), out response, 300));
            }
        }

        [Fact]
        public void ProcessListNamesTheClrProcessesOfThisMachine()
        {
            using (var com = agent.Connect())
            {
                string[] rows = ((string)Send(com, com.CreateMsgTypeMessage("GetClr4Processes"))).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(ClrProcessInfo.GetHeaderInfo(), rows[0]);
                Assert.Contains(rows.Skip(1).Select(row => new ClrProcessInfo(row)), p => p.ProcessId == Process.GetCurrentProcess().Id && p.Machine == Environment.MachineName);
            }
        }

        [Fact]
        public void WebSitesAndAppPoolsComeFromTheIisConfiguration()
        {
            using (var com = agent.Connect())
            {
                string[] sites = ((string)Send(com, com.CreateMsgTypeMessage("ListWebSites"))).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                var site = new WebSiteEntity(sites[1]);
                Assert.Equal(new[] { "Shop", "/srv/www", "Default Web Site", "Started", "1", "http", "8080" }, new[] { site.AppPool, site.Path, site.SiteName, site.SiteState, site.SiteId, site.Protocol, site.Port });
                string[] pools = ((string)Send(com, com.CreateMsgTypeMessage("ListAppPools"))).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(new[] { "DefaultAppPool\tTrue\tv4.0\tApplicationPoolIdentity\t", "Shop\tFalse\t\tSpecificUser\tshop" }, pools.Skip(1).Select(p => new AppPoolEntity(p).ToString()));
            }
        }

        [Fact]
        public void RecycleFindsThePoolByName()
        {
            Environment.SetEnvironmentVariable("windir", agent.Folder);
            ConfigLoader.RecycleApplicationPool("Shop");
            Assert.Throws<ArgumentException>(() => ConfigLoader.RecycleApplicationPool("NoSuchPool"));
        }

        [Fact]
        public void ControllerScriptCommandsMeetTheLicenceAndRefuse()
        {
            string[] commands =
            {
                "start session /test.xpt /attach 1", "get session status /session 1", "list sessions /", "list processes /",
                "list websites /", "list apppools /", "recording /session 1 /start", "recording /session 1 /stop",
                "recording /session 1 /detach", "recycle /apppool Shop", "sleep /timeout 10", "shutdown agent /",
                "report /run.speedtrace /output run.csv", "report /run.speedtrace /compareto ref.speedtrace", "# the end"
            };
            string script = Path.Combine(agent.Folder, "commands.txt");
            File.WriteAllLines(script, commands);
            string output = Programs.Run("TraceController.exe", "\"" + script + "\"").Output;
            Assert.Equal(commands.Length, CountOf(output, "ERROR:"));
            Assert.Equal(commands.Length + 2, CountOf(output, "System.NotSupportedException: Invalid license!"));
        }

        [Fact]
        public void ControllerPromptCommandsAndQuitMeetTheLicence()
        {
            using (Process controller = Start(Programs.OutDir, "mono", "TraceController.exe", info => info.RedirectStandardInput = true))
            {
                var output = new System.Text.StringBuilder();
                controller.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
                controller.BeginOutputReadLine();
                controller.StandardInput.WriteLine("list processes /");
                controller.StandardInput.WriteLine("q");
                try
                {
                    Programs.WaitUntil(() => { lock (output) return CountOf(output.ToString(), "Invalid license!") >= 2; },
                        "TraceController printing its refusals of the command and of q");
                    lock (output)
                        Assert.Equal(2, CountOf(output.ToString(), "Invalid license!"));
                    Assert.False(controller.HasExited);
                }
                finally
                {
                    controller.Kill();
                }
            }
        }

        [Fact]
        public void LaunchAgentStartsTheAgentAndShutdownEndsIt()
        {
            string folder = Path.Combine(agent.Folder, "launch");
            Directory.CreateDirectory(folder);
            int port = WriteConfiguration(folder);
            File.WriteAllText(Path.Combine(folder, "launch.txt"), "launch agent /\n");
            // not through Programs.Run, which reads to the end of an output the agent keeps open; the controller
            // and the agent it starts write to the runner's own output, as a pipe that no one reads can stop the agent
            using (Process controller = Start(folder, "mono", "\"" + Path.Combine(Programs.OutDir, "TraceController.exe") + "\" launch.txt", info => { info.RedirectStandardOutput = false; info.RedirectStandardError = false; }))
                Assert.True(controller.WaitForExit((int)Programs.Bound.TotalMilliseconds), "TraceController did not end after launch agent");
            using (AgentCommunicator com = WaitForAgent(port, "the agent that launch agent started"))
            {
                Assert.IsType<UDP_Ack>(Send(com, com.CreateMsgTypeMessage(Msg.s_SelfTermination)));
                Programs.WaitUntil(() => !com.SendMessageWaitResponse(null, com.CreateMsgTypeMessage(Msg.s_YouThere), out _, 500),
                    "the agent ending after " + Msg.s_SelfTermination);
            }
        }

        private static int CountOf(string text, string part)
        {
            int count = 0;
            for (int at = text.IndexOf(part); at >= 0; at = text.IndexOf(part, at + 1))
                count++;
            return count;
        }
    }
}
