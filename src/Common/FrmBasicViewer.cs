using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;

namespace Obneza.Common
{
    /// <summary>
    /// The report viewer window: rvPrint shows a local report (.rdlc) with the parameters added by
    /// AddRepParameter and one table of rows. Forms that show a report of their own derive from it.
    /// </summary>
    public class FrmBasicViewer : Form
    {
        protected ReportViewer rvPrint;
        private readonly List<ReportParameter> parameters = new List<ReportParameter>();

        public FrmBasicViewer()
        {
            rvPrint = new ReportViewer();
            rvPrint.Name = "rvPrint";
            rvPrint.Dock = DockStyle.Fill;
            Controls.Add(rvPrint);
            ClientSize = new System.Drawing.Size(800, 600);
            StartPosition = FormStartPosition.CenterScreen;
            ColorPlan.SetFrmColor(this);
        }

        public void AddRepParameter(string name, string value)
        {
            parameters.Add(new ReportParameter(name, value));
        }

        /// <summary>
        /// Shows the report reportName (a path under the program's folder) titled title, with the
        /// rows of table as its data source dataSourceName; the viewer prints it.
        /// </summary>
        public void PrintViews(string reportName, string title, DataTable table, string dataSourceName)
        {
            Text = title;
            rvPrint.LocalReport.ReportPath = Application.StartupPath + "\\" + reportName;
            rvPrint.LocalReport.DataSources.Clear();
            rvPrint.LocalReport.DataSources.Add(new ReportDataSource(dataSourceName, table));
            rvPrint.LocalReport.SetParameters(parameters);
            rvPrint.RefreshReport();
            ShowDialog();
        }
    }
}
