/*
 * Connects a managed front end to a native device library. Public methods wrap requests in
 * CoreMessage objects and queue them, and one worker thread started by the constructor drains that
 * queue and calls the native functions. Replies, progress reports and device notifications come
 * back through a second queue that callers drain with receive(). Native code reports through
 * static delegates handed over at attach time and for each file operation, and these post into
 * that same outgoing queue. Some getters skip the queue and call the library on the caller's
 * thread, so every native command call is taken under one lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;

namespace Service
{
    /// <summary>
    /// The queues and callback delegates are static, so constructing a second instance replaces the
    /// queues that the static callbacks and receive() use.
    /// </summary>
    public class Core
    {
        /// <summary>
        /// Where this class checks an int result from these imports, zero means success. devAttach
        /// is the exception: its result is kept as the connection mode.
        /// </summary>
        [DllImport("core.dll")]
        private static extern int isConnected();
        [DllImport("core.dll")]
        private static extern int devAttach(int mode, DebugCallBackType debugCb, EventCallBackType eventCb);
        [DllImport("core.dll")]
        private static extern void devDetach();
        [DllImport("core.dll")]
        private static extern int coreCliCmd(Byte[] cmd, Byte[] rsp, int len);
        [DllImport("core.dll")]
        private static extern int notifCtrl(int mode, NotifCallBackType notifCb);
        [DllImport("core.dll")]
        private static extern int updateFirmware([MarshalAs(UnmanagedType.LPStr)] string bundle, Byte[] bFilePath, UpdateFwCallBackType updateFwCb);
        [DllImport("core.dll")]
        private static extern int downloadLogs([MarshalAs(UnmanagedType.LPStr)] string filepath, DownloadLogsCallBackType downloadLogsCb);
        [DllImport("core.dll")]
        private static extern int importConfig([MarshalAs(UnmanagedType.LPStr)] string filepath, Byte[] bFilePath, ImportConfigCallBackType importConfigCb);
        [DllImport("core.dll")]
        private static extern int exportConfig([MarshalAs(UnmanagedType.LPStr)] string config, ExportConfigCallBackType exportConfigCb);
        [DllImport("core.dll")]
        private static extern int uploadPicture([MarshalAs(UnmanagedType.LPStr)] string picture, Byte[] bFilePath, UploadPictureCallBackType uploadPicCb);
        [DllImport("core.dll")]
        private static extern int uploadCertificate([MarshalAs(UnmanagedType.LPStr)] string certificate, Byte[] bFilePath, UploadCertificateCallBackType uploadCertCb);
        [DllImport("core.dll")]
        private static extern int getNotifyMessage(Byte[] message, int len);

        public const string DLL_NAME = "core.dll";

        /// <summary>
        /// Written by the worker thread and by the static callbacks, and read only in receive().
        /// BlockingCollection makes the adds and takes from different threads thread-safe.
        /// </summary>
        private static BlockingCollection<CoreMessage> mNotifyFromCoreQueue;  // kenel to user
        /// <summary>
        /// Filled by the public methods on any thread and drained only by the worker thread, so
        /// queued commands run one at a time in the order they were added.
        /// </summary>
        private static BlockingCollection<CoreMessage> mCommandToCoreQueue;  // user to kenel

        /// <summary>
        /// Held around every coreCliCmd call, because sendReqCommand, setBlocking and getBlocking
        /// run both on the worker thread and directly on callers' threads.
        /// </summary>
        private object mLocker;
        /// <summary>
        /// Set once in the constructor, so isBluk, isHid and isNotConnected report the state at
        /// attach time, not later changes.
        /// </summary>
        private readonly int mConnectionCode;
        
        public delegate void DebugCallBackType(string message);
        /// <summary>
        /// Each delegate handed to native code lives in a static field so it stays reachable while
        /// the library may still call it. A collected delegate would leave the library holding an
        /// invalid function pointer.
        /// </summary>
        private static DebugCallBackType debugCallback = new DebugCallBackType(DebugCallback);

        public delegate void EventCallBackType(int type);
        private static EventCallBackType eventCallback = new EventCallBackType(EventCallback);

        public delegate void NotifCallBackType(string message);
        private static NotifCallBackType notifCallback = new NotifCallBackType(NotifCallback);

        public delegate void UpdateFwCallBackType(int percent);
        private static UpdateFwCallBackType updateFwCallback = new UpdateFwCallBackType(UpdateFwCallback);

        public delegate void DownloadLogsCallBackType(int percent);
        private static DownloadLogsCallBackType downloadLogsCallback = new DownloadLogsCallBackType(DownloadLogsCallback);

        public delegate void ExportConfigCallBackType(int nPercent, string filepath);
        private static ExportConfigCallBackType exportConfigCallback = new ExportConfigCallBackType(ExportConfigCallback);

        public delegate void ImportConfigCallBackType(int nPercent, string filepath);
        private static ImportConfigCallBackType importConfigCallback = new ImportConfigCallBackType(ImportConfigCallback);

        public delegate void UploadPictureCallBackType(int percent);
        private static UploadPictureCallBackType uploadPictureCallback = new UploadPictureCallBackType(UploadPictureCallback);
        
        public delegate void UploadCertificateCallBackType(int percent);
        private static UploadCertificateCallBackType uploadCertificateCallback = new UploadCertificateCallBackType(UploadCertificateCallback);

        /// <summary>
        /// Forwards library log text to the log only; nothing is queued.
        /// </summary>
        public static void DebugCallback(string message)
        {
              Log.Logit(message);
              GC.KeepAlive(debugCallback);  // make sure we pin it across file operation call
        }

        /// <summary>
        /// Only type 0xFF produces a queued message, a disconnect notice under INTERNAL_CONNECTION.
        /// Every type, 0xFF included, is logged.
        /// </summary>
        public static void EventCallback(int type)
        {
            if(type == 0xFF) {
                CoreMessage msg = new CoreMessage(CommonConstants.InternalCommand.INTERNAL_CONNECTION,"disconnect");
                mNotifyFromCoreQueue.Add(msg);
            }
            Log.Logit("event " + type.ToString() );
            GC.KeepAlive(eventCallback);  // make sure we pin it across file operation call
        }

        /// <summary>
        /// Fetches the pending text with getNotifyMessage, parses it into a command and quoted
        /// values, and posts it as a CMD_TYPE_NOTIFY message for receive(). Text that fails to
        /// parse is logged and dropped.
        /// </summary>
        public static void NotifCallback(string unusedMessage)
        {
            Byte[] notifyMsg = new Byte[5120];
            
            getNotifyMessage(notifyMsg, 5120);

            // Only the bytes before the first NUL are decoded, so a line that ends with its key
            // keeps the key as its command.
            int length = Array.IndexOf(notifyMsg, (Byte)0);
            // A new array starts zeroed, so if the library writes nothing the first NUL is at
            // index 0 and the text is empty. parseMessage then rejects it, because an empty string
            // splits into one token. With no NUL at all, the whole 5120 bytes are decoded.
            string message = System.Text.Encoding.GetEncoding("utf-8").GetString(notifyMsg, 0, length < 0 ? notifyMsg.Length : length);
            string command = string.Empty;
            List<string> value = new List<string>();
            // On failure value is left empty and command may already hold a name, but neither is
            // used then.
            if(!parseMessage(message, ref command, ref value)) {
                Log.Logit("failed to parse message");
                return;
            }
            
            CoreMessage msg = new CoreMessage(command, value);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_NOTIFY);
            mNotifyFromCoreQueue.Add(msg);

            GC.KeepAlive(notifCallback);  // make sure we pin it across file operation call
        }

        /// <summary>
        /// Progress and failure reach receive() as a two-item value list. The first item is the
        /// status text exactly as given (for progress, the unformatted template), and the second is
        /// the percent as a decimal string, e.g. 42 becomes "42".
        /// </summary>
        private static void sendFwup(string log, int percent)
        {
            List<string> value = new List<string> {log, percent.ToString()};
            CoreMessage msg = new CoreMessage(CommonConstants.InternalCommand.INTERNAL_FWUP, value);
            mNotifyFromCoreQueue.Add(msg);
        }

        /// <summary>
        /// sendImport, sendExport, sendPicture, sendCertificate and sendDlLog build the same
        /// two-item shape as sendFwup and differ only in the INTERNAL_ tag, which lets the receiver
        /// tell the operations apart.
        /// </summary>
        private static void sendImport(string log, int percent)
        {
            List<string> value = new List<string> { log, percent.ToString() };
            CoreMessage msg = new CoreMessage(CommonConstants.InternalCommand.INTERNAL_IMPORT, value);
            mNotifyFromCoreQueue.Add(msg);
        }

        private static void sendExport(string log, int percent)
        {
            List<string> value = new List<string> { log, percent.ToString() };
            CoreMessage msg = new CoreMessage(CommonConstants.InternalCommand.INTERNAL_EXPORT, value);
            mNotifyFromCoreQueue.Add(msg);
        }

        private static void sendPicture(string log, int percent)
        {
            List<string> value = new List<string> { log, percent.ToString() };
            CoreMessage msg = new CoreMessage(CommonConstants.InternalCommand.INTERNAL_UPLOADPIC, value);
            mNotifyFromCoreQueue.Add(msg);
        }
        
        private static void sendCertificate(string log, int percent)
        {
            List<string> value = new List<string> { log, percent.ToString() };
            CoreMessage msg = new CoreMessage(CommonConstants.InternalCommand.INTERNAL_UPLOADCERT, value);
            mNotifyFromCoreQueue.Add(msg);
        }
        
        private static void sendDlLog(string log, int percent)
        {
            List<string> value = new List<string> { log, percent.ToString() };
            CoreMessage msg = new CoreMessage(CommonConstants.InternalCommand.INTERNAL_DL_LOG, value);
            mNotifyFromCoreQueue.Add(msg);
        }

        /// <summary>
        /// Called by the library while updateFirmware runs. The queued copy keeps the template raw
        /// and leaves formatting to the receiver, while the log line formats the template with the
        /// percent.
        /// </summary>
        public static void UpdateFwCallback(int percent)
        {
	    	sendFwup(CommonConstants.StatusMessage.SENDLOG_PROG_FWUPLOAD,percent); 
		    Log.Logit(string.Format(CommonConstants.StatusMessage.SENDLOG_PROG_FWUPLOAD,percent.ToString())); 
            GC.KeepAlive(updateFwCallback);
        }

        /// <summary>
        /// Reports only the percent to the queue and log, in the same shape as the firmware
        /// progress.
        /// </summary>
        public static void ImportConfigCallback(int percent, string message)
        {
            sendImport(CommonConstants.StatusMessage.SENDLOG_PROG_IMPORT, percent);
            Log.Logit(string.Format(CommonConstants.StatusMessage.SENDLOG_PROG_IMPORT, percent.ToString()));
            GC.KeepAlive(importConfigCallback);
        }

        public static void ExportConfigCallback(int percent, string message)
        {
            sendExport(CommonConstants.StatusMessage.SENDLOG_PROG_EXPORT, percent);
            Log.Logit(string.Format(CommonConstants.StatusMessage.SENDLOG_PROG_EXPORT, percent.ToString()));
            GC.KeepAlive(exportConfigCallback);
        }

        public static void UploadPictureCallback(int percent)
        {
            sendPicture(CommonConstants.StatusMessage.SENDLOG_PROG_UPIMG, percent);
            Log.Logit(string.Format(CommonConstants.StatusMessage.SENDLOG_PROG_UPIMG, percent.ToString()));
            GC.KeepAlive(uploadPictureCallback);
        }
        
        public static void UploadCertificateCallback(int percent)
        {
            sendCertificate(CommonConstants.StatusMessage.SENDLOG_PROG_UPCERT, percent);
            Log.Logit(string.Format(CommonConstants.StatusMessage.SENDLOG_PROG_UPCERT, percent.ToString()));
            GC.KeepAlive(uploadCertificateCallback);
        }

        public static void DownloadLogsCallback(int percent)
        {
            sendDlLog(CommonConstants.StatusMessage.SENDLOG_PROG_LOG, percent);
            Log.Logit(string.Format(CommonConstants.StatusMessage.SENDLOG_PROG_LOG, percent.ToString()));
            GC.KeepAlive(downloadLogsCallback);
        }

        /// <summary>
        /// Queues and the lock are created before devAttach and notifCtrl, because the callbacks
        /// registered there post into the notify queue. The worker thread starts only after attach
        /// and notification setup have settled mConnectionCode.
        /// </summary>
        public Core()
        {
            Log.Logit(CommonConstants.StatusMessage.SENDLOG_START_LOG);
           
            mNotifyFromCoreQueue = new BlockingCollection<CoreMessage>();
            mCommandToCoreQueue = new BlockingCollection<CoreMessage>();

            mLocker = new object();

            // The returned code is the mode that isBluk, isHid and isNotConnected compare against,
            // unless the notification setup below replaces it.
            mConnectionCode = devAttach(0, debugCallback, eventCallback);
           
            // When notification setup fails, the value returned by devAttach is overwritten with
            // CONNECT_UNSUPPORT.
            if(notifCtrl(1, notifCallback) != 0) {   // asychronously notified on any change of Device Model or Firmware Version
                Log.Logit(CommonConstants.StatusMessage.SENDLOG_FAIL_NOTIFY);
                mConnectionCode = (int)CommonConstants.DeviceConnectionMode.CONNECT_UNSUPPORT;
            }
            
            // The single worker takes commands in FIFO order and blocks while the queue is empty.
            // It is a foreground thread, so it keeps the process alive until a SHUTDOWN command
            // breaks the loop.
            Thread  sendThread = new Thread(delegate()
            {
                while(true) {
                    CoreMessage message = mCommandToCoreQueue.Take();

                    // The category comes from the command text. For the file operations that text
                    // is a path, because those methods store the path as the command.
                    CommonConstants.CommandCategory category = CommonConstants.CommandDictionary.getCategory(message.getCommand());
                    if(category.Equals(CommonConstants.CommandCategory.CMD_CATEGORY_INTERNAL)) {
                        // True only for SHUTDOWN, which ends the thread after the message has been
                        // forwarded. Other internal commands continue the loop and never reach
                        // handleTypeCommand.
                        if(handleInternalCommand(message) ) break;
                        continue;
                    }

                    handleTypeCommand(message);
                }
            });
            sendThread.Start();
        }

        /// <summary>
        /// SHUTDOWN and READY are echoed to the notify queue, so the reader of receive() learns
        /// that everything queued before them has been dispatched. Other internal commands are
        /// dropped. Returns true only for SHUTDOWN.
        /// </summary>
        private bool handleInternalCommand(CoreMessage m)
        {
            string command = m.getCommand();
            if(command.Equals( CommonConstants.InternalCommand.SHUTDOWN )) {
                mNotifyFromCoreQueue.Add(m);
                return true;
            } 
            if(command.Equals( CommonConstants.InternalCommand.READY )) {
                mNotifyFromCoreQueue.Add(m);
            }
            return false;
        }

        /// <summary>
        /// Dispatches by message type. For REQUEST and SET the native result is only logged, and a
        /// GET reply that parses is posted as a RESPONSE. The file-based types pass the command
        /// text as the path and report a nonzero result through the matching send helper with 0
        /// percent. NOTIFY and any unmatched type do nothing.
        /// </summary>
        private void handleTypeCommand(CoreMessage m)
        {
            switch(m.getType()){
            case CommonConstants.CommandType.CMD_TYPE_REQUEST:
                sendReqCommand(m);
                break;
            case CommonConstants.CommandType.CMD_TYPE_SET:
                setBlocking(m);
                break;
            case CommonConstants.CommandType.CMD_TYPE_GET:
                CoreMessage receivceMsg = getBlocking(m);
                if(receivceMsg != null) mNotifyFromCoreQueue.Add(receivceMsg);
                break;
            case CommonConstants.CommandType.CMD_TYPE_UPDATE:
                {
                    Byte[] bFilePath = System.Text.Encoding.GetEncoding("utf-8").GetBytes(m.getCommand());
                    if(updateFirmware(m.getCommand(), bFilePath, updateFwCallback) != 0)
                    {
                        // Unlike the other file operations, a failed firmware update also posts a
                        // disconnect notice under INTERNAL_CONNECTION after the failure report.
                        sendFwup(CommonConstants.StatusMessage.SENDLOG_FAIL_FWUP, 0);
                        Log.Logit(CommonConstants.StatusMessage.SENDLOG_FAIL_FWUP);
                        CoreMessage _msg = new CoreMessage(CommonConstants.InternalCommand.INTERNAL_CONNECTION,"disconnect");
                        mNotifyFromCoreQueue.Add(_msg);
                    }
                }
                break;
            case CommonConstants.CommandType.CMD_TYPE_IMPORT:
                {
                    Byte[] bFilePath = System.Text.Encoding.GetEncoding("utf-8").GetBytes(m.getCommand());
                    if (importConfig(m.getCommand(), bFilePath, importConfigCallback) != 0) {
                            sendImport(CommonConstants.StatusMessage.SENDLOG_FAIL_IMPORT, 0);
                            Log.Logit(CommonConstants.StatusMessage.SENDLOG_FAIL_IMPORT);
                    }
                }
                break;
            case CommonConstants.CommandType.CMD_TYPE_EXPORT:
                {
                    // Export and log download pass only the folder string, with no UTF-8 byte
                    // copy.
                    if (exportConfig(m.getCommand(), exportConfigCallback) != 0) {
                        sendExport(CommonConstants.StatusMessage.SENDLOG_FAIL_EXPORT, 0);
                        Log.Logit(CommonConstants.StatusMessage.SENDLOG_FAIL_EXPORT);
                    }
                }
                break;
            case CommonConstants.CommandType.CMD_TYPE_UPLOADPIC:
                {
                    Byte[] bFilePath = System.Text.Encoding.GetEncoding("utf-8").GetBytes(m.getCommand());
                    if (uploadPicture(m.getCommand(), bFilePath, uploadPictureCallback) != 0) {
                            sendPicture(CommonConstants.StatusMessage.SENDLOG_FAIL_UPIMG, 0);
                            Log.Logit(CommonConstants.StatusMessage.SENDLOG_FAIL_UPIMG);
                    }
                }
                break;
            case CommonConstants.CommandType.CMD_TYPE_UPLOADCERT:
                {
                    Byte[] bFilePath = System.Text.Encoding.GetEncoding("utf-8").GetBytes(m.getCommand());
                    if (uploadCertificate(m.getCommand(), bFilePath, uploadCertificateCallback)  != 0) {
                            sendCertificate(CommonConstants.StatusMessage.SENDLOG_FAIL_UPCERT, 0);
                            Log.Logit(CommonConstants.StatusMessage.SENDLOG_FAIL_UPCERT);
                    }
                }
                break;
            case CommonConstants.CommandType.CMD_TYPE_LOGS:
                if (downloadLogs(m.getCommand(),  downloadLogsCallback) != 0) {
                        sendDlLog(CommonConstants.StatusMessage.SENDLOG_FAIL_LOG, 0);
                        Log.Logit(CommonConstants.StatusMessage.SENDLOG_FAIL_LOG);
                }
                break;
            case CommonConstants.CommandType.CMD_TYPE_NOTIFY:
                break;
            }
        }

        /// <summary>
        /// Sends "command" alone, or "command value" when the value is non-empty, and discards the
        /// reply text. Only a nonzero result, or an exception turned into -1, is logged. Called by
        /// the worker for REQUEST messages and directly by reqDeleteSavedNetwork and
        /// reqDeleteUserCredential.
        /// </summary>
        private void sendReqCommand(CoreMessage m)
        {
            //kenel cmd need respond which have to result char* i.e., {\"result\":0}
            Byte[] response = new Byte[512];
            string command = m.getCommand();
            if(m.getValue() != string.Empty) command = command + " " + m.getValue();
            Log.Logit(command);
            Byte[] kenelData = System.Text.Encoding.GetEncoding("utf-8").GetBytes(command);
            int rsp;
            try{
                // The lock serializes this call with the set and get paths, which may run on other
                // threads at the same time.
                lock (mLocker) {
                    rsp = coreCliCmd(kenelData, response, 512);
                }
            } catch {
                rsp = -1;
            }
            if(rsp != 0) {
                Log.Logit(CommonConstants.StatusMessage.SENDLOG_FAIL_REQUEST);
            }
        }

        /// <summary>
        /// All three checks are false if devAttach returned a code that matches none of these
        /// modes.
        /// </summary>
        public bool isBluk()
        {
            return mConnectionCode == (int)CommonConstants.DeviceConnectionMode.CONNECT_BULK;
        }

        public bool isHid()
        {
            return mConnectionCode == (int)CommonConstants.DeviceConnectionMode.CONNECT_HID;
        }

        public bool isNotConnected()
        {
            return mConnectionCode == (int)CommonConstants.DeviceConnectionMode.CONNECT_UNSUPPORT;
        }

        /// <summary>
        /// Blocks until a message is available. This is the only place the notify queue is read,
        /// and it carries replies, progress, device notifications and the echoed READY and
        /// SHUTDOWN.
        /// </summary>
        public CoreMessage receive()
        {
            CoreMessage message = mNotifyFromCoreQueue.Take();
            Log.Logit("notify " + message.getCommand() + " " + message.getValue());
            return message;
        }

        /// <summary>
        /// A SET produces no reply message. A GET's reply, if it parses, arrives later through
        /// receive() as a RESPONSE.
        /// </summary>
        public void send(CoreMessage m, bool set)
        {
            if(set) {
                m.setType(CommonConstants.CommandType.CMD_TYPE_SET);
                mCommandToCoreQueue.Add(m);
            }
            else {
                m.setType(CommonConstants.CommandType.CMD_TYPE_GET);
                mCommandToCoreQueue.Add(m);
            }
        }

        /// <summary>
        /// Runs on whichever thread calls it: the worker for queued SETs, or the caller for
        /// setMd5Password. It builds "set &lt;command&gt; &lt;value&gt;", e.g. command zoom with
        /// value 3 gives "set zoom 3", and returns the native result, or -1 if the call threw.
        /// </summary>
        public int setBlocking(CoreMessage m)
        {
            Byte[] response = new Byte[512];
            string command = "set " + m.getCommand() + " " + m.getValue();
            Log.Logit(command);
            int rsp;
            Byte[] kenelData = System.Text.Encoding.GetEncoding("utf-8").GetBytes(command);
            try{
                lock (mLocker) {
                    rsp = coreCliCmd(kenelData, response, 512);
                }
            }catch {
                rsp = -1;
            }
            if(rsp != 0) {
                Log.Logit("failed to set in core");
            }
            return rsp;
        }

        /// <summary>
        /// Sends only "get &lt;command&gt;" with a 5120-byte reply buffer. Returns null on a
        /// nonzero or thrown result, or when the reply fails to parse; otherwise the parsed reply
        /// becomes a RESPONSE message.
        /// </summary>
        public CoreMessage getBlocking(CoreMessage m)
        {
            string command = "get " + m.getCommand();
            Byte[] kenelData = System.Text.Encoding.GetEncoding("utf-8").GetBytes(command);
            Byte[] response = new Byte[5120];
            int rsp;
            try{
                lock (mLocker) {
                    rsp = coreCliCmd(kenelData, response, 5120);
                }
            }catch {
                rsp = -1;
            }

            if(rsp != 0) {
                Log.Logit("failed to get from core");
                return null;
            }

            // Only the bytes before the first NUL are decoded, as in NotifCallback.
            int length = Array.IndexOf(response, (Byte)0);
            string message = System.Text.Encoding.GetEncoding("utf-8").GetString(response, 0, length < 0 ? response.Length : length);
            string receivedCommand = string.Empty;
            List<string> value = new List<string>();
            if(!parseMessage(message, ref receivedCommand, ref value)) {
                Log.Logit("failed to parse message");
                return null;
            }
            
            CoreMessage receivceMsg = new CoreMessage(receivedCommand, value);
            receivceMsg.setType(CommonConstants.CommandType.CMD_TYPE_RESPONSE);
            return receivceMsg;
        }

        /// <summary>
        /// The second space-separated token names the command; if it has a dot, only the part after
        /// the first dot is kept, so "x a.b.c" gives "b". Splitting is on each single space, so "x
        /// y" gives an empty command. Returns false with value emptied for fewer than two tokens or
        /// when argument parsing fails.
        /// </summary>
        private static bool parseMessage(string message, ref string command, ref List<string> value)
        {
            string[] tokens = message.Split(' ');
            if(tokens.Length < 2) {
                value.Clear();
                return false;
            }

            string s = tokens[1]; 
            if(s.Contains("."))
            {            
                string[] commandCategory = s.Split('.');
                command = commandCategory[1];
            }
            else
            {
                command = s;
            }

            // Arguments are read from the whole text, not from the tokens, so a quote anywhere in
            // it is taken as an argument delimiter.
            bool result = parseArgment(message, ref value);
            if(result == false) {
                value.Clear();
            }
            return result;
        }

        /// <summary>
        /// Alternately strips text through an opening quote and reads up to the closing quote,
        /// adding each argument in order, until no quote remains. Example: a b "1" "x\"y" yields 1,
        /// then x"y. Any failure empties the list.
        /// </summary>
        private static bool parseArgment(string message, ref List<string> value)
        {
            while(message.IndexOf("\"", System.StringComparison.Ordinal) != -1)
            {
                if(!findBeginArgment(ref message)){
                    value.Clear();
                    return false;
                }

                string arg = string.Empty;
                bool end = findEndArgment(ref message, ref arg);
                value.Add(arg);

                if(!end){
                    value.Clear();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// An opening quote counts only when a space precedes it; a quote at index 0 or after any
        /// other character fails. Before it, a backslash must pair with another backslash or a
        /// quote and the pair is skipped, so \" never opens an argument. On success the text
        /// through the quote is removed; on failure message is emptied.
        /// </summary>
        private static bool findBeginArgment(ref string message)
        {
            for(int i=0; i < message.Length; i++)
            {
                if(message[i] == '\"') {
                    if(i > 0) {
                        if(message[i-1].Equals(' ')) {
                            message = message.Remove(0,i+1);
                            break;
                        }
                    }
                    message = string.Empty;
                    return false;
                } else if(message[i].Equals('\\')) {
                    if(i+1 >= message.Length) {
                        message = string.Empty;
                        return false;
                    }
                    if(message[i+1].Equals('\\') || message[i+1].Equals('\"')){
                        i++;
                    } else {
                        message = string.Empty;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Copies characters into arg until the first unescaped quote, then removes everything
        /// through that quote. \\ becomes one backslash and \" a quote; any other backslash pair or
        /// a trailing backslash fails. With no closing quote, message and arg are emptied and false
        /// is returned.
        /// </summary>
        private static bool findEndArgment(ref string message, ref string arg)
        {
            arg = string.Empty;
            bool endMatched = false;
            for(int i=0; i < message.Length; i++)
            {
                if(message[i] == '\"') {
                    message = message.Remove(0,i+1);
                    endMatched = true;
                    break;
                } else if(message[i].Equals('\\')) {
                    if(i+1 >= message.Length) {
                        return false;
                    }
                    if(message[i+1].Equals('\\')) {
                        i++;
                        arg += "\\";
                    } else if(message[i+1].Equals('\"')) {
                        i++;
                        arg += "\"";
                    }
                    else {
                        return false;
                    }
                } else {
                    arg += message[i].ToString();
                }
            }

            if(!endMatched) {
                message = string.Empty;
                arg = string.Empty;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs synchronously on the caller's thread. An empty value sends "set &lt;command&gt; "
        /// with a trailing space.
        /// </summary>
        public int setMd5Password(string val)// allow "" to overwrite existing password
        {
            CoreMessage msg = new CoreMessage(CommonConstants.SysCommand.MD5_PASSWORD, val);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_SET);
            return setBlocking(msg);
        }

        /// <summary>
        /// Like the other get* methods that return a CoreMessage, this bypasses the queues and
        /// returns the parsed reply or null, so the reply is never seen by receive().
        /// </summary>
        public CoreMessage getMd5Password()
        {
            CoreMessage msg = new CoreMessage(CommonConstants.SysCommand.MD5_PASSWORD);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_GET);
            return getBlocking(msg);
        }

        public CoreMessage getDeviceModel()
        {
            CoreMessage msg = new CoreMessage(CommonConstants.SysCommand.DEVICE_MODEL);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_GET);
            return getBlocking(msg);
        }

        public CoreMessage getFirmwareVersion()
        {
            CoreMessage msg = new CoreMessage(CommonConstants.SysCommand.FIRMWARE_VERSION);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_GET);
            return getBlocking(msg);
        }


        /// <summary>
        /// Queued as a REQUEST, so the worker sends it through sendReqCommand and only a failure is
        /// logged. The same holds for the other reset, restart, save, restore, pairing and
        /// certificate requests queued below.
        /// </summary>
        public void resetNetwork()
        {
            CoreMessage msg = new CoreMessage(CommonConstants.SysCommand.REQ_RESET, CommonConstants.SysConstants.RESET_NETWORK_VAL);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_REQUEST);
            mCommandToCoreQueue.Add(msg);
        }

        public void resetAll()
        {
            CoreMessage msg = new CoreMessage(CommonConstants.SysCommand.REQ_RESET, CommonConstants.SysConstants.RESET_FACTORY_VAL);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_REQUEST);
            mCommandToCoreQueue.Add(msg);
        }

        public void setRestart()
        {
            CoreMessage msg = new CoreMessage(CommonConstants.SysCommand.REQ_RESTART);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_REQUEST);
            mCommandToCoreQueue.Add(msg);
        }
        

        //camera
        public void setFaceFocusBeamforming(bool val)
        {
            // The flag is sent as the text "1" or "0".
            CoreMessage msg = new CoreMessage(CommonConstants.AudioCommand.MIC_FACEFOCUS_BEAMFORMING, val ? "1" : "0");
            msg.setType(CommonConstants.CommandType.CMD_TYPE_SET);
            mCommandToCoreQueue.Add(msg);
        }

        /// <summary>
        /// The target is mapped to its command name by CamConstants.getCommand, and the value goes
        /// unchanged as a queued SET.
        /// </summary>
        public void setCamCmd(CommonConstants.CamConstants.CamChangedParam camPrm)
        {
            CommonConstants.CamConstants.CamObject obj;
            string val;
            camPrm.get(out obj, out val);
            // CAM_OBJECT_UNDEFINED means there is nothing to send.
            if(obj == CommonConstants.CamConstants.CamObject.CAM_OBJECT_UNDEFINED) return;

            string command = CommonConstants.CamConstants.getCommand(obj);

            CoreMessage msg = new CoreMessage(command, val);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_SET);
            mCommandToCoreQueue.Add(msg);
        }

        public void setCameraPan(string val)
        {
            CoreMessage msg = new CoreMessage(CommonConstants.CamCommand.PAN, val);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_SET);
            mCommandToCoreQueue.Add(msg);
        }

        public void setCameraTilt(string val)
        {
            CoreMessage msg = new CoreMessage(CommonConstants.CamCommand.TILT, val);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_SET);
            mCommandToCoreQueue.Add(msg);
        }

        public void setCameraZoom(string val)
        {
            CoreMessage msg = new CoreMessage(CommonConstants.CamCommand.ZOOM, val);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_SET);
            mCommandToCoreQueue.Add(msg);
        }

        /// <summary>
        /// preset indexes PtzList, whose entry is the command name. Indexes outside 0..Count-1 are
        /// ignored without notice, e.g. with 3 entries, -1 or 3 queue nothing. The values go as a
        /// list in pan, tilt, zoom order.
        /// </summary>
        public void saveCameraPTZ(int preset, string pan, string tilt, string zoom)
        {
            if(preset < 0 || preset >= CommonConstants.CamParams.PtzList.Count) return;

            string command = CommonConstants.CamParams.PtzList[preset];
          	List<string> value = new List<string> { pan, tilt, zoom };
            CoreMessage msg = new CoreMessage(command, value);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_SET);
            mCommandToCoreQueue.Add(msg);
        }

        /// <summary>
        /// Queued as a GET for the preset's command, so the stored values come back later through
        /// receive() as a RESPONSE. Out-of-range presets are ignored as in saveCameraPTZ.
        /// </summary>
        public void restoreCameraPTZ(int preset)
        {
            if(preset < 0 || preset >= CommonConstants.CamParams.PtzList.Count) return;

            string command = CommonConstants.CamParams.PtzList[preset];
            CoreMessage msg = new CoreMessage(command);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_GET);
            mCommandToCoreQueue.Add(msg);
        }

        //save all camera setting include pan,tilt,zoom and image adjustment
        public void saveCameraSetting()
        {
            CoreMessage msg = new CoreMessage(CommonConstants.CamCommand.REQ_SAVE);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_REQUEST);
            mCommandToCoreQueue.Add(msg);
        }

        //restore all camera setting include pan,tilt,zoom and image adjustment
        public void restoreCameraSetting()
        {
            CoreMessage msg = new CoreMessage(CommonConstants.CamCommand.REQ_RESTORE);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_REQUEST);
            mCommandToCoreQueue.Add(msg);
        }

        public void resetCameraSetting()
        {
            CoreMessage msg = new CoreMessage(CommonConstants.CamCommand.REQ_RESET);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_REQUEST);
            mCommandToCoreQueue.Add(msg);
        }

        //bluetooth
        public void reqPairingMode(string val)
        {
            CoreMessage msg = new CoreMessage(CommonConstants.BtCommand.REQ_PAIR, val);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_REQUEST);
            mCommandToCoreQueue.Add(msg);
        }

        public void setBluetoothDisconnect()
        {
            CoreMessage msg = new CoreMessage(CommonConstants.BtCommand.REQ_DISCONNECT);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_REQUEST);
            mCommandToCoreQueue.Add(msg);
        }

        public void setBtUnpair()
        {
            CoreMessage msg = new CoreMessage(CommonConstants.BtCommand.REQ_UNPAIR);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_REQUEST);
            mCommandToCoreQueue.Add(msg);
        }

        //idle screen
        public void setIdleScreenImageSelection(string image)
        {
            CoreMessage msg = new CoreMessage(CommonConstants.DisplayCommand.IDLE_SCREEN_IMAGE, image);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_SET);
            mCommandToCoreQueue.Add(msg);
        }


        //wifi
        public void getAccessPoint()
        {
            // A queued GET: unlike getSavedNetworks, the answer arrives through receive() rather
            // than as a return value.
            CoreMessage msg = new CoreMessage(CommonConstants.NetCommand.WIFI_ACCESS_POINT);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_GET);
            mCommandToCoreQueue.Add(msg);
        }

        /// <summary>
        /// The list is kept as the message's values. sendReqCommand appends whatever getValue()
        /// returns after one space.
        /// </summary>
        public void reqConnectWifi( List<string> args)
        {
            CoreMessage msg = new CoreMessage(CommonConstants.NetCommand.REQ_CONNECT_WIFI, args);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_REQUEST);
            mCommandToCoreQueue.Add(msg);
        }

        public void reqCertificatePassword(string password)
        {
            CoreMessage msg = new CoreMessage(CommonConstants.NetCommand.REQ_CERT_PASSWORD, password);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_REQUEST);
            mCommandToCoreQueue.Add(msg);
        }

        public void reqCancelCertificatePassword()
        {
            CoreMessage msg = new CoreMessage(CommonConstants.NetCommand.REQ_CANCEL_CERT_PASSWORD);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_REQUEST);
            mCommandToCoreQueue.Add(msg);
        }

        public CoreMessage getSavedNetworks()
        {
            CoreMessage msg = new CoreMessage(CommonConstants.NetCommand.WIFI_KNOWN_NET);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_GET);
            return getBlocking(msg);
        }

        /// <summary>
        /// Calls sendReqCommand directly instead of queueing, so it blocks the caller until the
        /// library answers and can run ahead of commands still waiting in the queue. The lock keeps
        /// it from overlapping a worker call.
        /// </summary>
        public void reqDeleteSavedNetwork(string ssid)
        {
            CoreMessage msg = new CoreMessage(CommonConstants.NetCommand.REQ_DEL_WIFI_KNOWN, ssid);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_REQUEST);
            sendReqCommand(msg);
        }

        public CoreMessage getUserCredentials()
        {
            CoreMessage msg = new CoreMessage(CommonConstants.NetCommand.WIFI_USER_CRED);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_GET);
            return getBlocking(msg);
        }

        /// <summary>
        /// Synchronous in the same way as reqDeleteSavedNetwork.
        /// </summary>
        public void reqDeleteUserCredential(string credential)
        {
            CoreMessage msg = new CoreMessage(CommonConstants.NetCommand.REQ_DEL_USER_CRED, credential);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_REQUEST);
            sendReqCommand(msg);
        }

        /// <summary>
        /// The file name is stored as the command text, which handleTypeCommand passes to the
        /// library as the path. Progress then arrives through UpdateFwCallback as INTERNAL_FWUP
        /// messages.
        /// </summary>
        public void updatefirmware(string filename)
        {
            CoreMessage msg = new CoreMessage(filename);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_UPDATE);
            mCommandToCoreQueue.Add(msg);
        }

        /// <summary>
        /// Takes a folder rather than a file. Progress arrives as INTERNAL_EXPORT messages.
        /// </summary>
        public void exportConfiguration(string folder)
        {
            CoreMessage msg = new CoreMessage(folder);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_EXPORT);
            mCommandToCoreQueue.Add(msg);
        }

        public void importConfiguration(string filename)
        {
            CoreMessage msg = new CoreMessage(filename);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_IMPORT);
            mCommandToCoreQueue.Add(msg);
        }

        public void uploadPicture(string filename)
        {
            CoreMessage msg = new CoreMessage(filename);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_UPLOADPIC);
            mCommandToCoreQueue.Add(msg);
        }

        public void uploadCertificate(string filename)
        {
            CoreMessage msg = new CoreMessage(filename);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_UPLOADCERT);
            mCommandToCoreQueue.Add(msg);
        }

        /// <summary>
        /// Takes a folder, like exportConfiguration. Progress arrives as INTERNAL_DL_LOG messages.
        /// </summary>
        public void getLogs(string folder)
        {
            CoreMessage msg = new CoreMessage(folder);
            msg.setType(CommonConstants.CommandType.CMD_TYPE_LOGS);
            mCommandToCoreQueue.Add(msg);
        }

        /// <summary>
        /// Turns notifications off, queues SHUTDOWN behind any pending commands, then detaches. The
        /// worker forwards SHUTDOWN to receive() and exits, while devDetach runs on the calling
        /// thread without waiting for the worker.
        /// </summary>
        public void shutdown()  // make sure only call once
        {
            notifCtrl(0, notifCallback);  // Stop device notification entry point for device connect/disconnect notification

            CoreMessage msg = new CoreMessage(CommonConstants.InternalCommand.SHUTDOWN);  // stop queueing
            mCommandToCoreQueue.Add(msg);

            devDetach();
        }

        /// <summary>
        /// READY passes through the worker in queue order and is echoed to receive(), which tells a
        /// reader that everything queued earlier has been dispatched.
        /// </summary>
        public void ready()
        {
            CoreMessage msg = new CoreMessage(CommonConstants.InternalCommand.READY);
            mCommandToCoreQueue.Add(msg);
        }
    }
}
