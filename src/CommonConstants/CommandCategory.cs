namespace Service.CommonConstants
{
    /// <summary>
    /// CMD_CATEGORY_UNKNOWN is last (8). Any value inserted above it shifts its number.
    /// </summary>
    public enum CommandCategory
    {
        CMD_CATEGORY_CAM = 0,       // Camera
        CMD_CATEGORY_AUDIO,         // Audio
        CMD_CATEGORY_DISPLAY,       // Display
        CMD_CATEGORY_SYS,           // System
        CMD_CATEGORY_BT,            // Bluetooth
        CMD_CATEGORY_NET,           // Network
        CMD_CATEGORY_INTERNAL,      // Internal
        CMD_CATEGORY_OTHER,         // Other(Request, Update etc..) 
        CMD_CATEGORY_UNKNOWN        // Unknown
    };
}
