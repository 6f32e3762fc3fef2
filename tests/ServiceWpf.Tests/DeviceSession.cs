using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using Service;

namespace ServiceWpf.Tests
{
    /// <summary>
    /// One Core on the device stand-in, as MainWindow holds it: a thread takes every message from
    /// receive() until "going-down", and Dispose shuts the Core down and waits for that.
    /// </summary>
    internal sealed class DeviceSession : IDisposable
    {
        private static readonly TimeSpan TIMEOUT = TimeSpan.FromSeconds(10);
        private readonly BlockingCollection<CoreMessage> mMessages = new BlockingCollection<CoreMessage>();
        private string mFolder;

        public Core Core { get; }

        /// <summary>
        /// Starts from the device's defaults: the stand-in keeps its settings between Cores.
        /// </summary>
        public DeviceSession()
        {
            Core = new Core();
            new Thread(() =>
            {
                CoreMessage m;
                do
                {
                    m = Core.receive();
                    mMessages.Add(m);
                } while (m.getCommand() != "going-down");
            }) { IsBackground = true }.Start();
            Core.resetAll();
            sync();
        }

        /// <summary>
        /// Returns once every command queued before has been handled.
        /// </summary>
        public void sync()
        {
            Core.ready();
            waitFor("ready");
        }

        /// <summary>
        /// Skips messages until one with this command (and value list, when given) comes.
        /// </summary>
        public CoreMessage waitFor(string command, params string[] values)
        {
            CoreMessage m;
            while (mMessages.TryTake(out m, TIMEOUT))
            {
                if (m.getCommand() == command && (values.Length == 0 || string.Join("|", values) == string.Join("|", m.getValueList())))
                {
                    return m;
                }
            }
            throw new TimeoutException("no message " + command + " " + string.Join(" ", values));
        }

        /// <summary>
        /// The commands of the messages that come before the next "ready", in order.
        /// </summary>
        public string messagesUntilReady()
        {
            Core.ready();
            string commands = string.Empty;
            CoreMessage m;
            while (mMessages.TryTake(out m, TIMEOUT) && m.getCommand() != "ready")
            {
                commands += m.getCommand() + " ";
            }
            return commands.Trim();
        }

        /// <summary>
        /// A new empty folder of this session's, removed on Dispose.
        /// </summary>
        public string folder()
        {
            if (mFolder == null)
            {
                mFolder = Path.Combine(Path.GetTempPath(), "ServiceWpf.Tests." + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(mFolder);
            }
            return mFolder;
        }

        public string file(string name, byte[] content)
        {
            string path = Path.Combine(folder(), name);
            File.WriteAllBytes(path, content);
            return path;
        }

        public void Dispose()
        {
            Core.shutdown();
            waitFor("going-down");
            if (mFolder != null)
            {
                Directory.Delete(mFolder, true);
            }
        }
    }
}
