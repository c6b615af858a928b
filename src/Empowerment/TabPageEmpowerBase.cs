using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Obneza.Generic;
using Obneza.HsHotelDAL;

namespace Obneza.Empowerment
{
    /// <summary>
    /// A permission page of the settings window: the tree of a module's actions for one employee
    /// (Emp), ticked where the employee holds the action; Save writes the ticked ones (saveEmpower).
    /// </summary>
    public class TabPageEmpowerBase : Form
    {
        private System.ComponentModel.IContainer components = new System.ComponentModel.Container();
        protected ImageList imageList1;
        protected TreeView tsvEmpower;
        protected Panel pButtons;
        protected SButtonEx btnOk;
        protected SButtonEx btnCancel;

        protected EmployeeDataSet.EmployeesRow emp;
        protected Empower empower = new Empower();
        protected EmpowermentDataSet.ActionsDataTable actions;
        protected EmpowermentDataSet.ActionsDataTable empActions;
        private bool checking;

        /// <summary>
        /// The employee whose permissions the page shows; set before the page is shown.
        /// </summary>
        public EmployeeDataSet.EmployeesRow Emp
        {
            get { return emp; }
            set { emp = value; }
        }

        public TabPageEmpowerBase()
        {
            imageList1 = new ImageList(components);
            tsvEmpower = new TreeView();
            pButtons = new Panel();
            btnOk = new SButtonEx();
            btnCancel = new SButtonEx();
            pButtons.SuspendLayout();
            SuspendLayout();
            tsvEmpower.Name = "tsvEmpower";
            tsvEmpower.CheckBoxes = true;
            tsvEmpower.Dock = DockStyle.Fill;
            tsvEmpower.AfterCheck += new TreeViewEventHandler(tsvEmpower_AfterCheck);
            btnOk.Name = "btnOk";
            btnOk.Text = "保存(&S)";
            btnOk.Size = new Size(75, 25);
            btnOk.Location = new Point(5, 3);
            btnOk.Click += new EventHandler(saveEmpower);
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "关闭(&C)";
            btnCancel.Size = new Size(75, 25);
            btnCancel.Location = new Point(85, 3);
            btnCancel.Click += delegate { Close(); };
            pButtons.Name = "pButtons";
            pButtons.Dock = DockStyle.Bottom;
            pButtons.Height = 30;
            pButtons.Controls.Add(btnOk);
            pButtons.Controls.Add(btnCancel);
            Controls.Add(tsvEmpower);
            Controls.Add(pButtons);
            pButtons.ResumeLayout(false);
            ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public virtual void saveEmpower(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Adds the actions that match the filter, each with its branch below (PriorLevelId), ticked
        /// where the employee holds them.
        /// </summary>
        protected void drawNode(string filter, TreeView tree)
        {
            tree.Nodes.Clear();
            drawNode(filter, tree.Nodes);
        }

        private void drawNode(string filter, TreeNodeCollection nodes)
        {
            foreach (EmpowermentDataSet.ActionsRow action in actions.Select(filter, "ControlName"))
            {
                TriStateTreeNode node = new TriStateTreeNode(action.ActionName);
                node.Tag = action;
                node.Checked = empActions != null && empActions.FindById(action.Id) != null;
                nodes.Add(node);
                drawNode("PriorLevelId = '" + action.Id + "'", node.Nodes);
            }
        }

        /// <summary>
        /// The ticked nodes of the tree, at every level.
        /// </summary>
        protected List<TriStateTreeNode> getCheckedNodes(TreeNodeCollection nodes)
        {
            List<TriStateTreeNode> found = new List<TriStateTreeNode>();
            foreach (TreeNode node in nodes)
            {
                if (node.Checked && node is TriStateTreeNode)
                {
                    found.Add((TriStateTreeNode)node);
                }
                found.AddRange(getCheckedNodes(node.Nodes));
            }
            return found;
        }

        /// <summary>
        /// A ticked node ticks its branch and the nodes above it; an unticked one unticks its branch.
        /// </summary>
        private void tsvEmpower_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (checking)
            {
                return;
            }
            checking = true;
            SetBranch(e.Node.Nodes, e.Node.Checked);
            for (TreeNode parent = e.Node.Parent; e.Node.Checked && parent != null; parent = parent.Parent)
            {
                parent.Checked = true;
            }
            checking = false;
        }

        private static void SetBranch(TreeNodeCollection nodes, bool isChecked)
        {
            foreach (TreeNode node in nodes)
            {
                node.Checked = isChecked;
                SetBranch(node.Nodes, isChecked);
            }
        }
    }
}
