using System;
using PrimeWorks.CommonData;

namespace Valmebex.Meters.PrimeFlo {
    /// <summary>
    /// The settings of one logged record, saved as the config of its site.
    /// </summary>
    public class PrimeFloConfig : LoggerConfig {
        public PrimeFloConfig() : base("PrimeFlo") {
        }

        public string Device { get; set; }
        public DateTime StartDate { get; set; }
        public TimeSpan StartTime { get; set; }
        public TimeSpan Interval { get; set; }
        public DataUnits UnitofMeasure { get; set; }
        public string PhysicalQuantity { get; set; }
    }
}
