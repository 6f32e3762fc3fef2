/*
 * Numbers the tabs of the tools and settings screens from zero in declaration order, so UPDATE is
 * 0 and REGION is 7.
 */
namespace Service.CommonConstants
{
    public static class Screen
    {
        public enum ToolsScreenIndex
        {
            UPDATE = 0,
            CONFIGURATION,
            LOGS
        }

        public enum SettingsScreenIndex
        {
            ADMIN = 0,
            AUDIO,
            BLUETOOTH,
            CAMERA,
            MEETING_AREA,
            DISPLAY,
            NETWORK,
            REGION
        }
    }
}
