// Stand-in for Grid++Report's print viewer (AxgrproLib.AxGRPrintViewer, an ActiveX control).
// Start generates the report it is given and shows it: a tab with the parameters and a grid for
// the records of the report and of each subreport; its 打印 button prints the report (see
// grproLib). Stop empties it.
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using grproLib;

namespace AxgrproLib
{
    public class AxGRPrintViewer : UserControl, ISupportInitialize
    {
        private readonly TabControl tabs = new TabControl();
        private readonly ToolStrip toolStrip = new ToolStrip();

        public AxGRPrintViewer()
        {
            tabs.Name = "tabs";
            tabs.Dock = DockStyle.Fill;
            ToolStripButton print = new ToolStripButton("打印");
            print.Name = "btnPrint";
            print.Click += delegate
            {
                if (Report != null)
                {
                    Report.Print(true);
                }
            };
            toolStrip.Items.Add(print);
            Controls.Add(tabs);
            Controls.Add(toolStrip);
        }

        public GridppReport Report { get; set; }

        /// <summary>
        /// The ActiveX control's saved state from the designer: nothing is kept.
        /// </summary>
        public AxHost.State OcxState { get; set; }

        public void Start()
        {
            Stop();
            if (Report == null)
            {
                return;
            }
            Report.Generate(GRReportDisplayMode.grdmScreenView);
            AddTab("参数", Report.ParameterTable());
            foreach (KeyValuePair<string, DataTable> recordset in Report.Recordsets())
            {
                if (recordset.Value.Columns.Count > 0)
                {
                    AddTab(recordset.Key, recordset.Value);
                }
            }
        }

        public void Stop()
        {
            tabs.TabPages.Clear();
        }

        private void AddTab(string name, DataTable table)
        {
            TabPage page = new TabPage(name);
            page.Name = name;
            DataGridView grid = new DataGridView();
            grid.Name = "grid" + name;
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.DataSource = table;
            page.Controls.Add(grid);
            tabs.TabPages.Add(page);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
