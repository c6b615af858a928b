namespace Obneza.Meal
{
    partial class UserDataWindowTree
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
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

        #region Windows Form

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserDataWindowTree));
            this.dw_printbill = new Sybase.DataWindow.DataWindowControl();
            this.tv_printbill = new System.Windows.Forms.TreeView();
            this.labeltimes = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // dw_printbill
            // 
            this.dw_printbill.DataWindowObject = "";
            this.dw_printbill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dw_printbill.Icon = ((System.Drawing.Icon)(resources.GetObject("dw_printbill.Icon")));
            this.dw_printbill.LibraryList = "";
            this.dw_printbill.Location = new System.Drawing.Point(0, 0);
            this.dw_printbill.Name = "dw_printbill";
            this.dw_printbill.ScrollBars = Sybase.DataWindow.DataWindowScrollBars.Both;
            this.dw_printbill.Size = new System.Drawing.Size(438, 650);
            this.dw_printbill.TabIndex = 0;
            // 
            // tv_printbill
            // 
            this.tv_printbill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tv_printbill.Location = new System.Drawing.Point(0, 0);
            this.tv_printbill.Name = "tv_printbill";
            this.tv_printbill.Size = new System.Drawing.Size(438, 650);
            this.tv_printbill.TabIndex = 1;
            // 
            // labeltimes
            // 
            this.labeltimes.BackColor = System.Drawing.Color.White;
            this.labeltimes.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labeltimes.ForeColor = System.Drawing.Color.Red;
            this.labeltimes.Location = new System.Drawing.Point(383, 40);
            this.labeltimes.Name = "labeltimes";
            this.labeltimes.Size = new System.Drawing.Size(31, 21);
            this.labeltimes.TabIndex = 2;
            this.labeltimes.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // UserDataWindowTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(253)))));
            this.Controls.Add(this.labeltimes);
            this.Controls.Add(this.dw_printbill);
            this.Controls.Add(this.tv_printbill);
            this.Name = "UserDataWindowTree";
            this.Size = new System.Drawing.Size(438, 650);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UserDataWindowTree_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion
        public Sybase.DataWindow.DataWindowControl dw_printbill;
        public System.Windows.Forms.TreeView tv_printbill;
        public System.Windows.Forms.Label labeltimes;
    }
}
