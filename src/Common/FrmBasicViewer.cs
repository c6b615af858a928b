using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Obneza.Common
{
    /// <summary>
    /// The report viewer's window: the report's parameters and data. Rendering the .rdlc report
    /// and printing it belong to the report viewer, which is not in the build yet; PrintViews
    /// keeps what it is given and shows the window.
    /// </summary>
    public class FrmBasicViewer : Form
    {
        public Dictionary<string, string> RepParameters { get; } = new Dictionary<string, string>();

        public string ReportPath { get; private set; }

        public DataTable ReportData { get; private set; }

        public string DataSourceName { get; private set; }

        public void AddRepParameter(string name, string value)
        {
            RepParameters[name] = value;
        }

        public void PrintViews(string reportPath, string title, DataTable data, string dataSourceName)
        {
            ReportPath = reportPath;
            Text = title;
            ReportData = data;
            DataSourceName = dataSourceName;
            ShowDialog();
        }
    }
}
