namespace App
{
    /// <summary>
    /// This class communicates with the <see cref="ReflectionTreeForm"/> class for browsing a specified assembly,
    /// however these classes run within their own application domain as the
    /// tree-window browses the given assembly and needs to free it upon closure.
    /// </summary>
    public class ReflectionTreeHost
    {
        /// <summary>
        /// Create a host for a ReflectionTree.
        /// </summary>
        public ReflectionTreeHost()
        {
        }

        System.AppDomain reflectionDomain;
        System.AppDomain ReflectionDomain
        {
            get
            {
                bool createDomain = false;
                try
                {
                    // A missing domain, or one already being unloaded, is replaced with a new one.
                    // Any exception from the check is swallowed, and the finally block creates the
                    // domain only when a flag was set.
                    if (reflectionDomain == null) createDomain = true;
                    else if (reflectionDomain.IsFinalizingForUnload()) createDomain = true;
                }
                catch
                {
                }
                finally
                {
                    if (createDomain)
                    {
                        reflectionDomain = System.
                            AppDomain.CreateDomain("Reflection Viewer AppDomain");
                    }
                }
                return reflectionDomain;
            }
        }

        Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.ReflectionTreeForm treeForm =
			new Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.ReflectionTreeForm();
        Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.ReflectionTreeForm TreeForm
        {
            get
            {
                try
                {
                    if (treeForm == null) throw new System.Exception("Null Read");
                    return treeForm;
                }
                catch
                {
                    // A null form is rebuilt inside the reflection domain, so the browsed assembly
                    // loads there rather than here and can be released by unloading that domain.
                    // The caller gets a cross-domain proxy, and "as" yields null if the created
                    // object is not a ReflectionTreeForm.
                    treeForm = ReflectionDomain.
                        CreateInstanceAndUnwrap(
                        typeof(Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.
                        ReflectionTreeForm).Assembly.FullName,
                        typeof(Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.
                        ReflectionTreeForm).FullName) as Pelreza.SpeedTrace.TraceAgent.
                        UserInterfacePro.ReflectionTreeForm;
                    return treeForm;
                }
            }
            set
            {
                treeForm = value;
            }
        }

        /// <summary>
        /// Allow this ReflectionTree to create filter.
        /// </summary>
        public bool FromFilter
        {
            set
            {
                TreeForm.FromFilter = value;
            }
            get
            {
                // If the form cannot be reached, the getter reports false instead of throwing.
                try { return TreeForm.FromFilter; }
                catch { return false; }
            }
        }

        /// <summary>
        /// Allow this ReflectionTree to show triggers.
        /// </summary>
        public bool FromTrigger
        {
            set
            {
                TreeForm.FromTrigger = value;
            }
            get
            {
                try { return TreeForm.FromTrigger; }
                catch { return false; }
            }
        }

        /// <summary>
        /// Get or set the assembly that this ReflectionTree browses.
        /// </summary>
        public string TargetAssembly
        {
            get
            {
                string returnString = null;
                try { returnString = TreeForm.AssemblyString; }
                catch { TreeForm = null; }
                return returnString;
            }
            set
            {
                // If the first attempt fails, the form is recreated in the reflection domain and
                // the assignment is tried once more.
                try { TreeForm.AssemblyString = value; }
                catch
                {
                    try
                    {
                        TreeForm = ReflectionDomain.
                            CreateInstanceAndUnwrap(
                            typeof(Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.
                            ReflectionTreeForm).Assembly.FullName,
                            typeof(Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.
                            ReflectionTreeForm).FullName) as Pelreza.SpeedTrace.TraceAgent.
                            UserInterfacePro.ReflectionTreeForm;
                        TreeForm.AssemblyString = value;
                    }
                    catch (System.BadImageFormatException badFormat)
                    {
                        // A BadImageFormatException means the chosen file could not be loaded as
                        // an assembly. The user is shown a message built from resource strings
                        // around the path, the exception is logged, and the form is closed.
                        string errorMsg = StringResources.DecodeString(16131) + value +
                            StringResources.DecodeString(16182);
                        string caption = StringResources.DecodeString(16227);

                        System.Windows.Forms.DialogResult dr =
                            DiagnosticLog.
                            ShowError(errorMsg, caption);
                        MainForm.ReportError(badFormat);
                        TreeForm.Close();
                    }
                    catch (System.Exception ex)
                    {
                        // Any other failure is only logged, with no dialog shown.
                        MainForm.ReportError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Get the current selection.
        /// </summary>
        public string Selection
        {
            get
            {
                // Null means there is no usable selection, either because nothing was chosen or
                // because the form could not be reached.
                try { return TreeForm.Selection; }
                catch { return null; }
            }
        }

        /// <summary>
        /// Get dialog result of the ReflectionTree class.
        /// </summary>
        public System.Windows.Forms.DialogResult FormResult
        {
            get
            {
                try
                {
                    return TreeForm.DialogResult;
                }
                catch
                {
                    // If the form cannot be reached, the result is Cancel, so callers treat it as
                    // an aborted selection.
                    return System.Windows.Forms.DialogResult.Cancel;
                }
            }
        }

        /// <summary>
        /// Show the given dialog.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowTree()
        {
            return TreeForm.ShowDialog();
        }

        /// <summary>
        /// Closes the reflection tree and unloads its assembly.
        /// </summary>
        public void Shutdown()
        {
            // The form is shut down before its domain is unloaded, because calls through the proxy
            // cannot reach the form once the domain is gone.
            TreeForm.
                Shutdown();
            System.AppDomain.Unload(ReflectionDomain);
            // Clearing the field makes the next access to ReflectionDomain create a fresh domain.
            reflectionDomain = null;
        }
    }
}
