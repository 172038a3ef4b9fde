/*
 * Writes timestamped lines tagged INFO or ERROR to the console and appends them to one file,
 * opening and closing the file on each call.
 */
using System;
using System.IO;

namespace Common.SimpleLogger
{
    public class Logger
    {
        private readonly string file;

        public Logger(string file)
        {
            this.file = file;
        }

        public void Info(string message) => Write("INFO", message);

        public void Error(string message) => Write("ERROR", message);

        private void Write(string level, string message)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}", DateTime.Now, level, message);
            Console.WriteLine(line);
            // AppendAllText creates a missing file but not a missing folder.
            File.AppendAllText(file, line + Environment.NewLine);
        }
    }
}
