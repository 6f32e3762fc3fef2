/*
 * Lists payload keys for wired addressing, Wi-Fi, certificates, user credentials and device
 * identity. REQ_ keys name requests and NOTIF_ keys name notifications, while keys without a
 * prefix carry setting or state values.
 */
namespace Service.CommonConstants
{
    public static class NetCommand
    {
        public const string DHCP_ENABLE = "dhcp";
        public const string IPv4_ADDR = "ipv4-ip";
        public const string IPv4_SUBNET = "ipv4-subnet";
        public const string IPv4_GATEWAY = "ipv4-gateway";
        public const string IPv4_DNS1 = "ipv4-dns1";
        public const string IPv4_DNS2 = "ipv4-dns2";
        public const string WIFI_ENABLE = "wifi-enable";
        public const string WIFI_COUNTRY_CODE = "wifi-country-code";
        public const string WIFI_ACCESS_POINT = "wifi-access-point";
        public const string REQ_CONNECT_WIFI = "wifi-connect";
        public const string NOTIF_CONNECT_WIFI_RESULT = "wifi-connect-result";
        public const string WIFI_AUTO_CONNECT = "wifi-auto-connect";
        public const string WIFI_CONNECTED = "wifi-connected";
        public const string WIFI_KNOWN_NET = "wifi-known-networks";
        public const string REQ_DEL_WIFI_KNOWN = "wifi-delete-known-network";
        public const string WIFI_USER_CRED = "user-credentials";
        public const string NOTIF_INSTALL_CERT_RESULT = "install-certificate-result";
        /// <summary>
        /// Certificate password exchange: NOTIF_REQ_CERT_PASSWORD carries the request for a
        /// password, and REQ_CERT_PASSWORD and REQ_CANCEL_CERT_PASSWORD carry the answer or its
        /// cancellation.
        /// </summary>
        public const string NOTIF_REQ_CERT_PASSWORD = "request-certificate-password";
        public const string REQ_CERT_PASSWORD = "certificate-password";
        public const string REQ_CANCEL_CERT_PASSWORD = "cancel-certificate-password";
        public const string REQ_DEL_USER_CRED = "user-credential-remove";
        public const string HOSTNAME = "hostname";
        /// <summary>
        /// Distinct from BtCommand.MAC, whose key is "bt-mac".
        /// </summary>
        public const string MAC = "mac";
    }
}
