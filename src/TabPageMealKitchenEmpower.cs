/*
 * Edits which MealKitchen actions an employee holds, using the permission tree, data fields and
 * helpers inherited from TabPageEmpowerBase. Load reads all actions and the employee's actions,
 * then draws the module's tree. saveEmpower collects the checked nodes' action rows and passes
 * them to UpdateActions for this employee and module. Load must run with Emp set before saving,
 * since Load is where empower is created.
 */
namespace Obneza.Meal
{
    using Obneza.Empowerment;
    using Obneza.Generic;
    using Obneza.HsHotelDAL;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    ///     餐饮预订权限设置选项卡窗口
    /// </summary>
    public class TabPageMealKitchenEmpower : TabPageEmpowerBase
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///     清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        ///     设计器支持所需的方法 - 不要
        ///     使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabPageMealKitchenEmpower));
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
            // 
            // TabPageMealKitchenEmpower
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(253)))));
            this.ClientSize = new System.Drawing.Size(625, 446);
            this.Name = "TabPageMealKitchenEmpower";
            this.Load += new System.EventHandler(this.TabPageMealKitchenEmpower_Load);
            this.pButtons.ResumeLayout(false);
            this.pButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        /// <summary>
        /// Saves the empower.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        public override void saveEmpower(object sender, EventArgs e)
        {
            List<TriStateTreeNode> nodes = new List<TriStateTreeNode>();
            // Checked nodes come from the whole tree, and each node's Tag carries the ActionsRow
            // it stands for.
            nodes.AddRange(getCheckedNodes(tsvEmpower.Nodes));

            List<EmpowermentDataSet.ActionsRow> newActions = new List<Obneza.HsHotelDAL.EmpowermentDataSet.ActionsRow>();
            foreach (TriStateTreeNode node in nodes)
            {
                // The as cast yields null for a Tag that is not an ActionsRow, so such a node adds
                // a null entry.
                newActions.Add(node.Tag as EmpowermentDataSet.ActionsRow);
            }

            try
            {
                // The module key matches the one in Load's drawNode filter, so the saved set
                // covers the same actions that were shown.
                empower.UpdateActions(Emp.EmployeeNo, "MealKitchen", newActions);
            }
            catch (Exception e1)
            {
                HshotelMessage.SaveFaltMessage("餐饮预订权限保存失败！错误信息：" + e1.Message);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TabPageMealKitchenEmpower" /> class.
        /// </summary>
        public TabPageMealKitchenEmpower()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles the Load event of the TabPageMealKitchenEmpower control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void TabPageMealKitchenEmpower_Load(object sender, EventArgs e)
        {
            // Without an employee nothing is loaded and the tree stays empty; empower also stays
            // unassigned here.
            if (Emp == null)
            {
                return;
            }

            empower = new Empower();
            actions = empower.GetActions();
            empActions = empower.GetActions(Emp.EmployeeNo);

            // DataTable filter expression selecting rows with a null PriorLevelId in module
            // MealKitchen, drawn into tsvEmpower.
            drawNode("PriorLevelId is null and OperateModule='MealKitchen'", tsvEmpower);
        }
    }
}
