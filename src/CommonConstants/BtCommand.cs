/*
 * Lists the string keys for Bluetooth settings, state values and requests in command payloads; the
 * REQ_ prefix marks actions such as pairing, unpairing and disconnecting rather than stored
 * settings.
 */
namespace Service.CommonConstants
{
    public static class BtCommand
    {
        public const string PIN = "bt-pin";
        public const string NAME = "bt-name";
        public const string BT_ENABLE = "bt-enable";
        public const string AUTO_UNPAIR = "bt-auto-unpair-on-disconnect";
        public const string PAIR_TIMEOUT = "bt-pair-timeout";
        public const string MAC = "bt-mac";
        public const string CONNECTED = "bt-connected";
        public const string STATUS = "bt-status";
        public const string PAIRED_LIST = "bt-paired-list";
        public const string REQ_PAIR = "bt-pair";
        public const string REQ_UNPAIR = "bt-unpair";
        public const string REQ_DISCONNECT = "bt-disconnect";
    }
}
