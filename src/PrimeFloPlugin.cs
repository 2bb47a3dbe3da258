/*
 * Reads logged data from a serial-port device, lets the user name and save it to the host
 * database, or clears the data held on the device. The Readback menu hands a worker thread running
 * Readback to a progress dialog, and the device object reports progress, completion and failure
 * through events. Those handlers re-post themselves onto the UI thread with BeginInvoke before
 * touching any form. On completion, blocks are matched against existing sites to mark duplicates
 * and reuse their names, and the rest get numbered names. SaveDataForm then raises SaveData, which
 * writes one config and one logging function per kept block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using PrimeWorks.CommonData;
using PrimeWorks.PlugIn;
using PrimeWorks.DataBaseLibrary;
using Valmebex.Utilities;
using System.Collections;
using PrimeWorks.CommonLib;

namespace Valmebex.Meters.PrimeFlo.UI {
    public class PrimeFloPlugin : PrimeWorks.PlugIn.IPlugBI {
        /// <summary>
        /// Serves as plug-in ID, display name, site family for the database lookup, config-file
        /// section and message-box caption.
        /// </summary>
        const string NAME = "PrimeFlo";
        /// <summary>
        /// Created once in the constructor with its events wired, so every readback and clear
        /// shares this one device object and its port setting.
        /// </summary>
        private PrimeFlo primeFlo;
        /// <summary>
        /// Replaced on each Readback_Click and null until the first one, which is why CloseProgress
        /// checks for null.
        /// </summary>
        private Progress progress;
        /// <summary>
        /// Index 0 is Readback and index 1 is Clear, both filled by CreateMenus.
        /// </summary>
        PWMenuItem[] menus = new PWMenuItem[2];
        /// <summary>
        /// Assigned by the host through IPlugBI.Host; every handler that reaches MainForm or the
        /// database needs it to be set first.
        /// </summary>
        PrimeWorks.PlugIn.IHostBI m_objHost;

        public PrimeFloPlugin() {
            CreateMenus();
            primeFlo = new PrimeFlo(1);
            primeFlo.ReadbackFinished += new PrimeFlo.ReadbackFinishedDelegate(primeFlo_ReadbackFinished);
            primeFlo.ReadbackProgress += new PrimeFlo.UpdateReadbackDelegate(primeFlo_ReadbackProgress);
            primeFlo.ReadbackFailed += new PrimeFlo.ReadbackFailedDelegate(primeFlo_ReadbackFailed);
            // The port comes only from the config file here, so no host is needed yet.
            primeFlo.ChangePort(GetPort());
        }

        /// <summary>
        /// CloseProgress and ShowMessage marshal themselves onto the main form's thread, so this
        /// handler can run on whichever thread raises the event.
        /// </summary>
        void primeFlo_ReadbackFailed(Exception ex, string name) {
            PrimeWorks.CommonLib.ApplicationLog.Instance.Error(name + " " + ex.Message);
            primeFlo.Disconnect();
            CloseProgress();
            ShowMessage(name + " " + ex.Message);
        }

        void primeFlo_ReadbackProgress(PrimeFlo.UpdateType type, object update) {
            // Off the UI thread, the handler re-posts itself asynchronously to the progress dialog
            // and returns, so the switch runs only on that dialog's thread; progress must already
            // exist.
            if (progress.InvokeRequired) {
                PrimeFlo.UpdateReadbackDelegate del = new PrimeFlo.UpdateReadbackDelegate(primeFlo_ReadbackProgress);
                progress.BeginInvoke(del, new Object[] { type, update });
                return;
            }
            switch (type) {
                case PrimeFlo.UpdateType.Header:
                    progress.HeaderText = (string)update;
                    break;
                case PrimeFlo.UpdateType.Footer:
                    progress.FooterText = (string)update;
                    break;
                case PrimeFlo.UpdateType.Max:
                    progress.Max = (int)update;
                    // A new Max starts the bar empty, so the next phase counts up from zero.
                    progress.Value = 0;
                    break;
                case PrimeFlo.UpdateType.Value:
                    progress.Value = (int)update;
                    break;
                case PrimeFlo.UpdateType.Increment:
                    // Increments are capped, e.g. with Max 10 and Value 10 an extra Increment
                    // leaves Value at 10.
                    if (progress.Value < progress.Max)
                        progress.Value++;
                    break;
            }
        }

        /// <summary>
        /// Works on the whole list before showing anything, so duplicate flags and names are
        /// settled before the save dialog reads them.
        /// </summary>
        private void primeFlo_ReadbackFinished(List<PrimeFloStorage> deviceStorage) {
            DataBase db = (DataBase)m_objHost.GetAppInfo().Database;
            ArrayList siteCollection = db.Manager.LookUpFamilySites(NAME);
            if (siteCollection.Count > 0) {
                foreach (PWObject site in siteCollection) {
                    PrimeFloConfig tempConfig = (PrimeFloConfig)db.GetConfigData(site, typeof(PrimeFloConfig));
                    if (tempConfig != null) {
                        // A block matches an existing site when Device, StartDate and StartTime
                        // are all equal; it takes that site's name and is flagged Duplicate, and
                        // if several sites match, the last one in the list wins.
                        deviceStorage.ForEach(delegate(PrimeFloStorage storage) {
                            if (storage.Config.Device == tempConfig.Device
                                && storage.Config.StartDate == tempConfig.StartDate
                                && storage.Config.StartTime == tempConfig.StartTime) {
                                storage.Config.SiteName = tempConfig.SiteName;
                                storage.Duplicate = true;
                            }
                        });
                    }
                }
            }
            // Only blocks whose name is still empty are numbered, and count rises only when used:
            // with three blocks where the second matched a site, the first and third become
            // "<device> 1" and "<device> 2".
            int count = 1;
            deviceStorage.ForEach(delegate(PrimeFloStorage storage) {
                if (storage.Config.SiteName == string.Empty) {
                    storage.Config.SiteName = string.Format("{0} {1}", storage.Config.Device.Trim(), count++);
                }

            });
            LoadForm(deviceStorage);
        }

        private void LoadForm(List<PrimeFloStorage> deviceStorage) {
            // Can be reached from the readback thread, so the method re-posts itself to the main
            // form and returns.
            if (m_objHost.MainForm.InvokeRequired) {
                ShowFormDel del = new ShowFormDel(LoadForm);
                m_objHost.MainForm.BeginInvoke(del, new Object[] { deviceStorage });
                return;
            }
            // The progress dialog is closed before the result is shown.
            CloseProgress();
            if (deviceStorage.Count > 0) {
                SaveDataForm dataForm = new SaveDataForm(deviceStorage);
                dataForm.SaveData += new SaveDataForm.SaveDelegate(form_SaveData);
                // Modal; saving happens through form_SaveData while this dialog is open.
                dataForm.ShowDialog(m_objHost.MainForm);
            } else {
                MessageBox.Show(Language.srNoData);
            }
        }

        void CreateMenus() {
            menus[0] = new PWMenuItem(string.Format("{0}...", Language.srReadback), NAME, this);
            menus[1] = new PWMenuItem(string.Format("{0}...", Language.srClear), NAME, this);
            menus[0].Click += new EventHandler(Readback_Click);
            menus[1].Click += new EventHandler(Clear_Click);
        }

        void Readback_Click(object sender, EventArgs e) {
            // The thread is only created here and handed to Progress; ShowDialog blocks until the
            // progress dialog closes.
            Thread thread = new Thread(new ThreadStart(Readback));
            progress = new Progress(thread);
            // Any close of the progress dialog, including a user cancel, disconnects the device.
            progress.Closing += new CancelEventHandler(progress_Closing);
            progress.Text = string.Format("{0}...", Language.srReadback);
            progress.ShowDialog();
        }

        void Clear_Click(object sender, EventArgs e) {
            ClearData();
        }

        void progress_Closing(object sender, CancelEventArgs e) {
            primeFlo.Disconnect();
        }

        /// <summary>
        /// Runs once when the save dialog raises SaveData; blocks flagged Duplicate are skipped
        /// unless the user chose to save duplicates.
        /// </summary>
        void form_SaveData(List<PrimeFloStorage> deviceStorage, bool blnSaveDuplicates) {
            DataBase db = (DataBase)m_objHost.GetAppInfo().Database;
            deviceStorage.ForEach(delegate(PrimeFloStorage storage) {
                if (!blnSaveDuplicates && storage.Duplicate) {
                    return;
                }
                db.SetConfigData(storage.Config);
                LoggingFunction logFunction = new LoggingFunction();
                logFunction.ReadingsType = (ReadingsType)ReadingsTypeEnum.Average;
                logFunction.DataUnits = storage.Config.UnitofMeasure;
                logFunction.DataInterval = storage.Config.Interval;
                logFunction.SiteName = storage.Config.SiteName;
                logFunction.Type = (LoggingFunctionType)LoggingFunctionEnum.PULSE_INPUT;
                logFunction.Name = Language.srFlow;
                // Joins the date part of StartDate with the hours, minutes and seconds of
                // StartTime; the day component of StartTime is ignored.
                DateTime startTime = new DateTime(storage.Config.StartDate.Year, storage.Config.StartDate.Month, storage.Config.StartDate.Day, storage.Config.StartTime.Hours, storage.Config.StartTime.Minutes, storage.Config.StartTime.Seconds);
                // The rounded start is moved one interval later, e.g. a rounded start of 10:00
                // with a 15-minute interval places the data block at 10:15.
                startTime = DateTimeUtilities.RoundDateTimeDown(startTime, logFunction.DataInterval).Add(logFunction.DataInterval);
                logFunction.AddLoggedDataBlock(startTime, storage.LoggedData.ToArray(), storage.Config.UnitofMeasure.DataUnitsEnum);
                db.AddLoggingFunction(logFunction, false);
            });
        }

        private void CloseProgress() {
            // Tests the main form rather than progress for thread affinity, and posts
            // asynchronously so the worker thread does not wait.
            if (m_objHost.MainForm.InvokeRequired) {
                CloseProgressDel del = new CloseProgressDel(CloseProgress);
                m_objHost.MainForm.BeginInvoke(del);
                return;
            }
            if (progress != null) {
                progress.Close();
            }
        }

        private void ShowMessage(string message) {
            if (m_objHost.MainForm.InvokeRequired) {
                ShowMessageDel del = new ShowMessageDel(ShowMessage);
                m_objHost.MainForm.BeginInvoke(del, new Object[] { message });
                return;
            }
            MessageBox.Show(m_objHost.MainForm, message, NAME, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        /// <summary>
        /// Uses the blocking Invoke rather than BeginInvoke because the caller needs the
        /// DialogResult the user chose.
        /// </summary>
        private DialogResult ShowMessage(string message, MessageBoxButtons buttons, MessageBoxIcon icon) {
            if (m_objHost.MainForm.InvokeRequired) {
                ShowMessageDel del = new ShowMessageDel(ShowMessage);
                return (DialogResult)m_objHost.MainForm.Invoke(del, new Object[] { message, buttons, icon });
            }
            return MessageBox.Show(m_objHost.MainForm, message, NAME, buttons, icon);
        }

        /// <summary>
        /// Signatures match the methods they re-post, so each method can hand itself to
        /// BeginInvoke.
        /// </summary>
        delegate void CloseProgressDel();
        delegate void ShowFormDel(List<PrimeFloStorage> deviceStorage);
        delegate void ShowMessageDel(string message);

        /// <summary>
        /// Runs on the worker thread; on success ReceiveData continues the readback and results
        /// come back only through the three device events.
        /// </summary>
        private void Readback() {
            if (primeFlo.Connect()) {
                if (primeFlo.SendWakeUp()) {
                    primeFlo.ReceiveData();
                } else {
                    primeFlo.Disconnect();
                    CloseProgress();
                    ShowMessage(string.Format("{0}\r\n{1}", Language.srUnableToConnect, Language.srConnectError));
                }
            } else {
                primeFlo.Disconnect();
                CloseProgress();
                ShowMessage(string.Format("{0}\r\n{1}\r\n{2}", Language.srUnableToConnect, Language.srPortBeingUsed, Language.srTryAgain));
            }
        }
        /// <summary>
        /// Runs on the thread of the menu click after a Yes/No confirmation, using the same connect
        /// and wake-up steps as Readback before asking the device to clear.
        /// </summary>
        private void ClearData() {
            if (ShowMessage(Language.srClearDataMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.Yes) {
                if (primeFlo.Connect()) {
                    if (primeFlo.SendWakeUp()) {
                        if (primeFlo.ClearData()) {
                            ShowMessage(Language.srDataCleared);
                        } else {
                            ShowMessage(string.Format("{0}\r\n{1}", Language.srFailedtoDelete, Language.srConnectError));
                        }
                    } else {
                        ShowMessage(string.Format("{0}\r\n{1}", Language.srUnableToConnect, Language.srConnectError));
                    }
                } else {
                    ShowMessage(string.Format("{0}\r\n{1}\r\n{2}", Language.srUnableToConnect, Language.srPortBeingUsed, Language.srTryAgain));
                }
                // Reached on every path after Yes, including when Connect failed, so slave mode is
                // ended and the port released each time.
                primeFlo.EndSlaveMode();
                primeFlo.Disconnect();
            }
        }
        #region IPlugBI Members

        public string PlugID {
            get { return NAME; }
        }

        public string Name {
            get { return NAME; }
        }

        public string Version {
            get { return "1.0.0.0"; }
        }

        IHostBI IPlugBI.Host {
            get { return m_objHost;}
            set { m_objHost = value;}
        }

        public void Init() {

        }

        public void Term() {
        }

        public bool Support(string Action) {
            // No action is ever reported as supported.
            return false;
        }

        /// <summary>
        /// Only "getloggerconfig" with ArgIn equal to NAME is handled, returning a new empty
        /// PrimeFloConfig; every other command returns false and leaves ArgOut untouched.
        /// </summary>
        public bool Exec(PlugCmd Cmd) {
            bool result = false;
            switch (Cmd.Cmd) {
                case "getloggerconfig":
                    if ((Cmd.ArgIn as string) == NAME) {
                        Cmd.ArgOut = new PrimeFloConfig();
                        result = true;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Stores the port first, then applies it to the device, so the next Connect uses it.
        /// </summary>
        private void SetPort(int port) {
            ConfigFile configFile = new ConfigFile();
            configFile.SetInteger(NAME, "CommPort", port);
            primeFlo.ChangePort(port);
        }

        private int GetPort() {
            ConfigFile configFile = new ConfigFile();
            // Falls back to port 1 when no value is stored.
            return configFile.GetInteger(NAME, "CommPort", 1);
        }

        public void ApplyProperties(object sender, PlugInPropertiesEventArgs e) {
            // Expects the page's control to be the Properties instance built in PropertyPages.
            int port = (e.PWTabPageControl.PropertyPageControl as Properties).GetSelectedPort();
            SetPort(port);
        }

        public IPlugInForm CreateForm(int iPlugInFormID, object objData) {
            return null;
        }

        public PWTabPage[] PropertyPages {
            get { 
                // Builds a new page on each read, preselecting the stored port.
                return new PWTabPage[] { new PWTabPage(NAME, this, new Properties(GetPort())) }; 
            }
        }

        public PWStatusBarPanel[] StatusBarPanels {
            get { return null; }
        }

        public PWToolBar[] ToolBars {
            get { return null; }
        }

        public PWMenuItem[] MenuItems {
            // Always returns the same array built in the constructor.
            get { return menus; }
        }

        public PWContextMenuItem[] ContextMenuItems(string a_strLoggerFamily, PWObject objPWObject) {
            return null;
        }
        #endregion
    }
}
