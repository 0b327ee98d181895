using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using JetBrains.ActionManagement;
using JetBrains.Application.DataContext;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using Microsoft.CSharp;
using Pelreza.Common.DataProvider;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.Recording;
using Pelreza.SpeedTrace.TestAutomation.Resharper.UnitTesting;
using Profiling;
using Xunit;

namespace SpeedTrace.Tests
{
    public class OverheadCalibratorTests
    {
        [Fact]
        public void WithoutArgumentsItPromptsThenShowsItsHelp()
        {
            // Its prompt and help are texts of its hidden table (blank here): two lines, both empty.
            var info = new ProcessStartInfo("mono", "OverheadCalibrator.exe")
            {
                WorkingDirectory = Programs.OutDir,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (var process = Process.Start(info))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                process.StandardInput.WriteLine();
                process.StandardInput.Close();
                Assert.True(process.WaitForExit((int)Programs.Bound.TotalMilliseconds), "OverheadCalibrator did not end after Enter");
                Assert.Equal(Environment.NewLine + Environment.NewLine, output.Result);
                Assert.Equal(0, process.ExitCode);
            }
        }

        [Fact]
        public void ACalibrationThatFailsSaysWhyAndEndsWithAFailureCode()
        {
            // With arguments its mode keyword (a hidden text, blank here) stops the run before it measures.
            var info = new ProcessStartInfo("mono", "OverheadCalibrator.exe 300 15 x")
            {
                WorkingDirectory = Programs.OutDir,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var process = Process.Start(info))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEndAsync();
                process.StandardInput.WriteLine();
                process.StandardInput.Close();
                Assert.True(process.WaitForExit((int)Programs.Bound.TotalMilliseconds), "OverheadCalibrator did not end after Enter");
                Assert.NotEqual("", error.Result.Trim());
                Assert.Equal(1, process.ExitCode);
            }
        }

        [Fact]
        public void SamplerMeasuresEachStageWithinTheGivenTime()
        {
            var reports = new List<ProfilerMeasurement>();
            var clock = Stopwatch.StartNew();
            ProfilerMeasurement m = ProfilerSampler.MeasureProfilerOverhead(300, reports.Add, true, true);
            Assert.InRange(clock.ElapsedMilliseconds, 300, 5000);
            Assert.Equal(4, reports.Count);
            Assert.All(reports, r => Assert.Same(m, r));
            // Reading the CPU time is a system call: it costs the counter ticks, where the hooks may not.
            Assert.True(m.CPUTime > 0);
            Assert.True(m.CPUTime > m.CPUCallOverheadEnter);
        }
    }

    public class MetaDataTokenTestTests
    {
        static readonly string Exe = Path.Combine(Programs.OutDir, "MetaDataTokenTest.exe");

        [Fact]
        public void ItResolvesTheTokenOfItsListFactoryMethod()
        {
            int token = Assembly.LoadFrom(Exe).GetType("MetaDataTokenTest.Program+ListFactory").GetMethod("CreateList").MetadataToken;

            var (code, output) = Programs.Run("MetaDataTokenTest.exe", "");

            Assert.Equal(0, code);
            string[] lines = output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("Method Token:" + token + " \t AssemblyPath: " + Exe, lines[0]);
            Assert.StartsWith("MetaDataTokenTest/Program.ListFactory/CreateList/System.Int32 arg1~ ", lines[1]);
            Assert.Contains("/" + token.ToString("x") + "/", lines[1]);
        }

        [Fact]
        public void TypeTreeGroupsFiltersAndSortsTheMembers()
        {
            var resolver = new AssemblyTypeResolver(Exe);

            ITypeNode module = resolver.GetInfoTree("CreateList");
            Assert.Equal(Exe, module.DisplayText);
            ITypeNode ns = Assert.Single(module.Children);
            Assert.Equal("MetaDataTokenTest", ns.DisplayText);
            ITypeNode cls = Assert.Single(ns.Children);
            Assert.False(cls.IsPublic);
            ITypeNode method = Assert.Single(cls.Children);
            Assert.StartsWith("CreateList(", method.DisplayText);
            Assert.Same(cls, method.Parent);

            ITypeNode program = resolver.GetInfoTree(null).SearchChild("MetaDataTokenTest").SearchChild("Program");
            var names = program.Children.Select(c => c.DisplayText.Substring(0, c.DisplayText.IndexOf('('))).ToList();
            Assert.Equal(new[] { ".ctor", ".ctor", "GetMethodSignature", "Main", "SampleMethod", "TestMethods" }, names);
            Assert.Equal(new[] { true, false, false, true, false, false }, program.Children.Select(c => c.IsPublic));
        }
    }

    public class DataProviderHostTests
    {
        // A provider add-in as a customer would write one: it logs its calls to the file its
        // configuration names.
        const string ProviderSource = @"
using System.IO;
public class LoggingProvider : Pelreza.SpeedTrace.Agent.Tracing.DataProvider.IDataProvider
{
    string log;
    public string FileExtension { get { return ""umk""; } }
    public void Initialize(int processId, Stream configuration)
    {
        log = new StreamReader(configuration).ReadToEnd();
        File.AppendAllText(log, ""Initialize "" + processId + ""\n"");
    }
    public void StartTracing() { File.AppendAllText(log, ""StartTracing\n""); }
    public void StopTracing() { File.AppendAllText(log, ""StopTracing\n""); }
    public void Shutdown() { File.AppendAllText(log, ""Shutdown\n""); }
    public void Dispose() { }
}";

        [Fact]
        public void StartedAsTheAgentStartsItItRunsProvidersOverTcp()
        {
            string providers = Directory.CreateDirectory(Path.Combine(Programs.OutDir, "Providers")).FullName;
            string providerDll = Path.Combine(providers, "LoggingProvider.dll");
            var options = new CompilerParameters(new[] { Path.Combine(Programs.OutDir, "SpeedTrace.Library.dll") }, providerDll);
            CompilerResults built = new CSharpCodeProvider().CompileAssemblyFromSource(options, ProviderSource);
            Assert.False(built.Errors.HasErrors);
            string log = Path.GetTempFileName();

            // The agent passes the traced process id as both id and port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int pid = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var host = Process.Start(new ProcessStartInfo("mono", "SpeedTraceDataProvider.exe " + string.Format("-pid {0} -port {0} -objectsIdle {0}", pid))
            {
                WorkingDirectory = Programs.OutDir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            try
            {
                // The object's URI is hidden text (blank here), so it is served at the channel's root.
                var service = (IDataProviderService)Activator.GetObject(typeof(IDataProviderService), "tcp://127.0.0.1:" + pid + "/");
                Programs.WaitUntil(() =>
                {
                    try { return service.Test(); }
                    catch (System.Runtime.Remoting.RemotingException) { return false; }
                    catch (SocketException) { return false; }
                }, "the data-provider host answering on port " + pid);

                Assert.False(service.Run("none", ""));
                Assert.True(service.Run("UMK", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(log))));
                service.StartRecording();
                service.StopRecording();
                service.Dispose();

                Assert.True(host.WaitForExit((int)Programs.Bound.TotalMilliseconds), "the data-provider host did not end after Dispose");
                Assert.Equal("Initialize " + pid + "\nStartTracing\nStartTracing\nStopTracing\nShutdown\n", File.ReadAllText(log));
            }
            finally
            {
                if (!host.HasExited) host.Kill();
                File.Delete(log);
                Directory.Delete(providers, true);
            }
        }
    }

    public class ResharperPluginTests
    {
        // The host's part: ReSharper calls an action's Update and Execute with its data context.
        class Solution : ISolution
        {
        }

        class DataContext : IDataContext
        {
            readonly ISolution solution;
            public DataContext(ISolution solution) { this.solution = solution; }
            public T GetData<T>(DataConstant<T> constant) where T : class
            {
                return (object)constant == DataConstants.SOLUTION ? (T)solution : null;
            }
        }

        [Fact]
        public void HostRunsTheActionsWhileASolutionIsOpen()
        {
            var start = new A_TestAction();
            var detach = new B_TestAction();
            var none = new DataContext(null);
            var open = new DataContext(new Solution());
            Assert.False(start.Update(none, new ActionPresentation(), () => true));
            Assert.True(start.Update(open, new ActionPresentation(), () => true));
            Assert.True(detach.Update(open, new ActionPresentation(), () => true));

            start.Execute(none, () => { });
            detach.Execute(open, () => { });
            Assert.Null(A_TestAction.TheTraceSession);

            // With the project file beside the plug-in, Execute starts a recording session: the
            // recording API's licence check refuses it on this machine.
            string project = Path.Combine(Path.GetDirectoryName(typeof(A_TestAction).Assembly.Location), "Resharper.TaskRunner.xpt");
            File.WriteAllText(project, "<Project />");
            try
            {
                var refused = Assert.Throws<TypeInitializationException>(() => start.Execute(open, () => { }));
                Assert.Equal(typeof(TraceSession).FullName, refused.TypeName);
                Assert.IsType<NotSupportedException>(refused.InnerException);
                Assert.Null(A_TestAction.TheTraceSession);
            }
            finally
            {
                File.Delete(project);
            }
        }
    }
}
