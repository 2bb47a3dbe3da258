// Stand-in for the PrimeWorks host's plug-in interface: only the members that the plug-in uses.
using System;
using System.Windows.Forms;
using PrimeWorks.CommonData;

namespace PrimeWorks.PlugIn {
    public interface IPlugBI {
        string PlugID { get; }
        string Name { get; }
        string Version { get; }
        IHostBI Host { get; set; }
        void Init();
        void Term();
        bool Support(string Action);
        bool Exec(PlugCmd Cmd);
        void ApplyProperties(object sender, PlugInPropertiesEventArgs e);
        IPlugInForm CreateForm(int iPlugInFormID, object objData);
        PWTabPage[] PropertyPages { get; }
        PWStatusBarPanel[] StatusBarPanels { get; }
        PWToolBar[] ToolBars { get; }
        PWMenuItem[] MenuItems { get; }
        PWContextMenuItem[] ContextMenuItems(string a_strLoggerFamily, PWObject objPWObject);
    }

    public interface IHostBI {
        Form MainForm { get; }
        AppInfo GetAppInfo();
    }

    public class AppInfo {
        public AppInfo(object database) {
            Database = database;
        }

        public object Database { get; private set; }
    }

    public class PlugCmd {
        public PlugCmd(string cmd, object argIn) {
            Cmd = cmd;
            ArgIn = argIn;
        }

        public string Cmd { get; private set; }
        public object ArgIn { get; private set; }
        public object ArgOut { get; set; }
    }

    public class PWMenuItem : ToolStripMenuItem {
        public PWMenuItem(string text, string loggerFamily, IPlugBI plugIn) : base(text) {
        }
    }

    public class PWTabPage : TabPage {
        public PWTabPage(string name, IPlugBI plugIn, Control propertyPageControl) : base(name) {
            PlugIn = plugIn;
            PropertyPageControl = propertyPageControl;
            Controls.Add(propertyPageControl);
        }

        public IPlugBI PlugIn { get; private set; }
        public Control PropertyPageControl { get; private set; }
    }

    public class PlugInPropertiesEventArgs : EventArgs {
        public PlugInPropertiesEventArgs(PWTabPage page) {
            PWTabPageControl = page;
        }

        public PWTabPage PWTabPageControl { get; private set; }
    }

    public interface IPlugInForm { }
    public class PWStatusBarPanel { }
    public class PWToolBar { }
    public class PWContextMenuItem { }
}
