// Stand-in for the PrimeWorks host's data types: sites, logger configs and logging functions.
using System;
using System.Collections.Generic;

namespace PrimeWorks.CommonData {
    /// <summary>
    /// The base of a logger family's site config: the database files it under SiteName.
    /// </summary>
    public abstract class LoggerConfig {
        protected LoggerConfig(string family) {
            Family = family;
        }

        public string Family { get; private set; }
        public string SiteName { get; set; } = string.Empty;
    }

    public class PWObject {
        public PWObject(string name, LoggerConfig config) {
            Name = name;
            Config = config;
        }

        public string Name { get; private set; }
        public LoggerConfig Config { get; private set; }
    }

    public class LoggingFunction {
        public ReadingsType ReadingsType { get; set; }
        public DataUnits DataUnits { get; set; }
        public TimeSpan DataInterval { get; set; }
        public string SiteName { get; set; }
        public LoggingFunctionType Type { get; set; }
        public string Name { get; set; }
        public readonly SortedList<DateTime, double> LoggedData = new SortedList<DateTime, double>();

        /// <summary>
        /// The values are DataInterval apart, the first at start.
        /// </summary>
        public void AddLoggedDataBlock(DateTime start, double[] values, DataUnitsEnum units) {
            for (int i = 0; i < values.Length; i++) {
                LoggedData[start.AddTicks(DataInterval.Ticks * i)] = values[i];
            }
        }
    }

    public enum ReadingsType { Average }
    public enum ReadingsTypeEnum { Average }
    public enum LoggingFunctionType { PULSE_INPUT }
    public enum LoggingFunctionEnum { PULSE_INPUT }
    public enum DataUnitsEnum { LitresPerSecond, CubicMetresPerHour, GallonsPerMinute }

    public class DataUnits {
        public DataUnits(DataUnitsEnum units) {
            DataUnitsEnum = units;
        }

        public DataUnitsEnum DataUnitsEnum { get; private set; }

        public override string ToString() {
            return DataUnitsEnum.ToString();
        }
    }
}
