/*
 * Appends time-stamped lines to a log file in a fixed folder under the user's application data
 * folder. The first call in a process creates the folder and overwrites the file with a Begin
 * line, and every later call only appends.
 */
using System;
using System.IO;

namespace Service
{
    static class Log
    {
        /// <summary>
        /// Cleared after the first call, so the file is truncated once per process run.
        /// </summary>
        private static bool mInit = true;

        public static void Logit(String val)
        {
            DateTime dt = DateTime.Now;
            String date = dt.ToString();

            if (mInit)
            {
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Ralleria UC\CSManager");
                File.WriteAllText(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Ralleria UC\CSManager\CSManager.log", date + ":Begin" + "\r\n");
                mInit = false;
            }
            // Only an IOException from the append is caught and written to the console; the
            // first-call setup is not inside this try.
            try
            {
                File.AppendAllText(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Ralleria UC\CSManager\CSManager.log", date + ":" + val + "\r\n");
            }
            catch (IOException e)
            {
                System.Console.WriteLine(e.Message);
            }
        }
    }
}
