/*
 * Tab page that shows and saves one employee's permissions for the WaitCenter module. On load it
 * reads all actions and the employee's actions through Empower, then draws the tree from the
 * top-level WaitCenter rows. Saving collects the checked tree nodes, takes each node's ActionsRow
 * tag and passes the list to UpdateActions for that employee and module.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Obneza.Generic;
using Obneza.Empowerment;
using static Obneza.HsHotelDAL.EmpowermentDataSet;
using System.Collections.Generic;

namespace Obneza.Meal
{
    public class TabPageMeal4WaitEmpower : TabPageEmpowerBase
    {
        private System.ComponentModel.IContainer components = null;

        public TabPageMeal4WaitEmpower()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 加载时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabPageMeal4WaitEmpower_Load(object sender, EventArgs e)
        {
            
            // With no employee, nothing is loaded and empower stays unset.
            if (Emp == null)
            {
                return;
            }
            empower = new Empower();
            actions = empower.GetActions();
            empActions = empower.GetActions(Emp.EmployeeNo);
            // The filter expression picks WaitCenter actions that have no PriorLevelId as the
            // roots of tsvEmpower.
            drawNode("PriorLevelId is null and OperateModule='WaitCenter'",tsvEmpower);
        }

        /// <summary>
        /// Uses the empower object created in Load. A node whose Tag is not an ActionsRow adds null
        /// through 'as'. A failure in UpdateActions is shown in a message instead of being thrown.
        /// </summary>
        public override void saveEmpower(object sender, EventArgs e)
        {
            List<TriStateTreeNode> coll = new List<TriStateTreeNode>();
            coll.AddRange(getCheckedNodes(tsvEmpower.Nodes));
            List<ActionsRow> acoll = new List<ActionsRow>();
            foreach (TriStateTreeNode item in coll)
            {
                acoll.Add(item.Tag as ActionsRow);
            }
            try
            {
                empower.UpdateActions(emp.EmployeeNo, "WaitCenter", acoll);
            }
            catch (Exception ex)
            {
                HshotelMessage.SaveFaltMessage("等位权限保存失败！错误信息：" + ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabPageMeal4WaitEmpower));
            this.pButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "");
            // 
            // tsvEmpower
            // 
            this.tsvEmpower.LineColor = System.Drawing.Color.Black;
            this.tsvEmpower.Size = new System.Drawing.Size(629, 421);
            // 
            // pButtons
            // 
            this.pButtons.Location = new System.Drawing.Point(0, 391);
            this.pButtons.Size = new System.Drawing.Size(629, 30);
            // 
            // TabPageMeal4WaitEmpower
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(234, 242, 253);
            this.ClientSize = new System.Drawing.Size(629, 421);
            this.Name = "TabPageMeal4WaitEmpower";
            this.Load += new System.EventHandler(this.TabPageMeal4WaitEmpower_Load);
            this.pButtons.ResumeLayout(false);
            this.pButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
