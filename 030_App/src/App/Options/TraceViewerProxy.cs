/*
 * Hosts a viewer form in a separate AppDomain and forwards settings and dialog calls to it across
 * the domain boundary. ViewerDomain and Viewer create the domain and the remote instance lazily
 * and rebuild them when they are missing. Most failed reads return a fallback value. A failed
 * AssemblyString set builds a new viewer and retries once. Shutdown releases the viewer's
 * assemblies, unloads the domain and clears both fields, so the next use starts over.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;

namespace App.Options
{
    public class TraceViewerProxy
    {
        public TraceViewerProxy()
        {
        }
        /// <summary>
        /// Lazy instancing of new AppDomain
        /// </summary>
        private AppDomain viewerDomain;
        private AppDomain ViewerDomain
        {
            get
            {
                // recreate is decided in the try block and acted on in finally, so the domain is
                // still created when one of the checks throws.
                bool recreate = false;
                try
                {
                    if (viewerDomain == null)
                    {
                        recreate = true;
                    }
                    else if (viewerDomain.IsFinalizingForUnload())
                    {
                        recreate = true;
                    }
                    // When the field is null this read throws NullReferenceException, which the
                    // empty catch absorbs; the finally block then creates the domain anyway.
                    string searchPath = viewerDomain.RelativeSearchPath;
                }
                catch
                {
                    
                }
                finally
                {
                    if (recreate)
                    {
                        viewerDomain = AppDomain.CreateDomain(StringTable.GetString(0x40A3));
                        // OnDomainUnload has an empty body, so this subscription does nothing when
                        // the domain unloads.
                        viewerDomain.DomainUnload += new EventHandler(OnDomainUnload);
                    }
                }
                return viewerDomain;
            }
        }
        /// <summary>
        /// Hook for handling when AppDomain unloading
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnDomainUnload(object sender, EventArgs e)
        {
          
        }
        private Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.FormReflex_VirtualTree_Intern viewer;
        /// <summary>
        /// Private instance of the GUI filter in another AppDomain
        /// </summary>
        private Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.FormReflex_VirtualTree_Intern Viewer
        {
            get
            {
                try
                {
                    // The throw below exists only to jump into the catch, which builds the viewer
                    // whenever the field is null.
                    if (viewer != null)
                    {
                        return viewer;
                    }
                    throw new Exception(StringTable.GetString(0x40BC));
                }
                catch
                {
                    // Creates the type inside ViewerDomain and returns a proxy to it. If the
                    // unwrapped object is not that type, the as-cast stores null, so the next
                    // access tries again.
                    viewer = ViewerDomain.CreateInstanceAndUnwrap(typeof(Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.FormReflex_VirtualTree_Intern).Assembly.FullName, typeof(Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.FormReflex_VirtualTree_Intern).FullName) as Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.FormReflex_VirtualTree_Intern;
                    return viewer;
                }
            }
            set
            {
                viewer = value;
            }
        }
        /// <summary>
        /// Allow filter to be shown from a active filter definition
        /// </summary>
        public bool FromFilter
        {
            get
            {
                try
                {
                    // Any failure, including one while creating the viewer, reads as false.
                    return Viewer.FromFilter;
                }
                catch
                {
                    return false;
                }
            }
            set
            {
                
                    // There is no try here, so a failure while creating or reaching the viewer
                    // propagates to the caller.
                    Viewer.FromFilter = value;
            }
        }


        /// <summary>
        /// Allow filter to be shown from a active Trigger definition
        /// </summary>
        public bool FromTrigger
        {
            get
            {
                try
                {
                    return Viewer.FromTrigger;
                }
                catch
                {
                    return false;
                }
            }
            set
            {
                
                    Viewer.FromTrigger = value;
            }
        }


        /// <summary>
        /// Assembly string used as the based for JIT insertion
        /// </summary>
        public string AssemblyString
        {
            get
            {
                string assemblyString = null;
                try
                {
                    assemblyString =Viewer.AssemblyString;
                }
                catch
                {
                    // Clearing the viewer makes the next access create a fresh instance; this read
                    // still returns null.
                    Viewer = null;
                }
                return assemblyString;
            }
            set
            {
                try
                {
                    Viewer.AssemblyString = value;
                }
                catch
                {
                    try
                    {
                        // Retries once on a newly created instance in the current domain.
                        Viewer = ViewerDomain.CreateInstanceAndUnwrap(typeof(Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.FormReflex_VirtualTree_Intern).Assembly.FullName, typeof(Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.FormReflex_VirtualTree_Intern).FullName) as Pelreza.SpeedTrace.TraceAgent.UserInterfacePro.FormReflex_VirtualTree_Intern;
                        Viewer.AssemblyString = value;
                    }
                    catch (BadImageFormatException BadFormatException)
                    {
                        // On BadImageFormatException, shows a message that includes the value,
                        // logs the exception and closes the viewer. The message box result is not
                        // used.
                        System.Windows.Forms.DialogResult diag = MessageBoxHelper.Show(StringTable.GetString(0x3D7A) + value + StringTable.GetString(0x3DAD), StringTable.GetString(0x3CA8));
                        ErrorLogger.Log(BadFormatException);
                        Viewer.Close();
                    }
                    catch (Exception ex)
                    {
                        ErrorLogger.Log(ex);
                    }
                }
            }
        }

        public string Selection
        {
            get
            {
                try
                {
                    // Returns null when the viewer cannot be reached.
                    return Viewer.Selection;
                }
                catch
                {
                    return null;
                }
            }
        }


        /// <summary>
        /// Get the dialog result
        /// </summary>
        public System.Windows.Forms.DialogResult ViewerDialogResult
        {
            get
            {
                try
                {
                    return Viewer.DialogResult;
                }
                catch
                {
                    // An unreachable viewer is reported as a cancelled dialog.
                    return System.Windows.Forms.DialogResult.Cancel;
                }
            }
        }


        /// <summary>
        /// Show the dialog
        /// </summary>
        public System.Windows.Forms.DialogResult ShowViewer()
        {
            // Blocks until the dialog closes; errors from reaching the viewer are not caught here.
            return Viewer.ShowDialog();
        }
        public void Shutdown()
        {
            // Assemblies are released through the viewer before its domain is unloaded. Both
            // fields are then cleared so the next access recreates the domain and the viewer.
            Viewer.ReleaseAssemblies();
            AppDomain.Unload(ViewerDomain);
            viewerDomain = null;
            viewer = null;
        }
    }
}
