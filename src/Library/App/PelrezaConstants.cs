namespace App
{
    /// <summary>The message categories a project document reports under.</summary>
    public static class PelrezaConstants
    {
        public const string PRELIMINARI_TESTS_NAME = "Preliminary Tests";
        public const string POSTMORTEM_TERST_NAME = "Postmortem Test";
        public const string CONFIG_ERROR_MULTIPLE_TRACE_RIGHTS_NAME = "Configuration Error";
    }
}
