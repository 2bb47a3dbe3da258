// Stand-in for the PrimeWorks host program: it loads the plug-ins of the assembly named on its command
// line, puts their menu items and property pages in its window, and lists the logging functions that
// its database holds.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PrimeWorks.CommonData;
using PrimeWorks.DataBaseLibrary;
using PrimeWorks.PlugIn;

namespace PrimeWorks {
    public class HostForm : Form, IHostBI {
        readonly DataBase database = new DataBase();
        readonly List<IPlugBI> plugIns = new List<IPlugBI>();
        readonly ListBox listFunctions = new ListBox();

        [STAThread]
        static void Main(string[] args) {
            Application.Run(new HostForm(args[0]));
        }

        public HostForm(string plugInPath) {
            MenuStrip menu = new MenuStrip();
            foreach (Type type in Assembly.LoadFrom(plugInPath).GetTypes().Where(t => t.IsClass && typeof(IPlugBI).IsAssignableFrom(t))) {
                IPlugBI plugIn = (IPlugBI)Activator.CreateInstance(type);
                plugIn.Host = this;
                plugIn.Init();
                plugIns.Add(plugIn);
                ToolStripMenuItem family = new ToolStripMenuItem(plugIn.Name);
                family.DropDownItems.AddRange(plugIn.MenuItems);
                // Added after the plug-in's own handlers, so the list shows what a command saved.
                foreach (PWMenuItem item in plugIn.MenuItems) {
                    item.Click += delegate { ListFunctions(); };
                }
                menu.Items.Add(family);
            }
            menu.Items.Add("Properties...", null, Properties_Click);
            listFunctions.Dock = DockStyle.Fill;
            Controls.Add(listFunctions);
            Controls.Add(menu);
            MainMenuStrip = menu;
            ClientSize = new Size(640, 300);
            Text = "PrimeWorks";
        }

        public Form MainForm {
            get { return this; }
        }

        public AppInfo GetAppInfo() {
            return new AppInfo(database);
        }

        /// <summary>
        /// Shows every plug-in's property pages; OK hands each page back to its plug-in.
        /// </summary>
        void Properties_Click(object sender, EventArgs e) {
            PWTabPage[] pages = plugIns.SelectMany(plugIn => plugIn.PropertyPages ?? new PWTabPage[0]).ToArray();
            using (Form dialog = new Form()) {
                TabControl tabs = new TabControl();
                tabs.Dock = DockStyle.Fill;
                tabs.TabPages.AddRange(pages);
                Button ok = new Button();
                ok.Text = "OK";
                ok.Dock = DockStyle.Bottom;
                ok.DialogResult = DialogResult.OK;
                dialog.Controls.Add(tabs);
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                dialog.Text = "Properties";
                if (dialog.ShowDialog(this) == DialogResult.OK) {
                    foreach (PWTabPage page in pages) {
                        page.PlugIn.ApplyProperties(this, new PlugInPropertiesEventArgs(page));
                    }
                }
            }
        }

        void ListFunctions() {
            listFunctions.Items.Clear();
            foreach (LoggingFunction function in database.LoggingFunctions) {
                listFunctions.Items.Add(string.Format("{0}   {1}   from {2:g}   every {3}   {4} values   {5}", function.SiteName, function.Name,
                    function.LoggedData.Keys.FirstOrDefault(), function.DataInterval, function.LoggedData.Count, function.DataUnits));
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e) {
            plugIns.ForEach(plugIn => plugIn.Term());
            base.OnFormClosed(e);
        }
    }
}
