// Stand-in for the PrimeWorks host's database: sites, their configs and logging functions, kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using PrimeWorks.CommonData;

namespace PrimeWorks.DataBaseLibrary {
    public class DataBase {
        static readonly char[] IllegalChars = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };
        public readonly SiteManager Manager = new SiteManager();
        public readonly List<LoggingFunction> LoggingFunctions = new List<LoggingFunction>();

        public static bool IsLegalPWObjectName(ref string name) {
            return name.IndexOfAny(IllegalChars) < 0;
        }

        /// <summary>
        /// A config replaces the one of the site with the same name.
        /// </summary>
        public void SetConfigData(LoggerConfig config) {
            Manager.Sites.RemoveAll(site => site.Name == config.SiteName);
            Manager.Sites.Add(new PWObject(config.SiteName, config));
        }

        public object GetConfigData(PWObject site, Type type) {
            return type.IsInstanceOfType(site.Config) ? site.Config : null;
        }

        public void AddLoggingFunction(LoggingFunction function, bool notify) {
            LoggingFunctions.Add(function);
        }
    }

    public class SiteManager {
        public readonly List<PWObject> Sites = new List<PWObject>();

        public ArrayList LookUpFamilySites(string family) {
            return new ArrayList(Sites.FindAll(site => site.Config.Family == family));
        }
    }
}
