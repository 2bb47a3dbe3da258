// Stand-in for the PrimeFlo flow logger. It holds records and answers the logger's protocol (see
// src/PrimeFlo.cs) on the far end of a socat line whose near end is the link COMn in the working
// directory. Run as "PrimeFloDevice.exe COMn records.txt"; it stops when its standard input ends.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace PrimeFloDevice {
    public class Logger : IDisposable {
        /// <summary>Each record is its header line and its value lines, sent as they are.</summary>
        public readonly List<string[]> Records;
        /// <summary>A silent logger reads commands but answers none.</summary>
        public bool Silent;
        public readonly List<string> Received = new List<string>();
        readonly string port;
        readonly Process socat;
        readonly FileStream lineIn;
        readonly FileStream lineOut;
        readonly FileStream nearEnd;
        bool slaveMode;

        public Logger(string port, IEnumerable<string[]> records) {
            this.port = port;
            Records = records.ToList();
            socat = Process.Start("socat", string.Format("pty,link={0},raw,echo=0 pty,link={0}.logger,raw,echo=0", port));
            for (int i = 0; i < 50 && !(File.Exists(port) && File.Exists(port + ".logger")); i++)
                Thread.Sleep(100);
            // Two streams: Mono's FileStream would send back what it read on a line it also writes.
            lineIn = new FileStream(port + ".logger", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            lineOut = new FileStream(port + ".logger", FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
            // Held open so that socat keeps the line while the plug-in closes and reopens its end.
            nearEnd = new FileStream(port, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            Thread thread = new Thread(Answer);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Records in a text file are separated by blank lines.
        /// </summary>
        public static IEnumerable<string[]> ReadRecords(string path) {
            return File.ReadAllText(path).Replace("\r", "").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries)
                .Select(record => record.Trim().Split('\n'));
        }

        void Answer() {
            StringBuilder command = new StringBuilder();
            int read;
            while ((read = ReadByte()) >= 0) {
                if (read != '\r') {
                    command.Append((char)read);
                    continue;
                }
                Received.Add(command.ToString());
                if (!Silent)
                    Respond(command.ToString());
                command.Clear();
            }
        }

        /// <summary>
        /// -1 once the line is gone, as when the logger is being stopped.
        /// </summary>
        int ReadByte() {
            try {
                return lineIn.ReadByte();
            } catch (IOException) {
                return -1;
            }
        }

        void Respond(string command) {
            if (command == "W") {
                slaveMode = true;
                Send("OK");
            } else if (command == "E") {
                slaveMode = false;
            } else if (command == "C" && slaveMode) {
                Records.Clear();
                Send("OK");
            } else if (command == "D" && slaveMode) {
                Send(Records.Count.ToString());
                Records.ForEach(record => Array.ForEach(record, Send));
            }
        }

        void Send(string text) {
            byte[] bytes = Encoding.ASCII.GetBytes(text + "\r");
            lineOut.Write(bytes, 0, bytes.Length);
            lineOut.Flush();
        }

        public void Dispose() {
            socat.Kill();
            socat.WaitForExit();
            nearEnd.Dispose();
            File.Delete(port);
            File.Delete(port + ".logger");
        }

        static void Main(string[] args) {
            using (new Logger(args[0], ReadRecords(args[1]))) {
                Console.WriteLine("PrimeFlo logger stand-in on {0}; it stops when standard input ends.", args[0]);
                Console.In.ReadToEnd();
            }
        }
    }
}
