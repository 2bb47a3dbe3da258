// Stand-in for the PrimeWorks host's settings file and application log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PrimeWorks.CommonLib {
    /// <summary>
    /// Keeps "section/key=value" lines in PrimeWorks.cfg in the working directory.
    /// </summary>
    public class ConfigFile {
        const string PATH = "PrimeWorks.cfg";

        public int GetInteger(string section, string key, int defaultValue) {
            string value;
            int result;
            return Read().TryGetValue(section + "/" + key, out value) && int.TryParse(value, out result) ? result : defaultValue;
        }

        public void SetInteger(string section, string key, int value) {
            Dictionary<string, string> entries = Read();
            entries[section + "/" + key] = value.ToString();
            File.WriteAllLines(PATH, entries.Select(entry => entry.Key + "=" + entry.Value));
        }

        Dictionary<string, string> Read() {
            Dictionary<string, string> entries = new Dictionary<string, string>();
            if (File.Exists(PATH)) {
                foreach (string line in File.ReadAllLines(PATH)) {
                    int split = line.IndexOf('=');
                    if (split > 0)
                        entries[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
            return entries;
        }
    }

    public class ApplicationLog {
        public static readonly ApplicationLog Instance = new ApplicationLog();

        public void Error(string text) {
            Console.Error.WriteLine("ERROR " + text);
        }
    }
}
