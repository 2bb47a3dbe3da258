/*
 * Dialog that lists read-back blocks, one row each with the block kept in the row's Tag.
 * Double-clicking a row renames its site in both the row and the block. Save checks every name and
 * asks about duplicates before raising SaveData with the list and the user's choice, then closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PrimeWorks.CommonData;
using PrimeWorks.CommonLib;
using PrimeWorks.DataBaseLibrary;
using Valmebex.Utilities;

namespace Valmebex.Meters.PrimeFlo.UI {
    public partial class SaveDataForm : Form {
        /// <summary>
        /// blnSaveDuplicates is true only when the user answered Yes to the duplicates prompt.
        /// </summary>
        public delegate void SaveDelegate(List<PrimeFloStorage> deviceStorage,bool blnSaveDuplicates);

        public event SaveDelegate SaveData;
        /// <summary>
        /// The caller's own list, so renames change the caller's storage objects directly.
        /// </summary>
        private List<PrimeFloStorage> m_deviceStorage;

        public SaveDataForm(List<PrimeFloStorage> deviceStorage) {
            InitializeComponent();
            m_deviceStorage = deviceStorage;
            m_deviceStorage.ForEach(delegate(PrimeFloStorage block) {
                // Column order matches the designer: site, date, time, physical quantity as Type,
                // interval.
                ListViewItem item = new ListViewItem(new string[] { block.Config.SiteName, block.Config.StartDate.ToShortDateString(), block.Config.StartTime.ToString(), block.Config.PhysicalQuantity, block.Config.Interval.ToString() });
                item.Tag = block;
                listData.Items.Add(item);
            });
        }


        private void listData_MouseDoubleClick(object sender, MouseEventArgs e) {
            ListViewHitTestInfo info = listData.HitTest(e.X, e.Y);
            if (info.Item != null) {
                // The dialog opens seeded with the current name; on OK the row text and the tagged
                // block's SiteName are both updated, keeping them in step.
                using (TextInput inputDialog = new TextInput(info.Item.Text)) {
                    if (inputDialog.ShowDialog(this) == DialogResult.OK) {
                        info.Item.Text = inputDialog.InputText;
                        (info.Item.Tag as PrimeFloStorage).Config.SiteName = info.Item.Text;
                    }
                }
            }
        }

        private void btnSave_Click(object sender, EventArgs e) {
            if (m_deviceStorage.Count > 0) {
                bool emptysitename = false;
                bool illegalSiteName = false;
                bool duplicates = false;
                // Every block is checked before any message, so each kind of problem is reported
                // once; the ref call can change only the local copy, not the block's name.
                m_deviceStorage.ForEach(delegate(PrimeFloStorage block) {
                    string sitename = block.Config.SiteName;
                    if (sitename=="") {
                        emptysitename = true;
                    }
                    if (!DataBase.IsLegalPWObjectName(ref sitename)) {
                        illegalSiteName = true;
                    }
                    if (block.Duplicate) {
                        duplicates = true;
                    }
                });
                // Empty names are reported before illegal ones, and either one returns without
                // closing so the user can fix names.
                if (emptysitename) {
                    MessageBox.Show(Language.srEmptySiteName);
                    return;
                }
                if (illegalSiteName) {
                    MessageBox.Show(Language.srIllegalChars);
                    return;
                }
                // Defaults to No, so without any duplicates the handler receives false.
                DialogResult dr = DialogResult.No;
                if (duplicates) {
                    dr = MessageBox.Show(Language.srDuplicates, "",MessageBoxButtons.YesNo);
                }
                SaveData(m_deviceStorage,dr==DialogResult.Yes);
            } else {
                MessageBox.Show(Language.srNoData);
            }
            // Closes after a save and after the no-data message.
            Close();
        }
    }
}
