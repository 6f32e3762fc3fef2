/*
 * Checks the error paths and boundaries of Core, CoreMessage and the constant lookups: quoting of
 * values that hold quotes and backslashes, the failure status of each transfer on a missing file,
 * commands that end up with nothing to send, an unplugged device, getters past the end of a value
 * list, case-sensitive name lookups, and version parsing and comparison. Most tests run inside a
 * DeviceSession, whose reader thread feeds waitFor and messagesUntilReady. The unplugged test
 * builds its own Core and reads receive() itself until going-down, as DeviceSession's Dispose
 * does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Service;
using Service.CommonConstants;
using Xunit;

namespace ServiceWpf.Tests
{
    /// <summary>
    /// Edge cases and error paths of Core, CoreMessage and the constant lookups.
    /// </summary>
    public class CoreEdgeCaseTests
    {
        [Fact]
        public void AValueWithAQuoteAndABackslashSurvivesSetAndGet()
        {
            using (DeviceSession device = new DeviceSession())
            {
                // setBlocking returns 0 on success, and reading the value back shows that a quote,
                // a backslash and a space come through the quoting unchanged as one list item.
                Assert.Equal(0, device.Core.setBlocking(new CoreMessage("bt-name", "a\"b\\c d")));
                Assert.Equal(new List<string> { "a\"b\\c d" }, device.Core.getBlocking(new CoreMessage("bt-name")).getValueList());
                // getBlocking gives null, not an empty message, for a setting the device does not
                // know.
                Assert.Null(device.Core.getBlocking(new CoreMessage("no-such-setting")));
            }
        }

        [Fact]
        public void AFailedTransferGivesItsFailureText()
        {
            using (DeviceSession device = new DeviceSession())
            {
                // The "missing" subfolder is never created, so every transfer below fails to open
                // this path.
                string missing = Path.Combine(device.folder(), "missing", "file");
                device.Core.updatefirmware(missing);
                // A failed transfer reports its failure text with progress "0" on its own
                // internal- command.
                device.waitFor("internal-fwup", StatusMessage.SENDLOG_FAIL_FWUP, "0");
                // The firmware failure is also followed by a disconnect message, and the later
                // transfers still report on the same Core after it.
                device.waitFor("internal-connection", "disconnect");
                device.Core.importConfiguration(missing);
                device.waitFor("internal-import", StatusMessage.SENDLOG_FAIL_IMPORT, "0");
                device.Core.exportConfiguration(missing);
                device.waitFor("internal-export", StatusMessage.SENDLOG_FAIL_EXPORT, "0");
                device.Core.uploadPicture(missing);
                device.waitFor("internal-upload-picture", StatusMessage.SENDLOG_FAIL_UPIMG, "0");
                device.Core.uploadCertificate(missing);
                device.waitFor("internal-upload-certificate", StatusMessage.SENDLOG_FAIL_UPCERT, "0");
                device.Core.getLogs(missing);
                device.waitFor("internal-download-log", StatusMessage.SENDLOG_FAIL_LOG, "0");
            }
        }

        [Fact]
        public void CommandsWithNothingToSendSendNothing()
        {
            using (DeviceSession device = new DeviceSession())
            {
                // CAM_OBJECT_UNDEFINED maps to an empty command, so setCamCmd has nothing to send.
                CamConstants.CamChangedParam undefined = new CamConstants.CamChangedParam();
                undefined.set(CamConstants.CamObject.CAM_OBJECT_UNDEFINED, string.Empty);
                device.Core.setCamCmd(undefined);
                // Index PtzList.Count is one past the last preset and -1 is before the first, so
                // neither the save nor the restore sends a command.
                device.Core.saveCameraPTZ(CamParams.PtzList.Count, "1", "2", "3");
                device.Core.restoreCameraPTZ(-1);
                // messagesUntilReady returns the commands that arrive before ready, so an empty
                // string shows that none of the three calls produced a message.
                Assert.Equal(string.Empty, device.messagesUntilReady());

                // The stand-in's log holds every line it received.
                device.Core.getLogs(device.folder());
                device.waitFor("internal-download-log", StatusMessage.SENDLOG_PROG_LOG, "100");
                // The downloaded log is the only file in the session folder; a set with an empty
                // command would read "set  ", so its absence shows the undefined object was never
                // sent.
                Assert.DoesNotContain("set  ", File.ReadAllText(Directory.GetFiles(device.folder()).Single()));
            }
        }

        [Fact]
        public void AnUnpluggedDeviceIsNotConnected()
        {
            // The variable is cleared right after construction while the Core is still expected to
            // report not connected, so the choice is made when the Core is built.
            Environment.SetEnvironmentVariable("CORE_STANDIN_UNPLUGGED", "1");
            Core core = new Core();
            Environment.SetEnvironmentVariable("CORE_STANDIN_UNPLUGGED", null);
            // Both states are read before shutdown, because the Core is ended next.
            bool notConnected = core.isNotConnected();
            bool bulk = core.isBluk();
            core.shutdown();
            // No DeviceSession reads this Core's messages, so this loop drains receive() until
            // going-down to wait for the shutdown to finish.
            while (core.receive().getCommand() != "going-down")
            {
            }
            Assert.True(notConnected);
            Assert.False(bulk);
        }

        [Fact]
        public void CoreMessageGettersPastTheEndGiveDefaults()
        {
            // getValueBoolean takes "1" as true, getValueDouble parses "2.5", and the unparsable
            // "x" gives 0 from getValueInt; index 3 is past the three values, so every getter
            // gives its default.
            CoreMessage m = new CoreMessage("camera-ptz-preset1", new List<string> { "1", "2.5", "x" });
            Assert.True(m.getValueBoolean(0));
            Assert.Equal(2.5, m.getValueDouble(1));
            Assert.Equal(0, m.getValueInt(2));
            Assert.False(m.getValueBoolean(3));
            Assert.Equal(0, m.getValueDouble(3));
            Assert.Equal(0, m.getValueInt(3));
            // A message with no values gives false from the getter without an index.
            Assert.False(new CoreMessage("ready").getValueBoolean());
            // getValue writes each value quoted, escapes quote and backslash with a backslash and
            // follows it with a space; the null item ends the output, so "d" is left out.
            Assert.Equal("\"a\\\"b\\\\c\" ", new CoreMessage("bt-name", new List<string> { "a\"b\\c", null, "d" }).getValue());
        }

        [Fact]
        public void LookUpsMatchExactNamesOnly()
        {
            // Command names match case-sensitively, and null gives CMD_CATEGORY_UNKNOWN rather
            // than throwing.
            Assert.Equal(CommandCategory.CMD_CATEGORY_CAM, CommandDictionary.getCategory("camera-pan"));
            Assert.Equal(CommandCategory.CMD_CATEGORY_UNKNOWN, CommandDictionary.getCategory("Camera-pan"));
            Assert.Equal(CommandCategory.CMD_CATEGORY_UNKNOWN, CommandDictionary.getCategory(null));
            // Every defined camera object must map to a command in the camera category, so an
            // object added without registering its command fails here.
            foreach (CamConstants.CamObject obj in Enum.GetValues(typeof(CamConstants.CamObject)))
            {
                if (obj != CamConstants.CamObject.CAM_OBJECT_UNDEFINED)
                {
                    Assert.Equal(CommandCategory.CMD_CATEGORY_CAM, CommandDictionary.getCategory(CamConstants.getCommand(obj)));
                }
            }
            // Object names are matched case-sensitively as well, and null gives the undefined
            // object.
            Assert.Equal(CamConstants.CamObject.CAM_OBJECT_SLIDER_PAN, CamConstants.getObject("sliderPan"));
            Assert.Equal(CamConstants.CamObject.CAM_OBJECT_UNDEFINED, CamConstants.getObject("SliderPan"));
            Assert.Equal(CamConstants.CamObject.CAM_OBJECT_UNDEFINED, CamConstants.getObject(null));
            Assert.Equal(string.Empty, CamConstants.getCommand(CamConstants.CamObject.CAM_OBJECT_UNDEFINED));

            // The country table has 36 entries: index 36 is one past the end and gives "" from
            // both index lookups, and the code lookup is case-sensitive, giving -1 for "us".
            Assert.Equal(36, NetworkConstants.getWiFiCountryCodeNum());
            Assert.Equal("US", NetworkConstants.getWiFiCountryCodeFromIndex(3));
            Assert.Equal("", NetworkConstants.getWiFiCountryCodeFromIndex(36));
            Assert.Equal(3, NetworkConstants.getWiFiCountryCodeIndexFromCountryCode("US"));
            Assert.Equal(-1, NetworkConstants.getWiFiCountryCodeIndexFromCountryCode("us"));
            Assert.False(NetworkConstants.isExistWiFiCountryCodeFromIndex(-1));
            Assert.Equal("", NetworkConstants.getWiFiCuntryCodeComboBoxViewFromIndex(36));
        }

        [Fact]
        public void VersionsParseAndCompareByPart()
        {
            ModelParams.Version version;
            // TryGetVersion needs the leading V and takes the first three numeric parts, so
            // "V1.10.2.build7" gives 1.10.2 and the rest is ignored.
            Assert.True(Utility.TryGetVersion("V1.10.2.build7", out version));
            Assert.Equal(new ModelParams.Version(1, 10, 2), version);
            Assert.False(Utility.TryGetVersion("1.4.0", out version));
            // A part too large to parse fails, and the out value is then the default Version.
            Assert.False(Utility.TryGetVersion("V99999999999.0.0", out version));
            Assert.Equal(new ModelParams.Version(), version);

            // Comparison is numeric by part, so 1.10.0 counts as newer than 1.4.0 even though "10"
            // sorts before "4" as text, and equal versions count as newer or same.
            Assert.True(Utility.IsNewerOrSameVersion(new ModelParams.Version(1, 10, 0), ModelParams.V1_4_0));
            Assert.True(Utility.IsNewerOrSameVersion(ModelParams.V1_4_0, ModelParams.V1_4_0));
            Assert.True(Utility.IsNewerOrSameVersion(new ModelParams.Version(2, 0, 0), ModelParams.V1_4_0));
            // An older major, minor or patch part on the left makes the result false.
            Assert.False(Utility.IsNewerOrSameVersion(ModelParams.V1_1_0, ModelParams.V1_4_0));
            Assert.False(Utility.IsNewerOrSameVersion(new ModelParams.Version(1, 4, 0), new ModelParams.Version(1, 4, 1)));
            Assert.False(Utility.IsNewerOrSameVersion(ModelParams.V1_4_0, new ModelParams.Version(2, 0, 0)));
        }
    }
}
