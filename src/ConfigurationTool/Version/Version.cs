namespace ConfigurationTool.Version
{
    /// <summary>
    /// Provides the version string calculated by
    /// bzr version-info --python --custom --template="""    internal Version(): base()\n    {\n        this.m_version = \"{bzr_tags}\";\n        this.m_revisionNumber = {revno};\n        this.m_revisionDate = \"{date}\";\n    }""" --file-type=cs Version.cs
    /// </summary>
    /// <remarks>
    /// @see http://www.codeproject.com/Tips/615308/How-to-Auto-Set-Build-Version-using-BuildVersio
    /// </remarks>
    class Version
    {
        private bool m_modifications = false;

        private string m_target = null;

        private string m_version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        private ulong m_revisionNumber = 459698;
        private string m_revisionDate = "2017/05/11 15:37:43";
        private string m_buildTime = "2017/05/11 15:37:56";

        public Version()
        {
            // With the Conditional attribute, this call is only compiled in when RELEASE is
            // defined; otherwise m_target stays null and shows empty in getVersion.
            getReleaseTarget();
        }

        /// <summary>
        /// Version string to be used in main user interface
        /// </summary>
        /// <returns></returns>
        public string getVersion()
        {
            string changes = (m_modifications ? "M" : "");
            return string.Format("{0} r{1}{2} ({3})", m_version, m_revisionNumber, changes, m_target);
        }

        /// <summary>
        /// Revision date to be used in "about"
        /// </summary>
        /// <returns></returns>
        public string getRevisionDate()
        {
            return m_revisionDate;
        }

        /// <summary>
        /// Revision number to be used in "about"
        /// </summary>
        public string getRevisionNumber()
        {
            // An "M" suffix marks a build with local modifications.
            return string.Format("{0}{1}", m_revisionNumber, (m_modifications ? "M" : ""));
        }

        // Used to determine DEBUG and RELEASE mode
        [System.Diagnostics.Conditional("DEBUG")]
        private void getDebugTarget()
        {
            this.m_target = "Debug";
        }

        /// <summary>
        /// getDebugTarget is never called here, so only the RELEASE symbol sets a target.
        /// </summary>
        [System.Diagnostics.Conditional("RELEASE")]
        private void getReleaseTarget()
        {
            this.m_target = "Release";
        }
    }
}
