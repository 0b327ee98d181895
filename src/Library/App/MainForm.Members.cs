namespace App
{
    /// <summary>The main window's members that its views call and that 029's MainForm.cs lacks.</summary>
    public partial class MainForm
    {
        /// <summary>Set while an IDE add-in has asked the studio to record its program.</summary>
        internal bool isDebugging;

        /// <summary>The licence guard; null until the start-up thread has made it.</summary>
        internal TraceLicenseGuard LicenseGuard
        {
            get { return m_licenseGuard; }
        }

        /// <summary>The developer items (advanced analysis, merge) need a professional licence.</summary>
        internal bool IsDeveloper()
        {
            return m_licenseGuard != null && m_licenseGuard.HasProfessionalRights(true);
        }

        /// <summary>Recording several processes at once needs a professional licence.</summary>
        internal bool HasMultiprocessesTraceRights()
        {
            return m_licenseGuard != null && m_licenseGuard.HasProfessionalRights(true);
        }

        /// <summary>The API callbacks of a trace project need a professional licence.</summary>
        internal bool IsApplicationProgrammingInterface()
        {
            return m_licenseGuard != null && m_licenseGuard.HasProfessionalRights(true);
        }

        /// <summary>Performance-counter data providers need a professional licence.</summary>
        internal bool IsPerfmonDataProvider()
        {
            return m_licenseGuard != null && m_licenseGuard.HasProfessionalRights(true);
        }

        /// <summary>An external analysis ended: the studio comes to the front again.</summary>
        internal void OnOperationCompleted()
        {
            Activate();
        }
    }
}
