/*
 * Hosts the permission pages for one employee at a time. A combo box of employees is docked at the
 * top and filled when the form loads. Each time the selection changes, the open pages are closed,
 * and every factory builds a fresh page bound to the chosen employee. Each page is titled with the
 * entry at the same index in titles.
 */
using System;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.HsHotelDAL;

namespace Obneza.Empowerment
{
    /// <summary>
    /// The permissions window: pick an employee, and the permission pages open for that employee.
    /// </summary>
    public class FrmEmpowerPages : FrmTabPages
    {
        private readonly ComboBox cbEmployees = new ComboBox();
        /// <summary>
        /// Each selection calls these factories, so every employee gets new page instances.
        /// </summary>
        private readonly Func<TabPageEmpowerBase>[] createPages;
        /// <summary>
        /// This array must have at least as many entries as createPages, or ShowEmployee throws
        /// when it reaches a missing title.
        /// </summary>
        private readonly string[] titles;

        public FrmEmpowerPages(string[] titles, params Func<TabPageEmpowerBase>[] createPages) : base("权限设置")
        {
            this.titles = titles;
            this.createPages = createPages;
            cbEmployees.Dock = DockStyle.Top;
            cbEmployees.DropDownStyle = ComboBoxStyle.DropDownList;
            cbEmployees.DisplayMember = "EmployeeName";
            cbEmployees.SelectedIndexChanged += delegate { ShowEmployee(); };
            Controls.Add(cbEmployees);
            // Binding the list selects an item, which raises SelectedIndexChanged and opens the
            // pages for that employee.
            Load += delegate { cbEmployees.DataSource = new Employee().GetEmployees(false); };
        }

        /// <summary>
        /// The pages open afresh for the employee chosen.
        /// </summary>
        private void ShowEmployee()
        {
            System.Data.DataRowView selected = cbEmployees.SelectedItem as System.Data.DataRowView;
            if (selected == null)
            {
                return;
            }
            // Closes the previous employee's pages before the new ones are added.
            ClosePages();
            for (int i = 0; i < createPages.Length; i++)
            {
                TabPageEmpowerBase page = createPages[i]();
                page.Emp = (EmployeeDataSet.EmployeesRow)selected.Row;
                AddPage(titles[i], page);
            }
        }

        public void SelectEmployee(string employeeNo)
        {
            foreach (object item in cbEmployees.Items)
            {
                // The loop does not stop at a match, so if employee numbers repeat, the last match
                // is selected. If there is no match, the selection stays as it was. Items exist
                // only after Load has bound the list.
                if (((EmployeeDataSet.EmployeesRow)((System.Data.DataRowView)item).Row).EmployeeNo == employeeNo)
                {
                    cbEmployees.SelectedItem = item;
                }
            }
        }
    }
}
