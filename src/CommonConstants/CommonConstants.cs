/*
 * Static tables of fixed values for a device service: USB identifiers and display names for two
 * hardware models, firmware version triples, camera preview and preset settings, system timing
 * values, a lookup from command name to command category, and user-facing status text. All fields
 * here are static and readonly except ptzList, which is also handed out as the live list through
 * PtzList. getModelName and CommandDictionary.getCategory are the two lookups, and both return a
 * fallback value rather than throwing when the key is not found. Many StatusMessage strings carry
 * a {0} placeholder that must be filled with string.Format before display.
 */
using System.Collections.Generic;

namespace Service.CommonConstants
{
	/// <summary>
	/// Model identity data: enum values, USB identifiers, display names and firmware version
	/// helpers, all reachable without an instance.
	/// </summary>
	public static class ModelParams
	{
		/// <summary>
		/// UNDEFINED is 0, so default(Model) and an uninitialised Model field both read as
		/// UNDEFINED; MODEL_MAX follows the last real model and equals 3.
		/// </summary>
		public enum Model
		{
			UNDEFINED = 0,
			CS_500,
			CS_800,
			MODEL_MAX,
		}

		/// <summary>
		/// One vendor ID shared by both models; only the product IDs below tell the models apart.
		/// </summary>
		public static readonly uint MODELPARAMS_VID = 0x04A9;
		public static readonly uint MODELPARAMS_PID_CS_500 = 0x4044;
		public static readonly uint MODELPARAMS_PID_CS_800 = 0x4043;

		/// <summary>
		/// Both models use interface number 0 for the camera, so the interface value alone cannot
		/// separate them.
		/// </summary>
		public static readonly uint MODELPARAMS_MI_CS_500_CAM = 0x00;
		public static readonly uint MODELPARAMS_MI_CS_800_CAM = 0x00;

		/// <summary>
		/// Each entry pairs the shared vendor ID with one model's product ID and camera interface,
		/// listed in enum order, CS_500 first and CS_800 second.
		/// </summary>
		public static readonly ModelParams.DeviceId[] ModelDeviceIds = {
			new ModelParams.DeviceId(ModelParams.MODELPARAMS_VID, ModelParams.MODELPARAMS_PID_CS_500, ModelParams.MODELPARAMS_MI_CS_500_CAM),
			new ModelParams.DeviceId(ModelParams.MODELPARAMS_VID, ModelParams.MODELPARAMS_PID_CS_800, ModelParams.MODELPARAMS_MI_CS_800_CAM)
		};

		/// <summary>
		/// Fallback name that getModelName returns for any model without an entry in DeviceDict.
		/// </summary>
		public static readonly string MODELPARAMS_DEVNAME_UNDEFINED = "CS device";
		public static readonly string MODELPARAMS_DEVNAME_CS_500 = "CS-500";
		public static readonly string MODELPARAMS_DEVNAME_CS_800 = "CS-800";

		/// <summary>
		/// Only the two real models have entries; UNDEFINED and MODEL_MAX are absent on purpose, so
		/// they fall through to the generic name.
		/// </summary>
		private static readonly Dictionary<ModelParams.Model, string> DeviceDict = new Dictionary<ModelParams.Model, string>()
		{
			{ ModelParams.Model.CS_500, MODELPARAMS_DEVNAME_CS_500 },
			{ ModelParams.Model.CS_800, MODELPARAMS_DEVNAME_CS_800 },
		};
		/// <summary>
		/// Never throws for an unmapped enum value: for example Model.MODEL_MAX, or a cast value
		/// such as (Model)7, both return "CS device".
		/// </summary>
		public static string getModelName(Model model)
		{
			return DeviceDict.ContainsKey(model) ? DeviceDict[model] : MODELPARAMS_DEVNAME_UNDEFINED;
		}
		/// <summary>
		/// Value type: assigning or passing a DeviceId copies all three fields, so changing a copy
		/// leaves the ModelDeviceIds entry unchanged.
		/// </summary>
		public struct DeviceId
		{
			public uint Vid;
			public uint Pid;
			public uint MI;

			public DeviceId(uint vid, uint pid, uint mi)
			{
				Vid = vid;
				Pid = pid;
				MI = mi;
			}
		}

		/// <summary>
		/// Pairs a model with its firmware version; as a struct, default(Device) has Model
		/// UNDEFINED and version 0.0.0.
		/// </summary>
		public struct Device
		{
			public ModelParams.Model Model;
			public ModelParams.Version Version;

			public Device(Model model, ModelParams.Version version)
			{
				Model = model;
				Version = version;
			}
		}

		/// <summary>
		/// Three unsigned parts of a firmware version; no comparison operators are defined here, so
		/// an ordering check must compare Major, Minor and Bugfix in turn.
		/// </summary>
		public struct Version
		{
			public uint Major;
			public uint Minor;
			public uint Bugfix;

			public Version(uint major, uint minor, uint bugfix)
			{
				Major = major;
				Minor = minor;
				Bugfix = bugfix;
			}
		}

		/// <summary>
		/// Named version constants; since Version is a struct, reading one yields a copy, and
		/// changing that copy leaves the shared value intact.
		/// </summary>
		public static readonly Version V1_0_1 = new Version(1, 0, 1);
		public static readonly Version V1_1_0 = new Version(1, 1, 0);
		public static readonly Version V1_4_0 = new Version(1, 4, 0);

		/// <summary>
		/// Joins the three parts with dots and no padding, so V1_4_0 gives "1.4.0" and (1,10,0)
		/// gives "1.10.0".
		/// </summary>
		public static string getVersionString(Version version)
		{
			return string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Bugfix);
		}
	}

	/// <summary>
	/// Camera constants: PTZ preset names and the preview stream format.
	/// </summary>
	public static class CamParams
	{
		/// <summary>
		/// PAN 0, TILT 1, ZOOM 2; PTZ_PRESETS_MAX is 3, the number of members before it.
		/// </summary>
		public enum PtzPresets
		{
			PTZ_PRESETS_PAN = 0,
			PTZ_PRESETS_TILT,
			PTZ_PRESETS_ZOOM,
			PTZ_PRESETS_MAX
		}
		/// <summary>
		/// Five preset names, each also a key in CommandDictionary mapped to the camera category,
		/// so a name added here also needs an entry there or getCategory returns unknown for it.
		/// </summary>
		private static List<string> ptzList = new List<string> { "camera-ptz-preset1", "camera-ptz-preset2", "camera-ptz-preset3", "camera-ptz-preset4", "camera-ptz-preset5"};
		/// <summary>
		/// Returns the stored list itself, not a copy, so Add or Remove by any caller changes the
		/// preset list for every other user.
		/// </summary>
		public static List<string> PtzList
		{
			get
			{
				return ptzList;
			}
		}
		/// <summary>
		/// Preview size 1280 by 720 (a 16:9 ratio) at 30 frames per second, stored as double.
		/// </summary>
		public static readonly double CAMERA_PREVIEW_WIDTH = 1280;
		public static readonly double CAMERA_PREVIEW_HEIGHT = 720;
		public static readonly double CAMERA_PREVIEW_FPS = 30;
	}

	public static class SysConstants
	{
		/// <summary>
		/// The two reset choices are kept as strings, "0" for a factory reset and "1" for a network
		/// reset.
		/// </summary>
		public static readonly string RESET_FACTORY_VAL = "0";
		public static readonly string RESET_NETWORK_VAL = "1";

		/// <summary>
		/// A 1000 ms timeout split into 100 ms steps gives ten intervals before the wait runs out.
		/// </summary>
		public static readonly int PASSWORD_CHANGE_WAIT_TIMEOUT_MS = 1000;
		public static readonly int PASSWORD_CHANGE_WAIT_INTERVAL_MS = 100;
	}

	/// <summary>
	/// Maps every known command name to the category it belongs to.
	/// </summary>
	public static class CommandDictionary
	{
		/// <summary>
		/// The collection initializer calls Add for each pair, so a duplicated key would throw when
		/// the class is first used; keys are compared case-sensitively, so "Camera-Zoom" does not
		/// match "camera-zoom".
		/// </summary>
		private static readonly Dictionary<string, CommandCategory> CmdDict = new Dictionary<string, CommandCategory>() {
			{ "camera-brightness", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-contrast", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-saturation", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-sharpness", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-white-balance", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-white-balance-auto", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-backlight", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-gain", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-exposure", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-exposure-auto", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-anti-flicker", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-pan", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-tilt", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-zoom", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-framing-mode", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-ptz-preset1", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-ptz-preset2", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-ptz-preset3", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-ptz-preset4", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-ptz-preset5", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-zone-depth", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-zone-angle", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-reset", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-save", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-restore", CommandCategory.CMD_CATEGORY_CAM },
			{ "camera-enable-smart-framing", CommandCategory.CMD_CATEGORY_CAM },
			{ "uac", CommandCategory.CMD_CATEGORY_AUDIO },
			{ "mic-eq-enable", CommandCategory.CMD_CATEGORY_AUDIO },
			{ "mic-eq-type", CommandCategory.CMD_CATEGORY_AUDIO },
			{ "mic-soundcap", CommandCategory.CMD_CATEGORY_AUDIO },
			{ "mic-denoiser", CommandCategory.CMD_CATEGORY_AUDIO },
			{ "speaker-eq-enable", CommandCategory.CMD_CATEGORY_AUDIO },
			{ "speaker-eq-type", CommandCategory.CMD_CATEGORY_AUDIO },
			{ "speaker-denoiser", CommandCategory.CMD_CATEGORY_AUDIO },
			{ "auto-speaker-volume", CommandCategory.CMD_CATEGORY_AUDIO },
			{ "analog-audio-enable", CommandCategory.CMD_CATEGORY_AUDIO },
			{ "analog-audio-type", CommandCategory.CMD_CATEGORY_AUDIO },
			{ "hdmi", CommandCategory.CMD_CATEGORY_DISPLAY },
			{ "displaylink", CommandCategory.CMD_CATEGORY_DISPLAY },
			{ "osd-menu", CommandCategory.CMD_CATEGORY_DISPLAY },
			{ "idle-image", CommandCategory.CMD_CATEGORY_DISPLAY },
			{ "upload-idle-image-valid", CommandCategory.CMD_CATEGORY_DISPLAY },
			{ "md5-password", CommandCategory.CMD_CATEGORY_SYS },
			{ "time-zone", CommandCategory.CMD_CATEGORY_SYS },
			{ "ntp-enable", CommandCategory.CMD_CATEGORY_SYS },
			{ "ntp1", CommandCategory.CMD_CATEGORY_SYS },
			{ "ntp2", CommandCategory.CMD_CATEGORY_SYS },
			{ "ntp3", CommandCategory.CMD_CATEGORY_SYS },
			{ "ntp4", CommandCategory.CMD_CATEGORY_SYS },
			{ "auto-power", CommandCategory.CMD_CATEGORY_SYS },
			{ "power-saving-mode", CommandCategory.CMD_CATEGORY_SYS },
			{ "power-saving-time", CommandCategory.CMD_CATEGORY_SYS },
			{ "auto-monitor-off-time", CommandCategory.CMD_CATEGORY_SYS },
			{ "base-ver", CommandCategory.CMD_CATEGORY_SYS },
			{ "device-model", CommandCategory.CMD_CATEGORY_SYS },
			{ "base-sernum", CommandCategory.CMD_CATEGORY_SYS },
			{ "device-status", CommandCategory.CMD_CATEGORY_SYS },
			{ "upgrade-status", CommandCategory.CMD_CATEGORY_SYS },
			{ "upgrade-result", CommandCategory.CMD_CATEGORY_SYS },
			{ "import-result", CommandCategory.CMD_CATEGORY_SYS },
			{ "log-preparing-status", CommandCategory.CMD_CATEGORY_SYS },
			{ "reset-setting", CommandCategory.CMD_CATEGORY_SYS },
			{ "restart", CommandCategory.CMD_CATEGORY_SYS },
			{ "bt-pin", CommandCategory.CMD_CATEGORY_BT },
			{ "bt-name", CommandCategory.CMD_CATEGORY_BT },
			{ "bt-enable", CommandCategory.CMD_CATEGORY_BT },
			{ "bt-auto-unpair-on-disconnect", CommandCategory.CMD_CATEGORY_BT },
			{ "bt-pair-timeout", CommandCategory.CMD_CATEGORY_BT },
			{ "bt-mac", CommandCategory.CMD_CATEGORY_BT },
			{ "bt-connected", CommandCategory.CMD_CATEGORY_BT },
			{ "bt-status", CommandCategory.CMD_CATEGORY_BT },
			{ "bt-paired-list", CommandCategory.CMD_CATEGORY_BT },
			{ "bt-pair", CommandCategory.CMD_CATEGORY_BT },
			{ "bt-unpair", CommandCategory.CMD_CATEGORY_BT },
			{ "bt-disconnect", CommandCategory.CMD_CATEGORY_BT },
			{ "dhcp", CommandCategory.CMD_CATEGORY_NET },
			{ "ipv4-ip", CommandCategory.CMD_CATEGORY_NET },
			{ "ipv4-subnet", CommandCategory.CMD_CATEGORY_NET },
			{ "ipv4-gateway", CommandCategory.CMD_CATEGORY_NET },
			{ "ipv4-dns1", CommandCategory.CMD_CATEGORY_NET },
			{ "ipv4-dns2", CommandCategory.CMD_CATEGORY_NET },
			{ "wifi-enable", CommandCategory.CMD_CATEGORY_NET },
			{ "wifi-country-code", CommandCategory.CMD_CATEGORY_NET },
			{ "wifi-access-point", CommandCategory.CMD_CATEGORY_NET },
			{ "wifi-connect", CommandCategory.CMD_CATEGORY_NET },
			{ "wifi-connect-result", CommandCategory.CMD_CATEGORY_NET },
			{ "wifi-connected", CommandCategory.CMD_CATEGORY_NET },
			{ "wifi-auto-connect", CommandCategory.CMD_CATEGORY_NET },
			{ "wifi-known-networks", CommandCategory.CMD_CATEGORY_NET },
			{ "wifi-delete-known-network", CommandCategory.CMD_CATEGORY_NET },
			{ "user-credentials", CommandCategory.CMD_CATEGORY_NET },
			{ "install-certificate-result", CommandCategory.CMD_CATEGORY_NET },
			{ "request-certificate-password", CommandCategory.CMD_CATEGORY_NET },
			{ "certificate-password", CommandCategory.CMD_CATEGORY_NET },
			{ "cancel-certificate-password", CommandCategory.CMD_CATEGORY_NET },
			{ "user-credential-remove", CommandCategory.CMD_CATEGORY_NET },
			{ "hostname", CommandCategory.CMD_CATEGORY_NET },
			{ "mac", CommandCategory.CMD_CATEGORY_NET },
			{ "internal-fwup", CommandCategory.CMD_CATEGORY_INTERNAL },
			{ "internal-import", CommandCategory.CMD_CATEGORY_INTERNAL },
			{ "internal-export", CommandCategory.CMD_CATEGORY_INTERNAL },
			{ "internal-upload-picture", CommandCategory.CMD_CATEGORY_INTERNAL },
            { "internal-upload-certificate", CommandCategory.CMD_CATEGORY_INTERNAL },
			{ "internal-download-log", CommandCategory.CMD_CATEGORY_INTERNAL },
			{ "internal-connection", CommandCategory.CMD_CATEGORY_INTERNAL },
            { "ready", CommandCategory.CMD_CATEGORY_INTERNAL },
			{ "going-down", CommandCategory.CMD_CATEGORY_INTERNAL },
		};
		/// <summary>
		/// Returns the category for a known command name and CMD_CATEGORY_UNKNOWN for anything
		/// else, including null.
		/// </summary>
		public static CommandCategory getCategory(string cmd)
		{
			// The null check must come first because Dictionary.ContainsKey throws
			// ArgumentNullException on a null key.
			if (null == cmd)
			{
				return CommandCategory.CMD_CATEGORY_UNKNOWN;
			}
			// For example "hdmi" yields CMD_CATEGORY_DISPLAY and "ready" yields
			// CMD_CATEGORY_INTERNAL, while "volume" yields CMD_CATEGORY_UNKNOWN.
			return CmdDict.ContainsKey(cmd) ? CmdDict[cmd] : CommandCategory.CMD_CATEGORY_UNKNOWN;
		}
    }

    /// <summary>
    /// User-facing status text; entries that contain {0} are format strings and show the literal
    /// braces unless passed through string.Format with one argument.
    /// </summary>
    public static class StatusMessage
	{
		public static readonly string CONNECTED = "Device connected";
		/// <summary>
		/// Needs one format argument, inserted where {0} sits before " via USB".
		/// </summary>
		public static readonly string UNCONNECTED = "Please connect {0} via USB";
		public static readonly string READY = "Ready";
		public static readonly string SYNCING = "Syncing...";
		public static readonly string ADMIN_APPLY = "Admin property changes applied";
		public static readonly string AUDIO_APPLY = "Audio property changes applied";
		public static readonly string BLUETOOTH_APPLY = "Bluetooth property changes applied";
		public static readonly string BLUETOOTH_SETTING_SAVE = "Settings saved";
		public static readonly string CAMERA_PTZ_SAVE = "Current PTZ settings saved";

		public static readonly string CAMERA_PTZ_RESTORE = "PTZ preset restored";
		public static readonly string CAMERA_SETTING_SAVE = "All camera settings saved";
		public static readonly string CAMERA_SETTING_RESTORE = "All camera\u00A0settings\u00A0restored";
		/// <summary>
		/// Same non-breaking spaces as the restore message, keeping these word pairs on one line.
		/// </summary>
		public static readonly string CAMERA_SETTING_RESET = "All camera\u00A0default settings\u00A0restored";
		public static readonly string DISPLAY_APPLY = "Display property changes applied";
		public static readonly string NET_APPLY = "Network property changes applied";
		public static readonly string NET_TRY_CONNECT = "Connecting to the network...";
		public static readonly string NET_CONNECT_SUCCEED = "Connected to network";
		public static readonly string NET_CONNECT_FAILED = "Network connection failed";
		public static readonly string REGION_APPLY = "Region property changes applied";
		/// <summary>
		/// Needs one format argument, appended after "Restarting the ".
		/// </summary>
		public static readonly string RESTART = "Restarting the {0}";
		public static readonly string RESET_NETWORK = "Network settings reset";
		public static readonly string RESET_FACTORY = "Unit reset to factory defaults";

		public static readonly string BLANK = "";

		public static readonly string CAMERA_UNDEFINED = "Camera undefined";
		public static readonly string CAMERA_NOTFOUND = "Camera not found";
		public static readonly string CAMERA_UNAVAILABLE = "Camera unavailable";
		public static readonly string CAMERA_ACCESSING = "Camera accessing";
		public static readonly string CAMERA_STREAMING = "Camera streaming";
		public static readonly string CAMERA_PREVIEW_UNDEFINED = "Camera is undefined.";
		public static readonly string CAMERA_PREVIEW_NOTFOUND = "Camera is not found.";
		public static readonly string CAMERA_PREVIEW_UNAVAILABLE = "Camera is used by another application.";

		public static readonly string FWUP_TEXT1_PREUPLOAD = "Preparing for upload...";
		/// <summary>
		/// {0} takes the number only, because the literal % sign already follows it: 42 gives
		/// "Uploading firmware 42% complete".
		/// </summary>
		public static readonly string FWUP_TEXT1_UPLOAD = "Uploading firmware {0}% complete";
		public static readonly string FWUP_TEXT1_PREUPDATE = "Preparing for update...";
		public static readonly string FWUP_TEXT1_UPDATE = "Firmware update {0}% complete";
		public static readonly string FWUP_TEXT1_ERROR = "Error";
		/// <summary>
		/// Both TEXT2 warnings take the same one format argument in place of {0}.
		/// </summary>
		public static readonly string FWUP_TEXT2_DISCONNECT = "Do not disconnect the {0} from USB";
		public static readonly string FWUP_TEXT2_TURNOFF = "Do not turn off the {0}";
		public static readonly string FWUP_TEXT2_SUCCEED = "Update successful";
		public static readonly string FWUP_TEXT2_FAILED = "Update failed";
		public static readonly string FWUP_TEXT2_SKIPPED = "Update skipped";
		public static readonly string FWUP_TEXT2_INVALID_PROGRESS = "Invalid update progress";
		public static readonly string FWUP_TEXT2_INVALID_STATUS = "Invalid update status";

		/// <summary>
		/// Progress entries in this group and the ones below share the pattern: {0} takes the
		/// number and the text supplies the % sign.
		/// </summary>
		public static readonly string UPLOAD_STANDBY_IMG_PROGRESS = "Uploading Stand-by screen image {0}% complete";
		public static readonly string UPLOAD_STANDBY_IMG_SUCCEED = "Stand-by screen image successfully uploaded";
		public static readonly string UPLOAD_STANDBY_IMG_FAILED = "Stand-by screen image upload failed";
		public static readonly string UPLOAD_STANDBY_IMG_INVALID = "Uploaded Stand-by screen image is invalid";

		public static readonly string UPLOAD_CERT_PROGRESS = "Uploading certificate {0}% complete";
		public static readonly string UPLOAD_CERT_SUCCEED = "Certificate successfully uploaded";
		public static readonly string UPLOAD_CERT_FAILED = "Certificate upload failed";
		public static readonly string UPLOAD_CERT_INVALID = "Uploaded certificate is invalid";

		public static readonly string DOWNLOAD_LOG_PREPARING_PROGRESS = "Preparing logs for download {0}% complete";
		public static readonly string DOWNLOAD_LOG_PROGRESS = "Downloading logs {0}% complete";
		public static readonly string DOWNLOAD_LOG_SUCCEED = "Logs successfully downloaded";
		public static readonly string DOWNLOAD_LOG_FAILED = "Logs download failed";

		public static readonly string EXPORT_CONF_PROGRESS = "Exporting configuration file {0}% complete";
		public static readonly string EXPORT_CONF_SUCCEED = "Configuration file successfully exported";
		public static readonly string EXPORT_CONF_FAILED = "Configuration file exported failed";

		public static readonly string UPLOAD_CONF_PROGRESS = "Uploading configuration file {0}% complete";
		public static readonly string UPLOAD_CONF_FAILED = "Configuration upload failed";
		public static readonly string IMPORT_CONF_PROGRESS = "Importing...";
		public static readonly string IMPORT_CONF_SUCCEED = "Import successful";
		public static readonly string IMPORT_CONF_FAILED = "Import failed";
		public static readonly string IMPORT_CONF_CANCELED = "Import canceled";
		/// <summary>
		/// \n puts the ignored settings, passed as {0}, on a line below the explanation.
		/// </summary>
		public static readonly string IMPORT_CONF_TEXT1_SUCCEED = "The following settings were ignored because their values are out of range;\n{0}";
		/// <summary>
		/// Same layout as the out-of-range message: the explanation, a newline, then the list
		/// passed as {0}.
		/// </summary>
		public static readonly string IMPORT_CONF_TEXT2_SUCCEED = "The following settings were ignored because they are not supported;\n{0}";

		/// <summary>
		/// SENDLOG entries form a separate set from the on-screen messages above; the PROG ones
		/// take a number for {0} followed by a literal % sign.
		/// </summary>
		public static readonly string SENDLOG_START_LOG = "Logs Started";
		public static readonly string SENDLOG_PROG_FWUPLOAD = "Firmware upload : {0}%";
		public static readonly string SENDLOG_PROG_IMPORT = "Import configuration : {0}%";
		public static readonly string SENDLOG_PROG_EXPORT = "Export configuration : {0}%";
		public static readonly string SENDLOG_PROG_UPIMG = "Upload image : {0}%";

		public static readonly string SENDLOG_PROG_UPCERT = "Upload certificate : {0}%";
		public static readonly string SENDLOG_PROG_LOG = "Logs download : {0}%";
		public static readonly string SENDLOG_FAIL_FWUP = "Firmware upgrade failed!";
		public static readonly string SENDLOG_FAIL_IMPORT = "Import config failed!";
		public static readonly string SENDLOG_FAIL_EXPORT = "Export config failed!";
		public static readonly string SENDLOG_FAIL_UPIMG = "Upload Image failed!";
		public static readonly string SENDLOG_FAIL_UPCERT = "Upload Certificate failed!";
		public static readonly string SENDLOG_FAIL_LOG = "Logs download failed!";
		/// <summary>
		/// Lowercase and without a trailing exclamation mark, unlike the FAIL entries above.
		/// </summary>
		public static readonly string SENDLOG_FAIL_NOTIFY = "failed to enable notify";
		public static readonly string SENDLOG_FAIL_REQUEST = "failed to snd request";
	}
}
