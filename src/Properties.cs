/*
 * Property page for choosing the device's serial port: the constructor lists the machine's port
 * names and preselects the stored number as "COMn", and GetSelectedPort turns the chosen name back
 * into a number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace Valmebex.Meters.PrimeFlo.UI {
    public class Properties : UserControl {
        private IContainer components;
        private ComboBox comboBox1;
        private Label label1;

        public Properties(int intport) {
            InitializeComponent();
            comboBox1.Items.AddRange(SerialPort.GetPortNames());
            // If "COMn" is not among the listed ports, no item ends up selected.
            comboBox1.SelectedItem = string.Format("COM{0}", intport);
        }
        public int GetSelectedPort() {
            int port = 1;
            // "COM12" yields 12; text that does not parse, such as an empty selection, makes
            // TryParse set port to 0, not 1.
            int.TryParse(comboBox1.Text.Replace("COM", "").Trim(), out port);
            return port;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Properties));
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.Name = "comboBox1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Properties
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox1);
            this.Name = "Properties";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
