/*
 * Lists payload keys for display settings and the idle-screen image, plus a notification key about
 * uploaded image validity.
 */
namespace Service.CommonConstants
{
    public static class DisplayCommand
    {
        public const string HDMI = "hdmi";
        public const string DISPLAYLINK = "displaylink";
        public const string OSD_MENU = "osd-menu";
        public const string IDLE_SCREEN_IMAGE = "idle-image";
        public const string NOTIF_IDLE_SCRN_IMG_VALID = "upload-idle-image-valid";
    }
}
