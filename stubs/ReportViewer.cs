// Stand-in for Microsoft's ReportViewer (Microsoft.Reporting.WinForms) and its local reports
// (.rdlc). The .rdlc layout is not read: RefreshReport shows the report's parameters and the rows
// of its data sources in grids; PrintDialog (and the viewer's 打印 button) prints the report's
// name, parameters and rows as a text file in the Print folder beside the program (PrintFolder).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using StandIns;

namespace Microsoft.Reporting.WinForms
{
    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values = new StringCollection();
            Values.Add(value);
        }

        public string Name { get; set; }
        public StringCollection Values { get; private set; }
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, object dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    public class LocalReport
    {
        private readonly List<ReportParameter> parameters = new List<ReportParameter>();

        public LocalReport()
        {
            DataSources = new ReportDataSourceCollection();
        }

        public string ReportPath { get; set; }
        public string DisplayName { get; set; }
        public ReportDataSourceCollection DataSources { get; private set; }

        public void SetParameters(ReportParameter parameter)
        {
            SetParameters(new[] { parameter });
        }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (ReportParameter parameter in parameters)
            {
                this.parameters.RemoveAll(p => p.Name == parameter.Name);
                this.parameters.Add(parameter);
            }
        }

        internal IList<ReportParameter> Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        /// A data source's rows as a table (a DataTable, a DataView or a list of objects).
        /// </summary>
        internal static DataTable Rows(ReportDataSource source)
        {
            if (source.Value is DataTable)
            {
                return (DataTable)source.Value;
            }
            if (source.Value is DataView)
            {
                return ((DataView)source.Value).ToTable();
            }
            DataTable table = new DataTable(source.Name);
            IEnumerable items = source.Value as IEnumerable;
            if (items != null)
            {
                foreach (object item in items)
                {
                    if (table.Columns.Count == 0)
                    {
                        foreach (var property in item.GetType().GetProperties())
                        {
                            table.Columns.Add(property.Name);
                        }
                    }
                    table.Rows.Add(item.GetType().GetProperties().Select(p => p.GetValue(item, null)).ToArray());
                }
            }
            return table;
        }
    }

    /// <summary>
    /// Holds only the path and URL: nothing here reaches a report server, and RefreshReport and
    /// PrintDialog read LocalReport alone.
    /// </summary>
    public class ServerReport
    {
        public string ReportPath { get; set; }
        public Uri ReportServerUrl { get; set; }
    }

    public class ReportViewer : UserControl
    {
        private readonly TabControl tabs = new TabControl();
        private readonly ToolStrip toolStrip = new ToolStrip();

        public ReportViewer()
        {
            LocalReport = new LocalReport();
            ServerReport = new ServerReport();
            tabs.Name = "tabs";
            tabs.Dock = DockStyle.Fill;
            ToolStripButton print = new ToolStripButton("打印");
            print.Name = "btnPrint";
            print.Click += delegate { PrintDialog(); };
            toolStrip.Items.Add(print);
            Controls.Add(tabs);
            Controls.Add(toolStrip);
        }

        public LocalReport LocalReport { get; private set; }
        public ServerReport ServerReport { get; private set; }

        public void RefreshReport()
        {
            tabs.TabPages.Clear();
            DataTable parameters = new DataTable("参数");
            parameters.Columns.Add("参数");
            parameters.Columns.Add("值");
            foreach (ReportParameter parameter in LocalReport.Parameters)
            {
                parameters.Rows.Add(parameter.Name, string.Join(",", parameter.Values.Cast<string>()));
            }
            AddTab("参数", parameters);
            foreach (ReportDataSource source in LocalReport.DataSources)
            {
                AddTab(source.Name, LocalReport.Rows(source));
            }
        }

        /// <summary>
        /// Unlike the real viewer, no print dialog is shown and OK comes back every time, so a
        /// caller's cancel branch is never taken; the text file is written at once.
        /// </summary>
        public DialogResult PrintDialog()
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine("报表: " + LocalReport.ReportPath);
            foreach (ReportParameter parameter in LocalReport.Parameters)
            {
                text.AppendLine("参数 " + parameter.Name + ": " + string.Join(",", parameter.Values.Cast<string>()));
            }
            foreach (ReportDataSource source in LocalReport.DataSources)
            {
                DataTable table = LocalReport.Rows(source);
                text.AppendLine("数据 " + source.Name + " " + table.Rows.Count + " 行: " + string.Join(" | ", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                foreach (DataRow row in table.Rows)
                {
                    text.AppendLine("  " + string.Join(" | ", row.ItemArray.Select(grproLib.GridppReport.Format)));
                }
            }
            PrintFolder.Write(LocalReport.ReportPath, text.ToString());
            return DialogResult.OK;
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
    }
}
