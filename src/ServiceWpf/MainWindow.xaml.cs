/*
 * Keeps the main window in step with a device reached through a Core object. It first polls until
 * a device answers, then keeps the window's controls matched to the device's settings. After
 * connecting, one background thread reads notifications from Core and routes each one by command
 * category to a handler. The handler updates cached state and, through setWidget, the control
 * registered for that command in mProps. A second thread sends queued camera changes. mProps ties
 * each command to a control and, where it has one, to its tab's submit button: sync queries every
 * command, and each submit button sends only its own group.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using OpenCvSharp.Extensions;
using Service;

using Service.CommonConstants;
using static Service.CommonConstants.CommonParams;
using static Service.CommonConstants.ImportConstants;

namespace ServiceWpf
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Shared by the UI, polling and worker threads. DISCONNECTED means the window is polling
        /// for a device, CONNECTED means the notification and camera loops run, and STOPPED means
        /// the window has closed and every loop ends. UNDEFINED is only the default before
        /// MainWindow_OnLoaded runs.
        /// </summary>
        private enum ConnectionStatus { UNDEFINED, DISCONNECTED, CONNECTED, STOPPED };

        /// <summary>
        /// One Property per device command, filled by setupProperties after connecting. Each pairs
        /// a command with the control that shows it and the submit button that sends it, null for
        /// read-only or camera items. It also holds the last value received, which
        /// restoreSettingsScreen and getDeviceSetting read back.
        /// </summary>
        private LinkedList<Property> mProps;
        /// <summary>
        /// waitConnection creates a new Core on every connection attempt and sets it back to null
        /// when an attempt fails. Code that can run before a connection exists, such as
        /// mouseDownReady and Window_Closed, therefore checks it for null first.
        /// </summary>
        private Core mCore;
        private Camera mCamera;
        /// <summary>
        /// The dialog references are kept so Window_Closed can close whichever dialogs are still
        /// open. Each is replaced by a new instance every time its dialog is shown.
        /// </summary>
        private PasswordDialog mPasswordDlg;
        private CertificatePasswordDialog mCertPasswordDlg;
        private ConnetToNetworkDialog mConnectToNetworkDlg;
        private SavedNetworksDialog mSavedNetworksDlg;
        private InstalledCredentialsDialog mInstallCredDlg;
        /// <summary>
        /// Model and firmware version of the connected device, filled by getDeviceModel and
        /// getFirmwareVersion. The version decides which optional controls are shown and which
        /// optional commands setupProperties registers.
        /// </summary>
        private ModelParams.Device mConnectedDevice;
        /// <summary>
        /// Lowercase hex MD5 of the admin password as the device reports it. isConnected sets it
        /// first and MD5_PASSWORD notifications update it later; getMd5Password returns it.
        /// </summary>
        private volatile string mAdminPasswordMd5;
        /// <summary>
        /// The notification thread sets this in receiveMd5Password, and waitToChangeMd5Password
        /// polls and clears it on the UI thread. It is volatile so the polling loop sees the write.
        /// </summary>
        private volatile bool mAdminPasswordChanged;
        /// <summary>
        /// Last Face Focus Beamforming state reported by the device. It is null until the first
        /// notification, and SliderMaxDistance_Changed only acts when it is true.
        /// </summary>
        private bool? mFaceFocusBeamforming;
        /// <summary>
        /// True only while the max-distance warning box is open. During that time receiveCamCommand
        /// drops SMARTFRAMING_MAXDIST notifications, so the device cannot move the slider while the
        /// user is deciding.
        /// </summary>
        private bool mMaxDistanceWarningShow;
        /// <summary>
        /// Index of the stand-by image last reported, 0 to 3, matching the four radio buttons. -1
        /// means nothing has been received yet, and setStandbyScreenImageToUI then leaves the
        /// buttons alone.
        /// </summary>
        private int mStandbyScreenImage = -1;
        /// <summary>
        /// True when the device's certificate password request carried "0"; it is passed to the
        /// CertificatePasswordDialog that the request opens.
        /// </summary>
        private volatile bool mCertPasswordInitReq;
        /// <summary>
        /// Connected devices come from BtCommand.CONNECTED and paired devices from PAIRED_LIST.
        /// Each list is rebuilt on every notification and read on the notification thread by
        /// setBtStatusToUI and setBtPairedDeviceToUI.
        /// </summary>
        private List<BluetoothConstants.BluetoothDevice> mBtConnectedDevice;
        private List<BluetoothConstants.BluetoothDevice> mBtPairedDevice;
        private BluetoothConstants.BluetoothStatus mBtStatus;
        /// <summary>
        /// Pairing PIN, kept only when it is exactly six digits and otherwise empty.
        /// </summary>
        private String mBtPin;
        /// <summary>
        /// Furthest firmware-update stage shown so far. setUpgradeMessage drops any status that
        /// orders before it, and resetUpdateScreen puts it back to UNDEFINED.
        /// </summary>
        private FwupConstants.FwupStatus mFwUpStatus;
        private volatile ConnectionStatus mConnectionStatus;
        /// <summary>
        /// Whether the Wi-Fi country code may be edited, decided from the last character of the
        /// serial number.
        /// </summary>
        private volatile bool mIsEnableCountryCode;
        /// <summary>
        /// While this is true, setStatus discards messages, so an error status stays in the bar
        /// until the user closes the matching error box.
        /// </summary>
        private volatile bool mBlockStatMsg;
        /// <summary>
        /// The raw WIFI_ENABLE and WIFI_CONNECTED values are both kept because changeNetworkStatus
        /// needs the pair whenever either one changes.
        /// </summary>
        private volatile string mEnableNetwork = String.Empty;
        private volatile string mConnectedNetwork = String.Empty;

        /// <summary>
        /// Carries camera control changes from UI handlers to procCameraCommand, which sends them
        /// to the device on its own thread.
        /// </summary>
        private volatile SingleElementQueue<CamConstants.CamChangedParam> mCamPrmQueue = new SingleElementQueue<CamConstants.CamChangedParam>();

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on the window's Loaded event and again from receiveInternalDisconnect after
        /// Window_Closed. Every field is therefore reset here, and each event subscription is added
        /// once to match its removal in Window_Closed. The window is then disabled and a background
        /// thread starts polling for the device, which keeps the UI thread free.
        /// </summary>
        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Another process with this name is running. isLaunched has already shown the error
            // and closed the window, so no setup is done.
            if (isLaunched())
            {
                return;
            }

            mProps = new LinkedList<Property>();
            mCamera = new Camera(this);
            mConnectedDevice = new ModelParams.Device(ModelParams.Model.UNDEFINED, new ModelParams.Version());

            mFaceFocusBeamforming = null;
            mMaxDistanceWarningShow = false;
            mStandbyScreenImage = -1;
            mBtConnectedDevice = new List<BluetoothConstants.BluetoothDevice>();
            mBtPairedDevice = new List<BluetoothConstants.BluetoothDevice>();
            mBtStatus = BluetoothConstants.BluetoothStatus.UNDEFINED;
            mBtPin = String.Empty;
            mFwUpStatus = FwupConstants.FwupStatus.FWUP_STATUS_UNDEFINED;
            mConnectionStatus = ConnectionStatus.DISCONNECTED;

            // The subscriptions are attached in code so they can be removed and re-added around
            // device-driven updates and across reconnects.
            setTabControlSelectionChanged();
            setCameraObjectEvent();
            setDisplayObjectEvent();

            // Clears texts and disables every submit button, so nothing from a previous device
            // stays visible after a reconnect.
            resetMainWindowContent();

            // setAppVersion must run after resetMainWindowContent, which empties the version text
            // that setAppVersion fills.
            setAppVersion();
            initializeCountryCodeComboBox();

            // Starts on the Home screen. Passing nulls works because the handler never reads its
            // arguments.
            buttonHome_Click(null, null);

            this.IsEnabled = false;

            // Polling blocks and sleeps, so it runs on its own thread.
            new Thread(() => {
                waitConnection();
            }).Start();
        }

        /// <summary>
        /// Tries to connect once a second until a device answers or the window closes. Each attempt
        /// builds a new Core; a failed attempt is shut down, discarded, and reported in the status
        /// bar with the list of supported models. On success it starts the notification thread and
        /// the camera-command thread and returns, so each connection gets one pair of loops.
        /// </summary>
        private void waitConnection()
        {
            while (mConnectionStatus != ConnectionStatus.STOPPED)
            {
                mCore = new Core();
                // isConnected is only called once Core reports a link, because it sends a request.
                // It also sets CONNECTED, which both loops started next need; without it they
                // would exit at once.
                if (!mCore.isNotConnected() && isConnected())
                {
                    new Thread(() => {
                        receiveNotify();
                    }).Start();

                    new Thread(() =>
                    {
                        procCameraCommand();
                    }).Start();

                    return;
                }
                mCore.shutdown();
                mCore = null;

                setStatus(getUnconnectedStatus());
                // One-second pause between connection attempts.
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Treats the connection as made only when the device answers the password-hash request
        /// with exactly one non-empty value. That value becomes the stored hash, and the status
        /// switches to CONNECTED before the worker threads start. Because this runs on the polling
        /// thread, the password dialog is opened through the dispatcher.
        /// </summary>
        private bool isConnected()
        {
            CoreMessage m = mCore.getMd5Password();
            if (m == null)
            {
                return (false);
            }
            if (m.getValueList().Count != 1)
            {
                return (false);
            }
            if (m.getValueList()[0] == string.Empty)
            {
                return (false);
            }
            mAdminPasswordMd5 = m.getValueList()[0];
            mConnectionStatus = ConnectionStatus.CONNECTED;
            setStatus(StatusMessage.CONNECTED);

            // BeginInvoke returns at once, so the polling thread goes on to start the loops while
            // the dialog is shown modally on the UI thread.
            Dispatcher.BeginInvoke(new Action(() => {
                mPasswordDlg = new PasswordDialog(this);
                mPasswordDlg.Owner = GetWindow(this);
                mPasswordDlg.ShowDialog();
            }));

            return (true);
        }

        /// <summary>
        /// Counts running processes that have the current process name. More than one means another
        /// instance exists, so an error box is shown, this window closes, and true tells
        /// MainWindow_OnLoaded to skip setup. Relaunching through receiveInternalDisconnect goes
        /// through the same check.
        /// </summary>
        private bool isLaunched()
        {
            Process[] ps = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
            if (ps.Length > 1)
            {
                MessageBox.Show("CS Manager is already running.", "Launch error", MessageBoxButton.OK, MessageBoxImage.Error);
                Close();

                return (true);
            }

            return (false);
        }

        /// <summary>
        /// Each call must be matched by one call to removeTabControlSelectionChanged, or the
        /// handlers would run twice after a reconnect.
        /// </summary>
        private void setTabControlSelectionChanged()
        {
            tabControlSettings.SelectionChanged += TabControlSettings_SelectionChanged;
            tabControlTools.SelectionChanged += TabControlTools_SelectionChanged;
        }

        private void removeTabControlSelectionChanged()
        {
            tabControlSettings.SelectionChanged -= TabControlSettings_SelectionChanged;
            tabControlTools.SelectionChanged -= TabControlTools_SelectionChanged;
        }

        /// <summary>
        /// Every camera control feeds CamObject_ValueChanged, sliders directly and checkboxes and
        /// combo boxes through CheckboxCam_Changed and ComboboxCam_Changed, so user edits reach the
        /// device queue. receiveCamCommand removes and re-adds this whole set around device-driven
        /// updates so those updates are not sent back.
        /// </summary>
        private void setCameraObjectEvent()
        {
            sliderPan.ValueChanged += CamObject_ValueChanged;
            sliderTilt.ValueChanged += CamObject_ValueChanged;
            sliderZoom.ValueChanged += CamObject_ValueChanged;
            sliderBrightness.ValueChanged += CamObject_ValueChanged;
            sliderContrast.ValueChanged += CamObject_ValueChanged;
            sliderSaturation.ValueChanged += CamObject_ValueChanged;
            sliderSharpness.ValueChanged += CamObject_ValueChanged;
            sliderWhiteBalance.ValueChanged += CamObject_ValueChanged;
            checkboxAutoWhiteBalance.Checked += CheckboxCam_Changed;
            checkboxAutoWhiteBalance.Unchecked += CheckboxCam_Changed;
            sliderGain.ValueChanged += CamObject_ValueChanged;
            sliderExposure.ValueChanged += CamObject_ValueChanged;
            checkboxAutoExposure.Checked += CheckboxCam_Changed;
            checkboxAutoExposure.Unchecked += CheckboxCam_Changed;
            checkboxBacklight.Checked += CheckboxCam_Changed;
            checkboxBacklight.Unchecked += CheckboxCam_Changed;
            comboboxAntiFlicker.SelectionChanged += ComboboxCam_Changed;

            checkboxEnableSmartFraming.Checked += CheckboxCam_Changed;
            checkboxEnableSmartFraming.Unchecked += CheckboxCam_Changed;
            // SliderMaxDistance_Changed is attached before CamObject_ValueChanged. WPF raises
            // handlers in the order they were added, so the beamforming check runs before the
            // value is queued.
            sliderSmartFramingMaxDistance.ValueChanged += SliderMaxDistance_Changed;
            sliderSmartFramingMaxDistance.ValueChanged += CamObject_ValueChanged;
            sliderSmartFramingAngle.ValueChanged += CamObject_ValueChanged;
            comboboxSmartFramingMode.SelectionChanged += ComboboxCam_Changed;
        }

        /// <summary>
        /// Must remove exactly what setCameraObjectEvent added. Removing a handler that is not
        /// attached does nothing, so calling this twice in a row is harmless.
        /// </summary>
        private void removeCameraObjectEvent()
        {
            sliderPan.ValueChanged -= CamObject_ValueChanged;
            sliderTilt.ValueChanged -= CamObject_ValueChanged;
            sliderZoom.ValueChanged -= CamObject_ValueChanged;
            sliderBrightness.ValueChanged -= CamObject_ValueChanged;
            sliderContrast.ValueChanged -= CamObject_ValueChanged;
            sliderSaturation.ValueChanged -= CamObject_ValueChanged;
            sliderSharpness.ValueChanged -= CamObject_ValueChanged;
            sliderWhiteBalance.ValueChanged -= CamObject_ValueChanged;
            checkboxAutoWhiteBalance.Checked -= CheckboxCam_Changed;
            checkboxAutoWhiteBalance.Unchecked -= CheckboxCam_Changed;
            sliderGain.ValueChanged -= CamObject_ValueChanged;
            sliderExposure.ValueChanged -= CamObject_ValueChanged;
            checkboxAutoExposure.Checked -= CheckboxCam_Changed;
            checkboxAutoExposure.Unchecked -= CheckboxCam_Changed;
            checkboxBacklight.Checked -= CheckboxCam_Changed;
            checkboxBacklight.Unchecked -= CheckboxCam_Changed;
            comboboxAntiFlicker.SelectionChanged -= ComboboxCam_Changed;
            checkboxEnableSmartFraming.Checked -= CheckboxCam_Changed;
            checkboxEnableSmartFraming.Unchecked -= CheckboxCam_Changed;
            sliderSmartFramingMaxDistance.ValueChanged -= CamObject_ValueChanged;
            sliderSmartFramingMaxDistance.ValueChanged -= SliderMaxDistance_Changed;
            sliderSmartFramingAngle.ValueChanged -= CamObject_ValueChanged;
            comboboxSmartFramingMode.SelectionChanged -= ComboboxCam_Changed;
        }

        /// <summary>
        /// Any radio-button change enables the Display submit button. receiveDisplayCommand
        /// detaches these handlers around device-driven selection, so only user choices enable it.
        /// </summary>
        private void setDisplayObjectEvent()
        {
            radiobuttonIdleScreenImage1.Checked += enableDisplaySubmit;
            radiobuttonIdleScreenImage2.Checked += enableDisplaySubmit;
            radiobuttonIdleScreenImage3.Checked += enableDisplaySubmit;
            radiobuttonIdleScreenImageUser.Checked += enableDisplaySubmit;
        }

        private void removeDisplayObjectEvent()
        {
            radiobuttonIdleScreenImage1.Checked -= enableDisplaySubmit;
            radiobuttonIdleScreenImage2.Checked -= enableDisplaySubmit;
            radiobuttonIdleScreenImage3.Checked -= enableDisplaySubmit;
            radiobuttonIdleScreenImageUser.Checked -= enableDisplaySubmit;
        }

        /// <summary>
        /// Returns the window to its unconnected look. It hides the firmware-update and PIN panels,
        /// disables all submit buttons, clears and hides the home-screen texts, restores the
        /// generic stand-by image and selects the first tab of each tab control.
        /// </summary>
        private void resetMainWindowContent()
        {
            resetUpdateScreen();
            gridBtPin.Visibility = Visibility.Hidden;
            textblockBtPin.Text = string.Empty;

            buttonAdminSubmit.IsEnabled = false;
            buttonAudioSubmit.IsEnabled = false;
            buttonBluetoothSubmit.IsEnabled = false;
            buttonDisplaySubmit.IsEnabled = false;
            buttonNetworkSubmit.IsEnabled = false;
            buttonRegionSubmit.IsEnabled = false;

            textblockStatusVersion.Text = string.Empty;
            textblockModelName.Text = string.Empty;
            textblockSoftwareVersion.Text = string.Empty;
            textblockSerialNumber.Text = string.Empty;
            textblockBluetoothName.Text = string.Empty;
            textblockBluetoothConnectionStatus.Text = string.Empty;
            textblockBluetoothMacAddress.Text = string.Empty;
            textblockNetworkStatus.Text = string.Empty;
            textblockWiFiHostname.Text = string.Empty;
            textblockIpAddress.Text = string.Empty;
            textblockWiFiMacAddress.Text = string.Empty;
            changeHomeTextStatus(Visibility.Hidden);

            imageStandbyScreenForModel.Source = new BitmapImage(new Uri("pack://application:,,,/Pictures/OSD_background_image_02.png"));

            tabControlSettings.SelectedIndex = 0;
            tabControlTools.SelectedIndex = 0;
            comboboxPtzHome.SelectedIndex = 0;

            resetConfiguration();
        }

        /// <summary>
        /// Asks Core for the firmware version and parses it into mConnectedDevice.Version. If the
        /// reply is missing, does not hold exactly one value, or does not parse, the displayed
        /// version text stays empty.
        /// </summary>
        private void getFirmwareVersion()
        {
            CoreMessage m;
            string version;

            m = mCore.getFirmwareVersion();
            if (m == null)
            {
                return;
            }

            if (m.getValueList().Count != 1)
            {
                return;
            }

            version = m.getValueList()[0];
            if (!Utility.TryGetVersion(version, out mConnectedDevice.Version))
            {
                return;
            }

            // Only the text control needs the UI thread; the version field has already been
            // written directly.
            Dispatcher.BeginInvoke(new Action(() => {
                textblockSoftwareVersion.Text = version;
            }));
        }

        /// <summary>
        /// Maps the model reply to the enum: "0" and "1" select the two known models and any other
        /// single value gives UNDEFINED. A missing or multi-value reply leaves the model as it was.
        /// </summary>
        private void getDeviceModel()
        {
            CoreMessage m = mCore.getDeviceModel();
            if (m == null)
            {
                return;
            }
            if (m.getValueList().Count != 1)
            {
                return;
            }

            switch (m.getValueList()[0])
            {
                case "0":
                    mConnectedDevice.Model = ModelParams.Model.CS_500;
                    break;
                case "1":
                    mConnectedDevice.Model = ModelParams.Model.CS_800;
                    break;
                default:
                    mConnectedDevice.Model = ModelParams.Model.UNDEFINED;
                    break;
            }
        }

        /// <summary>
        /// Posts all model- and version-dependent layout changes to the UI thread as one action,
        /// passing mConnectedDevice as its argument. It must follow getDeviceModel and
        /// getFirmwareVersion because it reads both.
        /// </summary>
        private void setDeviceSpecificUI()
        {
            Dispatcher.BeginInvoke(new Action<ModelParams.Device>((device) =>
            {
                textblockModelName.Text = ModelParams.getModelName(device.Model);

                setAudioVisibility(device);
                setHostNameVisibility(device);
                setImportExportVisibility(device);
                setEnableOsdMenuVisibility(device);

                switch (device.Model)
                {
                    case ModelParams.Model.CS_500:
                        imageStandbyScreenForModel.Source = new BitmapImage(new Uri("pack://application:,,,/Pictures/OSD_background_image_02_CS-500.png"));
                        break;
                    case ModelParams.Model.CS_800:
                        imageStandbyScreenForModel.Source = new BitmapImage(new Uri("pack://application:,,,/Pictures/OSD_background_image_02_CS-800.png"));
                        break;
                    default:
                        imageStandbyScreenForModel.Source = new BitmapImage(new Uri("pack://application:,,,/Pictures/OSD_background_image_02.png"));
                        break;
                }
            }),
            mConnectedDevice);
        }

        /// <summary>
        /// Only the two known models are handled; for UNDEFINED the audio controls keep their
        /// current visibility. Echo suppression appears on the first model only from V1_0_1 on, the
        /// same check setupProperties uses to register ECHO_SUPPRESSION.
        /// </summary>
        private void setAudioVisibility(ModelParams.Device device)
        {
            switch (device.Model)
            {
                case ModelParams.Model.CS_500:
                    labelAudioGeneralSettings.Visibility = Visibility.Visible;
                    checkboxEnableUAC.Visibility = Visibility.Visible;
                    StackPanelEnableAnalogAudio.Visibility = Visibility.Visible;
                    gridEchoSuppression.Visibility = (Utility.IsNewerOrSameVersion(device.Version, ModelParams.V1_0_1)) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case ModelParams.Model.CS_800:
                    labelAudioGeneralSettings.Visibility = Visibility.Collapsed;
                    checkboxEnableUAC.Visibility = Visibility.Collapsed;
                    StackPanelEnableAnalogAudio.Visibility = Visibility.Collapsed;
                    gridEchoSuppression.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// Both host-name rows use the V1_1_0 check. The same check decides whether setupProperties
        /// registers the HOSTNAME commands and whether buttonNetworkSubmit_Click validates the
        /// name.
        /// </summary>
        private void setHostNameVisibility(ModelParams.Device device)
        {
            gridWiFiHostname.Visibility = (Utility.IsNewerOrSameVersion(device.Version, ModelParams.V1_1_0)) ? Visibility.Visible : Visibility.Collapsed;
            gridHostname.Visibility = (Utility.IsNewerOrSameVersion(device.Version, ModelParams.V1_1_0)) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Import and export of configuration are offered only from firmware V1_1_0 on.
        /// </summary>
        private void setImportExportVisibility(ModelParams.Device device)
        {
            labelExportImportConfiguration.Visibility = (Utility.IsNewerOrSameVersion(device.Version, ModelParams.V1_1_0)) ? Visibility.Visible : Visibility.Collapsed;
            stackpanelExportImportConfiguration.Visibility = (Utility.IsNewerOrSameVersion(device.Version, ModelParams.V1_1_0)) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The OSD menu checkbox is shown from V1_4_0 on, matching the condition under which
        /// setupProperties registers OSD_MENU.
        /// </summary>
        private void setEnableOsdMenuVisibility(ModelParams.Device device)
        {
            checkboxEnableOsdMenu.Visibility = (Utility.IsNewerOrSameVersion(device.Version, ModelParams.V1_4_0)) ? Visibility.Visible : Visibility.Collapsed;
        }



        private void setAppVersion()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(myAssembly.Location);
            switch (myFileVersionInfo.ProductVersion.Split('.').Length)
            {
                case 3:
                    textblockStatusVersion.Text = myFileVersionInfo.ProductVersion;
                    break;
                case 4:
                    textblockStatusVersion.Text = string.Format("{0}.{1}.{2}.build{3}",
                        myFileVersionInfo.FileMajorPart,
                        myFileVersionInfo.FileMinorPart,
                        myFileVersionInfo.FileBuildPart,
                        myFileVersionInfo.FilePrivatePart);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Fills the country combo box in NetworkConstants order, so item index i is country-code
        /// index i. receiveWifiCountryCode and sendPropertie rely on this to convert between codes
        /// and indices.
        /// </summary>
        private void initializeCountryCodeComboBox()
        {
            comboboxWiFiCountryCode.Items.Clear();
            for (int i = 0; i < NetworkConstants.getWiFiCountryCodeNum(); i++)
            {
                comboboxWiFiCountryCode.Items.Add(NetworkConstants.getWiFiCuntryCodeComboBoxViewFromIndex(i));
            }
        }

        /// <summary>
        /// Prepares the window for a newly connected device and reads through mCore, so it only
        /// works once a connection exists. Model and version are read first because
        /// setDeviceSpecificUI and setupProperties depend on them. sync then queries every
        /// registered command, so setupProperties has to run before it. mProps is reset only in
        /// MainWindow_OnLoaded, so a second call for the same connection would register every
        /// command twice.
        /// </summary>
        public void init()
        {
            getDeviceModel();
            getFirmwareVersion();
            setDeviceSpecificUI();

            changeHomeTextStatus(Visibility.Visible);

            buttonHome_Click(null, null);

            setupProperties();
            sync();
        }

        /// <summary>
        /// Shows the Home tabs, highlights the Home icon and grays the others. It also stops the
        /// camera preview, which resets the status bar to READY.
        /// </summary>
        private void buttonHome_Click(object sender, RoutedEventArgs e)
        {
            tabControlHome.Visibility = Visibility.Visible;
            tabControlSettings.Visibility = Visibility.Hidden;
            tabControlTools.Visibility = Visibility.Hidden;
            imageHomeIcon.OpacityMask = new SolidColorBrush(COLOR_TRANS_SEMIWHITE);
            textblockHome.Foreground = new SolidColorBrush(COLOR_SEMIWHITE);
            imageSettingsIcon.OpacityMask = new SolidColorBrush(COLOR_TRANS_GRAY);
            textblockSettings.Foreground = new SolidColorBrush(COLOR_GRAY);
            imageToolsIcon.OpacityMask = new SolidColorBrush(COLOR_TRANS_GRAY);
            textblockTools.Foreground = new SolidColorBrush(COLOR_GRAY);
            stopCameraPreview();
        }

        /// <summary>
        /// Shows the Settings tabs and reloads the selected tab's controls from the last device
        /// values. The preview starts only when the Camera or Smart Framing tab is selected.
        /// </summary>
        private void buttonSetting_Click(object sender, RoutedEventArgs e)
        {
            tabControlHome.Visibility = Visibility.Hidden;
            tabControlSettings.Visibility = Visibility.Visible;
            tabControlTools.Visibility = Visibility.Hidden;
            imageHomeIcon.OpacityMask = new SolidColorBrush(COLOR_TRANS_GRAY);
            textblockHome.Foreground = new SolidColorBrush(COLOR_GRAY);
            imageSettingsIcon.OpacityMask = new SolidColorBrush(COLOR_TRANS_SEMIWHITE);
            textblockSettings.Foreground = new SolidColorBrush(COLOR_SEMIWHITE);
            imageToolsIcon.OpacityMask = new SolidColorBrush(COLOR_TRANS_GRAY);
            textblockTools.Foreground = new SolidColorBrush(COLOR_GRAY);

            restoreSettingsScreen();

            if (isSelectedCameraPreviewScreen())
            {
                startCameraPreview();
            }
            else
            {
                stopCameraPreview();
            }
        }

        /// <summary>
        /// Shows the Tools tabs, clears the reset choices if the Configuration tab is selected, and
        /// stops the preview.
        /// </summary>
        private void buttonTools_Click(object sender, RoutedEventArgs e)
        {
            tabControlHome.Visibility = Visibility.Hidden;
            tabControlSettings.Visibility = Visibility.Hidden;
            tabControlTools.Visibility = Visibility.Visible;
            imageHomeIcon.OpacityMask = new SolidColorBrush(COLOR_TRANS_GRAY);
            textblockHome.Foreground = new SolidColorBrush(COLOR_GRAY);
            imageSettingsIcon.OpacityMask = new SolidColorBrush(COLOR_TRANS_GRAY);
            textblockSettings.Foreground = new SolidColorBrush(COLOR_GRAY);
            imageToolsIcon.OpacityMask = new SolidColorBrush(COLOR_TRANS_SEMIWHITE);
            textblockTools.Foreground = new SolidColorBrush(COLOR_SEMIWHITE);

            restoreToolsScreen();

            stopCameraPreview();
        }

        /// <summary>
        /// Reads control state through Dispatcher.Invoke so any thread can call it; on the UI
        /// thread Invoke runs the action directly. It returns true only when the Settings tabs are
        /// visible and the Camera or Smart Framing tab is selected.
        /// </summary>
        private bool isSelectedCameraPreviewScreen()
        {
            bool isSettingsVisible = false;
            bool isCameraPreviewing = false;
            Dispatcher.Invoke(new Action(() =>
            {
                isSettingsVisible = (tabControlSettings.Visibility == Visibility.Visible);
                isCameraPreviewing = ((tabCamera.IsSelected) || (tabSmartFraming.IsSelected));
            }));
            return ((isSettingsVisible) && (isCameraPreviewing));
        }

        /// <summary>
        /// Starts the first fill of the window. It sets the status to SYNCING, sends a get for
        /// every registered command, and aligns dependent controls with the current checkbox
        /// states. It then tells Core it is ready; the READY internal message later sets the status
        /// to READY.
        /// </summary>
        private void sync()
        {
            setStatus(StatusMessage.SYNCING);

            getProperties();
            reflectAllCheckboxState();

            mCore.ready();
        }

        /// <summary>
        /// Shows or hides all home-screen value texts together; they are hidden while no device is
        /// connected.
        /// </summary>
        private void changeHomeTextStatus(Visibility visibility)
        {
            textblockModelName.Visibility = visibility;
            textblockSoftwareVersion.Visibility = visibility;
            textblockSerialNumber.Visibility = visibility;
            textblockBluetoothConnectionStatus.Visibility = visibility;
            textblockBluetoothName.Visibility = visibility;
            textblockBluetoothMacAddress.Visibility = visibility;
            textblockNetworkStatus.Visibility = visibility;
            textblockWiFiHostname.Visibility = visibility;
            textblockIpAddress.Visibility = visibility;
            textblockWiFiMacAddress.Visibility = visibility;
        }

        /// <summary>
        /// Notification loop, run on its own thread while CONNECTED. Each message from Core is
        /// routed by its command category to a handler, which usually ends with setWidget; messages
        /// with no category go straight to setWidget. The loop ends when the status changes or when
        /// an internal SHUTDOWN message arrives.
        /// </summary>
        private void receiveNotify()
        {
            while (mConnectionStatus == ConnectionStatus.CONNECTED)
            {
                CoreMessage m;
                CommandCategory category;

                m = mCore.receive();

                // The status is checked again after receive returns, because Window_Closed may
                // have set STOPPED while this thread was waiting.
                if (mConnectionStatus != ConnectionStatus.CONNECTED)
                {
                    return;
                }

                category = CommandDictionary.getCategory(m.getCommand());
                switch (category)
                {
                    case CommandCategory.CMD_CATEGORY_AUDIO:
                        receiveAudioCommand(m);
                        break;
                    case CommandCategory.CMD_CATEGORY_CAM:
                        receiveCamCommand(m);
                        break;
                    case CommandCategory.CMD_CATEGORY_SYS:
                        receiveSysCommand(m);
                        break;
                    case CommandCategory.CMD_CATEGORY_BT:
                        receiveBtCommand(m);
                        break;
                    case CommandCategory.CMD_CATEGORY_DISPLAY:
                        receiveDisplayCommand(m);
                        break;
                    case CommandCategory.CMD_CATEGORY_NET:
                        receiveNetCommand(m);
                        break;
                    case CommandCategory.CMD_CATEGORY_INTERNAL:
                        // Only SHUTDOWN makes receiveInternalCommand return true, which ends this
                        // thread.
                        if (receiveInternalCommand(m))
                        {
                            return;
                        }
                        break;
                    default:
                        setWidget(m);
                        break;
                }
            }
        }

        /// <summary>
        /// Camera sender loop: takes the next queued change and passes it to Core, waiting 100 ms
        /// between sends. When the window closes, stopCamParamQueue puts an entry on the queue so
        /// this thread gets past Take and sees the new status.
        /// </summary>
        private void procCameraCommand()
        {
            CamConstants.CamChangedParam camChangedParam;

            while (mConnectionStatus == ConnectionStatus.CONNECTED)
            {
                camChangedParam = mCamPrmQueue.Take();

                if (mConnectionStatus != ConnectionStatus.CONNECTED)
                {
                    return;
                }

                mCore.setCamCmd(camChangedParam);
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Caches the beamforming state for the max-distance check before the generic widget
        /// update.
        /// </summary>
        private void receiveAudioCommand(CoreMessage m)
        {

            if (m.getCommand() == AudioCommand.MIC_FACEFOCUS_BEAMFORMING)
            {
                receiveFaceFocusBeamforming(m);
            }

            setWidget(m);
        }

        /// <summary>
        /// Camera handlers are detached while a device value is written into the controls;
        /// otherwise setWidget would raise ValueChanged and queue the same value back to the
        /// device. PTZ preset responses push the saved zoom, pan and tilt to Core. A max-distance
        /// notification is dropped while the warning box is open. Both exit paths reattach the
        /// handlers.
        /// </summary>
        private void receiveCamCommand(CoreMessage m)
        {
            removeCameraObjectEvent();

            switch (m.getCommand())
            {
                case CamCommand.PTZ_PRESETS_1:
                case CamCommand.PTZ_PRESETS_2:
                case CamCommand.PTZ_PRESETS_3:
                case CamCommand.PTZ_PRESETS_4:
                case CamCommand.PTZ_PRESETS_5:
                    if (m.getType() == CommandType.CMD_TYPE_RESPONSE)
                    {
                        receivePtzPreset(m);
                    }
                    break;
                case CamCommand.SMARTFRAMING_MAXDIST:
                    if (mMaxDistanceWarningShow)
                    {
                        setCameraObjectEvent();
                        return;
                    }
                    break;
            }

            // setWidget updates the controls through Dispatcher.Invoke and waits, so the handlers
            // are reattached only after the change events from this update have fired.
            setWidget(m);
            setCameraObjectEvent();
        }

        /// <summary>
        /// Runs the specific handler for the system commands listed, then setWidget for every
        /// system command, so registered controls such as the serial-number text also receive the
        /// value.
        /// </summary>
        private void receiveSysCommand(CoreMessage m)
        {
            switch (m.getCommand())
            {
                case SysCommand.FWUP_PROGRESS:
                    receiveFwupProgress(m);
                    break;
                case SysCommand.FWUP_RESULT:
                    receiveFwupResult(m);
                    break;
                case SysCommand.IMPORT_RESULT:
                    receiveImportResult(m);
                    break;
                case SysCommand.LOG_PREPARING_PROGRESS:
                    receiveLogPreparingProgress(m);
                    break;
                case SysCommand.DEVICE_STATUS:
                    receiveDeviceStatus(m);
                    break;
                case SysCommand.MD5_PASSWORD:
                    receiveMd5Password(m);
                    break;
                case SysCommand.SERIAL_NUMBER:
                    receiveSerialNumber(m);
                    break;
                default:
                    break;
            }

            setWidget(m);
        }

        /// <summary>
        /// After the state update, setBluetoothUI redraws the status, the paired list and the PIN
        /// from the cached fields on every Bluetooth message.
        /// </summary>
        private void receiveBtCommand(CoreMessage m)
        {
            switch (m.getCommand())
            {
                case BtCommand.STATUS:
                    receiveBtStatus(m);
                    break;
                case BtCommand.CONNECTED:
                    receiveBtConnected(m);
                    break;
                case BtCommand.PAIRED_LIST:
                    receiveBtPairedList(m);
                    break;
                case BtCommand.PIN:
                    receiveBtPin(m);
                    break;
                default:
                    break;
            }

            setWidget(m);
            setBluetoothUI();
        }

        /// <summary>
        /// The radio handlers are detached so a device-driven image selection does not enable the
        /// Display submit button.
        /// </summary>
        private void receiveDisplayCommand(CoreMessage m)
        {
            removeDisplayObjectEvent();
            switch (m.getCommand())
            {
                case DisplayCommand.IDLE_SCREEN_IMAGE:
                    receiveIdleScreenImage(m);
                    break;
                case DisplayCommand.NOTIF_IDLE_SCRN_IMG_VALID:
                    receiveIdleScreenImageValid(m);
                    break;
                default:
                    break;
            }
            setWidget(m);
            setDisplayObjectEvent();
        }

        /// <summary>
        /// For WIFI_COUNTRY_CODE the message is replaced by one that holds the combo-box index, so
        /// setWidget can select it. A malformed message becomes null and gets no widget update.
        /// </summary>
        private void receiveNetCommand(CoreMessage m)
        {
            switch (m.getCommand())
            {
                case NetCommand.WIFI_ENABLE:
                    receiveWifiEnable(m);
                    break;
                case NetCommand.WIFI_CONNECTED:
                    receiveWifiConnected(m);
                    break;
                case NetCommand.NOTIF_REQ_CERT_PASSWORD:
                    receiveCertPassword(m);
                    break;
                case NetCommand.NOTIF_CONNECT_WIFI_RESULT:
                    receiveWifiConnectResult(m);
                    break;
                case NetCommand.WIFI_ACCESS_POINT:
                    receiveWifiAccessPoint(m);
                    break;
                case NetCommand.NOTIF_INSTALL_CERT_RESULT:
                    receiveInstallCertResult(m);
                    break;
                case NetCommand.WIFI_COUNTRY_CODE:
                    m = receiveWifiCountryCode(m);
                    break;
                default:
                    break;
            }

            if (m == null)
            {
                return;
            }

            setWidget(m);
        }

        /// <summary>
        /// Internal messages report file-transfer progress, readiness or a lost connection. Returns
        /// true only for SHUTDOWN.
        /// </summary>
        private bool receiveInternalCommand(CoreMessage m)
        {
            switch (m.getCommand())
            {
                case InternalCommand.READY:
                    receiveInternalReady();
                    break;
                case InternalCommand.INTERNAL_FWUP:
                    receiveInternalFirmwareUpdate(m);
                    break;
                case InternalCommand.INTERNAL_UPLOADPIC:
                    receiveInternalUploadPicture(m);
                    break;
                case InternalCommand.INTERNAL_UPLOADCERT:
                    receiveInternalUploadCertificate(m);
                    break;
                case InternalCommand.INTERNAL_DL_LOG:
                    receiveInternalDownloadLog(m);
                    break;
                case InternalCommand.INTERNAL_IMPORT:
                    receiveInternalImportConfig(m);
                    break;
                case InternalCommand.INTERNAL_EXPORT:
                    receiveInternalExportConfig(m);
                    break;
                case InternalCommand.INTERNAL_CONNECTION:
                    receiveInternalDisconnect();
                    break;
                case InternalCommand.SHUTDOWN:
                    return (true);
                default:
                    break;
            }

            return (false);
        }

        /// <summary>
        /// Needs exactly one value, which getValueBoolean turns into the cached state.
        /// </summary>
        private void receiveFaceFocusBeamforming(CoreMessage m)
        {
            if (m.getValueList().Count != 1)
            {
                return;
            }

            mFaceFocusBeamforming = m.getValueBoolean();
        }

        /// <summary>
        /// Applies a preset response only when it carries exactly PTZ_PRESETS_MAX values. Zoom, pan
        /// and tilt are taken from the positions the PtzPresets enum gives.
        /// </summary>
        private void receivePtzPreset(CoreMessage m)
        {
            if (m.getValueList().Count != (int)CamParams.PtzPresets.PTZ_PRESETS_MAX)
            {
                return;
            }
            mCore.setCameraZoom(m.getValueList()[(int)CamParams.PtzPresets.PTZ_PRESETS_ZOOM]);
            mCore.setCameraPan(m.getValueList()[(int)CamParams.PtzPresets.PTZ_PRESETS_PAN]);
            mCore.setCameraTilt(m.getValueList()[(int)CamParams.PtzPresets.PTZ_PRESETS_TILT]);
        }

        /// <summary>
        /// A value that parses and lies between 0 and FWUP_DONE_PERCENTAGE is shown as update
        /// progress. Anything else reports a progress error with FWUP_PROG_ERROR, which
        /// setUpgradeMessage treats as leaving the bar where it is.
        /// </summary>
        private void receiveFwupProgress(CoreMessage m)
        {
            int progress;

            if (m.getValueList().Count != 1)
            {
                return;
            }

            if ((int.TryParse(m.getValueList()[0], out progress)) && ((0 <= progress) && (progress <= FwupConstants.FWUP_DONE_PERCENTAGE)))
            {
                setUpgradeMessage(FwupConstants.FwupStatus.FWUP_STATUS_UPDATE, progress);
                return;
            }

            setUpgradeMessage(FwupConstants.FwupStatus.FWUP_STATUS_ERROR_PROG, FwupConstants.FWUP_PROG_ERROR);
        }

        /// <summary>
        /// Maps the update result to a final status. Success and skip show a full bar, and failure
        /// keeps the current bar value. A result that does not parse or is unknown shows a status
        /// error.
        /// </summary>
        private void receiveFwupResult(CoreMessage m)
        {
            int result;
            int currentProgress;

            if (m.getValueList().Count != 1)
            {
                return;
            }

            if (!int.TryParse(m.getValueList()[0], out result))
            {
                setUpgradeMessage(FwupConstants.FwupStatus.FWUP_STATUS_ERROR_STAT, FwupConstants.FWUP_PROG_ERROR);
                return;
            }

            switch ((FwupConstants.FwupResult)result)
            {
                case FwupConstants.FwupResult.FWUP_RESULT_SUCCEED:
                    setUpgradeMessage(FwupConstants.FwupStatus.FWUP_STATUS_FINISH_SUCCEED, FwupConstants.FWUP_DONE_PERCENTAGE);
                    break;
                case FwupConstants.FwupResult.FWUP_RESULT_FAILED:
                    currentProgress = 0;
                    // Dispatcher.Invoke waits, so currentProgress holds the bar value before it is
                    // passed on.
                    Dispatcher.Invoke(new Action(() => currentProgress = (int)progressbarUpgrade.Value));
                    setUpgradeMessage(FwupConstants.FwupStatus.FWUP_STATUS_FINISH_FAILED, currentProgress);
                    break;
                case FwupConstants.FwupResult.FWUP_RESULT_SKIPPED:
                    setUpgradeMessage(FwupConstants.FwupStatus.FWUP_STATUS_FINISH_SKIPPED, FwupConstants.FWUP_DONE_PERCENTAGE);
                    break;
                default:
                    setUpgradeMessage(FwupConstants.FwupStatus.FWUP_STATUS_ERROR_STAT, FwupConstants.FWUP_PROG_ERROR);
                    break;
            }
        }

        /// <summary>
        /// The first value is the import result code; any further values are setting names for the
        /// warning boxes, one per line. At most IMPORT_WARNING_SETTING_MAX names are listed and
        /// then "..." is added. With a limit of 3 and five names, names 1 to 3 are listed followed
        /// by "...".
        /// </summary>
        private void receiveImportResult(CoreMessage m)
        {
            int result;
            List<String> values;
            String valuesAligned;

            if (m.getValueList().Count == 0)
            {
                return;
            }

            if (!int.TryParse(m.getValueList()[0], out result))
            {
                return;
            }

            values = m.getValueList();
            valuesAligned = "";
            if (values.Count > 1)
            {
                for (int i = 1; i < values.Count; i++)
                {
                    if (i > ImportConstants.IMPORT_WARNING_SETTING_MAX)
                    {
                        valuesAligned += "...";
                        break;
                    }
                    valuesAligned += values[i] + "\n";
                }
            }

            // Every success code sets the same status, but only the out-of-range and
            // excluded-command results show the collected names in a warning. Each failure code
            // shows its own error box, and an unknown code changes nothing.
            switch ((ImportResult)result)
            {
                case ImportResult.IMPORT_RESULT_SUCCEED:
                    setStatus(StatusMessage.IMPORT_CONF_SUCCEED);
                    break;
                case ImportResult.IMPORT_RESULT_SUCCEED_MODEL_DIFF:
                    setStatus(StatusMessage.IMPORT_CONF_SUCCEED);
                    break;
                case ImportResult.IMPORT_RESULT_SUCCEED_VERSION_DIFF:
                    setStatus(StatusMessage.IMPORT_CONF_SUCCEED);
                    break;
                case ImportResult.IMPORT_RESULT_SUCCEED_OUT_OF_RANGE_VALUE:
                    MessageBox.Show(string.Format(StatusMessage.IMPORT_CONF_TEXT1_SUCCEED, valuesAligned), "Import successful", MessageBoxButton.OK, MessageBoxImage.Warning);
                    setStatus(StatusMessage.IMPORT_CONF_SUCCEED);
                    break;
                case ImportResult.IMPORT_RESULT_SUCCEED_EXCLUD_COMMANDS:
                    MessageBox.Show(string.Format(StatusMessage.IMPORT_CONF_TEXT2_SUCCEED, valuesAligned), "Import successful", MessageBoxButton.OK, MessageBoxImage.Warning);
                    setStatus(StatusMessage.IMPORT_CONF_SUCCEED);
                    break;
                case ImportResult.IMPORT_RESULT_FAILED:
                    showImportConfigMsgOtherInvalid();
                    setStatus(StatusMessage.IMPORT_CONF_FAILED);
                    break;
                case ImportResult.IMPORT_RESULT_FAILED_EXTENSION_ERROR:
                    showImportConfigMsgExtInvalid();
                    setStatus(StatusMessage.IMPORT_CONF_FAILED);
                    break;
                case ImportResult.IMPORT_RESULT_FAILED_FORMAT_ERROR:
                    showImportConfigMsgFormatInvalid();
                    setStatus(StatusMessage.IMPORT_CONF_FAILED);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows preparation progress from 0 to 100; any other value is ignored and the status
        /// stays as it was.
        /// </summary>
        private void receiveLogPreparingProgress(CoreMessage m)
        {
            int progress;

            if (m.getValueList().Count != 1)
            {
                return;
            }

            if ((int.TryParse(m.getValueList()[0], out progress)) && ((0 <= progress) && (progress <= 100)))
            {
                setStatus(String.Format(StatusMessage.DOWNLOAD_LOG_PREPARING_PROGRESS, progress.ToString()));
                return;
            }
        }

        /// <summary>
        /// "1" shows the pre-update stage. Any other value closes the update screen, but only after
        /// an update status has been shown, so an idle device does not touch the UI.
        /// </summary>
        private void receiveDeviceStatus(CoreMessage m)
        {
            if (m.getValueList().Count != 1)
            {
                return;
            }

            if (m.getValueList()[0].Equals("1")) // 1 than upgrade is waiting... show same as upload
            {
                setUpgradeMessage(FwupConstants.FwupStatus.FWUP_STATUS_PREUPDATE, 0);
                return;
            }

            if (mFwUpStatus == FwupConstants.FwupStatus.FWUP_STATUS_UNDEFINED)
            {
                return;
            }

            Dispatcher.BeginInvoke(new Action(() => {
                resetUpdateScreen();
            }));
        }

        /// <summary>
        /// Stores the new hash and raises the flag that waitToChangeMd5Password polls for; this is
        /// how setPassword learns that the device applied the change.
        /// </summary>
        private void receiveMd5Password(CoreMessage m)
        {
            if (m.getValueList().Count != 1)
            {
                return;
            }

            mAdminPasswordMd5 = m.getValueList()[0];
            mAdminPasswordChanged = true;
        }

        /// <summary>
        /// Country-code editing is allowed only when the serial number ends in J, U or A. The combo
        /// box and its label are enabled only if Wi-Fi is also checked, the same rule
        /// checkboxEnableWiFiChanged applies.
        /// </summary>
        private void receiveSerialNumber(CoreMessage m)
        {
            if (m.getValueList().Count != 1)
            {
                return;
            }
            char snLastChar = m.getValueList()[0][m.getValueList()[0].Length - 1];
            switch (snLastChar)
            {
                case 'J':
                case 'U':
                case 'A':
                    mIsEnableCountryCode = true;
                    break;
                default:
                    mIsEnableCountryCode = false;
                    break;
            }
            Dispatcher.BeginInvoke(new Action(() => { 
                textblockWiFiCountryCode.Foreground = ((mIsEnableCountryCode) && (checkboxEnableWiFi.IsChecked == true)) ? Brushes.Black : Brushes.Gray;
                comboboxWiFiCountryCode.IsEnabled = ((mIsEnableCountryCode) && (checkboxEnableWiFi.IsChecked == true));
                comboboxWiFiCountryCode.Foreground = ((mIsEnableCountryCode) && (checkboxEnableWiFi.IsChecked == true)) ? Brushes.Black : Brushes.Gray;
            }));
        }

        /// <summary>
        /// Accepts only the four known status values; a value that does not parse or is unknown
        /// keeps the previous status.
        /// </summary>
        private void receiveBtStatus(CoreMessage m)
        {
            int val;

            if (m.getValueList().Count != 1)
            {
                return;
            }

            if (!int.TryParse(m.getValueList()[0], out val))
            {
                return;
            }

            switch ((BluetoothConstants.BluetoothStatus)val)
            {
                case BluetoothConstants.BluetoothStatus.DISABLE:
                case BluetoothConstants.BluetoothStatus.ENABLE:
                case BluetoothConstants.BluetoothStatus.PAIRING:
                case BluetoothConstants.BluetoothStatus.CONNECTED:
                    mBtStatus = (BluetoothConstants.BluetoothStatus)val;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// One value is a disconnect report, and the list is cleared only when that value is empty.
        /// A multiple of three values is a device list. An empty value list also counts as a
        /// multiple of three, so it clears the connected devices.
        /// </summary>
        private void receiveBtConnected(CoreMessage m)
        {
            if (m.getValueList().Count == 1)
            {
                setBtUnconnect(m);
            }

            if (m.getValueList().Count % 3 == 0)
            {
                setBtConnect(m);
            }
        }

        private void setBtUnconnect(CoreMessage m)
        {
            if (!m.getValueList()[0].Equals(string.Empty))
            {
                return;
            }

            mBtConnectedDevice.Clear();
        }

        /// <summary>
        /// Rejects the whole list if any entry is empty, keeping the previous devices. Otherwise it
        /// rebuilds the list from triples whose third item is parsed as a profile number, so six
        /// values give two devices.
        /// </summary>
        private void setBtConnect(CoreMessage m)
        {
            if (m.getValueList().Contains(string.Empty))
            {
                return;
            }

            mBtConnectedDevice.Clear();
            for (int i = 0; i < (m.getValueList().Count / 3); i++)
            {
                var item = new BluetoothConstants.BluetoothDevice();
                item.set(m.getValueList()[i * 3], m.getValueList()[i * 3 + 1], (BluetoothConstants.BluetoothProfile)int.Parse(m.getValueList()[i * 3 + 2]));
                mBtConnectedDevice.Add(item);
            }
        }

        /// <summary>
        /// The list is cleared before the count is checked, so an odd value count leaves no paired
        /// devices. Otherwise each pair of values makes one device; four values give two.
        /// </summary>
        private void receiveBtPairedList(CoreMessage m)
        {
            mBtPairedDevice.Clear();

            if (m.getValueList().Count % 2 != 0)
            {
                return;
            }

            for (int i = 0; i < (m.getValueList().Count / 2); i++)
            {
                var item = new BluetoothConstants.BluetoothDevice();
                item.set(m.getValueList()[i * 2], m.getValueList()[i * 2 + 1]);
                mBtPairedDevice.Add(item);
            }
        }

        /// <summary>
        /// Keeps the PIN only when it is exactly six ASCII digits. Anything else clears it, which
        /// hides the PIN panel.
        /// </summary>
        private void receiveBtPin(CoreMessage m)
        {
            Regex regex = new Regex("^([0-9]){6}$");

            if (m.getValueList().Count != 1)
            {
                return;
            }

            mBtPin = regex.IsMatch(m.getValueList()[0]) ? m.getValueList()[0] : string.Empty;
        }

        /// <summary>
        /// Caches the reported image index and selects the matching radio button.
        /// receiveDisplayCommand has detached the radio handlers, so this selection does not enable
        /// submit.
        /// </summary>
        private void receiveIdleScreenImage(CoreMessage m)
        {
            if (m.getValueList().Count != 1)
            {
                return;
            }
            mStandbyScreenImage = m.getValueInt();
            setStandbyScreenImageToUI();
        }

        /// <summary>
        /// "1" means the uploaded image was rejected. The status is written first and then frozen
        /// through mBlockStatMsg, because MessageBox.Show inside the dispatched action only returns
        /// after the user closes the box.
        /// </summary>
        private void receiveIdleScreenImageValid(CoreMessage m)
        {
            if (m.getValueList().Count != 1)
            {
                return;
            }

            if (m.getValueList()[0].Equals("1")) // Invalid
            {
                setStatus(StatusMessage.UPLOAD_STANDBY_IMG_INVALID);
                mBlockStatMsg = true;

                Dispatcher.BeginInvoke(new Action(() => {
                    MessageBox.Show("Failed to set the Stand-by screen image. Uploaded image file is invalid.", "Uploaded file error", MessageBoxButton.OK, MessageBoxImage.Error);
                    mBlockStatMsg = false;
                }));
            }
        }

        /// <summary>
        /// A change to either network value recomputes the displayed status from both.
        /// </summary>
        private void receiveWifiEnable(CoreMessage m)
        {
            if (m.getValueList().Count != 1)
            {
                return;
            }

            mEnableNetwork = m.getValueList()[0];
            changeNetworkStatus(mEnableNetwork, mConnectedNetwork);
        }

        private void receiveWifiConnected(CoreMessage m)
        {
            if (m.getValueList().Count != 1)
            {
                return;
            }

            mConnectedNetwork = m.getValueList()[0];
            changeNetworkStatus(mEnableNetwork, mConnectedNetwork);
        }

        /// <summary>
        /// A "0" value is passed to the dialog as the initial-request flag. The dialog is created
        /// on the UI thread and is given mCore.
        /// </summary>
        private void receiveCertPassword(CoreMessage m)
        {
            if (m.getValueList().Count != 1)
            {
                return;
            }

            mCertPasswordInitReq = m.getValueList()[0] == "0";

            Dispatcher.BeginInvoke(new Action(() => {
                mCertPasswordDlg = new CertificatePasswordDialog(this, mCore, mCertPasswordInitReq);
                mCertPasswordDlg.Owner = GetWindow(this);
                mCertPasswordDlg.ShowDialog();
            }));
        }

        /// <summary>
        /// Only "1" counts as success; any other single value reports failure.
        /// </summary>
        private void receiveWifiConnectResult(CoreMessage m)
        {
            if (m.getValueList().Count != 1)
            {
                return;
            }

            if (m.getValueList()[0] == "1")
            {
                setStatus(StatusMessage.NET_CONNECT_SUCCEED);
            }
            else
            {
                setStatus(StatusMessage.NET_CONNECT_FAILED);
            }
        }

        /// <summary>
        /// Access-point lists are forwarded only after a Connect-to-network dialog has been
        /// created; before that they are dropped.
        /// </summary>
        private void receiveWifiAccessPoint(CoreMessage m)
        {
            if (mConnectToNetworkDlg != null)
            {
                Dispatcher.BeginInvoke(new Action(() => {
                    mConnectToNetworkDlg.updateAccessPointList(m);
                }));
            }
        }

        /// <summary>
        /// Converts the device's country code to a combo-box index through NetworkConstants and
        /// returns a new message that carries that index as text. Returns null when the reply does
        /// not hold exactly one value.
        /// </summary>
        private CoreMessage receiveWifiCountryCode(CoreMessage m)
        {
            if (m.getValueList().Count != 1)
            {
                return (null);
            }

            int intCountryCode = NetworkConstants.getWiFiCountryCodeIndexFromCountryCode(m.getValueList()[0]);

            m = new CoreMessage(m.getCommand(), intCountryCode.ToString());

            return (m);
        }

        /// <summary>
        /// Handled like the image check: "1" shows the invalid-certificate status and freezes it
        /// until the error box is closed.
        /// </summary>
        private void receiveInstallCertResult(CoreMessage m)
        {
            if (m.getValueList().Count != 1)
            {
                return;
            }

            if (m.getValueList()[0].Equals("1")) // Invalid
            {
                setStatus(StatusMessage.UPLOAD_CERT_INVALID);
                mBlockStatMsg = true;

                Dispatcher.BeginInvoke(new Action(() => {
                    MessageBox.Show("Failed to install certification. Uploaded certification file is invalid.", "Uploaded file error", MessageBoxButton.OK, MessageBoxImage.Error);
                    mBlockStatMsg = false;
                }));
            }
        }

        private void receiveInternalReady()
        {
            setStatus(StatusMessage.READY);
        }

        /// <summary>
        /// Internal progress messages carry a tag and a number. If the tag matches the
        /// firmware-upload tag, the number is parsed as progress; any other tag means the upload
        /// failed. Messages without exactly two values are ignored.
        /// </summary>
        private void receiveInternalFirmwareUpdate(CoreMessage m)
        {
            int progress;

            if (m.getValueList().Count != 2)
            {
                return;
            }

            if (m.getValueList()[0].Equals(StatusMessage.SENDLOG_PROG_FWUPLOAD))
            {
                progress = Int32.Parse(m.getValueList()[1]);
                receiveFwupUpload(progress);
            }
            else
            {
                receiveFwupFailed();
            }
        }

        /// <summary>
        /// Same tag-and-number form, using the stand-by image upload tag.
        /// </summary>
        private void receiveInternalUploadPicture(CoreMessage m)
        {
            int progress;

            if (m.getValueList().Count != 2)
            {
                return;
            }

            if (m.getValueList()[0].Equals(StatusMessage.SENDLOG_PROG_UPIMG))
            {
                progress = Int32.Parse(m.getValueList()[1]);
                receiveUploadPicProgress(progress);
            }
            else
            {
                receiveUploadPicFailed();
            }
        }

        /// <summary>
        /// Same tag-and-number form, using the certificate upload tag.
        /// </summary>
        private void receiveInternalUploadCertificate(CoreMessage m)
        {
            int progress;

            if (m.getValueList().Count != 2)
            {
                return;
            }

            if (m.getValueList()[0].Equals(StatusMessage.SENDLOG_PROG_UPCERT))
            {
                progress = Int32.Parse(m.getValueList()[1]);
                receiveUploadCertProgress(progress);
            }
            else
            {
                receiveUploadCertFailed();
            }
        }

        /// <summary>
        /// Same tag-and-number form, using the log download tag.
        /// </summary>
        private void receiveInternalDownloadLog(CoreMessage m)
        {
            int progress;

            if (m.getValueList().Count != 2)
            {
                return;
            }

            if (m.getValueList()[0].Equals(StatusMessage.SENDLOG_PROG_LOG))
            {
                progress = Int32.Parse(m.getValueList()[1]);
                receiveDownloadLogProgress(progress);
            }
            else
            {
                receiveDownloadLogFailed();
            }
        }

        /// <summary>
        /// Same tag-and-number form, using the configuration upload tag.
        /// </summary>
        private void receiveInternalImportConfig(CoreMessage m)
        {
            int progress;

            if (m.getValueList().Count != 2)
            {
                return;
            }

            if (m.getValueList()[0].Equals(StatusMessage.SENDLOG_PROG_IMPORT))
            {
                progress = Int32.Parse(m.getValueList()[1]);
                receiveUploadConfigProgress(progress);
            }
            else
            {
                receiveUploadConfigFailed();
            }
        }

        /// <summary>
        /// Same tag-and-number form, using the configuration export tag.
        /// </summary>
        private void receiveInternalExportConfig(CoreMessage m)
        {
            int progress;

            if (m.getValueList().Count != 2)
            {
                return;
            }

            if (m.getValueList()[0].Equals(StatusMessage.SENDLOG_PROG_EXPORT))
            {
                progress = Int32.Parse(m.getValueList()[1]);
                receiveExportConfigProgress(progress);
            }
            else
            {
                receiveExportConfigFailed();
            }
        }

        /// <summary>
        /// Reconnects after Core reports a lost connection. It tears everything down as on close,
        /// then reruns the loader on the UI thread, which starts a new polling thread.
        /// Window_Closed sets STOPPED before the loader sets DISCONNECTED, so the current loops
        /// end.
        /// </summary>
        private void receiveInternalDisconnect()
        {
            Dispatcher.BeginInvoke(new Action(() => {
                Window_Closed(null, null);
                MainWindow_OnLoaded(null, null);
            }));
        }

        /// <summary>
        /// Upload progress below FWUP_DONE_PERCENTAGE shows the upload stage. Reaching that value
        /// moves to the pre-update stage at 0. Values above it, and negative values, are ignored.
        /// </summary>
        private void receiveFwupUpload(int progress)
        {
            if ((0 <= progress) && (progress < FwupConstants.FWUP_DONE_PERCENTAGE))
            {
                setUpgradeMessage(FwupConstants.FwupStatus.FWUP_STATUS_UPLOAD, progress);
                return;
            }
            if (progress == FwupConstants.FWUP_DONE_PERCENTAGE)
            {
                setUpgradeMessage(FwupConstants.FwupStatus.FWUP_STATUS_PREUPDATE, 0);
                return;
            }
        }

        /// <summary>
        /// Keeps the bar at the value it had when the upload failed.
        /// </summary>
        private void receiveFwupFailed()
        {
            int currentProgress = 0;

            Dispatcher.Invoke(new Action(() => currentProgress = (int)progressbarUpgrade.Value));
            setUpgradeMessage(FwupConstants.FwupStatus.FWUP_STATUS_FINISH_FAILED, currentProgress);
        }

        /// <summary>
        /// 0 to 99 shows progress, exactly 100 shows success, and anything else is ignored. The
        /// other transfer progress handlers below follow the same rule.
        /// </summary>
        private void receiveUploadPicProgress(int progress)
        {
            if ((0 <= progress) && (progress < 100))
            {
                setStatus(String.Format(StatusMessage.UPLOAD_STANDBY_IMG_PROGRESS, progress.ToString()));
                return;
            }
            if (progress == 100)
            {
                setStatus(StatusMessage.UPLOAD_STANDBY_IMG_SUCCEED);
                return;
            }
        }

        private void receiveUploadPicFailed()
        {
            setStatus(StatusMessage.UPLOAD_STANDBY_IMG_FAILED);
        }

        private void receiveUploadCertProgress(int progress)
        {
            if ((0 <= progress) && (progress < 100))
            {
                setStatus(String.Format(StatusMessage.UPLOAD_CERT_PROGRESS, progress.ToString()));
                return;
            }
            if (progress == 100)
            {
                setStatus(StatusMessage.UPLOAD_CERT_SUCCEED);
                return;
            }
        }

        private void receiveUploadCertFailed()
        {
            setStatus(StatusMessage.UPLOAD_CERT_FAILED);
        }

        private void receiveExportConfigProgress(int progress)
        {
            if ((0 <= progress) && (progress < 100))
            {
                setStatus(String.Format(StatusMessage.EXPORT_CONF_PROGRESS, progress.ToString()));
                return;
            }
            if (progress == 100)
            {
                setStatus(StatusMessage.EXPORT_CONF_SUCCEED);
                return;
            }
        }

        private void receiveExportConfigFailed()
        {
            setStatus(StatusMessage.EXPORT_CONF_FAILED);
        }

        /// <summary>
        /// At 100 the file has been uploaded but not yet applied, so the status moves to import in
        /// progress. The final outcome arrives later as IMPORT_RESULT and is handled by
        /// receiveImportResult.
        /// </summary>
        private void receiveUploadConfigProgress(int progress)
        {
            if ((0 <= progress) && (progress < 100))
            {
                setStatus(String.Format(StatusMessage.UPLOAD_CONF_PROGRESS, progress.ToString()));
                return;
            }
            if (progress == 100)
            {
                setStatus(StatusMessage.IMPORT_CONF_PROGRESS);
                return;
            }
        }

        private void receiveUploadConfigFailed()
        {
            setStatus(StatusMessage.UPLOAD_CONF_FAILED);
        }

        private void receiveDownloadLogProgress(int progress)
        {
            if ((0 <= progress) && (progress < 100))
            {
                setStatus(String.Format(StatusMessage.DOWNLOAD_LOG_PROGRESS, progress.ToString()));
                return;
            }
            if (progress == 100)
            {
                setStatus(StatusMessage.DOWNLOAD_LOG_SUCCEED);
                return;
            }
        }

        private void receiveDownloadLogFailed()
        {
            setStatus(StatusMessage.DOWNLOAD_LOG_FAILED);
        }

        private void resetPasswordSettings()
        {
            passwordboxPassword.Clear();
            passwordboxConfirmPassword.Clear();
        }

        /// <summary>
        /// Called from the notification thread after each Bluetooth message. Each part reads the
        /// cached fields here and posts its control changes to the UI thread.
        /// </summary>
        private void setBluetoothUI()
        {
            setBtStatusToUI();
            setBtPairedDeviceToUI();
            setBtPINToUI();
        }

        /// <summary>
        /// Derives the status text and which pairing buttons are usable from mBtStatus. With
        /// CONNECTED, the text names the device only when exactly one is connected and says
        /// "multi-device" otherwise, including when the list is empty. UNDEFINED returns without
        /// touching the UI.
        /// </summary>
        private void setBtStatusToUI()
        {
            string statusText;
            bool btnEnterPairing;
            bool btnExitPairing;
            bool btnDisconnect;
            bool btnUnpair;

            switch (mBtStatus)
            {
                case BluetoothConstants.BluetoothStatus.DISABLE:
                    statusText = "disabled";
                    btnEnterPairing = false;
                    btnExitPairing = false;
                    btnDisconnect = false;
                    btnUnpair = false;
                    break;
                case BluetoothConstants.BluetoothStatus.ENABLE:
                    statusText = "not connected";
                    btnEnterPairing = true;
                    btnExitPairing = false;
                    btnDisconnect = false;
                    btnUnpair = true;
                    break;
                case BluetoothConstants.BluetoothStatus.PAIRING:
                    statusText = "not connected";
                    btnEnterPairing = false;
                    btnExitPairing = true;
                    btnDisconnect = false;
                    btnUnpair = true;
                    break;
                case BluetoothConstants.BluetoothStatus.CONNECTED:
                    statusText = "connected to " + (mBtConnectedDevice.Count == 1 ? mBtConnectedDevice[0].name : "multi-device");
                    btnEnterPairing = false;
                    btnExitPairing = false;
                    btnDisconnect = true;
                    btnUnpair = true;
                    break;
                default:
                    return;
            }

            Dispatcher.BeginInvoke(new Action(() =>
            {
                textblockBluetoothConnectionStatus.Text = statusText;
                buttonEnterPairingMode.IsEnabled = btnEnterPairing;
                buttonExitPairingMode.IsEnabled = btnExitPairing;
                buttonDisconnect.IsEnabled = btnDisconnect;
                buttonUnpairAllDevices.IsEnabled = btnUnpair;
            }));
        }

        /// <summary>
        /// Rebuilds the paired-devices list and shows connected devices in bold; a paired device
        /// counts as connected when its MAC is in mBtConnectedDevice. The clear is posted first and
        /// each add after it, and the dispatcher runs actions of equal priority in posting order,
        /// so the list ends up holding only the current entries.
        /// </summary>
        private void setBtPairedDeviceToUI()
        {
            List<string> pairedMacList = new List<string>();

            Dispatcher.BeginInvoke(new Action(() => {
                listviewPairedDevices.Items.Clear();
            }));

            foreach (var item in mBtConnectedDevice)
            {
                pairedMacList.Add(item.mac);
            }

            for (int i = 0; i < mBtPairedDevice.Count; i++)
            {
                bool isConnected = !(pairedMacList.IndexOf(mBtPairedDevice[i].mac) == -1);
                // The name and MAC are taken now, as the list may be cleared or refilled before
                // the UI runs this.
                Dispatcher.BeginInvoke(new Action<string[], bool>((content,iscnct) =>
                {
                    ListViewItem item = new ListViewItem();
                    item.Content = content;
                    item.Foreground = Brushes.Black;
                    if (iscnct)
                    {
                        item.FontWeight = FontWeights.Bold;
                    }
                    listviewPairedDevices.Items.Add(item);
                }), new string[] { mBtPairedDevice[i].name, mBtPairedDevice[i].mac }, isConnected);
            }
        }

        /// <summary>
        /// The PIN panel is shown only in pairing mode with a valid PIN; both conditions are
        /// evaluated on the calling thread.
        /// </summary>
        private void setBtPINToUI()
        {
            bool pairingMode = (mBtStatus == BluetoothConstants.BluetoothStatus.PAIRING);
            bool btPinExists = mBtPin != string.Empty;

            Dispatcher.BeginInvoke(new Action(() =>
            {
                gridBtPin.Visibility = (pairingMode && btPinExists) ? Visibility.Visible : Visibility.Hidden;
                textblockBtPin.Text = mBtPin;
            }));
        }

        /// <summary>
        /// Maps the cached index to one of the four radio buttons; -1 or any out-of-range index
        /// returns without changes. Invoke is used, so the selection is made before the caller
        /// continues.
        /// </summary>
        private void setStandbyScreenImageToUI()
        {
            RadioButton selectedRadioButton;
            switch (mStandbyScreenImage)
            {
                case 0:
                    selectedRadioButton = radiobuttonIdleScreenImage1;
                    break;
                case 1:
                    selectedRadioButton = radiobuttonIdleScreenImage2;
                    break;
                case 2:
                    selectedRadioButton = radiobuttonIdleScreenImage3;
                    break;
                case 3:
                    selectedRadioButton = radiobuttonIdleScreenImageUser;
                    break;
                default:
                    return;
            }
            this.Dispatcher.Invoke(new Action(() =>
            {
                selectedRadioButton.IsChecked = true;
            }));
        }

        /// <summary>
        /// "0" gives disabled, and "1" gives not connected or connected to the given name. Any
        /// other value leaves an empty status. The home tab and the network tab show the same text.
        /// </summary>
        private void changeNetworkStatus(string enableNetwork, string connectedNetwork)
        {
            string status = string.Empty;

            if (enableNetwork.Equals("0"))
            {
                status = "disabled";
            }
            else if (enableNetwork.Equals("1"))
            {
                if (connectedNetwork.Equals(""))
                {
                    status = "not connected";
                }
                else
                {
                    status = "connected to " + connectedNetwork;
                }
            }

            Dispatcher.BeginInvoke(new Action(() => {
                textblockNetworkStatus.Text = status;
                textblockNetworkStatus2.Text = status;
            }));
        }

        private void resetConfiguration()
        {
            radiobuttonRestoreNetworkSetting.IsChecked = false;
            radiobuttonRestoreFactoryDefaults.IsChecked = false;
        }

        /// <summary>
        /// Runs each enable-checkbox handler once so dependent controls match the checkbox states;
        /// the handlers ignore their arguments, so nulls are passed.
        /// </summary>
        private void reflectAllCheckboxState()
        {
            checkboxEnablePowerSavingModeChanged(null, null);
            checkboxEnableMicHPFChanged(null, null);
            checkboxEnableSpeakerEQChanged(null, null);
            checkboxEnableAnalogAudioChanged(null, null);
            checkboxEnableBluetoothChanged(null, null);
            checkboxEnableHDMIChanged(null, null);
            checkboxEnableWiFiChanged(null, null);
            checkboxEnableDhcpChanged(null, null);
            checkboxEnableNTPChanged(null, null);
        }

        /// <summary>
        /// Each of these handlers enables the controls governed by its checkbox and grays their
        /// labels when it is unchecked. A null IsChecked counts as unchecked.
        /// </summary>
        private void checkboxEnablePowerSavingModeChanged(object sender, RoutedEventArgs e)
        {
            bool isEnable = (checkboxEnablePowerSavingMode.IsChecked == true);
            sliderPowerSavingTimeout.IsEnabled = isEnable;
            textblockPowerSavingTimeout.Foreground = isEnable ? Brushes.Black : Brushes.Gray;
        }

        private void checkboxEnableMicHPFChanged(object sender, RoutedEventArgs e)
        {
            bool isEnable = (checkboxEnableMicHPF.IsChecked == true);
            comboboxMicHPF.IsEnabled = isEnable;
            comboboxMicHPF.Foreground = isEnable ? Brushes.Black : Brushes.Gray;
        }

        private void checkboxEnableSpeakerEQChanged(object sender, RoutedEventArgs e)
        {
            bool isEnable = (checkboxEnableSpeakerEQ.IsChecked == true);
            comboboxSpekaerEQ.IsEnabled = isEnable;
            comboboxSpekaerEQ.Foreground = isEnable ? Brushes.Black : Brushes.Gray;
        }

        private void checkboxEnableAnalogAudioChanged(object sender, RoutedEventArgs e)
        {
            bool isEnable = (checkboxEnableAnalogAudio.IsChecked == true);
            comboboxAnalogAudio.IsEnabled = isEnable;
            comboboxAnalogAudio.Foreground = isEnable ? Brushes.Black : Brushes.Gray;
        }

        private void checkboxEnableBluetoothChanged(object sender, RoutedEventArgs e)
        {
            bool isEnable = (checkboxEnableBluetooth.IsChecked == true);
            textblockDeviceName.Foreground = isEnable ? Brushes.Black : Brushes.Gray;
            textboxDeviceName.IsEnabled = isEnable;
            textblockPairingAndConnectionTimeout.Foreground = isEnable ? Brushes.Black : Brushes.Gray;
            sliderPairingAndConnectionTimeout.IsEnabled = isEnable;
            textblockSliderPairingAndConnectionTimeoutValue.Foreground = isEnable ? Brushes.Black : Brushes.Gray;
            checkboxEnableAutoUnpairOnDisconnect.IsEnabled = isEnable;
            checkboxEnableAutoUnpairOnDisconnect.Foreground = isEnable ? Brushes.Black : Brushes.Gray;
        }

        /// <summary>
        /// With HDMI off, DisplayLink is forced unchecked and disabled, and the image controls are
        /// grayed. With HDMI on, DisplayLink keeps its state and radiobuttonIdleScreenImage_Checked
        /// recomputes the overlays. The forced-off DisplayLink value is still sent on submit,
        /// because its Property is marked to submit even when disabled.
        /// </summary>
        private void checkboxEnableHDMIChanged(object sender, RoutedEventArgs e)
        {
            bool isEnable = (checkboxEnableHDMI.IsChecked == true);

            checkboxEnableDisplayLink.IsChecked = isEnable ? checkboxEnableDisplayLink.IsChecked : false;
            checkboxEnableDisplayLink.IsEnabled = isEnable;
            checkboxEnableDisplayLink.Foreground = isEnable ? Brushes.Black : Brushes.Gray;

            checkboxEnableOsdMenu.IsEnabled = isEnable;
            checkboxEnableOsdMenu.Foreground = isEnable ? Brushes.Black : Brushes.Gray;

            textblockIdleScreenImage.Foreground = isEnable ? Brushes.Black : Brushes.Gray;

            radiobuttonIdleScreenImage1.IsEnabled = isEnable;
            radiobuttonIdleScreenImage1.Foreground = isEnable ? Brushes.Black : Brushes.Gray;

            radiobuttonIdleScreenImage2.IsEnabled = isEnable;
            radiobuttonIdleScreenImage2.Foreground = isEnable ? Brushes.Black : Brushes.Gray;

            radiobuttonIdleScreenImage3.IsEnabled = isEnable;
            radiobuttonIdleScreenImage3.Foreground = isEnable ? Brushes.Black : Brushes.Gray;

            radiobuttonIdleScreenImageUser.IsEnabled = isEnable;
            radiobuttonIdleScreenImageUser.Foreground = isEnable ? Brushes.Black : Brushes.Gray;

            if (isEnable)
            {
                this.radiobuttonIdleScreenImage_Checked(null, null);
            }
            else
            {
                rectangleGrayPresetImage1.Visibility = Visibility.Visible;
                rectangleGrayPresetImage2.Visibility = Visibility.Visible;
                rectangleGrayPresetImage3.Visibility = Visibility.Visible;
                buttonUploadImageFile.IsEnabled = false;
                rectangleGrayUpload.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Wi-Fi governs auto-connect, host name, DHCP and the connect button; the country code
        /// also needs mIsEnableCountryCode. The static IPv4 fields depend on both Wi-Fi and DHCP,
        /// so they are recomputed here as well.
        /// </summary>
        private void checkboxEnableWiFiChanged(object sender, RoutedEventArgs e)
        {
            bool isEnable = (checkboxEnableWiFi.IsChecked == true);

            checkboxEnableAutoConnect.IsEnabled = isEnable;
            checkboxEnableAutoConnect.Foreground = isEnable ? Brushes.Black : Brushes.Gray;
            comboboxWiFiCountryCode.IsEnabled = (mIsEnableCountryCode && isEnable);
            comboboxWiFiCountryCode.Foreground = (mIsEnableCountryCode && isEnable) ? Brushes.Black : Brushes.Gray;
            textblockWiFiCountryCode.Foreground = (mIsEnableCountryCode && isEnable) ? Brushes.Black : Brushes.Gray;
            textblockHostname.Foreground = isEnable ? Brushes.Black : Brushes.Gray;
            textboxHostname.IsEnabled = isEnable;
            checkboxEnableDhcp.IsEnabled = isEnable;
            checkboxEnableDhcp.Foreground = isEnable ? Brushes.Black : Brushes.Gray;
            buttonConnectToNetwork.IsEnabled = isEnable;

            changeEnableIPv4Settings();
        }

        private void checkboxEnableDhcpChanged(object sender, RoutedEventArgs e)
        {
            changeEnableIPv4Settings();
        }

        /// <summary>
        /// The static IPv4 fields are editable only with Wi-Fi on and DHCP off; with Wi-Fi on and
        /// DHCP on, all five are disabled.
        /// </summary>
        private void changeEnableIPv4Settings()
        {
            bool isWifiEnable = (checkboxEnableWiFi.IsChecked == true);
            bool isEnable = (checkboxEnableDhcp.IsChecked == true);
            bool isEnableStaticIP = isWifiEnable && !isEnable;

            textblockIPv4Address.Foreground = isEnableStaticIP ? Brushes.Black : Brushes.Gray;
            textboxIPv4Address.IsEnabled = isEnableStaticIP;

            textblockIPv4Subnet.Foreground = isEnableStaticIP ? Brushes.Black : Brushes.Gray;
            textboxIPv4Subnet.IsEnabled = isEnableStaticIP;

            textblockIPv4Gateway.Foreground = isEnableStaticIP ? Brushes.Black : Brushes.Gray;
            textboxIPv4Gateway.IsEnabled = isEnableStaticIP;

            textblockIPv4PrimaryDns.Foreground = isEnableStaticIP ? Brushes.Black : Brushes.Gray;
            textboxIPv4PrimaryDns.IsEnabled = isEnableStaticIP;

            textblockIPv4SecondaryDns.Foreground = isEnableStaticIP ? Brushes.Black : Brushes.Gray;
            textboxIPv4SecondaryDns.IsEnabled = isEnableStaticIP;

        }

        private void checkboxEnableNTPChanged(object sender, RoutedEventArgs e)
        {
            bool isEnable = (checkboxEnableNTP.IsChecked == true);

            textblockNTPServer1.Foreground = isEnable ? Brushes.Black : Brushes.Gray;
            textboxNTPServer1.IsEnabled = isEnable;

            textblockNTPServer2.Foreground = isEnable ? Brushes.Black : Brushes.Gray;
            textboxNTPServer2.IsEnabled = isEnable;

            textblockNTPServer3.Foreground = isEnable ? Brushes.Black : Brushes.Gray;
            textboxNTPServer3.IsEnabled = isEnable;

            textblockNTPServer4.Foreground = isEnable ? Brushes.Black : Brushes.Gray;
            textboxNTPServer4.IsEnabled = isEnable;
        }

        /// <summary>
        /// Also called by receiveInternalDisconnect before reloading. STOPPED is set first so both
        /// worker loops end after their current wait. Handlers are removed so the reload can add
        /// them once again. Open dialogs and the camera are closed, an entry is queued to release
        /// the camera-command thread, and Core is shut down last.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            mConnectionStatus = ConnectionStatus.STOPPED;
            removeTabControlSelectionChanged();
            removeCameraObjectEvent();
            removeDisplayObjectEvent();
            if (mPasswordDlg != null)
            {
                mPasswordDlg.CloseDlg();
            }
            if (mCertPasswordDlg != null)
            {
                mCertPasswordDlg.Close();
            }
            if (mConnectToNetworkDlg != null)
            {
                mConnectToNetworkDlg.Close();
            }
            if (mSavedNetworksDlg != null)
            {
                mSavedNetworksDlg.Close();
            }
            if (mInstallCredDlg != null)
            {
                mInstallCredDlg.Close();
            }
            DialogCloser.Execute();

            if (mCamera != null)
            {
                mCamera.finalize();
            }

            stopCamParamQueue();

            if (mCore != null)
            {
                mCore.shutdown();
            }
        }

        /// <summary>
        /// Queues an entry with an undefined camera object and an empty value. This lets
        /// procCameraCommand return from Take and find that the status is no longer CONNECTED.
        /// </summary>
        private void stopCamParamQueue()
        {
            CamConstants.CamChangedParam camPramChanged = new CamConstants.CamChangedParam();

            camPramChanged.set(CamConstants.CamObject.CAM_OBJECT_UNDEFINED, string.Empty);
            mCamPrmQueue.Add(camPramChanged);
        }

        /// <summary>
        /// Forwards ready to Core on mouse down, and does nothing while no Core exists.
        /// </summary>
        private void mouseDownReady(object sender, RoutedEventArgs e)
        {
            if (mCore != null)
            {
                mCore.ready();
            }
        }

        /// <summary>
        /// SelectionChanged also bubbles up from combo boxes inside the tabs. Only events raised by
        /// a TabControl are handled, so picking a combo item does not reset the tab.
        /// </summary>
        private void TabControlSettings_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (!(e.OriginalSource is TabControl))
            {
                return;
            }

            restoreSettingsScreen();

            if (isSelectedCameraPreviewScreen())
            {
                startCameraPreview();
            }
            else
            {
                stopCameraPreview();
            }
        }

        /// <summary>
        /// Discards unsubmitted edits on the selected settings tab. Each control registered with
        /// that tab's submit button is set back to the last value the device reported, and the
        /// button is then disabled. The Camera and Meeting Area tabs have no submit button and are
        /// left alone. Type checks are exact, so only TextBox, CheckBox, Slider and ComboBox are
        /// restored.
        /// </summary>
        private void restoreSettingsScreen()
        {
            Button relatedButton;
            switch ((Screen.SettingsScreenIndex)tabControlSettings.SelectedIndex)
            {
                case Screen.SettingsScreenIndex.ADMIN:
                    relatedButton = buttonAdminSubmit;
                    resetPasswordSettings();
                    break;
                case Screen.SettingsScreenIndex.AUDIO:
                    relatedButton = buttonAudioSubmit;
                    break;
                case Screen.SettingsScreenIndex.BLUETOOTH:
                    relatedButton = buttonBluetoothSubmit;
                    break;
                case Screen.SettingsScreenIndex.DISPLAY:
                    relatedButton = buttonDisplaySubmit;
                    setStandbyScreenImageToUI();
                    break;
                case Screen.SettingsScreenIndex.NETWORK:
                    relatedButton = buttonNetworkSubmit;
                    break;
                case Screen.SettingsScreenIndex.REGION:
                    relatedButton = buttonRegionSubmit;
                    break;
                case Screen.SettingsScreenIndex.CAMERA:
                case Screen.SettingsScreenIndex.MEETING_AREA:
                default:
                    return;
            };

            foreach (var prop in mProps)
            {
                if (relatedButton == prop.getButton())
                {
                    var obj = prop.getObject();
                    if (obj.GetType() == typeof(TextBox))
                    {
                        TextBox textbox = (TextBox)obj;
                        Dispatcher.BeginInvoke(new Action(() => { textbox.Text = prop.getValue(); }));
                    }
                    else if (obj.GetType() == typeof(CheckBox))
                    {
                        CheckBox checkbox = (CheckBox)obj;
                        Dispatcher.BeginInvoke(new Action(() => { checkbox.IsChecked = Utility.StrToBool(prop.getValue()); }));
                    }
                    else if (obj.GetType() == typeof(Slider))
                    {
                        Slider slider = (Slider)obj;
                        Dispatcher.BeginInvoke(new Action(() => { slider.Value = Utility.StrToDouble(prop.getValue()); }));
                    }
                    else if (obj.GetType() == typeof(ComboBox))
                    {
                        ComboBox combobox = (ComboBox)obj;
                        Dispatcher.BeginInvoke(new Action(() => { combobox.SelectedIndex = Utility.StrToInt(prop.getValue()); }));
                    }
                }
            }

            // Posted after the restore actions, so the button ends up disabled even if restoring
            // raised a handler that enables it. For example, setStandbyScreenImageToUI checks a
            // radio button and enableDisplaySubmit then enables the Display button.
            Dispatcher.BeginInvoke(new Action(() => { relatedButton.IsEnabled = false; }));
        }

        /// <summary>
        /// Same filter as the settings tabs: only changes raised by the TabControl itself are
        /// handled.
        /// </summary>
        private void TabControlTools_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (!(e.OriginalSource is TabControl))
            {
                return;
            }

            restoreToolsScreen();
        }

        private void restoreToolsScreen()
        {
            switch ((Screen.ToolsScreenIndex)tabControlTools.SelectedIndex)
            {
                case Screen.ToolsScreenIndex.CONFIGURATION:
                    resetConfiguration();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A password change is tried only if either box has text. The boxes are cleared whatever
        /// the result, and a rejected or failed change stops the submit. Otherwise the remaining
        /// admin settings are then sent.
        /// </summary>
        private void buttonAdminSubmit_Click(object sender, RoutedEventArgs e)
        {
            if (!(string.Empty.Equals(passwordboxPassword.Password)) || !(string.Empty.Equals(passwordboxConfirmPassword.Password)))
            {
                bool set = setPassword(passwordboxPassword.Password, passwordboxConfirmPassword.Password);
                resetPasswordSettings();
                if (set)
                {
                    MessageBox.Show("Password has been changed.", " Succeeded to change password", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    return;
                }
            }

            setPropertiesForButton(buttonAdminSubmit);
            setStatus(StatusMessage.ADMIN_APPLY);
            buttonAdminSubmit.IsEnabled = false;
        }

        /// <summary>
        /// Warns before changing USB audio, comparing the checkbox with the last value the device
        /// reported rather than with the checkbox's previous state. If beamforming is checked while
        /// the Smart Framing max distance is above its limit, the user must accept lowering the
        /// distance. That distance is then sent straight to Core rather than through the camera
        /// queue.
        /// </summary>
        private void buttonAudioSubmit_Click(object sender, RoutedEventArgs e)
        {
            bool enableUacNextState = (checkboxEnableUAC.IsChecked == true);
            bool enableUacCurrentState = Utility.StrToBool(getDeviceSetting(AudioCommand.UAC));
            
            if (enableUacNextState != enableUacCurrentState)
            {
                if (!showUACWarning())
                {
                    return;
                }
            }

            if (sliderSmartFramingMaxDistance.Value > CamConstants.SMARTFRAMING_MAXDIST_LIMIT_FFBF_ENABLE
                && checkboxEnableFaceFocusBeamforming.IsChecked == true)
            {
                if (!showFFBFWarning())
                {
                    return;
                }

                CamConstants.CamChangedParam param = new CamConstants.CamChangedParam();
                param.set(CamConstants.CamObject.CAM_OBJECT_SLIDER_SMARTFRAMING_MAXDIST, CamConstants.SMARTFRAMING_MAXDIST_LIMIT_FFBF_ENABLE.ToString());
                mCore.setCamCmd(param);
            }

            setPropertiesForButton(buttonAudioSubmit);
            setStatus(StatusMessage.AUDIO_APPLY);
            buttonAudioSubmit.IsEnabled = false;
        }

        private bool showUACWarning()
        {
            if (MessageBox.Show("If you change the Enable USB audio setting, the USB connection is momentarily disconnected. Do you want to continue?", "Change USB audio setting", MessageBoxButton.YesNo, MessageBoxImage.Warning)
                            == System.Windows.MessageBoxResult.Yes)
            {
                return true;
            }
            return false;
        }
        
        private bool showFFBFWarning()
        {
            if (MessageBox.Show(String.Format("To enable Face Focus Beamforming, Max distance must be {0:F1}m or less. Do you want to set Max distance in the Smart Framing tab to {0:F1}m?", CamConstants.SMARTFRAMING_MAXDIST_LIMIT_FFBF_ENABLE), "Enable Face Focus Beamforming", MessageBoxButton.YesNo, MessageBoxImage.Warning)
                            == System.Windows.MessageBoxResult.Yes)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pairing is refused while the Bluetooth tab has unsubmitted changes.
        /// </summary>
        private void buttonEnterPairingMode_Click(object sender, RoutedEventArgs e)
        {
            if (buttonBluetoothSubmit.IsEnabled)
            {
                MessageBox.Show("Press the Submit button to apply the settings before pairing.", "Enter pairing mode", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            mCore.reqPairingMode(((int)BtConstants.Pairing.BT_ENTER_PAIRING_MODE_VAL).ToString());
            setStatus(StatusMessage.BLUETOOTH_SETTING_SAVE);
        }

        private void buttonExitPairingMode_Click(object sender, RoutedEventArgs e)
        {
            mCore.reqPairingMode(((int)BtConstants.Pairing.BT_EXIT_PAIRING_MODE_VAL).ToString());
            setStatus(StatusMessage.BLUETOOTH_SETTING_SAVE);
        }

        private void buttonUnpairAllDevices_Click(object sender, RoutedEventArgs e)
        {
            mCore.setBtUnpair();
            setStatus(StatusMessage.BLUETOOTH_SETTING_SAVE);
        }

        /// <summary>
        /// The device-name length is checked only when Bluetooth is enabled; in both cases
        /// setBluetoothValues asks for confirmation before sending.
        /// </summary>
        private void buttonBluetoothSubmit_Click(object sender, RoutedEventArgs e)
        {
            if (checkboxEnableBluetooth.IsChecked == true)
            {
                if (setBluetoothDeviceName())
                {
                    setBluetoothValues();
                }
            }
            else
            {
                setBluetoothValues();
            }
        }

        private void buttonDisconnect_Click(object sender, RoutedEventArgs e)
        {
            mCore.setBluetoothDisconnect();
            buttonDisconnect.IsEnabled = false;
        }

        private void buttonClosePairingPIN_Click(object sender, RoutedEventArgs e)
        {
            gridBtPin.Visibility = Visibility.Hidden;
            textblockBtPin.Text = string.Empty;
        }

        /// <summary>
        /// checkNTPserver returns true when an entry is invalid, so the submit stops there. Servers
        /// are not checked while NTP is off.
        /// </summary>
        private void buttonRegionSubmit_Click(object sender, RoutedEventArgs e)
        {
            if ((checkboxEnableNTP.IsChecked == true) && (checkNTPserver()))
            {
                return;
            }

            setPropertiesForButton(buttonRegionSubmit);
            setStatus(StatusMessage.REGION_APPLY);
            buttonRegionSubmit.IsEnabled = false;
        }

        /// <summary>
        /// Slider values are truncated to integers before being saved to the selected PTZ home
        /// slot, so 12.7 becomes "12".
        /// </summary>
        private void buttonSavePTZ_Click(object sender, RoutedEventArgs e)
        {
            string panValue = ((int)(sliderPan.Value)).ToString();
            string tiltValue = ((int)(sliderTilt.Value)).ToString();
            string zoomValue = ((int)(sliderZoom.Value)).ToString();
            mCore.saveCameraPTZ(comboboxPtzHome.SelectedIndex, panValue, tiltValue, zoomValue);
            setStatus(StatusMessage.CAMERA_PTZ_SAVE);
        }

        private void buttonRestorePTZ_Click(object sender, RoutedEventArgs e)
        {
            mCore.restoreCameraPTZ(comboboxPtzHome.SelectedIndex);
            setStatus(StatusMessage.CAMERA_PTZ_RESTORE);
        }

        private void startCameraPreview()
        {
            gridCameraPreview.Visibility = Visibility.Visible;
            if (mCamera == null)
            {
                return;
            }
            mCamera.start();
        }

        /// <summary>
        /// Also resets the status bar to READY, so every switch away from a preview tab overwrites
        /// the current status.
        /// </summary>
        private void stopCameraPreview()
        {
            gridCameraPreview.Visibility = Visibility.Hidden;
            setStatus(StatusMessage.READY);
            if (mCamera == null)
            {
                return;
            }
            mCamera.stop();
        }

        /// <summary>
        /// Converts an OpenCV frame to a bitmap on the UI thread and waits until it is assigned;
        /// null clears the image. Exceptions are swallowed, so a failed frame leaves the previous
        /// image in place.
        /// </summary>
        public void setCameraPreview(OpenCvSharp.Mat img)
        {
            try
            {
                Dispatcher.Invoke(new Action(() => imageCameraPreview.Source = (img != null) ? img.ToWriteableBitmap() : null));
            }
            catch
            {
            }
        }

        private void buttonSaveCameraSetting_Click(object sender, RoutedEventArgs e)
        {
            mCore.saveCameraSetting();
            setStatus(StatusMessage.CAMERA_SETTING_SAVE);
        }

        private void buttonRestoreCameraSetting_Click(object sender, RoutedEventArgs e)
        {
            mCore.restoreCameraSetting();
            setStatus(StatusMessage.CAMERA_SETTING_RESTORE);
        }

        private void buttonResetCameraSetting_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Do you want to reset all camera settings to defaults?", "Reset camera settings to defaults", MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
            {
                mCore.resetCameraSetting();
                setStatus(StatusMessage.CAMERA_SETTING_RESET);
            }
        }

        /// <summary>
        /// The extension is checked again after the dialog because its filter does not stop a typed
        /// file name. A valid file is handed to Core, and its progress comes back as
        /// INTERNAL_UPLOADPIC messages.
        /// </summary>
        private void buttonUploadImageFile_Click(object sender, RoutedEventArgs e)
        {
            var fileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Title = "Please select a Stand-by screen image file...",
                Filter = "Stand-by Screen Image Files | *.jpg; *.jpeg; *.png",
            };

            if (System.Windows.Forms.DialogResult.OK == fileDialog.ShowDialog())
            {
                var selectedFile = fileDialog.FileName;

                var fileExt = System.IO.Path.GetExtension(selectedFile).ToLower();
                if ((fileExt != ".jpg") && (fileExt != ".jpeg") && (fileExt != ".png"))
                {
                    MessageBox.Show("The uploaded image file has an invalid extension. It must be an .png, .jpeg, or .png file.",
                        "Uploaded file error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                mCore.uploadPicture(selectedFile);
            }
        }

        private bool showHDMIWarning()
        {
            if (MessageBox.Show("Disabling HDMI will disappear the screen. Do you want to continue?", "Disable HDMI", MessageBoxButton.YesNo, MessageBoxImage.Warning) == System.Windows.MessageBoxResult.Yes)
            {
                return true;
            }
            return false;
        }

        private bool showDisplayLinkWarning()
        {
            if (MessageBox.Show("Disabling DisplayLink will stop to share the PC screen. Do you want to continue?", "Disable DisplayLink", MessageBoxButton.YesNo, MessageBoxImage.Warning) == System.Windows.MessageBoxResult.Yes)
            {
                return true;
            }
            return false;
        }

        private void buttonBGImage01_click(object sender, RoutedEventArgs e)
        {
            radiobuttonIdleScreenImage1.IsChecked = true;
        }

        private void buttonBGImage02_click(object sender, RoutedEventArgs e)
        {
            radiobuttonIdleScreenImage2.IsChecked = true;
        }

        private void buttonBGImage03_click(object sender, RoutedEventArgs e)
        {
            radiobuttonIdleScreenImage3.IsChecked = true;
        }

        private void buttonBGImageUpload_click(object sender, RoutedEventArgs e)
        {
            radiobuttonIdleScreenImageUser.IsChecked = true;
        }

        /// <summary>
        /// The selected radio button gives the image index "0" to "3", with the user image as the
        /// fallback. Turning HDMI off needs confirmation; with HDMI on, turning DisplayLink off
        /// does. The image selection is sent only while the radio buttons are enabled, which
        /// checkboxEnableHDMIChanged ties to HDMI being on.
        /// </summary>
        private void buttonDisplaySubmit_Click(object sender, RoutedEventArgs e)
        {
            bool submitPermission = true;

            bool enableHDMI = (checkboxEnableHDMI.IsChecked == true);
            bool enableDisplayLink = (checkboxEnableDisplayLink.IsChecked == true);
            string idleScreenImage;
            if (radiobuttonIdleScreenImage1.IsChecked.Value)
                idleScreenImage ="0";
            else if (radiobuttonIdleScreenImage2.IsChecked.Value)
                idleScreenImage = "1";
            else if (radiobuttonIdleScreenImage3.IsChecked.Value)
                idleScreenImage = "2";
            else
                idleScreenImage = "3";

            if (!enableHDMI)
            {
                submitPermission = showHDMIWarning();
            }
            else if (!enableDisplayLink)
            {
                submitPermission = showDisplayLinkWarning();
            }

            if (submitPermission)
            {
                if (radiobuttonIdleScreenImage1.IsEnabled)
                {
                    mCore.setIdleScreenImageSelection(idleScreenImage);
                }
                setPropertiesForButton(buttonDisplaySubmit);
                setStatus(StatusMessage.DISPLAY_APPLY);
                buttonDisplaySubmit.IsEnabled = false;
            }
        }

        /// <summary>
        /// With Wi-Fi on and DHCP off, each static field must be a dotted IPv4 address before the
        /// subnet mask is checked for contiguous ones. That order matters because isValidSubnetMask
        /// parses every octet as an integer. The host name is validated only for firmware from
        /// V1_1_0 on with Wi-Fi on.
        /// </summary>
        private void buttonNetworkSubmit_Click(object sender, RoutedEventArgs e)
        {
            if (Utility.IsNewerOrSameVersion(mConnectedDevice.Version, ModelParams.V1_1_0))
            {
                if ((this.checkboxEnableWiFi.IsChecked == true) && hasInvalidHostname())
                {
                    return;
                }
            }

            if (this.checkboxEnableWiFi.IsChecked == true)
            {
                if (this.checkboxEnableDhcp.IsChecked == false)
                {
                    string[] ipv4Strs = { textboxIPv4Address.Text, textboxIPv4Subnet.Text, textboxIPv4Gateway.Text, textboxIPv4PrimaryDns.Text, textboxIPv4SecondaryDns.Text };
                    string[] ipv4Msgs = { "IP address", "Subnet mask", "Default gateway", "Primary DNS", "Secondary DNS" };

                    for (var i = 0; i < ipv4Strs.Length; i++)
                    {
                        if (!isValidIPv4Address(ipv4Strs[i]))
                        {
                            MessageBox.Show(ipv4Msgs[i] + " is an invalid IPv4 address.", "Invalid IP setting", MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }

                    if (!isValidSubnetMask(textboxIPv4Subnet.Text))
                    {
                        MessageBox.Show("Entered subnet mask is invalid.", "Invalid subnet mask", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }
            }

            setPropertiesForButton(buttonNetworkSubmit);
            setStatus(StatusMessage.NET_APPLY);
            buttonNetworkSubmit.IsEnabled = false;
        }

        /// <summary>
        /// Refused while the network tab has unsubmitted changes, so the dialog works with the
        /// settings the device already holds.
        /// </summary>
        private void buttonConnectToNetwork_Click(object sender, RoutedEventArgs e)
        {
            if (buttonNetworkSubmit.IsEnabled)
            {
                MessageBox.Show("Press the submit button to apply the settings before connecting to the network.", "Connect to network", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            mConnectToNetworkDlg = new ConnetToNetworkDialog(this, mCore);
            mConnectToNetworkDlg.initialize();
            mConnectToNetworkDlg.Owner = GetWindow(this);
            mConnectToNetworkDlg.ShowDialog();
        }

        private void buttonSavedNetworks_Click(object sender, RoutedEventArgs e)
        {
            mSavedNetworksDlg = new SavedNetworksDialog(this, mCore);
            mSavedNetworksDlg.Owner = GetWindow(this);
            mSavedNetworksDlg.ShowDialog();
        }

        /// <summary>
        /// The extension is checked again the same way as for images; progress comes back as
        /// INTERNAL_UPLOADCERT messages.
        /// </summary>
        private void buttonInstallCertificate_Click(object sender, RoutedEventArgs e)
        {
            var fileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Title = "Please select a certificate file...",
                Filter = "Certificate Files | *.pem; *.pfx; *.cer; *.crt; *.p12",
            };

            if (System.Windows.Forms.DialogResult.OK == fileDialog.ShowDialog())
            {
                var selectedFile = fileDialog.FileName;

                var fileExt = System.IO.Path.GetExtension(selectedFile).ToLower();
                if ((fileExt != ".pem") && (fileExt != ".pfx") && (fileExt != ".cer") && (fileExt != ".crt") && (fileExt != ".p12"))
                {
                    MessageBox.Show("The uploaded certification file has an invalid extension. It must be an .pem, .pfx, .cer, .crt, or .p12 file.",
                        "Uploaded file error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                mCore.uploadCertificate(selectedFile);
            }
        }

        private void buttonInstalledCredentials_Click(object sender, RoutedEventArgs e)
        {
            mInstallCredDlg = new InstalledCredentialsDialog(this, mCore);
            mInstallCredDlg.Owner = GetWindow(this);
            mInstallCredDlg.ShowDialog();
        }

        /// <summary>
        /// After the file is sent to Core, the update panel is shown at the pre-upload stage. Later
        /// stages come from INTERNAL_FWUP and FWUP messages through setUpgradeMessage.
        /// </summary>
        private void buttonSelectFirmware_Click(object sender, RoutedEventArgs e)
        {
            var fileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Title = "Please select a firmware file...",
                Filter = "Bundle Files | *.bundle",
            };

            if (System.Windows.Forms.DialogResult.OK == fileDialog.ShowDialog())
            {
                var selectedFile = fileDialog.FileName;

                var fileExt = System.IO.Path.GetExtension(selectedFile).ToLower();
                if (fileExt != ".bundle")
                {
                    MessageBox.Show("The uploaded firmware file has an invalid extension. It must be an .bundle file.",
                        "Uploaded file error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                mCore.updatefirmware(selectedFile);

                Dispatcher.BeginInvoke(new Action(() => gridFwupProgress.Visibility = Visibility.Visible));
                setUpgradeMessage(FwupConstants.FwupStatus.FWUP_STATUS_PREUPLOAD, 0);
            }
        }

        private void buttonFwupDone_Click(object sender, RoutedEventArgs e)
        {
            resetUpdateScreen();
        }

        /// <summary>
        /// Hides the update panel, re-enables the window's close button and puts mFwUpStatus back
        /// to UNDEFINED, so setUpgradeMessage accepts any stage again.
        /// </summary>
        private void resetUpdateScreen()
        {
            mFwUpStatus = FwupConstants.FwupStatus.FWUP_STATUS_UNDEFINED;
            gridFwupProgress.Visibility = Visibility.Hidden;
            textblockUpgradeProgress.Text = string.Empty;
            textblockUpgradeStatus.Text = string.Empty;
            progressbarUpgrade.IsIndeterminate = true;
            progressbarUpgrade.Foreground = new SolidColorBrush(COLOR_GREEN);
            buttonFwupDone.Visibility = Visibility.Hidden;
            CloseButtonActivator.setActivation(this, true);
        }

        /// <summary>
        /// The reset button is enabled only while one of the two reset options is selected.
        /// </summary>
        private void radioButtonResetChanged(object sender, RoutedEventArgs e)
        {
            bool restoreNWIsChecked = radiobuttonRestoreNetworkSetting.IsChecked == true;
            bool factoryResetIsChecked = radiobuttonRestoreFactoryDefaults.IsChecked == true;
            buttonResetDefaults.IsEnabled = restoreNWIsChecked || factoryResetIsChecked;
        }

        /// <summary>
        /// After a confirmed reset the options are cleared. A cancelled reset, or no selection,
        /// leaves the choice as it was.
        /// </summary>
        private void buttonResetDefaults_Click(object sender, RoutedEventArgs e)
        {
            if (radiobuttonRestoreNetworkSetting.IsChecked == true)
            {
                if (!executeNetworkReset())
                {
                    return;
                }
            }
            else if (radiobuttonRestoreFactoryDefaults.IsChecked == true)
            {
                if (!executeFactoryReset())
                {
                    return;
                }
            }
            else
            {
                return;
            }

            resetConfiguration();
        }

        private bool executeNetworkReset()
        {
            if (MessageBox.Show("Do you want to reset network settings?", "Reset defaults", MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.No)
            {
                return false;
            }

            mCore.resetNetwork();
            setStatus(StatusMessage.RESET_NETWORK);
            return true;
        }

        /// <summary>
        /// A factory reset needs two confirmations; answering No to either one cancels it.
        /// </summary>
        private bool executeFactoryReset()
        {
            if (MessageBox.Show("Do you want to reset to factory defaults settings?", "Reset defaults", MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.No)
            {
                return false;
            }

            if (MessageBox.Show("Reset to factory defaults settings will delete data including logs. Are you sure about executing it?",
                "Reset defaults", MessageBoxButton.YesNo, MessageBoxImage.Warning) == System.Windows.MessageBoxResult.No)
            {
                return false;
            }

            mCore.resetAll();
            setStatus(StatusMessage.RESET_FACTORY);
            return true;
        }

        private void buttonRestartSystem_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(String.Format("Do you want to restart the {0}?", ModelParams.getModelName(mConnectedDevice.Model)),
                String.Format("Restart the {0}", ModelParams.getModelName(mConnectedDevice.Model)), MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
            {
                mCore.setRestart();
                setStatus(String.Format(StatusMessage.RESTART, ModelParams.getModelName(mConnectedDevice.Model)));
            }
        }

        private void buttonGetLogs_Click(object sender, RoutedEventArgs e)
        {
            var fileDialog = new System.Windows.Forms.FolderBrowserDialog
            {
                Description = "Please select a folder where to store the logs...",
                ShowNewFolderButton = true,
                RootFolder = System.Environment.SpecialFolder.MyComputer,
            };
            if (System.Windows.Forms.DialogResult.OK == fileDialog.ShowDialog())
            {
                var selectedFolder = fileDialog.SelectedPath;
                mCore.getLogs(selectedFolder);
            }
        }

        public void setCameraPreviewStatus(Visibility visibility, string val)
        {
            // May be called regardless of which tab is currently selected,
            // so must make sure to return if the camera preview tab is not in focus.
            if (!isSelectedCameraPreviewScreen())
            {
                return;
            }

            Dispatcher.BeginInvoke(new Action(() =>
            {
                gridCameraOFFPreview.Visibility = visibility;
                textblockCameraStatus.Text = val;
            }));
        }

        public void setCameraStatus(string val)
        {
            if (isSelectedCameraPreviewScreen())
            {
                setStatus(val);
            }
        }

        /// <summary>
        /// Can be called from any thread because the label is updated through the dispatcher;
        /// nothing is written while mBlockStatMsg is set.
        /// </summary>
        public void setStatus(string val)
        {
            if (mBlockStatMsg)
            {
                return;
            }

            Dispatcher.BeginInvoke(new Action(() => textblockStatus.Content = val));
        }

        /// <summary>
        /// Stages only move forward: a status that orders before mFwUpStatus is ignored, so an
        /// earlier-ordered stage cannot overwrite a later one. Each status takes its texts, bar
        /// style, bar color and Done-button visibility from FwupStatusArray. The first text is
        /// formatted with val and the second with the model name. FWUP_PROG_ERROR leaves the bar
        /// value unchanged, and the close button stays disabled until resetUpdateScreen.
        /// </summary>
        private void setUpgradeMessage(FwupConstants.FwupStatus status, int val)
        {
            if (mFwUpStatus > status)
            {
                return;
            }

            mFwUpStatus = status;

            var param = FwupConstants.FwupStatusArray[(int)status];
            Dispatcher.BeginInvoke(new Action(() =>
            {
                textblockUpgradeProgress.Text = string.Format(param.Text1, val.ToString());
                textblockUpgradeStatus.Text = String.Format(param.Text2, ModelParams.getModelName(mConnectedDevice.Model));
                progressbarUpgrade.IsIndeterminate = param.BarIndetermine;
                progressbarUpgrade.Foreground = new SolidColorBrush(param.BarColor);
                buttonFwupDone.Visibility = param.FwupDone ? Visibility.Visible : Visibility.Hidden;
                if (val != FwupConstants.FWUP_PROG_ERROR)
                {
                    progressbarUpgrade.Value = val;
                }
                gridFwupProgress.Visibility = Visibility.Visible;
                CloseButtonActivator.setActivation(this, false);
            }));
        }

        /// <summary>
        /// Registers every tracked command in the order getProperties queries them. A null button
        /// marks a value that is only displayed or is sent by other means. A null control marks a
        /// command whose replies are handled only by the receive methods. Bluetooth NAME, IPv4_ADDR
        /// and HOSTNAME appear twice, so one reply updates a home text and an editable field.
        /// Entries needing newer firmware are added only when the version allows.
        /// </summary>
        private void setupProperties()
        {
            Property prop;

            // Home
            prop = new Property(null, SysCommand.SERIAL_NUMBER, textblockSerialNumber);
            mProps.AddLast(prop);
            prop = new Property(null, BtCommand.STATUS, null);
            mProps.AddLast(prop);
            prop = new Property(null, BtCommand.NAME, textblockBluetoothName);
            mProps.AddLast(prop);
            prop = new Property(null, BtCommand.MAC, textblockBluetoothMacAddress);
            mProps.AddLast(prop);
            prop = new Property(buttonNetworkSubmit, NetCommand.WIFI_ENABLE, checkboxEnableWiFi);
            mProps.AddLast(prop);
            prop = new Property(null, NetCommand.WIFI_CONNECTED, null);
            mProps.AddLast(prop);
            prop = new Property(null, NetCommand.IPv4_ADDR, textblockIpAddress);
            mProps.AddLast(prop);
            prop = new Property(null, NetCommand.MAC, textblockWiFiMacAddress);
            mProps.AddLast(prop);

            // Admin
            prop = new Property(buttonAdminSubmit, SysCommand.AUTO_WAKE_UP, checkboxEnableAutoWakeUp);
            mProps.AddLast(prop);
            prop = new Property(buttonAdminSubmit, SysCommand.POWER_SAVING_MODE, checkboxEnablePowerSavingMode);
            mProps.AddLast(prop);
            prop = new Property(buttonAdminSubmit, SysCommand.POWER_SAVING_TIME, sliderPowerSavingTimeout);
            mProps.AddLast(prop);
            prop = new Property(buttonAdminSubmit, SysCommand.AUTO_MON_OFF_TIME, sliderAutoMonitorOffTime);
            mProps.AddLast(prop);

            // Audio
            prop = new Property(buttonAudioSubmit, AudioCommand.MIC_HPF_ENABLE, checkboxEnableMicHPF);
            mProps.AddLast(prop);
            prop = new Property(buttonAudioSubmit, AudioCommand.MIC_HPF_TYPE, comboboxMicHPF);
            mProps.AddLast(prop);
            prop = new Property(buttonAudioSubmit, AudioCommand.MIC_FACEFOCUS_BEAMFORMING, checkboxEnableFaceFocusBeamforming);
            mProps.AddLast(prop);
            prop = new Property(buttonAudioSubmit, AudioCommand.MIC_SELF_SILENCE, checkboxEnableMicSelfSilence);
            mProps.AddLast(prop);
            prop = new Property(buttonAudioSubmit, AudioCommand.SPEAKER_EQ_ENABLE, checkboxEnableSpeakerEQ);
            mProps.AddLast(prop);
            prop = new Property(buttonAudioSubmit, AudioCommand.SPEAKER_EQ_TYPE, comboboxSpekaerEQ);
            mProps.AddLast(prop);
            prop = new Property(buttonAudioSubmit, AudioCommand.SELF_VOLUME_BALANCER, checkboxEnableSelfVolumeBalancer);
            mProps.AddLast(prop);
            prop = new Property(buttonAudioSubmit, AudioCommand.ANALOG_AUDIO_ENABLE, checkboxEnableAnalogAudio);
            mProps.AddLast(prop);
            prop = new Property(buttonAudioSubmit, AudioCommand.ANALOG_AUDIO_TYPE, comboboxAnalogAudio);
            mProps.AddLast(prop);
            prop = new Property(buttonAudioSubmit, AudioCommand.UAC, checkboxEnableUAC);
            mProps.AddLast(prop);

            // Bluetooth
            prop = new Property(buttonBluetoothSubmit, BtCommand.BT_ENABLE, checkboxEnableBluetooth);
            mProps.AddLast(prop);
            prop = new Property(buttonBluetoothSubmit, BtCommand.NAME, textboxDeviceName);
            mProps.AddLast(prop);
            prop = new Property(buttonBluetoothSubmit, BtCommand.PAIR_TIMEOUT, sliderPairingAndConnectionTimeout);
            mProps.AddLast(prop);
            prop = new Property(buttonBluetoothSubmit, BtCommand.AUTO_UNPAIR, checkboxEnableAutoUnpairOnDisconnect);
            mProps.AddLast(prop);
            prop = new Property(null, BtCommand.CONNECTED, null);
            mProps.AddLast(prop);
            prop = new Property(null, BtCommand.PAIRED_LIST, null);
            mProps.AddLast(prop);

            // Camera
            prop = new Property(null, CamCommand.PAN, sliderPan);
            mProps.AddLast(prop);
            prop = new Property(null, CamCommand.TILT, sliderTilt);
            mProps.AddLast(prop);
            prop = new Property(null, CamCommand.ZOOM, sliderZoom);
            mProps.AddLast(prop);
            prop = new Property(null, CamCommand.BRIGHTNESS, sliderBrightness);
            mProps.AddLast(prop);
            prop = new Property(null, CamCommand.CONTRAST, sliderContrast);
            mProps.AddLast(prop);
            prop = new Property(null, CamCommand.SATURATION, sliderSaturation);
            mProps.AddLast(prop);
            prop = new Property(null, CamCommand.SHARPNESS, sliderSharpness);
            mProps.AddLast(prop);
            prop = new Property(null, CamCommand.WHITE_BALANCE, sliderWhiteBalance);
            mProps.AddLast(prop);
            prop = new Property(null, CamCommand.WHITE_BALANCE_AUTO, checkboxAutoWhiteBalance);
            mProps.AddLast(prop);
            prop = new Property(null, CamCommand.GAIN, sliderGain);
            mProps.AddLast(prop);
            prop = new Property(null, CamCommand.EXPOSURE, sliderExposure);
            mProps.AddLast(prop);
            prop = new Property(null, CamCommand.EXPOSURE_AUTO, checkboxAutoExposure);
            mProps.AddLast(prop);
            prop = new Property(null, CamCommand.BACKLIGHT, checkboxBacklight);
            mProps.AddLast(prop);
            prop = new Property(null, CamCommand.ANTI_FLICKER, comboboxAntiFlicker);
            mProps.AddLast(prop);

            // Smart Framing
            prop = new Property(null, CamCommand.ENABLE_SMART_FRAMING, checkboxEnableSmartFraming);
            mProps.AddLast(prop);
            prop = new Property(null, CamCommand.SMARTFRAMING_MODE, comboboxSmartFramingMode);
            mProps.AddLast(prop);
            prop = new Property(null, CamCommand.SMARTFRAMING_MAXDIST, sliderSmartFramingMaxDistance);
            mProps.AddLast(prop);
            prop = new Property(null, CamCommand.SMARTFRAMING_ANGLE, sliderSmartFramingAngle);
            mProps.AddLast(prop);

            // Display
            prop = new Property(buttonDisplaySubmit, DisplayCommand.HDMI, checkboxEnableHDMI);
            mProps.AddLast(prop);
            prop = new Property(buttonDisplaySubmit, DisplayCommand.DISPLAYLINK, checkboxEnableDisplayLink);
            prop.setOptions(new Property.Options(true)); // allow submit even if checkbox is disabled
            mProps.AddLast(prop);
            prop = new Property(null, DisplayCommand.IDLE_SCREEN_IMAGE, null);
            mProps.AddLast(prop);

            // Network
            prop = new Property(buttonNetworkSubmit, NetCommand.WIFI_AUTO_CONNECT, checkboxEnableAutoConnect);
            mProps.AddLast(prop);
            prop = new Property(buttonNetworkSubmit, NetCommand.IPv4_ADDR, textboxIPv4Address);
            mProps.AddLast(prop);
            prop = new Property(buttonNetworkSubmit, NetCommand.IPv4_SUBNET, textboxIPv4Subnet);
            mProps.AddLast(prop);
            prop = new Property(buttonNetworkSubmit, NetCommand.IPv4_GATEWAY, textboxIPv4Gateway);
            mProps.AddLast(prop);
            prop = new Property(buttonNetworkSubmit, NetCommand.IPv4_DNS1, textboxIPv4PrimaryDns);
            mProps.AddLast(prop);
            prop = new Property(buttonNetworkSubmit, NetCommand.IPv4_DNS2, textboxIPv4SecondaryDns);
            mProps.AddLast(prop);
            prop = new Property(buttonNetworkSubmit, NetCommand.DHCP_ENABLE, checkboxEnableDhcp);
            mProps.AddLast(prop);

            // Region
            prop = new Property(buttonRegionSubmit, SysCommand.TIMEZONE, comboboxTimezone);
            mProps.AddLast(prop);
            prop = new Property(buttonRegionSubmit, SysCommand.NTP_ENABLE, checkboxEnableNTP);
            mProps.AddLast(prop);
            prop = new Property(buttonRegionSubmit, SysCommand.NTP_SERVER_1, textboxNTPServer1);
            mProps.AddLast(prop);
            prop = new Property(buttonRegionSubmit, SysCommand.NTP_SERVER_2, textboxNTPServer2);
            mProps.AddLast(prop);
            prop = new Property(buttonRegionSubmit, SysCommand.NTP_SERVER_3, textboxNTPServer3);
            mProps.AddLast(prop);
            prop = new Property(buttonRegionSubmit, SysCommand.NTP_SERVER_4, textboxNTPServer4);
            mProps.AddLast(prop);

            // conditional settings
            prop = new Property(buttonAudioSubmit, AudioCommand.ECHO_SUPPRESSION, comboboxEchoSuppression);
            // The Property is built either way but is registered only for supported firmware, so
            // older devices are neither queried for this command nor sent it.
            if (Utility.IsNewerOrSameVersion(mConnectedDevice.Version, ModelParams.V1_0_1))
            {
                mProps.AddLast(prop);
            }

            prop = new Property(null, NetCommand.HOSTNAME, textblockWiFiHostname);
            if (Utility.IsNewerOrSameVersion(mConnectedDevice.Version, ModelParams.V1_1_0))
            {
                mProps.AddLast(prop);
            }
            prop = new Property(buttonNetworkSubmit, NetCommand.HOSTNAME, textboxHostname);
            if (Utility.IsNewerOrSameVersion(mConnectedDevice.Version, ModelParams.V1_1_0))
            {
                mProps.AddLast(prop);
            }

            prop = new Property(buttonDisplaySubmit, DisplayCommand.OSD_MENU, checkboxEnableOsdMenu);
            if (Utility.IsNewerOrSameVersion(mConnectedDevice.Version, ModelParams.V1_4_0))
            {
                mProps.AddLast(prop);
            }

            // The country code is always registered; sendPropertie skips a set when the selected
            // index has no code.
            prop = new Property(buttonNetworkSubmit, NetCommand.WIFI_COUNTRY_CODE, comboboxWiFiCountryCode);
            mProps.AddLast(prop);

            prop = new Property(null, SysCommand.DEVICE_STATUS, null);
            mProps.AddLast(prop);
        }

        /// <summary>
        /// Text in either password box enables submit; clearing both boxes does not disable it
        /// again.
        /// </summary>
        private void passwordboxPassword_Changed(object sender, RoutedEventArgs args)
        {
            if (!(string.Empty.Equals(passwordboxPassword.Password)) || !(string.Empty.Equals(passwordboxConfirmPassword.Password)))
            {
                buttonAdminSubmit.IsEnabled = true;
            }
        }

        /// <summary>
        /// Validates and applies a new admin password. Both boxes empty returns false without a
        /// message; otherwise the entries must match and be 4 to 16 ASCII letters or digits. The
        /// lowercase MD5 hex is sent, and success needs both a zero return from setMd5Password and
        /// an MD5_PASSWORD notification within the wait timeout. The calling thread blocks while
        /// waiting.
        /// </summary>
        public bool setPassword(string pass1, string pass2)
        {
            bool confirm;

            if ((pass1.Equals(String.Empty)) && (pass2.Equals(String.Empty)))
            {
                return (false);
            }

            if (!(pass1.Equals(pass2)))
            {
                MessageBox.Show("The entered passwords do not match.", "Password error", MessageBoxButton.OK, MessageBoxImage.Error);
                return (false);
            }

            Regex regex = new Regex("^([0-9a-zA-Z]){4,16}$");
            if (!(regex.IsMatch(pass1)))
            {
                MessageBox.Show("The password can only contain alphanumerical characters and must be between 4 and 16 characters long.", "Invalid password", MessageBoxButton.OK, MessageBoxImage.Error);
                return (false);
            }

            string pass = getMd5Sum(pass1);

            confirm = mCore.setMd5Password(pass) == 0;
            if (confirm)
            {
                confirm = waitToChangeMd5Password();
            }
            if (!confirm)
            {
                MessageBox.Show("Could not connect to the device. Failed to set password.", "Failed to set password", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return (confirm);
        }

        public string getMd5Password()
        {
            return (mAdminPasswordMd5);
        }

        /// <summary>
        /// Polls mAdminPasswordChanged every PASSWORD_CHANGE_WAIT_INTERVAL_MS until
        /// PASSWORD_CHANGE_WAIT_TIMEOUT_MS has passed. The flag is cleared when seen, so the next
        /// change starts fresh. Elapsed time is summed from the sleep intervals, not measured.
        /// </summary>
        private bool waitToChangeMd5Password()
        {
            bool completed = false;
            int elapsedTimeMs;

            elapsedTimeMs = 0;
            while (elapsedTimeMs < SysConstants.PASSWORD_CHANGE_WAIT_TIMEOUT_MS)
            {
                if (mAdminPasswordChanged)
                {
                    completed = true;
                    mAdminPasswordChanged = false;
                    break;
                }

                Thread.Sleep(SysConstants.PASSWORD_CHANGE_WAIT_INTERVAL_MS);
                elapsedTimeMs += SysConstants.PASSWORD_CHANGE_WAIT_INTERVAL_MS;
            }

            return (completed);
        }

        /// <summary>
        /// Hashes the UTF-8 bytes with MD5 and formats the 16 bytes as 32 lowercase hex digits.
        /// BitConverter gives hyphen-joined pairs such as "0A-FF", which become "0aff".
        /// </summary>
        public string getMd5Sum(string pass)
        {
            UTF8Encoding u = new UTF8Encoding();
            byte[] passBytes = u.GetBytes(pass);
            return BitConverter.ToString(((HashAlgorithm)CryptoConfig.CreateFromName("MD5")).ComputeHash(passBytes)).Replace("-", String.Empty).ToLower();
        }

        /// <summary>
        /// Checks the rules in order: length 2 to 24, then only letters, digits, dots and hyphens,
        /// then no dot or hyphen at either end. It shows the first rule that fails; "a-" passes the
        /// first two and fails the last. Returns true when the name is invalid.
        /// </summary>
        private bool hasInvalidHostname()
        {
            string localHostname = textboxHostname.Text;

            Regex hostname = new Regex("^.{2,24}$");

            if (!hostname.IsMatch(localHostname))
            {
                showHostnameLengthError();
                return true;
            }

            Regex hostnameChar = new Regex("^[0-9A-Za-z\\.-]*$");

            if (!hostnameChar.IsMatch(localHostname))
            {
                showHostnameCharError();
                return true;
            }

            Regex fisrtChar = new Regex(@"^[\.-].*$");
            Regex lastChar = new Regex(@"^.*[\.-]$");

            if (fisrtChar.IsMatch(localHostname))
            {
                showHostnameBeginEndError();
                return true;
            }

            if (lastChar.IsMatch(localHostname))
            {
                showHostnameBeginEndError();
                return true;
            }

            return false;
        }

        private void showHostnameLengthError()
        {
            MessageBox.Show("Host name must be between 2 and 24 characters long.", "Invalid host name", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void showHostnameCharError()
        {
            MessageBox.Show("Host name can only contain alphanumerical characters, dots, and hyphens.", "Invalid host name", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void showHostnameBeginEndError()
        {
            MessageBox.Show("Dot and hyphen cannot be placed at the beginning or end of a host name.", "Invalid host name", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private bool isValidIPv4Address(string ipAddress)
        {
            Regex ipv4Address = new Regex(@"^((25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9]?[0-9])\.){3}(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9]?[0-9])$");

            return ipv4Address.IsMatch(ipAddress);
        }

        private bool isValidSubnetMask(string subnetMask)
        {
            string[] decimalOctets = subnetMask.Split('.');
            string[] binaryOctets = new string[decimalOctets.Length];

            int decimalOctet;

            for (int i = 0; i < decimalOctets.Length; i++)
            {
                decimalOctet = Int32.Parse(decimalOctets[i]);
                binaryOctets[i] = Convert.ToString(decimalOctet, 2).PadLeft(8, '0');
            }

            Regex subnetmask = new Regex(@"^1*0*$");

            if (!subnetmask.IsMatch(String.Join("", binaryOctets)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts a device name of 1 to 32 characters, counted as UTF-16 code units, and shows an
        /// error otherwise.
        /// </summary>
        private bool setBluetoothDeviceName()
        {
            int len = textboxDeviceName.Text.Length;
            if (len >= 1 && len <= 32)
            {
                return true;
            }

            MessageBox.Show("The device name must be between 1 and 32 characters long.", "Invalid device name", MessageBoxButton.OK, MessageBoxImage.Error);
            return false;
        }

        private bool showBluetoothWarning()
        {
            if (MessageBox.Show("Changing Bluetooth settings will interrupt current Bluetooth connections. Do you want to continue?", "Change Bluetooth settings", MessageBoxButton.YesNo, MessageBoxImage.Warning) == System.Windows.MessageBoxResult.Yes)
            {
                return true;
            }
            return false;
        }
        
        private void setBluetoothValues()
        {
            if (showBluetoothWarning())
            {
                setPropertiesForButton(buttonBluetoothSubmit);
                setStatus(StatusMessage.BLUETOOTH_APPLY);
                buttonBluetoothSubmit.IsEnabled = false;
            }
        }

        /// <summary>
        /// Checks the four NTP boxes, skipping blank ones. Any other entry must consist only of
        /// printable ASCII from space to tilde. Returns true and names the first bad box, such as
        /// "NTP server 2".
        /// </summary>
        private bool checkNTPserver()
        {
            string[] servers = { textboxNTPServer1.Text, textboxNTPServer2.Text, textboxNTPServer3.Text, textboxNTPServer4.Text };

            Regex regex = new Regex("^([ -~])+$");
            for (int i = 0; i < 4; i++)
            {
                if (!(string.IsNullOrWhiteSpace(servers[i])))
                {
                    if (!(regex.IsMatch(servers[i])))
                    {
                        MessageBox.Show("NTP server " + (i + 1).ToString() + " is invalid. Only single-byte characters are allowed.", "Invalid NTP server", MessageBoxButton.OK, MessageBoxImage.Error);
                        return (true);
                    }
                }
            }

            return (false);
        }

        /// <summary>
        /// Sends a set for each Property tied to the given button whose control is enabled and
        /// visible, or whose options force submission. Controls hidden for unsupported features,
        /// and controls disabled by their parent checkbox, are therefore not sent. The cast relies
        /// on every Property that has a button also having a control.
        /// </summary>
        private void setPropertiesForButton(Button button)
        {
            foreach (var prop in mProps)
            {
                if ((prop.getButton() != null) && (button.Equals(prop.getButton())))
                {
                    if ((((Control)prop.getObject()).IsEnabled && ((Control)prop.getObject()).IsVisible) || (prop.getOptions().FourceSubmit))
                    {
                        sendPropertie(prop, true);
                    }
                    continue;
                }
            }
        }

        /// <summary>
        /// Queries every registered command; the replies arrive as notifications and are applied
        /// through setWidget.
        /// </summary>
        private void getProperties()
        {
            foreach (var prop in mProps)
            {
                sendPropertie(prop, false);
            }
        }

        /// <summary>
        /// Builds a message from the control's value and sends it as a set when set is true,
        /// otherwise as a get. A null control sends an empty value. Controls are matched by exact
        /// type, and an unlisted type sends nothing. A checkbox whose IsChecked is null counts as
        /// false. The country code is sent as the code for the selected index.
        /// </summary>
        private void sendPropertie(Property prop, bool set)
        {
            var obj = prop.getObject();
            var cmd = prop.getCommand();
            string value;
            if (obj == null)
            {
                value = string.Empty;
            }
            else if (obj.GetType() == typeof(TextBox))
            {
                value = ((TextBox)obj).Text;
            }
            else if (obj.GetType() == typeof(TextBlock))
            {
                value = ((TextBlock)obj).Text;
            }
            else if (obj.GetType() == typeof(CheckBox))
            {
                var checkbox = (CheckBox)obj;
                value = CoreMessage.getStringFromBool(checkbox.IsChecked.HasValue && (bool)checkbox.IsChecked);
            }
            else if (obj.GetType() == typeof(Slider))
            {
                value = CoreMessage.getStringFromDouble(((Slider)obj).Value);
            }
            else if (obj.GetType() == typeof(ComboBox))
            {
                var combobox = (ComboBox)obj;
                if (cmd == NetCommand.WIFI_COUNTRY_CODE)
                {
                    // don't send country code if there's no item matching to selected index
                    if (set && !NetworkConstants.isExistWiFiCountryCodeFromIndex(combobox.SelectedIndex))
                    {
                        return;
                    }
                    value = NetworkConstants.getWiFiCountryCodeFromIndex(combobox.SelectedIndex);
                }
                else
                {
                    value = CoreMessage.getStringFromInt(combobox.SelectedIndex);
                }
            }
            else
            {
                return;
            }

            var m = new CoreMessage(cmd, value);
            mCore.send(m, set);
        }

        /// <summary>
        /// Applies a device value to every registered control bound to the same command, so a
        /// command registered twice updates both controls. Text controls take the value only when
        /// exactly one value is given. Updates go through Dispatcher.Invoke, so this returns only
        /// after the controls and their change handlers have run.
        /// </summary>
        private void setWidget(CoreMessage m)
        {
            foreach (var prop in mProps)
            {
                if (prop.getCommand() == null)
                {
                    continue;
                }

                if (prop.getObject() == null)
                {
                    continue;
                }

                if (!(prop.getCommand().Equals(m.getCommand())))
                {
                    continue;
                }

                var obj = prop.getObject();
                // The first value is stored before the type checks, even for controls not updated
                // below; restoreSettingsScreen and getDeviceSetting read it later.
                prop.setValue(m.getValueList()[0]);

                if ((obj.GetType() == typeof(TextBox)) && (m.getValueList().Count == 1))
                {
                    TextBox textbox = (TextBox)obj;
                    Dispatcher.Invoke(new Action(() => { textbox.Text = m.getValueList()[0]; }));
                }

                if ((obj.GetType() == typeof(TextBlock)) && (m.getValueList().Count == 1))
                {
                    TextBlock textblock = (TextBlock)obj;
                    Dispatcher.Invoke(new Action(() => { textblock.Text = m.getValueList()[0]; }));
                }
                else if (obj.GetType() == typeof(CheckBox))
                {
                    CheckBox checkbox = (CheckBox)obj;
                    Dispatcher.Invoke(new Action(() => { checkbox.IsChecked = m.getValueBoolean(); }));
                }
                else if (obj.GetType() == typeof(Slider))
                {
                    Slider slider = (Slider)obj;
                    Dispatcher.Invoke(new Action(() => { slider.Value = m.getValueDouble(); }));
                }
                else if (obj.GetType() == typeof(ComboBox))
                {
                    ComboBox combobox = (ComboBox)obj;
                    Dispatcher.Invoke(new Action(() => { combobox.SelectedIndex = m.getValueInt(); }));
                }
            }
        }

        /// <summary>
        /// Turns a camera control change into a queued command. The control's Name selects the
        /// camera object; the value is "1" or "0" for a checkbox, the selected index for a combo
        /// box, or the slider value as text. The event args are never read, which lets the checkbox
        /// and combo-box handlers pass null.
        /// </summary>
        private void CamObject_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var camObject = CamConstants.CamObject.CAM_OBJECT_UNDEFINED;
            var camValue = "";
            CamConstants.CamChangedParam camParam;
            if (sender.GetType() == typeof(CheckBox))
            {
                camObject = CamConstants.getObject(((CheckBox)sender).Name);
                camValue = ((CheckBox)sender).IsChecked == true ? "1" : "0";
            }
            else if (sender.GetType() == typeof(ComboBox))
            {
                camObject = CamConstants.getObject(((ComboBox)sender).Name);
                camValue = ((ComboBox)sender).SelectedIndex.ToString();
            }
            else if (sender.GetType() == typeof(Slider))
            {
                camObject = CamConstants.getObject(((Slider)sender).Name);
                camValue = ((Slider)sender).Value.ToString();
            }
            else
            {
                return;
            }

            camParam = new CamConstants.CamChangedParam();
            camParam.set(camObject, camValue);
            mCamPrmQueue.Add(camParam);
        }

        /// <summary>
        /// Acts when beamforming is on and the distance moves past the limit. If the user answers
        /// No, the slider goes back to the limit, which raises ValueChanged again with a value that
        /// no longer triggers the warning. If Yes, beamforming is turned off both locally and on
        /// the device, and the new distance stays.
        /// </summary>
        private void SliderMaxDistance_Changed(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double sliderSfMaxDistValue = ((Slider)sender).Value;

            if (mFaceFocusBeamforming == true
                && sliderSfMaxDistValue > CamConstants.SMARTFRAMING_MAXDIST_LIMIT_FFBF_ENABLE)
            {
                if (!showMaxDistanceWarning())
                {
                    sliderSmartFramingMaxDistance.Value = CamConstants.SMARTFRAMING_MAXDIST_LIMIT_FFBF_ENABLE;
                    return;
                }

                mFaceFocusBeamforming = false;
                mCore.setFaceFocusBeamforming(false);
            }
        }

        /// <summary>
        /// The flag is true only while the box is open; receiveCamCommand uses it to hold back
        /// max-distance notifications.
        /// </summary>
        private bool showMaxDistanceWarning()
        {
            mMaxDistanceWarningShow = true;

            if (MessageBox.Show(
                String.Format("Face Focus Beamforming can only be used {0:F1}m or less. Do you want to disable Face Focus Beamforming in Audio tab?", CamConstants.SMARTFRAMING_MAXDIST_LIMIT_FFBF_ENABLE),
                String.Format("Change Max distance to greater than {0:F1}m", CamConstants.SMARTFRAMING_MAXDIST_LIMIT_FFBF_ENABLE),
                MessageBoxButton.YesNo, MessageBoxImage.Warning) == System.Windows.MessageBoxResult.Yes)
            {
                mMaxDistanceWarningShow = false;
                return true;
            }

            mMaxDistanceWarningShow = false;
            return false;
        }

        /// <summary>
        /// Manual white balance can be edited only while auto white balance is off.
        /// </summary>
        private void CheckboxAutoWhiteBalance_Changed(object sender, RoutedEventArgs e)
        {
            sliderWhiteBalance.IsEnabled = !checkboxAutoWhiteBalance.IsChecked.Value;
        }

        /// <summary>
        /// Manual exposure and gain can be edited only while auto exposure is off.
        /// </summary>
        private void CheckboxAutoExposure_Changed(object sender, RoutedEventArgs e)
        {
            sliderExposure.IsEnabled = !checkboxAutoExposure.IsChecked.Value;
            sliderGain.IsEnabled = !checkboxAutoExposure.IsChecked.Value;
        }

        /// <summary>
        /// Does nothing until mCamera exists; otherwise forwards to the shared camera handler
        /// without event args.
        /// </summary>
        private void CheckboxCam_Changed(object sender, RoutedEventArgs e)
        {
            if (mCamera == null)
            {
                return;
            }
            CamObject_ValueChanged(sender, null);
        }

        private void ComboboxCam_Changed(object sender, SelectionChangedEventArgs e)
        {
            if (mCamera == null)
            {
                return;
            }
            CamObject_ValueChanged(sender, null);
        }

        /// <summary>
        /// Gray overlays cover the image previews while HDMI is off, and the upload button works
        /// only when the user image is selected.
        /// </summary>
        private void radiobuttonIdleScreenImage_Checked(object sender, RoutedEventArgs e)
        {
            bool enableHDMI = (checkboxEnableHDMI.IsChecked == true);
            bool userImageSelected = (radiobuttonIdleScreenImageUser.IsChecked == true);
            rectangleGrayPresetImage1.Visibility = enableHDMI ? Visibility.Hidden : Visibility.Visible;
            rectangleGrayPresetImage2.Visibility = enableHDMI ? Visibility.Hidden : Visibility.Visible;
            rectangleGrayPresetImage3.Visibility = enableHDMI ? Visibility.Hidden : Visibility.Visible;
            buttonUploadImageFile.IsEnabled = userImageSelected;
            rectangleGrayUpload.Visibility = enableHDMI ? Visibility.Hidden : Visibility.Visible;
        }

        /// <summary>
        /// Smart framing and manual PTZ exclude each other in the UI. When smart framing is on, the
        /// pan, tilt, zoom and preset controls are disabled and grayed and the framing mode is
        /// enabled; when it is off, the reverse holds.
        /// </summary>
        private void CheckboxEnableSmartFraming_Changed(object sender, RoutedEventArgs e)
        {
            bool isEnable = (checkboxEnableSmartFraming.IsChecked == true);

            // Don't change isEnable, colors are reversed so isEnable = enabled
            SolidColorBrush colorPTZForeground = isEnable ?
                Brushes.Gray :
                Brushes.Black;
            SolidColorBrush colorSmartFramingModeForeground = isEnable ?
                Brushes.Black :
                Brushes.Gray;

            Dispatcher.BeginInvoke(new Action(() =>
            {
                textblockPan.Foreground = colorPTZForeground;
                sliderPan.IsEnabled = !isEnable;
                textValPan.Foreground = colorPTZForeground;

                textblockTilt.Foreground = colorPTZForeground;
                sliderTilt.IsEnabled = !isEnable;
                textValTilt.Foreground = colorPTZForeground;

                textblockZoom.Foreground = colorPTZForeground;
                sliderZoom.IsEnabled = !isEnable;
                textValZoom.Foreground = colorPTZForeground;

                comboboxPtzHome.IsEnabled = !isEnable;
                comboboxPtzHome.Foreground = colorPTZForeground;

                buttonSavePTZ.IsEnabled = !isEnable;
                buttonRestorePTZ.IsEnabled = !isEnable;

                textblockFramingMode.Foreground = colorSmartFramingModeForeground;
                comboboxSmartFramingMode.IsEnabled = isEnable;
                comboboxSmartFramingMode.Foreground = colorSmartFramingModeForeground;
            }));
        }

        private void enableDisplaySubmit(object sender, RoutedEventArgs e)
        {
            buttonDisplaySubmit.IsEnabled = true;
        }

        /// <summary>
        /// Asks for a folder and passes it to Core; progress comes back as INTERNAL_EXPORT
        /// messages.
        /// </summary>
        private void buttonExportConfiguration_Click(object sender, RoutedEventArgs e)
        {
            var fileDialog = new System.Windows.Forms.FolderBrowserDialog
            {
                Description = "Please select a folder where to store the configuration file…",
                ShowNewFolderButton = true,
                RootFolder = System.Environment.SpecialFolder.MyComputer,
            };
            if (System.Windows.Forms.DialogResult.OK == fileDialog.ShowDialog())
            {
                var selectedFolder = fileDialog.SelectedPath;
                mCore.exportConfiguration(selectedFolder);
            }
        }

        /// <summary>
        /// The chosen .xml file is opened locally and checked for model and version before Core
        /// uploads it. The result arrives later as IMPORT_RESULT.
        /// </summary>
        private void buttonImportConfiguration_Click(object sender, RoutedEventArgs e)
        {
            var fileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Title = "Please select a configuration file...",
                Filter = "Configuration Files | *.xml",
            };

            if (System.Windows.Forms.DialogResult.OK != fileDialog.ShowDialog())
            {
                return;
            }

            var selectedFile = fileDialog.FileName;

            var fileExt = System.IO.Path.GetExtension(selectedFile).ToLower();
            if (!(fileExt.Equals(".xml")))
            {
                showImportConfigMsgExtInvalid();
                setStatus(StatusMessage.IMPORT_CONF_FAILED);
                return;
            }

            if (!(shouldImportConfiguration(selectedFile)))
            {
                return;
            }

            mCore.importConfiguration(selectedFile);
        }

        /// <summary>
        /// Fails when the file lacks the expected root element or attributes. A different model or
        /// version asks the user whether to continue. The version is compared with "V" plus the
        /// device's version string, so a file version "V1.1.0.build7", cut to "V1.1.0", matches a
        /// device reporting 1.1.0.
        /// </summary>
        public bool shouldImportConfiguration(string filename)
        {
            string model, version;

            if (!(canImportConfiguration(filename, out model, out version)))
            {
                setStatus(StatusMessage.IMPORT_CONF_FAILED);
                return false;
            }

            if (!model.Equals(ModelParams.getModelName(mConnectedDevice.Model)))
            {
                if (MessageBox.Show("The model in the configuration file is different from the device to import. Unsupported settings will be ignored. Do you want to continue?", "Change Configuration", MessageBoxButton.YesNo, MessageBoxImage.Question)
                            == System.Windows.MessageBoxResult.No)
                {
                    setStatus(StatusMessage.IMPORT_CONF_CANCELED);
                    return false;
                }
            }

            if (!version.Equals("V" + ModelParams.getVersionString(mConnectedDevice.Version)))
            {
                if (MessageBox.Show("The version in the configuration file is different from the device to import. Unsupported settings will be ignored. Do you want to continue?", "Change Configuration", MessageBoxButton.YesNo, MessageBoxImage.Question)
                            == System.Windows.MessageBoxResult.No)
                {
                    setStatus(StatusMessage.IMPORT_CONF_CANCELED);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Loads the XML with XmlResolver set to null, so no external DTDs or entities are fetched.
        /// It requires a top-level configurations element with model and version attributes; any
        /// failure shows the format error and returns false. A ".build" suffix is cut from the
        /// version.
        /// </summary>
        private bool canImportConfiguration(string filename, out String model, out String version)
        {
            model = String.Empty;
            version = String.Empty;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(filename);
            }
            catch
            {
                showImportConfigMsgFormatInvalid();
                return false;
            }

            XmlNode root = doc.SelectSingleNode("configurations");
            if (root == null)
            {
                showImportConfigMsgFormatInvalid();
                return false;
            }

            XmlAttribute modelAttr = root.Attributes["model"];
            if (modelAttr == null)
            {
                showImportConfigMsgFormatInvalid();
                return false;
            }

            model = modelAttr.InnerText;

            XmlAttribute versionAttr = root.Attributes["version"];
            if (versionAttr == null)
            {
                showImportConfigMsgFormatInvalid();
                return false;
            }

            version = Regex.Replace(versionAttr.InnerText, @"\.build.*", String.Empty);

            return true;
        }

        private void showImportConfigMsgExtInvalid()
        {
            MessageBox.Show("The imported configuration file has an invalid extension. It must be an .xml file.", "Import failed", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void showImportConfigMsgFormatInvalid()
        {
            MessageBox.Show("The imported configuration file format is invalid.", "Import failed", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void showImportConfigMsgOtherInvalid()
        {
            MessageBox.Show("Configuration import failed.", "Import failed", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Builds the status text from every model from the first known one up to MODEL_MAX, joined
        /// with " or "; with two models it reads "first or second".
        /// </summary>
        private string getUnconnectedStatus()
        {
            string modelList = "";

            for (int i = (int)ModelParams.Model.CS_500; i < (int)ModelParams.Model.MODEL_MAX; i++)
            {
                if (i != (int)ModelParams.Model.CS_500)
                {
                    modelList += " or ";
                }
                modelList += ModelParams.getModelName((ModelParams.Model)i);
            }

            return (String.Format(StatusMessage.UNCONNECTED, modelList));
        }

        /// <summary>
        /// Returns the last value stored for the first Property with this command, or an empty
        /// string when none matches. The value is what the device last reported, not what the
        /// control currently shows.
        /// </summary>
        private string getDeviceSetting(string command)
        {
            foreach (var prop in mProps)
            {
                if (prop.getCommand() == command)
                {
                    return (prop.getValue());
                }
            }
            return ("");
        }
    }
}
