namespace Service.CommonConstants
{
    // Top-level of message
    public enum CommandType
    {
        /// <summary>
        /// UNDEFINED is 0, so default(CommandType) is UNDEFINED. CMD_TYPE_RESPONSE ends the list at
        /// 11.
        /// </summary>
        CMD_TYPE_UNDEFINED = 0,
        CMD_TYPE_SET,    // Set
        CMD_TYPE_GET,    // Get
        CMD_TYPE_NOTIFY,   // Notify

        // processing
        CMD_TYPE_REQUEST,      // Request
        CMD_TYPE_LOGS,         // Logs
        CMD_TYPE_UPDATE,       // Update
        CMD_TYPE_IMPORT,       // Import
        CMD_TYPE_EXPORT,       // Export
        CMD_TYPE_UPLOADPIC,    // uploadpicture
        CMD_TYPE_UPLOADCERT,   // uploadcertificate

        CMD_TYPE_RESPONSE,     // Response from system
    };
}
