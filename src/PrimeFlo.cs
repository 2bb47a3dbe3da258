using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using PrimeWorks.CommonData;

namespace Valmebex.Meters.PrimeFlo {
    /// <summary>
    /// Talks to a PrimeFlo logger on a serial port. Commands and answers are ASCII lines ending in
    /// CR: "W" wakes the logger into slave mode and is answered "OK"; "D" is answered by the number
    /// of records, then for each record a header line "device,yyyy-MM-dd,HH:mm:ss,interval,unit,
    /// quantity,count" and its values one to a line; "C" clears the records and is answered "OK";
    /// "E" ends slave mode.
    /// </summary>
    public class PrimeFlo {
        public enum UpdateType { Header, Footer, Max, Value, Increment }
        public delegate void ReadbackFinishedDelegate(List<PrimeFloStorage> deviceStorage);
        public delegate void UpdateReadbackDelegate(UpdateType type, object update);
        public delegate void ReadbackFailedDelegate(Exception ex, string name);

        public event ReadbackFinishedDelegate ReadbackFinished;
        public event UpdateReadbackDelegate ReadbackProgress;
        public event ReadbackFailedDelegate ReadbackFailed;

        const int TIMEOUT = 2000;
        private int portNumber;
        private SerialPort serialPort;

        public PrimeFlo(int port) {
            portNumber = port;
        }

        public void ChangePort(int port) {
            portNumber = port;
        }

        public bool Connect() {
            try {
                serialPort = new SerialPort("COM" + portNumber, 9600);
                serialPort.NewLine = "\r";
                serialPort.ReadTimeout = TIMEOUT;
                serialPort.WriteTimeout = TIMEOUT;
                serialPort.Open();
                return true;
            } catch (IOException) {
                return false;
            } catch (UnauthorizedAccessException) {
                return false;
            }
        }

        public bool SendWakeUp() {
            return Command("W");
        }

        public bool ClearData() {
            return Command("C");
        }

        public void EndSlaveMode() {
            try {
                serialPort.WriteLine("E");
            } catch (Exception) {
                // Nothing is connected, or the logger has gone: it is not in slave mode either way.
            }
        }

        public void Disconnect() {
            if (serialPort != null) {
                serialPort.Close();
                serialPort = null;
            }
        }

        /// <summary>
        /// Reads every record. Header is the record's device, Footer its place among the records,
        /// Max its number of values, and each value read is an Increment.
        /// </summary>
        public void ReceiveData() {
            List<PrimeFloStorage> deviceStorage = new List<PrimeFloStorage>();
            string name = "PrimeFlo";
            try {
                serialPort.WriteLine("D");
                int records = int.Parse(serialPort.ReadLine(), CultureInfo.InvariantCulture);
                for (int record = 1; record <= records; record++) {
                    string[] fields = serialPort.ReadLine().Split(',');
                    name = fields[0].Trim();
                    PrimeFloStorage storage = new PrimeFloStorage();
                    storage.Config.Device = fields[0];
                    storage.Config.StartDate = DateTime.ParseExact(fields[1], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    storage.Config.StartTime = TimeSpan.Parse(fields[2], CultureInfo.InvariantCulture);
                    storage.Config.Interval = TimeSpan.Parse(fields[3], CultureInfo.InvariantCulture);
                    storage.Config.UnitofMeasure = new DataUnits((DataUnitsEnum)Enum.Parse(typeof(DataUnitsEnum), fields[4]));
                    storage.Config.PhysicalQuantity = fields[5];
                    int count = int.Parse(fields[6], CultureInfo.InvariantCulture);
                    Update(UpdateType.Header, name);
                    Update(UpdateType.Footer, string.Format("{0} / {1}", record, records));
                    Update(UpdateType.Max, count);
                    for (int i = 0; i < count; i++) {
                        storage.LoggedData.Add(double.Parse(serialPort.ReadLine(), CultureInfo.InvariantCulture));
                        Update(UpdateType.Increment, null);
                    }
                    deviceStorage.Add(storage);
                }
            } catch (Exception ex) {
                if (ReadbackFailed != null)
                    ReadbackFailed(ex, name);
                return;
            }
            if (ReadbackFinished != null)
                ReadbackFinished(deviceStorage);
        }

        /// <summary>
        /// Sends a command and tells whether the logger answered "OK" in time.
        /// </summary>
        private bool Command(string command) {
            try {
                serialPort.DiscardInBuffer();
                serialPort.WriteLine(command);
                return serialPort.ReadLine() == "OK";
            } catch (TimeoutException) {
                return false;
            } catch (IOException) {
                return false;
            }
        }

        private void Update(UpdateType type, object update) {
            if (ReadbackProgress != null)
                ReadbackProgress(type, update);
        }
    }
}
