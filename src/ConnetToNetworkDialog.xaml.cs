/*
 * Runs the dialog for joining a Wi-Fi network: a list of access points plus an "+ Add network"
 * row, and a form whose visible panels depend on the chosen security type and EAP method. The
 * constructor hides every panel and locks the form, and initialize() must then be called to fill
 * the access point and certificate lists from Core. Access point entries arrive later, in
 * SSID/security pairs, through updateAccessPointList. Selection handlers cascade: picking a row
 * sets the security combo, which shows panels and may pick an EAP method, which shows more panels
 * and picks a CA certificate. Submit sends a flat string list to Core and closes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using ServiceWpf;
using static Service.CommonConstants.NetworkConstants;
using static Service.CommonConstants.StatusMessage;

namespace Service
{
    public partial class ConnetToNetworkDialog : Window
    {
        private Window mOwner;
        private Core mCore;
        /// <summary>
        /// Cleared when the window closes so that access point updates arriving later are ignored.
        /// </summary>
        private bool mDialogIsActive;

        /// <summary>
        /// Kept index-for-index in step with listviewAP.Items; the last entry in both is always the
        /// "+ Add network" placeholder with an empty SSID.
        /// </summary>
        private List<AccessPoint> mAccessPointList = new List<AccessPoint>();

        public ConnetToNetworkDialog(Window owner, Core core)
        {
            mOwner = owner;
            Owner = mOwner;
            mCore = core;
            mDialogIsActive = true;

            InitializeComponent();

            hiddenAllGrid();
            changeEnabledSsidAndSecurity(false);
            buttonSubmit.IsEnabled = false;
        }

        /// <summary>
        /// Must run after the constructor; the placeholder row has to exist before
        /// updateAccessPointList inserts entries in front of it.
        /// </summary>
        public void initialize()
        {
            initializeAccessPointList();
            initializeCertificateList();
        }

        /// <summary>
        /// When the owner window is disabled at this point, closing this dialog also closes the
        /// owner; any exception is only shown in a message box.
        /// </summary>
        private void ConnetToNetworkDialog_Closed(object sender, EventArgs e)
        {
            mDialogIsActive = false;

            try
            {
                if (mOwner.IsEnabled == false)
                {
                    mOwner.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void hiddenAllGrid()
        {
            stackpanelEapMethod.Visibility = Visibility.Collapsed;
            stackpanelPhase2Authentication.Visibility = Visibility.Collapsed;
            stackpanelCaCertificate.Visibility = Visibility.Collapsed;
            stackpanelDomain.Visibility = Visibility.Collapsed;
            stackpanelUserCertificate.Visibility = Visibility.Collapsed;
            stackpanelIdentity.Visibility = Visibility.Collapsed;
            stackpanelAnonymousIdentity.Visibility = Visibility.Collapsed;
            stackpanelPassword.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Personal security types (WEP, WPA/WPA2, WPA3) need only a password, so every other panel
        /// is collapsed.
        /// </summary>
        private void visibleGridPersonal()
        {
            stackpanelEapMethod.Visibility = Visibility.Collapsed;
            stackpanelPhase2Authentication.Visibility = Visibility.Collapsed;
            stackpanelCaCertificate.Visibility = Visibility.Collapsed;
            stackpanelDomain.Visibility = Visibility.Collapsed;
            stackpanelUserCertificate.Visibility = Visibility.Collapsed;
            stackpanelIdentity.Visibility = Visibility.Collapsed;
            stackpanelAnonymousIdentity.Visibility = Visibility.Collapsed;
            stackpanelPassword.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows every enterprise panel; ComboBox_EapMethod_SelectionChanged then collapses the
        /// ones the chosen method does not use.
        /// </summary>
        private void visibleGridEnterprise()
        {
            stackpanelEapMethod.Visibility = Visibility.Visible;
            stackpanelPhase2Authentication.Visibility = Visibility.Visible;
            stackpanelCaCertificate.Visibility = Visibility.Visible;
            stackpanelDomain.Visibility = Visibility.Visible;
            stackpanelUserCertificate.Visibility = Visibility.Visible;
            stackpanelIdentity.Visibility = Visibility.Visible;
            stackpanelAnonymousIdentity.Visibility = Visibility.Visible;
            stackpanelPassword.Visibility = Visibility.Visible;
        }

        private void changeEnabledSsidAndSecurity(bool enabled)
        {
            textboxSSID.IsEnabled = enabled;
            comboboxSecurity.IsEnabled = enabled;
            // The security combo is greyed as well as disabled, so a known network's security
            // shows as read-only.
            comboboxSecurity.Foreground = enabled ? Brushes.Black : Brushes.Gray;
        }

        /// <summary>
        /// The placeholder is added to both lists at the same time to keep their indexes aligned.
        /// getAccessPoint only starts the request; entries are added only when
        /// updateAccessPointList receives the results.
        /// </summary>
        private void initializeAccessPointList()
        {
            listviewAP.Items.Add(new AccessPointForListView() { SSID = "+ Add network", Security = null });
            mAccessPointList.Add(new AccessPoint("", WifiSecurity.WIFI_SECURITY_NONE));

            mCore.getAccessPoint();
        }

        /// <summary>
        /// Reads the message as SSID/security-code pairs, for example ["Home","3","Cafe","0"] adds
        /// Home as WPA/WPA2 Personal with a lock icon and Cafe as open. An odd count drops the
        /// whole message. A pair is skipped when its code is not a number or is not below
        /// WIFI_SECURITY_MAX, or when its SSID is already listed; the last check also keeps an
        /// empty SSID from duplicating the placeholder.
        /// </summary>
        internal void updateAccessPointList(CoreMessage m)
        {
            if (mDialogIsActive == false)
            {
                return;
            }

            if (m == null)
            {
                return;
            }

            List<string> list = m.getValueList();
            if ((list.Count % 2) != 0)
            {
                return;
            }

            for (int i = 0; i < list.Count; i += 2)
            {
                string ssid = list[i];
                bool isNumber = int.TryParse(list[i + 1], out int tempSecurity);

                bool isExisted = mAccessPointList.Exists(x => x.Ssid == ssid);

                if (isNumber == false || isExisted == true || tempSecurity >= (int)WifiSecurity.WIFI_SECURITY_MAX)
                {
                    continue;
                }

                AccessPoint accessPoint = new AccessPoint(ssid, (WifiSecurity)tempSecurity);
                insertAccessPoint(accessPoint);
            }
        }

        /// <summary>
        /// Inserts just before the placeholder, so new entries appear in arrival order and "+ Add
        /// network" stays last. For example, with only the placeholder present Count is 1 and the
        /// entry goes to index 0.
        /// </summary>
        private void insertAccessPoint(AccessPoint insertAccessPoint)
        {
            BitmapImage lockImage = new BitmapImage(new Uri("../Pictures/lock.png", UriKind.Relative));
            // Only the open types (NONE, ENHANCED_OPEN) get no lock icon.
            bool security = false;
            switch (insertAccessPoint.Security)
            {
                case WifiSecurity.WIFI_SECURITY_WEP:
                case WifiSecurity.WIFI_SECURITY_WPA_WPA2_PERSONAL:
                case WifiSecurity.WIFI_SECURITY_WPA3_PERSONAL:
                case WifiSecurity.WIFI_SECURITY_WPA_WPA2_WPA3_ENTERPRISE:
                    security = true;
                    break;
            }

            int insertIndex = mAccessPointList.Count - 1;
            listviewAP.Items.Insert(insertIndex, new AccessPointForListView()
            {
                SSID = insertAccessPoint.Ssid,
                Security = security ? lockImage : null
            });

            // The model list is changed after the list view, using the same index, so both lists
            // stay aligned.
            mAccessPointList.Insert(insertIndex, insertAccessPoint);
        }

        /// <summary>
        /// Reads name/kind pairs. Kind "0" fills only the CA list, "1" only the user list and "2"
        /// both; any other kind is ignored, and an odd count ignores everything.
        /// </summary>
        private void initializeCertificateList()
        {
            CoreMessage coreMessage = mCore.getUserCredentials();
            if (coreMessage == null)
            {
                return;
            }

            List<string> credentialList = coreMessage.getValueList();
            if ((credentialList.Count % 2) != 0)
            {
                return;
            }

            for (int i = 0; i < credentialList.Count; i += 2)
            {
                switch (credentialList[i + 1])
                {
                    case "0":
                        comboboxCaCertificate.Items.Add(credentialList[i]);
                        break;

                    case "1":
                        comboboxUserCertificate.Items.Add(credentialList[i]);
                        break;

                    case "2":
                        comboboxCaCertificate.Items.Add(credentialList[i]);
                        comboboxUserCertificate.Items.Add(credentialList[i]);
                        break;
                }
            }
        }

        private void ListView_AccessPointList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected index is used for both the list view and mAccessPointList, which relies
            // on them being aligned.
            int index = listviewAP.SelectedIndex;
            // A deselected row leaves no selection; the settings stay as they are.
            if (index == -1)
            {
                return;
            }
            string selectedSsid = mAccessPointList[index].Ssid;
            WifiSecurity selectedSecurity = mAccessPointList[index].Security;

            // Setting the security index back to -1 first makes the next assignment always raise
            // ComboBox_Security_SelectionChanged, even when the new network has the same security
            // type. That handler then shows the matching panels.
            clearAllSettings();
            comboboxSecurity.SelectedIndex = (int)selectedSecurity;
            textboxSSID.Text = selectedSsid;

            // Only the placeholder row has an empty SSID; it unlocks SSID and security for typing
            // a new network, and all panels are hidden until a security type is picked.
            bool enabled = selectedSsid == "";
            changeEnabledSsidAndSecurity(enabled);
            if (enabled == true)
            {
                hiddenAllGrid();
            }
        }

        private void clearAllSettings()
        {
            textboxSSID.Clear();
            comboboxSecurity.SelectedIndex = -1;
            comboboxEapMethod.SelectedIndex = -1;
            clearEnterpriseSettingsExceptEapMethod();
        }

        /// <summary>
        /// Kept apart from clearAllSettings so that a change of EAP method can reset the other
        /// fields without undoing itself.
        /// </summary>
        private void clearEnterpriseSettingsExceptEapMethod()
        {
            comboboxPhase2Authentication.SelectedIndex = -1;
            comboboxCaCertificate.SelectedIndex = -1;
            textboxDomain.Clear();
            comboboxUserCertificate.SelectedIndex = -1;
            textboxIdentity.Clear();
            textboxAnonymousIdentity.Clear();
            passwordboxPassword.Clear();
        }

        private void TextBox_SSID_TextChanged(object sender, TextChangedEventArgs e)
        {
            changeSubmitButtonEnable();
        }

        private void TextBox_SSID_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            //To keep SSID within its maximum byte length
            if (e.Command == ApplicationCommands.Paste ||
                e.Command == ApplicationCommands.Undo)
            {
                // Marking the command handled stops it from running, so text can only arrive
                // through PreviewTextInput, where the byte limit is applied.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Measures the SSID in Shift_JIS bytes. While the current text plus one byte for a
        /// single-byte input is over SSID_MAX_BYTE, the last character of the current text is
        /// removed, and the loop repeats until it fits. The caret is then set back to where it was.
        /// </summary>
        private void TextBox_SSID_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            //To keep SSID within its maximum byte length
            Encoding enc = Encoding.GetEncoding("Shift_JIS");
            int start = textboxSSID.SelectionStart;

            while (true)
            {
                int bytelen = enc.GetByteCount(textboxSSID.Text);

                // Add 1 byte if input strings are single byte
                if (enc.GetByteCount(e.Text) == 1)
                {
                    bytelen++;
                }
                if (bytelen <= SSID_MAX_BYTE)
                {
                    break;
                }

                textboxSSID.Text = textboxSSID.Text.Substring(0, textboxSSID.Text.Length - 1);
            }

            textboxSSID.SelectionStart = start;
        }

        private void PasswordBox_Password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            changeSubmitButtonEnable();
        }

        private void TextBox_Domain_TextChanged(object sender, RoutedEventArgs e)
        {
            changeSubmitButtonEnable();
        }

        /// <summary>
        /// The rule depends on security. WEP and WPA3 Personal need an SSID and a password.
        /// WPA/WPA2 Personal also needs the password to be 8 to 64 characters long, for example 7
        /// characters keeps Submit disabled. All other cases, including open, enterprise and no
        /// selection, need only an SSID, plus a domain when the CA certificate index is 0.
        /// </summary>
        private void changeSubmitButtonEnable()
        {
            bool isSsidEmpty = textboxSSID.Text == "";
            bool isPasswordEmpty = passwordboxPassword.Password == "";
            bool isDomainEmpty = textboxDomain.Text == "";
            // This starting value only matters in the WPA/WPA2 Personal branch, which always
            // overwrites it.
            bool isPasswordValid = passwordboxPassword.Password.Length == 0;

            if(comboboxSecurity.SelectedIndex == (int)WifiSecurity.WIFI_SECURITY_WPA_WPA2_PERSONAL)
            {
                if (passwordboxPassword.Password.Length >= 8 && passwordboxPassword.Password.Length <= 64)
                {
                    isPasswordValid = true;
                }
                else
                {
                    isPasswordValid = false;
                }
                
            }

            if (comboboxSecurity.SelectedIndex == (int)WifiSecurity.WIFI_SECURITY_WEP ||
                comboboxSecurity.SelectedIndex == (int)WifiSecurity.WIFI_SECURITY_WPA3_PERSONAL)
            {
                buttonSubmit.IsEnabled = !isSsidEmpty && !isPasswordEmpty;
                return;
            }

            if (comboboxSecurity.SelectedIndex == (int)WifiSecurity.WIFI_SECURITY_WPA_WPA2_PERSONAL)
            {
                buttonSubmit.IsEnabled = !isSsidEmpty && !isPasswordEmpty && isPasswordValid;
                return;
            }
            

            // For open types the CA index was reset to -1 by
            // clearEnterpriseSettingsExceptEapMethod, so they fall to the SSID-only rule.
            if (comboboxCaCertificate.SelectedIndex == 0)
            {
                buttonSubmit.IsEnabled = !isSsidEmpty && !isDomainEmpty;
            }
            else
            {
                buttonSubmit.IsEnabled = !isSsidEmpty;
            }
        }

        /// <summary>
        /// Values are used directly as comboboxEapMethod indexes, so the order must match the
        /// combo's items.
        /// </summary>
        private enum EapMethod
        {
            EAP_METHOD_PEAP = 0,
            EAP_METHOD_TLS,
            EAP_METHOD_TTLS,
            EAP_METHOD_PWD
        }

        /// <summary>
        /// Values are used directly as comboboxSecurity indexes, as the codes in Core messages and
        /// as the code sent on submit. WIFI_SECURITY_MAX is the upper bound used to validate
        /// incoming codes.
        /// </summary>
        private enum WifiSecurity
        {
            WIFI_SECURITY_NONE = 0,
            WIFI_SECURITY_ENHANCED_OPEN,
            WIFI_SECURITY_WEP,
            WIFI_SECURITY_WPA_WPA2_PERSONAL,
            WIFI_SECURITY_WPA3_PERSONAL,
            WIFI_SECURITY_WPA_WPA2_WPA3_ENTERPRISE,
            WIFI_SECURITY_MAX
        }

        /// <summary>
        /// The EAP index is reset to -1 before the switch, so selecting PEAP for enterprise always
        /// raises ComboBox_EapMethod_SelectionChanged, which sets up the enterprise panels.
        /// </summary>
        private void ComboBox_Security_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            comboboxEapMethod.SelectedIndex = -1;
            clearEnterpriseSettingsExceptEapMethod();

            switch ((WifiSecurity)comboboxSecurity.SelectedIndex)
            {
                case WifiSecurity.WIFI_SECURITY_NONE:
                case WifiSecurity.WIFI_SECURITY_ENHANCED_OPEN:
                    hiddenAllGrid();
                    break;

                case WifiSecurity.WIFI_SECURITY_WEP:
                case WifiSecurity.WIFI_SECURITY_WPA_WPA2_PERSONAL:
                case WifiSecurity.WIFI_SECURITY_WPA3_PERSONAL:
                    visibleGridPersonal();
                    break;

                case WifiSecurity.WIFI_SECURITY_WPA_WPA2_WPA3_ENTERPRISE:
                    visibleGridEnterprise();
                    comboboxEapMethod.SelectedIndex = (int)EapMethod.EAP_METHOD_PEAP;
                    comboboxEapMethod.IsEnabled = true;
                    comboboxEapMethod.Foreground = Brushes.Black;
                    break;
            }

            // Called last because the checks read the security index and the fields that were just
            // cleared.
            changeSubmitButtonEnable();
        }

        /// <summary>
        /// Rebuilds the phase-2 choices only for PEAP and TTLS. Setting the CA index to 0 raises
        /// ComboBox_CaCertificate_SelectionChanged, which shows the domain field and updates
        /// Submit. An index of -1 matches no case, so the panels stay as they are.
        /// </summary>
        private void ComboBox_EapMethod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            clearEnterpriseSettingsExceptEapMethod();

            switch ((EapMethod)comboboxEapMethod.SelectedIndex)
            {
                case EapMethod.EAP_METHOD_PEAP:
                    comboboxPhase2Authentication.Items.Clear();
                    comboboxPhase2Authentication.Items.Add("None");
                    comboboxPhase2Authentication.Items.Add("MSCHAPV2");
                    comboboxPhase2Authentication.Items.Add("GTC");

                    stackpanelPhase2Authentication.Visibility = Visibility.Visible;
                    comboboxPhase2Authentication.SelectedIndex = 0;

                    stackpanelCaCertificate.Visibility = Visibility.Visible;
                    comboboxCaCertificate.SelectedIndex = 0;

                    stackpanelDomain.Visibility = Visibility.Visible;

                    stackpanelUserCertificate.Visibility = Visibility.Collapsed;

                    stackpanelIdentity.Visibility = Visibility.Visible;
                    stackpanelAnonymousIdentity.Visibility = Visibility.Visible;
                    stackpanelPassword.Visibility = Visibility.Visible;
                    break;

                case EapMethod.EAP_METHOD_TLS:
                    stackpanelPhase2Authentication.Visibility = Visibility.Collapsed;

                    stackpanelCaCertificate.Visibility = Visibility.Visible;
                    comboboxCaCertificate.SelectedIndex = 0;

                    stackpanelDomain.Visibility = Visibility.Visible;

                    stackpanelUserCertificate.Visibility = Visibility.Visible;
                    comboboxUserCertificate.SelectedIndex = 0;

                    stackpanelIdentity.Visibility = Visibility.Visible;

                    stackpanelAnonymousIdentity.Visibility = Visibility.Collapsed;
                    stackpanelPassword.Visibility = Visibility.Collapsed;
                    break;

                case EapMethod.EAP_METHOD_TTLS:
                    comboboxPhase2Authentication.Items.Clear();
                    comboboxPhase2Authentication.Items.Add("None");
                    comboboxPhase2Authentication.Items.Add("PAP");
                    comboboxPhase2Authentication.Items.Add("MSCHAP");
                    comboboxPhase2Authentication.Items.Add("MSCHAPV2");
                    comboboxPhase2Authentication.Items.Add("GTC");

                    stackpanelPhase2Authentication.Visibility = Visibility.Visible;
                    comboboxPhase2Authentication.SelectedIndex = 0;

                    stackpanelCaCertificate.Visibility = Visibility.Visible;
                    comboboxCaCertificate.SelectedIndex = 0;

                    stackpanelDomain.Visibility = Visibility.Visible;

                    stackpanelUserCertificate.Visibility = Visibility.Collapsed;

                    stackpanelIdentity.Visibility = Visibility.Visible;
                    stackpanelAnonymousIdentity.Visibility = Visibility.Visible;
                    stackpanelPassword.Visibility = Visibility.Visible;
                    break;

                case EapMethod.EAP_METHOD_PWD:
                    stackpanelPhase2Authentication.Visibility = Visibility.Collapsed;
                    stackpanelCaCertificate.Visibility = Visibility.Collapsed;
                    stackpanelDomain.Visibility = Visibility.Collapsed;
                    stackpanelUserCertificate.Visibility = Visibility.Collapsed;
                    stackpanelIdentity.Visibility = Visibility.Visible;
                    stackpanelAnonymousIdentity.Visibility = Visibility.Collapsed;
                    stackpanelPassword.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void ComboBox_CaCertificate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            textboxDomain.Clear();

            // CA index 1 hides the domain field, and the domain text is cleared on every change,
            // so a hidden domain is never submitted.
            if (comboboxCaCertificate.SelectedIndex == 1)
            {
                stackpanelDomain.Visibility = Visibility.Collapsed;
            }
            else
            {
                stackpanelDomain.Visibility = Visibility.Visible;
            }

            changeSubmitButtonEnable();
        }

        /// <summary>
        /// checkSettings returns true when a field is invalid, so a true result aborts the submit.
        /// </summary>
        private void Button_ClickSubmit(object sender, RoutedEventArgs e)
        {
            if (checkSettings() == true)
            {
                return;
            }


            // Values from collapsed panels are sent as empty strings, so fields kept from an
            // earlier method do not leak into the request.
            string phase2Authentication = stackpanelPhase2Authentication.Visibility == Visibility.Collapsed ? "" : getPhase2AuthenticationFromComboBox();
            string caCertificate = stackpanelCaCertificate.Visibility == Visibility.Collapsed ? "" : comboboxCaCertificate.SelectedIndex.ToString();
            string domain = stackpanelDomain.Visibility == Visibility.Collapsed ? "" : textboxDomain.Text;
            string userCertificate = stackpanelUserCertificate.Visibility == Visibility.Collapsed ? "" : comboboxUserCertificate.SelectedIndex.ToString();
            string identity = stackpanelIdentity.Visibility == Visibility.Collapsed ? "" : textboxIdentity.Text;
            string anonymousIdentity = stackpanelAnonymousIdentity.Visibility == Visibility.Collapsed ? "" : textboxAnonymousIdentity.Text;
            string password = stackpanelPassword.Visibility == Visibility.Collapsed ? "" : passwordboxPassword.Password;

            List<string> settingsList;
            switch ((WifiSecurity)comboboxSecurity.SelectedIndex)
            {
                case WifiSecurity.WIFI_SECURITY_NONE:
                case WifiSecurity.WIFI_SECURITY_ENHANCED_OPEN:
                    settingsList = new List<string>()
                    {
                        textboxSSID.Text,
                        comboboxSecurity.SelectedIndex.ToString()
                    };
                    break;

                case WifiSecurity.WIFI_SECURITY_WEP:
                case WifiSecurity.WIFI_SECURITY_WPA_WPA2_PERSONAL:
                case WifiSecurity.WIFI_SECURITY_WPA3_PERSONAL:
                    settingsList = new List<string>()
                    {
                        textboxSSID.Text,
                        comboboxSecurity.SelectedIndex.ToString(),
                        passwordboxPassword.Password
                    };
                    break;

                case WifiSecurity.WIFI_SECURITY_WPA_WPA2_WPA3_ENTERPRISE:
                    // Ten fields in a fixed order: SSID, security code, EAP index, phase-2 code,
                    // CA index, domain, user certificate index, identity, anonymous identity,
                    // password.
                    settingsList = new List<string>()
                    {
                        textboxSSID.Text,
                        comboboxSecurity.SelectedIndex.ToString(),
                        comboboxEapMethod.SelectedIndex.ToString(),
                        phase2Authentication,
                        caCertificate,
                        domain,
                        userCertificate,
                        identity,
                        anonymousIdentity,
                        password
                    };
                    break;

                default:
                    return;
            }

            mCore.reqConnectWifi(settingsList);

            // Requires the owner to be a MainWindow; any other owner makes this cast throw.
            MainWindow mainWindow = (MainWindow)mOwner;
            mainWindow.setStatus(NET_TRY_CONNECT);

            Close();
        }

        /// <summary>
        /// Returns true on the first field holding a character outside printable ASCII (space
        /// through tilde) and shows which field failed. Empty or whitespace-only fields are not
        /// checked.
        /// </summary>
        private bool checkSettings()
        {
            string[] caseCheckList = { textboxDomain.Text, textboxIdentity.Text, textboxAnonymousIdentity.Text, passwordboxPassword.Password };
            string[] messageList = { "Domain", "Identity", "Anonymous identity", "Password" };
            Regex regex = new Regex("^([ -~])+$");

            for (int i = 0; i < 4; i++)
            {
                if (string.IsNullOrWhiteSpace(caseCheckList[i]) == false && regex.IsMatch(caseCheckList[i]) == false)
                {
                    MessageBox.Show(messageList[i] + " is invalid. Only single-byte characters are allowed.",
                        "Invalid setting", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// PEAP positions 0, 1 and 2 (None, MSCHAPV2, GTC) map to "0", "3" and "4", which are the
        /// positions of the same names in the TTLS list, so TTLS passes its index through
        /// unchanged. For example, GTC gives "4" under either method, and no phase-2 selection
        /// under PEAP gives "".
        /// </summary>
        private string getPhase2AuthenticationFromComboBox()
        {
            Int32 selectedIndex;

            if (comboboxEapMethod.SelectedIndex == (int)EapMethod.EAP_METHOD_PEAP)
            {
                selectedIndex = comboboxPhase2Authentication.SelectedIndex;
                switch (selectedIndex)
                {
                    case 0:
                        return "0";

                    case 1:
                        return "3";

                    case 2:
                        return "4";
                }
            }
            else if (comboboxEapMethod.SelectedIndex == (int)EapMethod.EAP_METHOD_TTLS)
            {
                selectedIndex = comboboxPhase2Authentication.SelectedIndex;
                return selectedIndex.ToString();
            }

            return "";
        }

        private struct AccessPoint
        {
            public string Ssid;
            public WifiSecurity Security;

            public AccessPoint(string ssid, WifiSecurity security)
            {
                Ssid = ssid;
                Security = security;
            }
        }

        /// <summary>
        /// Row item for listviewAP; Security holds the lock image or null for open networks.
        /// </summary>
        private class AccessPointForListView
        {
            public string SSID { get; set; }
            public BitmapImage Security { get; set; }
        }
    }
}
