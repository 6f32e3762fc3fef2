// Stand-in for the device's native library core.dll, which talks to the meeting-room device over
// USB. Neither the device nor its library exists here, so this file keeps the device's settings
// in memory and answers Core.cs through the same exports, lines and callbacks. It is not the
// device: it only lets the program and its tests run.
#include <algorithm>
#include <cctype>
#include <cstdio>
#include <cstdlib>
#include <cstring>
#include <deque>
#include <fstream>
#include <functional>
#include <map>
#include <mutex>
#include <random>
#include <string>
#include <vector>

typedef void (*TextCallback)(const char* text);
typedef void (*IntCallback)(int value);
typedef void (*PercentPathCallback)(int percent, const char* path);

namespace
{
    typedef std::vector<std::string> Values;

    const int CONNECT_UNSUPPORT = 0;
    const int CONNECT_BULK = 1;
    const int EVENT_DISCONNECT = 0xFF;

    // Groups: 'c' camera values that camera-save, camera-restore and camera-reset handle, 'n'
    // network settings that reset-setting "1" restores, 's' every other setting.
    struct Setting
    {
        const char* key;
        char group;
        Values defaults;
    };

    const std::vector<Setting> SETTINGS = {
        { "camera-brightness", 'c', { "5" } },
        { "camera-contrast", 'c', { "5" } },
        { "camera-saturation", 'c', { "5" } },
        { "camera-sharpness", 'c', { "5" } },
        { "camera-white-balance", 'c', { "5" } },
        { "camera-white-balance-auto", 'c', { "1" } },
        { "camera-backlight", 'c', { "0" } },
        { "camera-gain", 'c', { "5" } },
        { "camera-exposure", 'c', { "5" } },
        { "camera-exposure-auto", 'c', { "1" } },
        { "camera-anti-flicker", 'c', { "0" } },
        { "camera-pan", 'c', { "5" } },
        { "camera-tilt", 'c', { "5" } },
        { "camera-zoom", 'c', { "0" } },
        { "camera-framing-mode", 'c', { "0" } },
        { "camera-zone-depth", 'c', { "3" } },
        { "camera-zone-angle", 'c', { "5" } },
        { "camera-enable-smart-framing", 'c', { "0" } },
        { "camera-ptz-preset1", 's', { "5", "5", "0" } },
        { "camera-ptz-preset2", 's', { "5", "5", "0" } },
        { "camera-ptz-preset3", 's', { "5", "5", "0" } },
        { "camera-ptz-preset4", 's', { "5", "5", "0" } },
        { "camera-ptz-preset5", 's', { "5", "5", "0" } },
        { "uac", 's', { "1" } },
        { "mic-eq-enable", 's', { "0" } },
        { "mic-eq-type", 's', { "0" } },
        { "mic-soundcap", 's', { "0" } },
        { "mic-denoiser", 's', { "0" } },
        { "speaker-eq-enable", 's', { "0" } },
        { "speaker-eq-type", 's', { "0" } },
        { "speaker-denoiser", 's', { "0" } },
        { "auto-speaker-volume", 's', { "0" } },
        { "echo-suppression", 's', { "1" } },
        { "analog-audio-enable", 's', { "0" } },
        { "analog-audio-type", 's', { "0" } },
        { "hdmi", 's', { "1" } },
        { "displaylink", 's', { "1" } },
        { "osd-menu", 's', { "1" } },
        { "idle-image", 's', { "0" } },
        { "md5-password", 's', { "d41d8cd98f00b204e9800998ecf8427e" } },
        { "time-zone", 's', { "12" } },
        { "ntp-enable", 's', { "0" } },
        { "ntp1", 's', { "" } },
        { "ntp2", 's', { "" } },
        { "ntp3", 's', { "" } },
        { "ntp4", 's', { "" } },
        { "auto-power", 's', { "0" } },
        { "power-saving-mode", 's', { "0" } },
        { "power-saving-time", 's', { "5" } },
        { "auto-monitor-off-time", 's', { "5" } },
        { "base-ver", 's', { "V1.4.0" } },
        { "device-model", 's', { "0" } },
        { "base-sernum", 's', { "CS0000001J" } },
        { "device-status", 's', { "0" } },
        { "bt-pin", 's', { "" } },
        { "bt-name", 's', { "CS-500" } },
        { "bt-enable", 's', { "1" } },
        { "bt-auto-unpair-on-disconnect", 's', { "0" } },
        { "bt-pair-timeout", 's', { "5" } },
        { "bt-mac", 's', { "00:00:00:00:00:01" } },
        { "bt-connected", 's', {} },
        { "bt-status", 's', { "1" } },
        { "bt-paired-list", 's', { "Phone", "00:00:00:00:00:10" } },
        { "dhcp", 'n', { "1" } },
        { "ipv4-ip", 'n', { "0.0.0.0" } },
        { "ipv4-subnet", 'n', { "255.255.255.0" } },
        { "ipv4-gateway", 'n', { "0.0.0.0" } },
        { "ipv4-dns1", 'n', { "0.0.0.0" } },
        { "ipv4-dns2", 'n', { "0.0.0.0" } },
        { "wifi-enable", 'n', { "1" } },
        { "wifi-country-code", 'n', { "JP" } },
        { "wifi-connected", 'n', { "" } },
        { "wifi-auto-connect", 'n', { "1" } },
        { "wifi-known-networks", 'n', {} },
        { "user-credentials", 'n', {} },
        { "hostname", 'n', { "CS-500" } },
        { "mac", 'n', { "00:00:00:00:00:02" } },
    };

    // The networks the stand-in "sees": SSID and security code, in the order of the security
    // combo box of ConnetToNetworkDialog.
    const std::vector<std::pair<std::string, std::string>> ACCESS_POINTS = {
        { "Office", "3" },
        { "Guest", "0" },
        { "Lab", "4" },
        { "Corporate", "5" },
    };

    std::recursive_mutex gMutex;
    TextCallback gDebugCb = nullptr;
    IntCallback gEventCb = nullptr;
    TextCallback gNotifCb = nullptr;
    std::deque<std::string> gNotifications;
    std::map<std::string, Values> gValues;
    std::map<std::string, Values> gSavedCamera;
    std::string gPendingCertificate;
    std::string gLog;

    // The defaults of one group, or of every setting for group 0.
    std::map<std::string, Values> defaultsOf(char group)
    {
        std::map<std::string, Values> defaults;
        for (const Setting& setting : SETTINGS)
        {
            if (group == 0 || setting.group == group)
            {
                defaults[setting.key] = setting.defaults;
            }
        }
        return defaults;
    }

    std::map<std::string, Values>& values()
    {
        if (gValues.empty())
        {
            gValues = defaultsOf(0);
        }
        return gValues;
    }

    std::string formatValues(const Values& list)
    {
        std::string text;
        for (const std::string& value : list)
        {
            text += " \"";
            for (char c : value)
            {
                if (c == '\\' || c == '"')
                {
                    text += '\\';
                }
                text += c;
            }
            text += '"';
        }
        return text;
    }

    // Reads the quoted values after a key: ` "a" "b\"c"`. Only \\ and \" are escapes.
    bool parseValues(const std::string& text, Values& list)
    {
        size_t i = 0;
        while (i < text.size())
        {
            if (text[i] == ' ')
            {
                i++;
                continue;
            }
            if (text[i] != '"')
            {
                return false;
            }
            std::string value;
            for (i++; i < text.size() && text[i] != '"'; i++)
            {
                if (text[i] == '\\')
                {
                    if (i + 1 >= text.size() || (text[i + 1] != '\\' && text[i + 1] != '"'))
                    {
                        return false;
                    }
                    i++;
                }
                value += text[i];
            }
            if (i >= text.size())
            {
                return false;
            }
            i++;
            list.push_back(value);
        }
        return true;
    }

    void notify(const std::string& key, const Values& list)
    {
        if (gNotifCb == nullptr)
        {
            return;
        }
        std::string line = "notify " + key + formatValues(list);
        gNotifications.push_back(line);
        gNotifCb(line.c_str());
    }

    // Stores a value and notifies it, only when it differs from the one held.
    void change(const std::string& key, const Values& list)
    {
        if (values()[key] != list)
        {
            gValues[key] = list;
            notify(key, list);
        }
    }

    void applyAll(const std::map<std::string, Values>& list)
    {
        for (const auto& entry : list)
        {
            change(entry.first, entry.second);
        }
    }

    std::string fileName(const std::string& path)
    {
        size_t slash = path.find_last_of("/\\");
        return (slash == std::string::npos) ? path : path.substr(slash + 1);
    }

    std::string lowerExtension(const std::string& path)
    {
        std::string name = fileName(path);
        size_t dot = name.find_last_of('.');
        std::string extension = (dot == std::string::npos) ? "" : name.substr(dot);
        for (char& c : extension)
        {
            c = (char)std::tolower((unsigned char)c);
        }
        return extension;
    }

    const size_t CHUNK_SIZE = 4096;

    // Reports 0 at once, then every percent change as the bytes go, and 100 at the end.
    class Progress
    {
    public:
        explicit Progress(const std::function<void(int)>& report) : mReport(report)
        {
            mReport(0);
        }

        void step(size_t done, size_t total)
        {
            int percent = (int)(done * 100 / total);
            if (percent != mReported)
            {
                mReported = percent;
                mReport(percent);
            }
        }

        void finish()
        {
            if (mReported != 100)
            {
                mReport(100);
            }
        }

    private:
        const std::function<void(int)>& mReport;
        int mReported = 0;
    };

    bool readWithProgress(const char* path, std::string& data, const std::function<void(int)>& report)
    {
        std::ifstream file(path, std::ios::binary);
        if (!file)
        {
            return false;
        }
        file.seekg(0, std::ios::end);
        size_t size = (size_t)file.tellg();
        file.seekg(0, std::ios::beg);
        Progress progress(report);
        char chunk[CHUNK_SIZE];
        while (data.size() < size)
        {
            file.read(chunk, CHUNK_SIZE);
            if (file.gcount() <= 0)
            {
                return false;
            }
            data.append(chunk, (size_t)file.gcount());
            progress.step(data.size(), size);
        }
        progress.finish();
        return true;
    }

    bool writeWithProgress(const std::string& path, const std::string& data, const std::function<void(int)>& report)
    {
        std::ofstream file(path, std::ios::binary | std::ios::trunc);
        if (!file)
        {
            return false;
        }
        Progress progress(report);
        for (size_t written = 0; written < data.size();)
        {
            size_t length = std::min(CHUNK_SIZE, data.size() - written);
            if (!file.write(data.data() + written, length).flush())
            {
                return false;
            }
            written += length;
            progress.step(written, data.size());
        }
        progress.finish();
        return true;
    }

    std::string xmlEscape(const std::string& text)
    {
        std::string escaped;
        for (char c : text)
        {
            switch (c)
            {
            case '&': escaped += "&amp;"; break;
            case '<': escaped += "&lt;"; break;
            case '>': escaped += "&gt;"; break;
            case '"': escaped += "&quot;"; break;
            default: escaped += c; break;
            }
        }
        return escaped;
    }

    std::string xmlUnescape(const std::string& text)
    {
        static const std::vector<std::pair<std::string, char>> entities = {
            { "&amp;", '&' }, { "&lt;", '<' }, { "&gt;", '>' }, { "&quot;", '"' }, { "&apos;", '\'' } };
        std::string plain;
        for (size_t i = 0; i < text.size(); i++)
        {
            bool matched = false;
            for (const auto& entity : entities)
            {
                if (text.compare(i, entity.first.size(), entity.first) == 0)
                {
                    plain += entity.second;
                    i += entity.first.size() - 1;
                    matched = true;
                    break;
                }
            }
            if (!matched)
            {
                plain += text[i];
            }
        }
        return plain;
    }

    std::string modelName()
    {
        const std::string& model = values()["device-model"][0];
        return (model == "0") ? "CS-500" : (model == "1") ? "CS-800" : "CS device";
    }

    std::string exportXml()
    {
        std::string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n";
        xml += "<configurations model=\"" + xmlEscape(modelName()) + "\" version=\"" + xmlEscape(values()["base-ver"][0]) + "\">\n";
        for (const auto& entry : values())
        {
            xml += "  <setting name=\"" + xmlEscape(entry.first) + "\">";
            for (const std::string& value : entry.second)
            {
                xml += "<value>" + xmlEscape(value) + "</value>";
            }
            xml += "</setting>\n";
        }
        xml += "</configurations>\n";
        return xml;
    }

    size_t skipSpaces(const std::string& text, size_t pos)
    {
        while (pos < text.size() && std::isspace((unsigned char)text[pos]))
        {
            pos++;
        }
        return pos;
    }

    // Reads the settings of a file that exportXml wrote. False when it is not that format.
    bool parseXml(const std::string& xml, std::vector<std::pair<std::string, Values>>& settings)
    {
        size_t root = xml.find("<configurations");
        if (root == std::string::npos)
        {
            return false;
        }
        size_t rootEnd = xml.find('>', root);
        if (rootEnd == std::string::npos)
        {
            return false;
        }
        std::string attributes = xml.substr(root, rootEnd - root);
        if (attributes.find(" model=\"") == std::string::npos || attributes.find(" version=\"") == std::string::npos)
        {
            return false;
        }
        const std::string open = "<setting name=\"";
        size_t pos = skipSpaces(xml, rootEnd + 1);
        while (xml.compare(pos, open.size(), open) == 0)
        {
            size_t nameEnd = xml.find("\">", pos + open.size());
            if (nameEnd == std::string::npos)
            {
                return false;
            }
            std::pair<std::string, Values> setting;
            setting.first = xmlUnescape(xml.substr(pos + open.size(), nameEnd - pos - open.size()));
            pos = nameEnd + 2;
            while (xml.compare(pos, 7, "<value>") == 0)
            {
                size_t valueEnd = xml.find("</value>", pos);
                if (valueEnd == std::string::npos)
                {
                    return false;
                }
                setting.second.push_back(xmlUnescape(xml.substr(pos + 7, valueEnd - pos - 7)));
                pos = valueEnd + 8;
            }
            if (xml.compare(pos, 10, "</setting>") != 0)
            {
                return false;
            }
            settings.push_back(setting);
            pos = skipSpaces(xml, pos + 10);
        }
        return xml.compare(pos, 17, "</configurations>") == 0;
    }

    bool passwordFits(const std::string& security, const Values& request)
    {
        if (security == "0" || security == "1")
        {
            return true;
        }
        if (security == "5")
        {
            return request.size() == 10;
        }
        if (request.size() < 3)
        {
            return false;
        }
        if (security == "3")
        {
            return request[2].size() >= 8 && request[2].size() <= 64;
        }
        return !request[2].empty();
    }

    void connectWifi(const Values& request)
    {
        bool connected = false;
        if (request.size() >= 2)
        {
            for (const auto& accessPoint : ACCESS_POINTS)
            {
                if (accessPoint.first == request[0] && accessPoint.second == request[1])
                {
                    connected = passwordFits(accessPoint.second, request);
                }
            }
        }
        if (!connected)
        {
            notify("wifi-connect-result", { "0" });
            return;
        }
        notify("wifi-connect-result", { "1" });
        change("wifi-connected", { request[0] });
        Values known = values()["wifi-known-networks"];
        if (std::find(known.begin(), known.end(), request[0]) == known.end())
        {
            known.push_back(request[0]);
            change("wifi-known-networks", known);
        }
    }

    // Removes each pair whose first value is name.
    void removePair(const std::string& key, const std::string& name)
    {
        Values list = values()[key];
        Values kept;
        for (size_t i = 0; i + 1 < list.size(); i += 2)
        {
            if (list[i] != name)
            {
                kept.push_back(list[i]);
                kept.push_back(list[i + 1]);
            }
        }
        change(key, kept);
    }

    void addCredential(const std::string& name, const std::string& kind)
    {
        removePair("user-credentials", name);
        Values list = values()["user-credentials"];
        list.push_back(name);
        list.push_back(kind);
        change("user-credentials", list);
        notify("install-certificate-result", { "0" });
    }

    int request(const std::string& key, const Values& list)
    {
        std::string first = list.empty() ? "" : list[0];
        if (key == "reset-setting")
        {
            if (first != "0" && first != "1")
            {
                return 1;
            }
            applyAll(defaultsOf(first == "1" ? 'n' : 0));
        }
        else if (key == "restart")
        {
            if (gEventCb != nullptr)
            {
                gEventCb(EVENT_DISCONNECT);
            }
        }
        else if (key == "camera-save")
        {
            gSavedCamera.clear();
            for (const Setting& setting : SETTINGS)
            {
                if (setting.group == 'c')
                {
                    gSavedCamera[setting.key] = values()[setting.key];
                }
            }
        }
        else if (key == "camera-restore")
        {
            applyAll(gSavedCamera);
        }
        else if (key == "camera-reset")
        {
            applyAll(defaultsOf('c'));
        }
        else if (key == "bt-pair")
        {
            if (first == "1")
            {
                std::random_device random;
                char pin[8];
                std::snprintf(pin, sizeof(pin), "%06u", (unsigned)(random() % 1000000));
                change("bt-status", { "2" });
                change("bt-pin", { pin });
            }
            else
            {
                change("bt-status", { "1" });
            }
        }
        else if (key == "bt-disconnect")
        {
            change("bt-connected", {});
        }
        else if (key == "bt-unpair")
        {
            change("bt-paired-list", {});
        }
        else if (key == "wifi-connect")
        {
            connectWifi(list);
        }
        else if (key == "wifi-delete-known-network")
        {
            Values known = values()["wifi-known-networks"];
            known.erase(std::remove(known.begin(), known.end(), first), known.end());
            change("wifi-known-networks", known);
        }
        else if (key == "certificate-password")
        {
            if (gPendingCertificate.empty())
            {
                return 1;
            }
            std::string name = gPendingCertificate;
            gPendingCertificate.clear();
            addCredential(name, "1");
        }
        else if (key == "cancel-certificate-password")
        {
            gPendingCertificate.clear();
        }
        else if (key == "user-credential-remove")
        {
            removePair("user-credentials", first);
        }
        else
        {
            return 1;
        }
        return 0;
    }

    int reply(const std::string& line, char* rsp, int len)
    {
        if ((int)line.size() + 1 > len)
        {
            return 1;
        }
        std::memcpy(rsp, line.c_str(), line.size() + 1);
        return 0;
    }
}

extern "C"
{
    int devAttach(int mode, TextCallback debugCb, IntCallback eventCb)
    {
        (void)mode;
        std::lock_guard<std::recursive_mutex> lock(gMutex);
        gDebugCb = debugCb;
        gEventCb = eventCb;
        return (std::getenv("CORE_STANDIN_UNPLUGGED") != nullptr) ? CONNECT_UNSUPPORT : CONNECT_BULK;
    }

    void devDetach()
    {
        std::lock_guard<std::recursive_mutex> lock(gMutex);
        gDebugCb = nullptr;
        gEventCb = nullptr;
        gNotifCb = nullptr;
        gNotifications.clear();
    }

    int notifCtrl(int mode, TextCallback notifCb)
    {
        std::lock_guard<std::recursive_mutex> lock(gMutex);
        gNotifCb = (mode == 1) ? notifCb : nullptr;
        if (gNotifCb == nullptr)
        {
            gNotifications.clear();
        }
        return 0;
    }

    int getNotifyMessage(char* message, int len)
    {
        std::lock_guard<std::recursive_mutex> lock(gMutex);
        if (gNotifications.empty() || len <= 0)
        {
            return 1;
        }
        std::string line = gNotifications.front();
        gNotifications.pop_front();
        size_t length = std::min(line.size(), (size_t)len - 1);
        std::memcpy(message, line.data(), length);
        message[length] = '\0';
        return 0;
    }

    int coreCliCmd(const char* cmd, char* rsp, int len)
    {
        std::lock_guard<std::recursive_mutex> lock(gMutex);
        std::string line(cmd);
        gLog += line + "\n";
        if (gDebugCb != nullptr)
        {
            gDebugCb(line.c_str());
        }
        size_t space = line.find(' ');
        std::string word = line.substr(0, space);
        std::string rest = (space == std::string::npos) ? "" : line.substr(space + 1);

        if (word == "get" || word == "set")
        {
            space = rest.find(' ');
            std::string key = rest.substr(0, space);
            Values list;
            if (!parseValues((space == std::string::npos) ? "" : rest.substr(space), list))
            {
                return 1;
            }
            if (word == "get" && key == "wifi-access-point")
            {
                Values pairs;
                for (const auto& accessPoint : ACCESS_POINTS)
                {
                    pairs.push_back(accessPoint.first);
                    pairs.push_back(accessPoint.second);
                }
                return reply("get " + key + formatValues(pairs), rsp, len);
            }
            if (values().find(key) == values().end())
            {
                return 1;
            }
            if (word == "get")
            {
                return reply("get " + key + formatValues(gValues[key]), rsp, len);
            }
            gValues[key] = list;
            notify(key, list);
            return 0;
        }

        Values list;
        if (!parseValues(rest.empty() ? "" : " " + rest, list))
        {
            return 1;
        }
        return request(word, list);
    }

    int updateFirmware(const char* bundle, const unsigned char* bFilePath, IntCallback updateFwCb)
    {
        (void)bFilePath;
        std::lock_guard<std::recursive_mutex> lock(gMutex);
        std::string data;
        if (!readWithProgress(bundle, data, updateFwCb))
        {
            return 1;
        }
        notify("device-status", { "1" });
        if (data.empty())
        {
            notify("upgrade-result", { "1" });
            return 0;
        }
        for (int percent = 0; percent <= 100; percent += 25)
        {
            notify("upgrade-status", { std::to_string(percent) });
        }
        notify("upgrade-result", { "0" });
        return 0;
    }

    int downloadLogs(const char* filepath, IntCallback downloadLogsCb)
    {
        std::lock_guard<std::recursive_mutex> lock(gMutex);
        return writeWithProgress(std::string(filepath) + "/core.log", gLog, downloadLogsCb) ? 0 : 1;
    }

    int importConfig(const char* filepath, const unsigned char* bFilePath, PercentPathCallback importConfigCb)
    {
        (void)bFilePath;
        std::lock_guard<std::recursive_mutex> lock(gMutex);
        std::string xml;
        if (!readWithProgress(filepath, xml, [&](int percent) { importConfigCb(percent, filepath); }))
        {
            return 1;
        }
        std::vector<std::pair<std::string, Values>> settings;
        if (!parseXml(xml, settings))
        {
            notify("import-result", { "7" });
            return 0;
        }
        Values result = { "0" };
        for (const auto& setting : settings)
        {
            if (values().find(setting.first) == values().end())
            {
                result[0] = "4";
                result.push_back(setting.first);
                continue;
            }
            change(setting.first, setting.second);
        }
        notify("import-result", result);
        return 0;
    }

    int exportConfig(const char* config, PercentPathCallback exportConfigCb)
    {
        std::lock_guard<std::recursive_mutex> lock(gMutex);
        std::string path = std::string(config) + "/configuration.xml";
        return writeWithProgress(path, exportXml(), [&](int percent) { exportConfigCb(percent, path.c_str()); }) ? 0 : 1;
    }

    int uploadPicture(const char* picture, const unsigned char* bFilePath, IntCallback uploadPicCb)
    {
        (void)bFilePath;
        std::lock_guard<std::recursive_mutex> lock(gMutex);
        std::string data;
        if (!readWithProgress(picture, data, uploadPicCb))
        {
            return 1;
        }
        bool png = data.compare(0, 8, "\x89PNG\r\n\x1a\n") == 0;
        bool jpeg = data.compare(0, 3, "\xff\xd8\xff") == 0;
        notify("upload-idle-image-valid", { (png || jpeg) ? "0" : "1" });
        return 0;
    }

    int uploadCertificate(const char* certificate, const unsigned char* bFilePath, IntCallback uploadCertCb)
    {
        (void)bFilePath;
        std::lock_guard<std::recursive_mutex> lock(gMutex);
        std::string data;
        if (!readWithProgress(certificate, data, uploadCertCb))
        {
            return 1;
        }
        std::string extension = lowerExtension(certificate);
        if (extension == ".pfx" || extension == ".p12")
        {
            // The password comes later as a certificate-password request.
            gPendingCertificate = fileName(certificate);
            notify("request-certificate-password", { "0" });
        }
        else if (data.find("-----BEGIN CERTIFICATE-----") != std::string::npos || data.compare(0, 2, "\x30\x82") == 0)
        {
            addCredential(fileName(certificate), "0");
        }
        else
        {
            notify("install-certificate-result", { "1" });
        }
        return 0;
    }
}
