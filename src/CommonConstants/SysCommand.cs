/*
 * Lists payload keys for system settings such as password, time zone, time servers and power
 * saving, for device information, for progress and result reports of upgrade, import and log
 * preparation, and for reset and restart requests.
 */
namespace Service.CommonConstants
{
    public static class SysCommand
    {
        public const string MD5_PASSWORD = "md5-password";
        public const string TIMEZONE = "time-zone";
        public const string NTP_ENABLE = "ntp-enable";
        public const string NTP_SERVER_1 = "ntp1";
        public const string NTP_SERVER_2 = "ntp2";
        public const string NTP_SERVER_3 = "ntp3";
        public const string NTP_SERVER_4 = "ntp4";
        public const string AUTO_WAKE_UP = "auto-power";
        public const string POWER_SAVING_MODE = "power-saving-mode";
        public const string POWER_SAVING_TIME = "power-saving-time";
        public const string AUTO_MON_OFF_TIME = "auto-monitor-off-time";
        public const string FIRMWARE_VERSION = "base-ver";
        public const string SERIAL_NUMBER = "base-sernum";
        public const string DEVICE_MODEL = "device-model";
        public const string DEVICE_STATUS = "device-status";
        /// <summary>
        /// The constant names say FWUP while the keys say upgrade; matching is on the key text, not
        /// the constant name.
        /// </summary>
        public const string FWUP_PROGRESS = "upgrade-status";
        public const string FWUP_RESULT = "upgrade-result";
        public const string IMPORT_RESULT = "import-result";
        public const string LOG_PREPARING_PROGRESS = "log-preparing-status";
        public const string REQ_RESET = "reset-setting";
        public const string REQ_RESTART = "restart";
    }
}
