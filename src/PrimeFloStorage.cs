using System.Collections.Generic;

namespace Valmebex.Meters.PrimeFlo {
    /// <summary>
    /// One record read back from the logger: its config and its values in order.
    /// </summary>
    public class PrimeFloStorage {
        public PrimeFloConfig Config = new PrimeFloConfig();
        public List<double> LoggedData = new List<double>();
        public bool Duplicate;
    }
}
