/*
 * Holds the string keys for camera controls, presets and requests carried in command payloads.
 * CamConstants.getCommand finds keys through its own table, so a key added here also needs an
 * entry there before getCommand can return it.
 */
namespace Service.CommonConstants
{
    // Payload command of command
    // camera && cloud
    public static class CamCommand
    {
        public const string PAN =  "camera-pan";
        public const string TILT = "camera-tilt";
        public const string ZOOM = "camera-zoom";
        /// <summary>
        /// Five numbered preset keys; none of them appears in the CamConstants tables, so
        /// getCommand never returns them.
        /// </summary>
        public const string PTZ_PRESETS_1 = "camera-ptz-preset1";
        public const string PTZ_PRESETS_2 = "camera-ptz-preset2";
        public const string PTZ_PRESETS_3 = "camera-ptz-preset3";
        public const string PTZ_PRESETS_4 = "camera-ptz-preset4";
        public const string PTZ_PRESETS_5 = "camera-ptz-preset5";
        public const string BRIGHTNESS = "camera-brightness";
        public const string CONTRAST = "camera-contrast";
        public const string SATURATION = "camera-saturation";
        public const string SHARPNESS = "camera-sharpness";
        public const string WHITE_BALANCE = "camera-white-balance";
        public const string WHITE_BALANCE_AUTO = "camera-white-balance-auto";
        public const string BACKLIGHT = "camera-backlight";
        public const string GAIN = "camera-gain";
        public const string EXPOSURE = "camera-exposure";
        public const string EXPOSURE_AUTO = "camera-exposure-auto";
        public const string ANTI_FLICKER = "camera-anti-flicker";
        public const string SMARTFRAMING_MODE = "camera-framing-mode";
        public const string SMARTFRAMING_MAXDIST = "camera-zone-depth";
        public const string SMARTFRAMING_ANGLE = "camera-zone-angle";

        /// <summary>
        /// The REQ_ keys name save, restore and reset actions rather than a setting value.
        /// </summary>
        public const string REQ_SAVE = "camera-save";
        public const string REQ_RESTORE = "camera-restore";
        public const string REQ_RESET = "camera-reset";
        
        /// <summary>
        /// Declared apart from the other camera keys; CamConstants maps the smart-framing checkbox
        /// object to it.
        /// </summary>
        public const string ENABLE_SMART_FRAMING = "camera-enable-smart-framing";
    }
}
