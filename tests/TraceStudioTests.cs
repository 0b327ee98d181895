using System;
using System.IO;
using System.Linq;
using App;
using Pelreza.SpeedTrace.Client.Configuration.Views;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceAgent.Configuration;
using Xunit;

namespace SpeedTrace.Tests
{
    /// <summary>
    /// Trace Studio (029, 039): its licence guard, the workspace file with its projects, and a trace
    /// project's document. (The main window itself can't be built while the shared blank image set
    /// holds a bitmap under the hidden name: see the README.)
    /// </summary>
    public class TraceStudioTests : IDisposable
    {
        [Fact]
        public void FromItsStartTheStudioMeetsTheLicenceDialog()
        {
            var info = new System.Diagnostics.ProcessStartInfo("mono", "Pelreza.SpeedTrace.SpeedTrace.exe")
            {
                WorkingDirectory = Programs.OutDir,
                UseShellExecute = false,
            };
            using (var studio = System.Diagnostics.Process.Start(info))
            {
                try
                {
                    bool shown = false;
                    Programs.WaitUntil(() => (shown = Programs.WindowTitles().Contains("\"Licensing\"")) || studio.HasExited,
                        "the studio's start showing the Licensing dialog");
                    Assert.True(shown, "the studio ended before it showed the Licensing dialog");
                }
                finally
                {
                    if (!studio.HasExited)
                        studio.Kill();
                }
            }
        }

        private readonly string _dir = Path.Combine(Path.GetTempPath(), "studio-tests-" + Guid.NewGuid().ToString("N"));

        public TraceStudioTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        [Fact]
        public void RefusedLicenceAsksTheStudioToShutDownAndEndOnClose()
        {
            var guard = new TraceLicenseGuard(null, "SpeedTrace", VersionInfo.VersionWithoutBuild, "x64");
            bool? forced = null;
            guard.Session.ShutdownRequested += (sender, force) => forced = force;

            Assert.False(guard.CheckLicense());
            Assert.Equal(0, TraceLicenseGuard.EvalDaysLeft);
            Assert.True(forced);
            Assert.True(LicenseDialog.ForceAgentShutdownOnClose);
        }

        [Fact]
        public void WorkspaceWithAFolderAndAProjectIsSavedAndReopened()
        {
            WorkspaceFolderMgr.RootPath = _dir;
            var root = new WorkspaceItem();
            var folder = new HiddenWorkspaceItem { Name = "Services", Guid = Guid.NewGuid() };
            folder.Parent = root;
            var settings = new ConfigurationXPT().Project;
            var project = new ProjectNode { Name = "service.xpt", FullPath = Path.Combine(_dir, "service.xpt"), TraceProject = settings, IsActive = true };
            project.Guid = new Guid(settings.GUID);
            project.Parent = folder;
            project.MarkClean();
            string workspace = Path.Combine(_dir, "studio.workspace");

            new WorkspaceFolderMgr().Save(root, workspace);
            WorkspaceFolderMgr reopened = new XmlFileStore<WorkspaceFolderMgr>(new WorkspaceFolderMgr(), workspace, null).LoadOrCreate();
            WorkspaceItem reopenedFolder = reopened.GetRoot().Children.Single();
            ProjectNode reopenedProject = (ProjectNode)reopenedFolder.Children.Single();
            reopenedProject.LoadProject();

            Assert.Equal("Services", reopenedFolder.Name);
            Assert.Equal(project.Guid, reopenedProject.Guid);
            Assert.Equal(Path.GetFullPath(project.FullPath), Path.GetFullPath(reopenedProject.FullPath));
            Assert.True(reopenedProject.IsActive);
            Assert.Equal(settings.GUID, reopenedProject.TraceProject.GUID);
        }

        [Fact]
        public void WorkspaceSavedFromAnUntaggedFolderStillShowsItsFolders()
        {
            WorkspaceFolderMgr.RootPath = _dir;
            var untagged = new HiddenWorkspaceItem { Name = "Workspace" };
            new HiddenWorkspaceItem { Name = "Services", Guid = Guid.NewGuid() }.Parent = untagged;
            string workspace = Path.Combine(_dir, "untagged.workspace");

            new WorkspaceFolderMgr().Save(untagged, workspace);
            WorkspaceFolderMgr reopened = new XmlFileStore<WorkspaceFolderMgr>(new WorkspaceFolderMgr(), workspace, null).LoadOrCreate();

            Assert.Contains("Services", reopened.GetRoot().Children.Select(folder => folder.Name));
        }

        [Fact]
        public void TraceDocumentShowsAProjectAndSavesItsSettings()
        {
            var settings = new ConfigurationXPT().Project;
            settings.Name = "calc.xpt";
            // The auto-save limits as the studio's options check sets them, a buffer count, and one filter entry.
            var process = settings.TargetComputer[0].TargetProcess[0];
            process.TraceBuffer.AutoSaveMaxSize = 104857600L;
            process.TraceBuffer.AutoSaveCacheSize = 52428800L;
            process.Count = "1";
            process.Filter.List.ListEntry = new[] { new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ListEntry { Value = "Calc.*", Included = true } };
            var node = new ProjectNode { Name = "calc.xpt", FullPath = Path.Combine(_dir, "calc.xpt"), TraceProject = settings };
            using (var document = new TraceConfigurationForm(settings))
            {
                IProjectDocument contract = document;
                contract.ProjectNode = node;
                bool? modified = null;
                contract.ModifiedChanged += (sender, wasModified) => modified = wasModified;
                contract.IsDirty = true;

                Assert.Equal("calc.xpt*", document.TabText);
                Assert.True(contract.CanClose());
                Assert.True(contract.SaveProject(true));
                Assert.False(contract.CanClose());
                Assert.False(modified);
            }
            var saved = ProjectConverter.LoadProject(node.FullPath);
            Assert.Equal(settings.GUID, saved.GUID);
            Assert.Equal("Calc.*", saved.TargetComputer[0].TargetProcess[0].Filter.List.ListEntry.Single().Value);
            Assert.Equal(settings.GUID, node.TraceProject.GUID);
        }

        /// <summary>A messages view and its tree; its translator's folder comes from the machine key, as no entry assembly gives it here.</summary>
        private (MessagesView, Infralution.Controls.VirtualTree.VirtualTree) NewMessagesView()
        {
            string key = SpeedTrace.Migration.Configuration.Constants.RegistryStart + VersionInfo.ProductNameAndVersion;
            File.WriteAllText(Path.Combine(_dir, "SpeedTrace.Migration.Configuration.exe"), "");
            using (var machine = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(key))
                machine.SetValue("InstallationPath", _dir);
            var view = new MessagesView();
            using (var machine = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key, true))
                machine.DeleteValue("InstallationPath");
            Assert.NotEqual(IntPtr.Zero, view.Handle);
            return (view, (Infralution.Controls.VirtualTree.VirtualTree)typeof(MessagesView).GetField("virtualTree1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(view));
        }

        [Fact]
        public void AMessageGivenToTheMessagesViewIsShownAsARow()
        {
            var (view, tree) = NewMessagesView();
            using (view)
            {
                view.WarningMessaging("Session initialization", "Removing TraceSession");
                tree.UpdateRows();

                Assert.Equal(new[] { "Removing TraceSession" }, tree.RootRow.ChildItems.Cast<TraceInfo>().Select(message => message.Description));
            }
        }

        [Fact]
        public void AMessageIsShownWithoutAnotherRefreshOfTheMessagesView()
        {
            var (view, tree) = NewMessagesView();
            using (view)
            {
                Assert.Equal(0, tree.RootRow.NumChildren);
                view.ErrorMessaging("Session initialization", "Removing TraceSession");

                Assert.Equal(1, tree.RootRow.NumChildren);
            }
        }

        [Fact]
        public void TraceDocumentReportsAProjectItCannotShow()
        {
            var settings = new ConfigurationXPT().Project;
            settings.TargetComputer[0].TargetProcess[0].TraceBuffer.AutoSaveMaxSize = 104857600L;
            settings.TargetComputer[0].TargetProcess[0].Count = "many";
            string log = MainForm.AppTracer.Root;
            MainForm.AppTracer.Root = _dir;
            try { new TraceConfigurationForm(settings).Dispose(); }
            finally { MainForm.AppTracer.Root = log; }
            Assert.Contains("FormatException", string.Concat(Directory.GetFiles(_dir, "*.log").Select(File.ReadAllText)));
        }

        [Fact]
        public void TheAssemblyBrowserLoadsASecondFileItIsGiven()
        {
            string first = Path.Combine(Programs.OutDir, "CallUrl2.exe"), second = Path.Combine(Programs.OutDir, "MetaDataTokenTest.exe");
            using (var browser = new Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.ReflectionTreeForm())
            {
                Func<string, object> field = name => browser.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(browser);
                browser.AssemblyString = first;
                browser.AssemblyString = second;

                Assert.Equal(new object[] { second }, ((System.Collections.IDictionary)field("myRoot")).Keys.Cast<object>());
            }
        }

        [Fact]
        public void TheAssemblyBrowserLoadsTheReferencesOfAReferencedAssembly()
        {
            string nested = Path.Combine(Programs.OutDir, "Microsoft.VisualStudio.Imaging.Interop.14.0.DesignTime.dll");
            using (var browser = new Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.ReflectionTreeForm())
            {
                Func<string, object> field = name => browser.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(browser);
                browser.AssemblyString = Path.Combine(Programs.OutDir, "envdte.dll");
                ((System.Windows.Forms.MenuItem)field("menuItemLoadReferencedAssemblies")).PerformClick();

                Assert.Contains(nested, ((System.Collections.ArrayList)field("m_Modules")).Cast<string>());
            }
        }

        [Fact]
        public void TheAssemblyBrowserClosesItsProgressAndReportsAChosenReferenceItCannotLoad()
        {
            // An assembly whose reference (Gone) is no longer there.
            var compiler = new Microsoft.CSharp.CSharpCodeProvider();
            string gone = Path.Combine(_dir, "Gone.dll"), user = Path.Combine(_dir, "User.dll");
            Assert.False(compiler.CompileAssemblyFromSource(new System.CodeDom.Compiler.CompilerParameters(new string[0], gone), "public class Gone { }").Errors.HasErrors);
            Assert.False(compiler.CompileAssemblyFromSource(new System.CodeDom.Compiler.CompilerParameters(new[] { gone }, user), "public class User { public static object Make() { return new Gone(); } }").Errors.HasErrors);
            File.Delete(gone);
            using (var browser = new Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.ReflectionTreeForm())
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                Func<string, object> field = name => browser.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static).GetValue(browser);
                browser.AssemblyString = user;
                var tree = (Infralution.Controls.VirtualTree.VirtualTree)field("virtualTree1");
                tree.SelectedItem = ((System.Collections.IDictionary)field("myRoot"))[user];
                // Loads the reference Gone, as chosen in the dialog.
                timer.Tick += (sender, e) =>
                {
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.AssemblyDependencyDialog>().FirstOrDefault();
                    if (dialog == null)
                        return;
                    timer.Stop();
                    dialog.DialogResult = System.Windows.Forms.DialogResult.OK;
                };
                timer.Start();
                string log = MainForm.AppTracer.Root;
                MainForm.AppTracer.Root = _dir;
                try { ((System.Windows.Forms.MenuItem)field("menuItemLoadSelectedAssemblies")).PerformClick(); }
                finally { MainForm.AppTracer.Root = log; }

                Assert.False(((System.Windows.Forms.Form)field("progressPanel")).Visible, "the progress window stayed open");
                Assert.Contains("FileNotFoundException", string.Concat(Directory.GetFiles(_dir, "*.log").Select(File.ReadAllText)));
            }
        }
    }
}
