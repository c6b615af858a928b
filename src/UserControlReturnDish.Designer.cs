namespace Obneza.Meal
{
    partial class UserControlReturnDish
    {
        /// <summary>必需的设计器变量</summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>清理所有正在使用的资源</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>设计器支持所需的方法</summary>
        private void InitializeComponent()
        {
            this.lbNumber = new System.Windows.Forms.Label();
            this.lbFoodNo = new System.Windows.Forms.Label();
            this.lbFoodName = new System.Windows.Forms.Label();
            this.lbQuantity = new System.Windows.Forms.Label();
            this.btnMinus = new System.Windows.Forms.Button();
            this.btnPlus = new System.Windows.Forms.Button();
            this.txtReturnDishQuantity = new System.Windows.Forms.TextBox();
            this.lbRemark = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.picRepeal = new System.Windows.Forms.PictureBox();
            this.lbSuitId = new System.Windows.Forms.Label();
            this.lbIsChange = new System.Windows.Forms.Label();
            this.lbChangeReturnQuantity = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picRepeal)).BeginInit();
            this.SuspendLayout();
            // 
            // lbNumber
            // 
            this.lbNumber.AutoSize = true;
            this.lbNumber.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbNumber.Location = new System.Drawing.Point(8, 13);
            this.lbNumber.Name = "lbNumber";
            this.lbNumber.Size = new System.Drawing.Size(15, 14);
            this.lbNumber.TabIndex = 0;
            this.lbNumber.Text = "1";
            // 
            // lbFoodNo
            // 
            this.lbFoodNo.AutoSize = true;
            this.lbFoodNo.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbFoodNo.Location = new System.Drawing.Point(45, 13);
            this.lbFoodNo.Name = "lbFoodNo";
            this.lbFoodNo.Size = new System.Drawing.Size(47, 14);
            this.lbFoodNo.TabIndex = 1;
            this.lbFoodNo.Text = "10001";
            // 
            // lbFoodName
            // 
            this.lbFoodName.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbFoodName.Location = new System.Drawing.Point(119, 13);
            this.lbFoodName.Name = "lbFoodName";
            this.lbFoodName.Size = new System.Drawing.Size(113, 14);
            this.lbFoodName.TabIndex = 2;
            this.lbFoodName.Text = "毛家红烧肉";
            // 
            // lbQuantity
            // 
            this.lbQuantity.AutoSize = true;
            this.lbQuantity.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbQuantity.Location = new System.Drawing.Point(238, 13);
            this.lbQuantity.Name = "lbQuantity";
            this.lbQuantity.Size = new System.Drawing.Size(30, 14);
            this.lbQuantity.TabIndex = 3;
            this.lbQuantity.Text = "0份";
            // 
            // btnMinus
            // 
            this.btnMinus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMinus.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Bold);
            this.btnMinus.Location = new System.Drawing.Point(400, 0);
            this.btnMinus.Name = "btnMinus";
            this.btnMinus.Size = new System.Drawing.Size(34, 34);
            this.btnMinus.TabIndex = 1;
            this.btnMinus.Text = "-";
            this.btnMinus.UseVisualStyleBackColor = true;
            this.btnMinus.Click += new System.EventHandler(this.btnMinus_Click);
            // 
            // btnPlus
            // 
            this.btnPlus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPlus.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPlus.Location = new System.Drawing.Point(477, 0);
            this.btnPlus.Name = "btnPlus";
            this.btnPlus.Size = new System.Drawing.Size(38, 34);
            this.btnPlus.TabIndex = 2;
            this.btnPlus.Text = "+";
            this.btnPlus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnPlus.UseVisualStyleBackColor = true;
            this.btnPlus.Click += new System.EventHandler(this.btnPlus_Click);
            // 
            // txtReturnDishQuantity
            // 
            this.txtReturnDishQuantity.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtReturnDishQuantity.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtReturnDishQuantity.Location = new System.Drawing.Point(441, 5);
            this.txtReturnDishQuantity.MaxLength = 3;
            this.txtReturnDishQuantity.Name = "txtReturnDishQuantity";
            this.txtReturnDishQuantity.Size = new System.Drawing.Size(30, 29);
            this.txtReturnDishQuantity.TabIndex = 0;
            this.txtReturnDishQuantity.TextChanged += new System.EventHandler(this.txtReturnDishQuantity_TextChanged);
            this.txtReturnDishQuantity.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtReturnDishQuantity_KeyPress);
            // 
            // lbRemark
            // 
            this.lbRemark.BackColor = System.Drawing.Color.Transparent;
            this.lbRemark.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbRemark.Location = new System.Drawing.Point(288, 0);
            this.lbRemark.Name = "lbRemark";
            this.lbRemark.Size = new System.Drawing.Size(95, 32);
            this.lbRemark.TabIndex = 7;
            this.lbRemark.Text = "备注";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(-1, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(521, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "--------------------------------------------------------------------------------------";
            // 
            // picRepeal
            // 
            this.picRepeal.BackgroundImage = global::Obneza.Meal.Properties.Resources.return_40_695652173913px_1157313_easyicon_net;
            this.picRepeal.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picRepeal.ErrorImage = null;
            this.picRepeal.Location = new System.Drawing.Point(539, 8);
            this.picRepeal.Name = "picRepeal";
            this.picRepeal.Size = new System.Drawing.Size(28, 24);
            this.picRepeal.TabIndex = 9;
            this.picRepeal.TabStop = false;
            this.picRepeal.Click += new System.EventHandler(this.picRepeal_Click);
            // 
            // lbSuitId
            // 
            this.lbSuitId.AutoSize = true;
            this.lbSuitId.Location = new System.Drawing.Point(38, 81);
            this.lbSuitId.Name = "lbSuitId";
            this.lbSuitId.Size = new System.Drawing.Size(29, 12);
            this.lbSuitId.TabIndex = 10;
            this.lbSuitId.Text = "0000";
            // 
            // lbIsChange
            // 
            this.lbIsChange.AutoSize = true;
            this.lbIsChange.Location = new System.Drawing.Point(102, 81);
            this.lbIsChange.Name = "lbIsChange";
            this.lbIsChange.Size = new System.Drawing.Size(35, 12);
            this.lbIsChange.TabIndex = 11;
            this.lbIsChange.Text = "False";
            // 
            // lbChangeReturnQuantity
            // 
            this.lbChangeReturnQuantity.AutoSize = true;
            this.lbChangeReturnQuantity.Location = new System.Drawing.Point(194, 81);
            this.lbChangeReturnQuantity.Name = "lbChangeReturnQuantity";
            this.lbChangeReturnQuantity.Size = new System.Drawing.Size(11, 12);
            this.lbChangeReturnQuantity.TabIndex = 12;
            this.lbChangeReturnQuantity.Text = "1";
            // 
            // UserControlReturnDish
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lbChangeReturnQuantity);
            this.Controls.Add(this.lbIsChange);
            this.Controls.Add(this.lbSuitId);
            this.Controls.Add(this.picRepeal);
            this.Controls.Add(this.lbRemark);
            this.Controls.Add(this.txtReturnDishQuantity);
            this.Controls.Add(this.btnPlus);
            this.Controls.Add(this.btnMinus);
            this.Controls.Add(this.lbQuantity);
            this.Controls.Add(this.lbFoodName);
            this.Controls.Add(this.lbFoodNo);
            this.Controls.Add(this.lbNumber);
            this.Controls.Add(this.label1);
            this.Name = "UserControlReturnDish";
            this.Size = new System.Drawing.Size(523, 40);
            this.Load += new System.EventHandler(this.UserControlReturnDish_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picRepeal)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lbNumber;
        private System.Windows.Forms.Label lbFoodNo;
        private System.Windows.Forms.Label lbFoodName;
        private System.Windows.Forms.Label lbQuantity;
        private System.Windows.Forms.Button btnMinus;
        private System.Windows.Forms.Button btnPlus;
        private System.Windows.Forms.Label lbRemark;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox picRepeal;
        private System.Windows.Forms.Label lbSuitId;
        public System.Windows.Forms.TextBox txtReturnDishQuantity;
        private System.Windows.Forms.Label lbIsChange;
        private System.Windows.Forms.Label lbChangeReturnQuantity;
    }
}
