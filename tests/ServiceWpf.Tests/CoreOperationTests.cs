/*
 * Runs each user-facing operation through Core against a device that DeviceSession first resets to
 * its defaults. Requests go out with send(message, isSet) or the named Core helpers, and results
 * are checked either through blocking getters or through waitFor, which throws away queued
 * messages until the expected command and values arrive. Transfers report progress on an internal-
 * command with a status text and a percentage, and the device's own result messages follow. The
 * last test shows that a value set before shutdown can be read from the next Core.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Service;
using Service.CommonConstants;
using Xunit;

namespace ServiceWpf.Tests
{
    /// <summary>
    /// One test for each operation the program offers, through Core as MainWindow and the dialogs
    /// use it.
    /// </summary>
    public class CoreOperationTests
    {
        /// <summary>
        /// Gives the lowercase hex MD5 of the UTF-8 text, without dashes, the same form the device
        /// returns from getMd5Password.
        /// </summary>
        private static string md5(string text)
        {
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
            return BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
        }

        [Fact]
        public void ConnectsAndSetsTheFirstPassword()
        {
            using (DeviceSession device = new DeviceSession())
            {
                // A fresh Core on a plugged-in device is connected, and isBluk returns true for
                // it.
                Assert.False(device.Core.isNotConnected());
                Assert.True(device.Core.isBluk());
                // PasswordDialog asks for a first password while the device holds the MD5 of "".
                Assert.Equal(new List<string> { md5("") }, device.Core.getMd5Password().getValueList());

                // setMd5Password returns 0 once the hash is accepted; the device then notifies
                // md5-password with the new hash, and the getter returns it afterwards.
                Assert.Equal(0, device.Core.setMd5Password(md5("abcd1234")));
                device.waitFor("md5-password", md5("abcd1234"));
                Assert.Equal(new List<string> { md5("abcd1234") }, device.Core.getMd5Password().getValueList());
                // After resetAll the model reads "0" and the firmware "V1.4.0", the same version
                // the export test expects to find in its file.
                Assert.Equal("0", device.Core.getDeviceModel().getValueList()[0]);
                Assert.Equal("V1.4.0", device.Core.getFirmwareVersion().getValueList()[0]);
            }
        }

        [Fact]
        public void GetsAndSetsASetting()
        {
            using (DeviceSession device = new DeviceSession())
            {
                // send with false and an empty value is a get, and the device answers with a
                // response carrying the default 12.
                device.Core.send(new CoreMessage("time-zone", string.Empty), false);
                CoreMessage reply = device.waitFor("time-zone");
                Assert.Equal(CommandType.CMD_TYPE_RESPONSE, reply.getType());
                Assert.Equal(12, reply.getValueInt());

                // send with true is a set; the device answers with a notify carrying the new
                // value, and a later get returns it.
                device.Core.send(new CoreMessage("time-zone", "20"), true);
                Assert.Equal(CommandType.CMD_TYPE_NOTIFY, device.waitFor("time-zone", "20").getType());
                device.Core.send(new CoreMessage("time-zone", string.Empty), false);
                Assert.Equal(20, device.waitFor("time-zone").getValueInt());
            }
        }

        [Fact]
        public void ReadyComesAfterTheCommandsQueuedBeforeIt()
        {
            using (DeviceSession device = new DeviceSession())
            {
                // ready is answered only after the earlier set and get are handled, so both
                // commands come back in the order they were sent, just before ready.
                device.Core.send(new CoreMessage("hostname", "room-1"), true);
                device.Core.send(new CoreMessage("ntp1", string.Empty), false);
                Assert.Equal("hostname ntp1", device.messagesUntilReady());
            }
        }

        [Fact]
        public void MovesTheCameraAndKeepsPtzPresets()
        {
            using (DeviceSession device = new DeviceSession())
            {
                CamConstants.CamChangedParam param = new CamConstants.CamChangedParam();
                // getObject maps the control name to its camera object, and setCamCmd sends it as
                // camera-brightness.
                param.set(CamConstants.getObject("sliderBrightness"), "7");
                device.Core.setCamCmd(param);
                device.waitFor("camera-brightness", "7");

                // saveCameraSetting keeps the current 7, so restoring after the change to 2 sends
                // 7 again, and resetCameraSetting then sends the default 5.
                device.Core.saveCameraSetting();
                param.set(CamConstants.getObject("sliderBrightness"), "2");
                device.Core.setCamCmd(param);
                device.Core.restoreCameraSetting();
                device.waitFor("camera-brightness", "7");
                device.Core.resetCameraSetting();
                device.waitFor("camera-brightness", "5");

                // Preset index 1 goes out as camera-ptz-preset2, so the index counts from zero
                // while the command names count from one; restoring reads the preset back as a
                // response.
                device.Core.saveCameraPTZ(1, "1", "2", "3");
                device.waitFor("camera-ptz-preset2", "1", "2", "3");
                device.Core.restoreCameraPTZ(1);
                Assert.Equal(CommandType.CMD_TYPE_RESPONSE, device.waitFor("camera-ptz-preset2", "1", "2", "3").getType());
            }
        }

        [Fact]
        public void FramesAndTurnsFaceFocusBeamformingOffBeyondItsDistance()
        {
            using (DeviceSession device = new DeviceSession())
            {
                // Sound capture is turned on first, so the later "0" shows a real change.
                device.Core.send(new CoreMessage("mic-soundcap", "1"), true);
                device.waitFor("mic-soundcap", "1");

                // The distance lies 1.5 beyond the face-focus beamforming limit; with it set,
                // setFaceFocusBeamforming(false) sends mic-soundcap "0".
                string maxDistance = (CamConstants.SMARTFRAMING_MAXDIST_LIMIT_FFBF_ENABLE + 1.5).ToString();
                CamConstants.CamChangedParam param = new CamConstants.CamChangedParam();
                param.set(CamConstants.getObject("checkboxEnableSmartFraming"), "1");
                device.Core.setCamCmd(param);
                param.set(CamConstants.getObject("comboboxSmartFramingMode"), "1");
                device.Core.setCamCmd(param);
                param.set(CamConstants.getObject("sliderSmartFramingMaxDistance"), maxDistance);
                device.Core.setCamCmd(param);
                device.Core.setFaceFocusBeamforming(false);

                // The four messages are awaited in the order they were sent, because waitFor
                // throws away every message it passes over.
                device.waitFor("camera-enable-smart-framing", "1");
                device.waitFor("camera-framing-mode", "1");
                device.waitFor("camera-zone-depth", maxDistance);
                device.waitFor("mic-soundcap", "0");
            }
        }

        [Fact]
        public void PairsAndUnpairsBluetooth()
        {
            using (DeviceSession device = new DeviceSession())
            {
                // Pairing mode "1" moves bt-status to 2 and publishes a six-digit PIN, and "0"
                // brings the status back to 1.
                device.Core.reqPairingMode("1");
                device.waitFor("bt-status", "2");
                Assert.Matches("^[0-9]{6}$", device.waitFor("bt-pin").getValueList()[0]);
                device.Core.reqPairingMode("0");
                device.waitFor("bt-status", "1");

                // An empty list is a line that ends with its key.
                device.Core.setBtUnpair();
                // After unpairing, the notified list is empty, and a later get returns the empty
                // list as a response.
                Assert.Empty(device.waitFor("bt-paired-list").getValueList());
                device.Core.send(new CoreMessage("bt-paired-list", string.Empty), false);
                Assert.Equal(CommandType.CMD_TYPE_RESPONSE, device.waitFor("bt-paired-list").getType());
            }
        }

        [Fact]
        public void ScansConnectsAndForgetsWifiNetworks()
        {
            using (DeviceSession device = new DeviceSession())
            {
                device.Core.getAccessPoint();
                // The access point list is flat, each name followed by its value, so the item
                // after "Office" is expected to be "3".
                List<string> accessPoints = device.waitFor("wifi-access-point").getValueList();
                Assert.Equal("3", accessPoints[accessPoints.IndexOf("Office") + 1]);

                // The request carries the network name, the value from the scan and the password;
                // success comes as wifi-connect-result "1" and then wifi-connected with the name.
                device.Core.reqConnectWifi(new List<string> { "Office", "3", "password1" });
                device.waitFor("wifi-connect-result", "1");
                device.waitFor("wifi-connected", "Office");
                Assert.Equal(new List<string> { "Office" }, device.Core.getSavedNetworks().getValueList());

                // Deleting the only saved network leaves the list empty.
                device.Core.reqDeleteSavedNetwork("Office");
                Assert.Empty(device.Core.getSavedNetworks().getValueList());
            }
        }

        [Fact]
        public void InstallsACertificateWithItsPasswordAndRemovesIt()
        {
            using (DeviceSession device = new DeviceSession())
            {
                // Once the upload reaches 100 the device asks for the certificate password, and
                // only reqCertificatePassword finishes the install with result "0".
                device.Core.uploadCertificate(device.file("client.pfx", new byte[] { 0x30, 0x82, 1, 2 }));
                device.waitFor("internal-upload-certificate", StatusMessage.SENDLOG_PROG_UPCERT, "100");
                device.waitFor("request-certificate-password", "0");
                device.Core.reqCertificatePassword("secret");
                device.waitFor("install-certificate-result", "0");
                // Each credential is listed as its file name followed by "1", and deleting it by
                // name leaves none.
                Assert.Equal(new List<string> { "client.pfx", "1" }, device.Core.getUserCredentials().getValueList());

                device.Core.reqDeleteUserCredential("client.pfx");
                Assert.Empty(device.Core.getUserCredentials().getValueList());
            }
        }

        [Fact]
        public void UploadsAStandbyImage()
        {
            using (DeviceSession device = new DeviceSession())
            {
                // The device checks the file after the upload reaches 100 and reports
                // upload-idle-image-valid "0".
                device.Core.uploadPicture(device.file("image.png", new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0 }));
                device.waitFor("internal-upload-picture", StatusMessage.SENDLOG_PROG_UPIMG, "100");
                device.waitFor("upload-idle-image-valid", "0");
            }
        }

        [Fact]
        public void UpdatesTheFirmware()
        {
            using (DeviceSession device = new DeviceSession())
            {
                // The firmware upload reaches 100 percent, then the device reports device-status
                // 1, upgrade progress 100 and result 0, and they are awaited in that order.
                device.Core.updatefirmware(device.file("firmware.bundle", new byte[10000]));
                device.waitFor("internal-fwup", StatusMessage.SENDLOG_PROG_FWUPLOAD, "100");
                device.waitFor("device-status", "1");
                device.waitFor("upgrade-status", "100");
                device.waitFor("upgrade-result", "0");
            }
        }

        [Fact]
        public void ExportsThenImportsTheConfiguration()
        {
            using (DeviceSession device = new DeviceSession())
            {
                // The name holds XML special characters and quotes, so the round trip checks that
                // export escapes them and import restores them.
                device.Core.send(new CoreMessage("bt-name", "Room <1> & \"2\""), true);
                device.Core.exportConfiguration(device.folder());
                device.waitFor("internal-export", StatusMessage.SENDLOG_PROG_EXPORT, "100");

                // Export writes exactly one XML file into the folder, and its configurations root
                // carries the model and version attributes.
                string file = Directory.GetFiles(device.folder(), "*.xml").Single();
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                XmlNode root = doc.SelectSingleNode("configurations");
                Assert.Equal("CS-500", root.Attributes["model"].InnerText);
                Assert.Equal("V1.4.0", root.Attributes["version"].InnerText);

                // Changing the name first lets the import show up as a bt-name notify of the
                // exported value, before import-result "0".
                device.Core.send(new CoreMessage("bt-name", "other"), true);
                device.Core.importConfiguration(file);
                device.waitFor("bt-name", "Room <1> & \"2\"");
                device.waitFor("import-result", "0");
            }
        }

        [Fact]
        public void DownloadsTheLogs()
        {
            using (DeviceSession device = new DeviceSession())
            {
                // The log is the only file written to the folder and holds lines the device
                // received, such as reset-setting "0".
                device.Core.getLogs(device.folder());
                device.waitFor("internal-download-log", StatusMessage.SENDLOG_PROG_LOG, "100");
                string log = File.ReadAllText(Directory.GetFiles(device.folder()).Single());
                Assert.Contains("reset-setting \"0\"", log);
            }
        }

        [Fact]
        public void ResetsTheNetworkAndRestarts()
        {
            using (DeviceSession device = new DeviceSession())
            {
                device.Core.send(new CoreMessage("hostname", "room-1"), true);
                device.Core.send(new CoreMessage("ntp1", "ntp.example"), true);
                // resetNetwork brings hostname back to its default "CS-500" while ntp1 keeps its
                // value; resetAll then clears ntp1 as well.
                device.Core.resetNetwork();
                device.waitFor("hostname", "CS-500");
                device.Core.send(new CoreMessage("ntp1", string.Empty), false);
                device.waitFor("ntp1", "ntp.example");

                device.Core.resetAll();
                device.waitFor("ntp1", "");

                // setRestart is followed by a disconnect message from the Core.
                device.Core.setRestart();
                device.waitFor("internal-connection", "disconnect");
            }
        }

        [Fact]
        public void ShutdownEndsTheCoreAfterTheCommandsQueuedBeforeIt()
        {
            // This Core has no DeviceSession, so this thread reads receive() itself.
            Core core = new Core();
            core.send(new CoreMessage("ntp2", "ntp.example"), true);
            // shutdown is queued behind the set, so going-down arrives only after ntp2 has been
            // stored.
            core.shutdown();
            while (core.receive().getCommand() != "going-down")
            {
            }

            // MainWindow attaches a new Core after a disconnect.
            core = new Core();
            // The second Core reads the value that the first Core set, so the device keeps its
            // settings across Cores; this Core also has to be shut down and drained.
            Assert.Equal("ntp.example", core.getBlocking(new CoreMessage("ntp2")).getValueList()[0]);
            core.shutdown();
            while (core.receive().getCommand() != "going-down")
            {
            }
        }
    }
}
