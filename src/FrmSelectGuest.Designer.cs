namespace Obneza.Meal
{
    partial class FrmSelectGuest
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox sGroupBoxEx1;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader accnt;
        private System.Windows.Forms.ColumnHeader roomno;
        private System.Windows.Forms.ColumnHeader guestname;
        private System.Windows.Forms.ColumnHeader amount;
        private System.Windows.Forms.ColumnHeader chkindate;
        private System.Windows.Forms.ColumnHeader chkoudate;
        private System.Windows.Forms.ColumnHeader groupno;
        private System.Windows.Forms.ColumnHeader groupname;
        private Obneza.Generic.SButtonEx ExitButton;
        private Obneza.Generic.SButtonEx OKButton;
        private System.Windows.Forms.ColumnHeader infono;
        private System.Windows.Forms.ColumnHeader post;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.sGroupBoxEx1 = new System.Windows.Forms.GroupBox();
            this.listView1 = new System.Windows.Forms.ListView();
            this.infono = new System.Windows.Forms.ColumnHeader();
            this.accnt = new System.Windows.Forms.ColumnHeader();
            this.roomno = new System.Windows.Forms.ColumnHeader();
            this.guestname = new System.Windows.Forms.ColumnHeader();
            this.post = new System.Windows.Forms.ColumnHeader();
            this.amount = new System.Windows.Forms.ColumnHeader();
            this.chkindate = new System.Windows.Forms.ColumnHeader();
            this.chkoudate = new System.Windows.Forms.ColumnHeader();
            this.groupno = new System.Windows.Forms.ColumnHeader();
            this.groupname = new System.Windows.Forms.ColumnHeader();
            this.ExitButton = new Obneza.Generic.SButtonEx();
            this.OKButton = new Obneza.Generic.SButtonEx();
            this.sGroupBoxEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // sGroupBoxEx1
            // 
            this.sGroupBoxEx1.BackColor = System.Drawing.Color.Transparent;
            this.sGroupBoxEx1.Controls.Add(this.listView1);
            this.sGroupBoxEx1.Location = new System.Drawing.Point(8, 7);
            this.sGroupBoxEx1.Name = "sGroupBoxEx1";
            this.sGroupBoxEx1.Size = new System.Drawing.Size(800, 347);
            this.sGroupBoxEx1.TabIndex = 0;
            this.sGroupBoxEx1.TabStop = false;
            this.sGroupBoxEx1.Text = "选择挂账客户";
            // 
            // listView1
            // 
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.infono,
            this.accnt,
            this.roomno,
            this.guestname,
            this.post,
            this.amount,
            this.chkindate,
            this.chkoudate,
            this.groupno,
            this.groupname});
            this.listView1.Location = new System.Drawing.Point(6, 15);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(789, 326);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView1_ItemCheck);
            // 
            // infono
            // 
            this.infono.Text = "序号";
            this.infono.Width = 50;
            // 
            // accnt
            // 
            this.accnt.Text = "账号";
            this.accnt.Width = 80;
            // 
            // roomno
            // 
            this.roomno.Text = "房号";
            this.roomno.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // guestname
            // 
            this.guestname.Text = "姓名";
            this.guestname.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.guestname.Width = 120;
            // 
            // post
            // 
            this.post.Text = "挂账";
            this.post.Width = 50;
            // 
            // amount
            // 
            this.amount.Text = "余额";
            this.amount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // chkindate
            // 
            this.chkindate.Text = "抵店日期";
            this.chkindate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.chkindate.Width = 110;
            // 
            // chkoudate
            // 
            this.chkoudate.Text = "离店日期";
            this.chkoudate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.chkoudate.Width = 110;
            // 
            // groupno
            // 
            this.groupno.Text = "团队编号";
            this.groupno.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // groupname
            // 
            this.groupname.Text = "团队名称";
            this.groupname.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.groupname.Width = 100;
            // 
            // ExitButton
            // 
            this.ExitButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.ExitButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ExitButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ExitButton.ForeColor = System.Drawing.Color.Black;
            this.ExitButton.GlowColor = System.Drawing.Color.Empty;
            this.ExitButton.InnerBorderColor = System.Drawing.Color.Empty;
            this.ExitButton.LeftOrRight = false;
            this.ExitButton.Location = new System.Drawing.Point(705, 363);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.OuterBorderColor = System.Drawing.Color.Empty;
            this.ExitButton.PaintImg = false;
            this.ExitButton.Selected = false;
            this.ExitButton.ShineColor = System.Drawing.Color.Empty;
            this.ExitButton.Size = new System.Drawing.Size(75, 23);
            this.ExitButton.TabIndex = 4;
            this.ExitButton.Tabno1 = null;
            this.ExitButton.Text = "取消(Esc)";
            this.ExitButton.UseVisualStyleBackColor = false;
            // 
            // OKButton
            // 
            this.OKButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.OKButton.ForeColor = System.Drawing.Color.Black;
            this.OKButton.GlowColor = System.Drawing.Color.Empty;
            this.OKButton.InnerBorderColor = System.Drawing.Color.Empty;
            this.OKButton.LeftOrRight = false;
            this.OKButton.Location = new System.Drawing.Point(626, 363);
            this.OKButton.Name = "OKButton";
            this.OKButton.OuterBorderColor = System.Drawing.Color.Empty;
            this.OKButton.PaintImg = false;
            this.OKButton.Selected = false;
            this.OKButton.ShineColor = System.Drawing.Color.Empty;
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 3;
            this.OKButton.Tabno1 = null;
            this.OKButton.Text = "确定(&O)";
            this.OKButton.UseVisualStyleBackColor = false;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // FrmSelectGuest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(234, 242, 253);
            this.ClientSize = new System.Drawing.Size(818, 398);
            this.Controls.Add(this.ExitButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.sGroupBoxEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSelectGuest";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择挂账客户";
            this.Load += new System.EventHandler(this.FrmSelectGuest_Load);
            this.sGroupBoxEx1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
