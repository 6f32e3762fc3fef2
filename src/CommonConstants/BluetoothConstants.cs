/*
 * Defines Bluetooth status and profile codes and a small device record that pairs a name and MAC
 * text with a profile.
 */
namespace Service.CommonConstants
{
    public static class BluetoothConstants
    {
        public enum BluetoothStatus
        {
            UNDEFINED = -1,
            DISABLE = 0,
            ENABLE = 1,
            PAIRING = 2,
            CONNECTED = 3,
        }

        public enum BluetoothProfile
        {
            INVALID = -1,
            /// <summary>
            /// UNDEFINED is 0, so the members after it count on as NONE 1, A2DP 2, HFP 3 and
            /// A2DP_HFP 4, and a default BluetoothDevice already holds this profile.
            /// </summary>
            UNDEFINED = 0,
            NONE,
            A2DP,
            HFP,
            A2DP_HFP,
        }

        public struct BluetoothDevice
        {
            public string name;
            public string mac;
            public BluetoothProfile profile;

            /// <summary>
            /// Resets profile to UNDEFINED rather than INVALID; as a struct method it changes only
            /// the copy it is called on.
            /// </summary>
            public void set (string name, string mac)
            {
                this.name = name;
                this.mac = mac;
                profile = BluetoothProfile.UNDEFINED;
            }

            public void set(string name, string mac, BluetoothProfile profile)
            {
                this.name = name;
                this.mac = mac;
                this.profile = profile;
            }
        }
    }
}
