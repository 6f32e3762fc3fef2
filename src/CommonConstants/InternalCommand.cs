/*
 * Lists keys for internal messages about firmware update, import, export, uploads, log download
 * and connection state, plus the ready and going-down signals.
 */
namespace Service.CommonConstants
{
    public static class InternalCommand
    {
        public const string INTERNAL_FWUP = "internal-fwup";
        public const string INTERNAL_IMPORT = "internal-import";
        public const string INTERNAL_EXPORT = "internal-export";
        public const string INTERNAL_UPLOADPIC = "internal-upload-picture";
        public const string INTERNAL_UPLOADCERT = "internal-upload-certificate";
        public const string INTERNAL_DL_LOG = "internal-download-log";
        public const string INTERNAL_CONNECTION = "internal-connection";
        /// <summary>
        /// These two keys lack the internal- prefix shared by the ones above.
        /// </summary>
        public const string READY = "ready";
        public const string SHUTDOWN = "going-down";
    }
}
