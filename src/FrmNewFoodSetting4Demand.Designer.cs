namespace Obneza.Meal
{
    partial class FrmNewFoodSetting4Demand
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panelProductionMethod = new Obneza.Generic.UserPagePanel();
            this.label2 = new System.Windows.Forms.Label();
            this.gbProcess = new System.Windows.Forms.GroupBox();
            this.btnProductionClear = new System.Windows.Forms.Button();
            this.btnProductionSub = new System.Windows.Forms.Button();
            this.btnProductionAdd = new System.Windows.Forms.Button();
            this.btnTemporaryProduction = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelDesignation = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.ppDesignation = new Obneza.Generic.UserPagePanel();
            this.ppProductionMethod = new Obneza.Generic.UserPagePanel();
            this.panelContraindications = new System.Windows.Forms.Panel();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.ppTaste = new Obneza.Generic.UserPagePanel();
            this.ppContraindications = new Obneza.Generic.UserPagePanel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnContraindications = new System.Windows.Forms.Button();
            this.btnTaste = new System.Windows.Forms.Button();
            this.btnProductionMethod = new System.Windows.Forms.Button();
            this.btnDesignation = new System.Windows.Forms.Button();
            this.txtQuery = new System.Windows.Forms.TextBox();
            this.panelSoftKey = new System.Windows.Forms.Panel();
            this.softKeybord = new Obneza.Meal.自定义控件.SoftKeybord();
            this.label7 = new System.Windows.Forms.Label();
            this.txtComment = new System.Windows.Forms.RichTextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.btnExit = new System.Windows.Forms.Button();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.panelComment = new System.Windows.Forms.Panel();
            this.keyboard = new System.Windows.Forms.Button();
            this.panel5 = new System.Windows.Forms.Panel();
            this.labFoodName1 = new Obneza.Generic.SLabelEx();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.gbProcess.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelDesignation.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panelContraindications.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panelSoftKey.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panelComment.SuspendLayout();
            this.panel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelProductionMethod
            // 
            this.panelProductionMethod.BackColor = System.Drawing.Color.Transparent;
            this.panelProductionMethod.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelProductionMethod.ControlBackColor = Obneza.Generic.UserPagePanel.EnumControlBackColor.Custom;
            this.panelProductionMethod.CtlHeight = 0;
            this.panelProductionMethod.Location = new System.Drawing.Point(96, 52);
            this.panelProductionMethod.MultiSelect = Obneza.Generic.SelectMode.Single;
            this.panelProductionMethod.Name = "panelProductionMethod";
            this.panelProductionMethod.Padding = new System.Windows.Forms.Padding(3);
            this.panelProductionMethod.PageButtonDock = System.Windows.Forms.DockStyle.Right;
            this.panelProductionMethod.PageButtonDownPadding = new System.Windows.Forms.Padding(0);
            this.panelProductionMethod.PageButtonOrientation = System.Windows.Forms.Orientation.Horizontal;
            this.panelProductionMethod.PageButtonPadding = new System.Windows.Forms.Padding(0);
            this.panelProductionMethod.SelectedColor = System.Drawing.Color.FromArgb(169, 191, 241);
            this.panelProductionMethod.Size = new System.Drawing.Size(484, 105);
            this.panelProductionMethod.TabIndex = 101;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(-2, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(93, 20);
            this.label2.TabIndex = 102;
            this.label2.Text = "已选做法";
            // 
            // gbProcess
            // 
            this.gbProcess.BackColor = System.Drawing.Color.Transparent;
            this.gbProcess.Controls.Add(this.btnProductionClear);
            this.gbProcess.Controls.Add(this.btnProductionSub);
            this.gbProcess.Controls.Add(this.btnProductionAdd);
            this.gbProcess.Controls.Add(this.btnTemporaryProduction);
            this.gbProcess.Location = new System.Drawing.Point(93, 159);
            this.gbProcess.Name = "gbProcess";
            this.gbProcess.Size = new System.Drawing.Size(489, 52);
            this.gbProcess.TabIndex = 103;
            this.gbProcess.TabStop = false;
            // 
            // btnProductionClear
            // 
            this.btnProductionClear.BackColor = System.Drawing.Color.Transparent;
            this.btnProductionClear.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnProductionClear.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnProductionClear.Location = new System.Drawing.Point(380, 12);
            this.btnProductionClear.Name = "btnProductionClear";
            this.btnProductionClear.Size = new System.Drawing.Size(85, 33);
            this.btnProductionClear.TabIndex = 3;
            this.btnProductionClear.Text = "清空";
            this.btnProductionClear.UseVisualStyleBackColor = false;
            this.btnProductionClear.Click += new System.EventHandler(this.btnProductionClear_Click);
            // 
            // btnProductionSub
            // 
            this.btnProductionSub.BackColor = System.Drawing.Color.Transparent;
            this.btnProductionSub.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnProductionSub.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnProductionSub.Location = new System.Drawing.Point(260, 12);
            this.btnProductionSub.Name = "btnProductionSub";
            this.btnProductionSub.Size = new System.Drawing.Size(85, 33);
            this.btnProductionSub.TabIndex = 2;
            this.btnProductionSub.Text = "数量(-)";
            this.btnProductionSub.UseVisualStyleBackColor = false;
            this.btnProductionSub.Click += new System.EventHandler(this.btnProductionSub_Click);
            // 
            // btnProductionAdd
            // 
            this.btnProductionAdd.BackColor = System.Drawing.Color.Transparent;
            this.btnProductionAdd.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnProductionAdd.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnProductionAdd.Location = new System.Drawing.Point(140, 12);
            this.btnProductionAdd.Name = "btnProductionAdd";
            this.btnProductionAdd.Size = new System.Drawing.Size(85, 33);
            this.btnProductionAdd.TabIndex = 1;
            this.btnProductionAdd.Text = "数量(+)";
            this.btnProductionAdd.UseVisualStyleBackColor = false;
            this.btnProductionAdd.Click += new System.EventHandler(this.btnProductionAdd_Click);
            // 
            // btnTemporaryProduction
            // 
            this.btnTemporaryProduction.BackColor = System.Drawing.Color.Transparent;
            this.btnTemporaryProduction.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnTemporaryProduction.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTemporaryProduction.Location = new System.Drawing.Point(20, 12);
            this.btnTemporaryProduction.Name = "btnTemporaryProduction";
            this.btnTemporaryProduction.Size = new System.Drawing.Size(85, 33);
            this.btnTemporaryProduction.TabIndex = 0;
            this.btnTemporaryProduction.Text = "临时做法";
            this.btnTemporaryProduction.UseVisualStyleBackColor = false;
            this.btnTemporaryProduction.Click += new System.EventHandler(this.btnTemporaryProduction_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.panelButtons);
            this.panel1.Location = new System.Drawing.Point(2, 214);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(580, 241);
            this.panel1.TabIndex = 104;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panelDesignation);
            this.panel2.Controls.Add(this.panelContraindications);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(92, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(488, 241);
            this.panel2.TabIndex = 4;
            // 
            // panelDesignation
            // 
            this.panelDesignation.Controls.Add(this.splitContainer1);
            this.panelDesignation.Location = new System.Drawing.Point(0, 0);
            this.panelDesignation.Name = "panelDesignation";
            this.panelDesignation.Size = new System.Drawing.Size(484, 134);
            this.panelDesignation.TabIndex = 2;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.ppDesignation);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.ppProductionMethod);
            this.splitContainer1.Size = new System.Drawing.Size(484, 134);
            this.splitContainer1.SplitterDistance = 67;
            this.splitContainer1.TabIndex = 0;
            // 
            // ppDesignation
            // 
            this.ppDesignation.BackColor = System.Drawing.Color.White;
            this.ppDesignation.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ppDesignation.ControlBackColor = Obneza.Generic.UserPagePanel.EnumControlBackColor.Custom;
            this.ppDesignation.CtlHeight = 0;
            this.ppDesignation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ppDesignation.Location = new System.Drawing.Point(0, 0);
            this.ppDesignation.MultiSelect = Obneza.Generic.SelectMode.Single;
            this.ppDesignation.Name = "ppDesignation";
            this.ppDesignation.Padding = new System.Windows.Forms.Padding(3);
            this.ppDesignation.PageButtonDock = System.Windows.Forms.DockStyle.Right;
            this.ppDesignation.PageButtonDownPadding = new System.Windows.Forms.Padding(0);
            this.ppDesignation.PageButtonOrientation = System.Windows.Forms.Orientation.Horizontal;
            this.ppDesignation.PageButtonPadding = new System.Windows.Forms.Padding(0);
            this.ppDesignation.SelectedColor = System.Drawing.Color.FromArgb(169, 191, 241);
            this.ppDesignation.Size = new System.Drawing.Size(484, 67);
            this.ppDesignation.TabIndex = 4;
            // 
            // ppProductionMethod
            // 
            this.ppProductionMethod.BackColor = System.Drawing.Color.White;
            this.ppProductionMethod.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ppProductionMethod.ControlBackColor = Obneza.Generic.UserPagePanel.EnumControlBackColor.Custom;
            this.ppProductionMethod.CtlHeight = 0;
            this.ppProductionMethod.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ppProductionMethod.Location = new System.Drawing.Point(0, 0);
            this.ppProductionMethod.MultiSelect = Obneza.Generic.SelectMode.Single;
            this.ppProductionMethod.Name = "ppProductionMethod";
            this.ppProductionMethod.Padding = new System.Windows.Forms.Padding(3);
            this.ppProductionMethod.PageButtonDock = System.Windows.Forms.DockStyle.Right;
            this.ppProductionMethod.PageButtonDownPadding = new System.Windows.Forms.Padding(0);
            this.ppProductionMethod.PageButtonOrientation = System.Windows.Forms.Orientation.Horizontal;
            this.ppProductionMethod.PageButtonPadding = new System.Windows.Forms.Padding(0);
            this.ppProductionMethod.SelectedColor = System.Drawing.Color.FromArgb(169, 191, 241);
            this.ppProductionMethod.Size = new System.Drawing.Size(484, 63);
            this.ppProductionMethod.TabIndex = 6;
            // 
            // panelContraindications
            // 
            this.panelContraindications.Controls.Add(this.splitContainer2);
            this.panelContraindications.Location = new System.Drawing.Point(-1, 135);
            this.panelContraindications.Name = "panelContraindications";
            this.panelContraindications.Size = new System.Drawing.Size(484, 107);
            this.panelContraindications.TabIndex = 3;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.ppTaste);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.ppContraindications);
            this.splitContainer2.Size = new System.Drawing.Size(484, 107);
            this.splitContainer2.SplitterDistance = 52;
            this.splitContainer2.TabIndex = 1;
            // 
            // ppTaste
            // 
            this.ppTaste.BackColor = System.Drawing.Color.White;
            this.ppTaste.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ppTaste.ControlBackColor = Obneza.Generic.UserPagePanel.EnumControlBackColor.Custom;
            this.ppTaste.CtlHeight = 0;
            this.ppTaste.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ppTaste.Location = new System.Drawing.Point(0, 0);
            this.ppTaste.MultiSelect = Obneza.Generic.SelectMode.Single;
            this.ppTaste.Name = "ppTaste";
            this.ppTaste.Padding = new System.Windows.Forms.Padding(3);
            this.ppTaste.PageButtonDock = System.Windows.Forms.DockStyle.Right;
            this.ppTaste.PageButtonDownPadding = new System.Windows.Forms.Padding(0);
            this.ppTaste.PageButtonOrientation = System.Windows.Forms.Orientation.Horizontal;
            this.ppTaste.PageButtonPadding = new System.Windows.Forms.Padding(0);
            this.ppTaste.SelectedColor = System.Drawing.Color.FromArgb(169, 191, 241);
            this.ppTaste.Size = new System.Drawing.Size(484, 52);
            this.ppTaste.TabIndex = 6;
            // 
            // ppContraindications
            // 
            this.ppContraindications.BackColor = System.Drawing.Color.White;
            this.ppContraindications.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ppContraindications.ControlBackColor = Obneza.Generic.UserPagePanel.EnumControlBackColor.Custom;
            this.ppContraindications.CtlHeight = 0;
            this.ppContraindications.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ppContraindications.Location = new System.Drawing.Point(0, 0);
            this.ppContraindications.MultiSelect = Obneza.Generic.SelectMode.Single;
            this.ppContraindications.Name = "ppContraindications";
            this.ppContraindications.Padding = new System.Windows.Forms.Padding(3);
            this.ppContraindications.PageButtonDock = System.Windows.Forms.DockStyle.Right;
            this.ppContraindications.PageButtonDownPadding = new System.Windows.Forms.Padding(0);
            this.ppContraindications.PageButtonOrientation = System.Windows.Forms.Orientation.Horizontal;
            this.ppContraindications.PageButtonPadding = new System.Windows.Forms.Padding(0);
            this.ppContraindications.SelectedColor = System.Drawing.Color.FromArgb(169, 191, 241);
            this.ppContraindications.Size = new System.Drawing.Size(484, 51);
            this.ppContraindications.TabIndex = 6;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnContraindications);
            this.panelButtons.Controls.Add(this.btnTaste);
            this.panelButtons.Controls.Add(this.btnProductionMethod);
            this.panelButtons.Controls.Add(this.btnDesignation);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelButtons.Location = new System.Drawing.Point(0, 0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(92, 241);
            this.panelButtons.TabIndex = 4;
            // 
            // btnContraindications
            // 
            this.btnContraindications.BackColor = System.Drawing.Color.Transparent;
            this.btnContraindications.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnContraindications.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnContraindications.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnContraindications.Location = new System.Drawing.Point(3, 189);
            this.btnContraindications.Name = "btnContraindications";
            this.btnContraindications.Size = new System.Drawing.Size(87, 50);
            this.btnContraindications.TabIndex = 3;
            this.btnContraindications.Tag = "ppContraindications";
            this.btnContraindications.Text = "忌口";
            this.btnContraindications.UseVisualStyleBackColor = false;
            this.btnContraindications.Click += new System.EventHandler(this.btnDesignation_Click);
            // 
            // btnTaste
            // 
            this.btnTaste.BackColor = System.Drawing.Color.Transparent;
            this.btnTaste.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnTaste.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTaste.Location = new System.Drawing.Point(3, 137);
            this.btnTaste.Name = "btnTaste";
            this.btnTaste.Size = new System.Drawing.Size(87, 50);
            this.btnTaste.TabIndex = 2;
            this.btnTaste.Tag = "ppTaste";
            this.btnTaste.Text = "口味";
            this.btnTaste.UseVisualStyleBackColor = false;
            this.btnTaste.Click += new System.EventHandler(this.btnDesignation_Click);
            // 
            // btnProductionMethod
            // 
            this.btnProductionMethod.BackColor = System.Drawing.Color.Transparent;
            this.btnProductionMethod.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnProductionMethod.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnProductionMethod.Location = new System.Drawing.Point(3, 70);
            this.btnProductionMethod.Name = "btnProductionMethod";
            this.btnProductionMethod.Size = new System.Drawing.Size(87, 64);
            this.btnProductionMethod.TabIndex = 1;
            this.btnProductionMethod.Tag = "ppProductionMethod";
            this.btnProductionMethod.Text = "做法";
            this.btnProductionMethod.UseVisualStyleBackColor = false;
            this.btnProductionMethod.Click += new System.EventHandler(this.btnDesignation_Click);
            // 
            // btnDesignation
            // 
            this.btnDesignation.BackColor = System.Drawing.Color.Transparent;
            this.btnDesignation.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnDesignation.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDesignation.Location = new System.Drawing.Point(3, 3);
            this.btnDesignation.Name = "btnDesignation";
            this.btnDesignation.Size = new System.Drawing.Size(87, 64);
            this.btnDesignation.TabIndex = 0;
            this.btnDesignation.Tag = "ppDesignation";
            this.btnDesignation.Text = "指定做法";
            this.btnDesignation.UseVisualStyleBackColor = false;
            this.btnDesignation.Click += new System.EventHandler(this.btnDesignation_Click);
            // 
            // txtQuery
            // 
            this.txtQuery.Font = new System.Drawing.Font("宋体", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtQuery.Location = new System.Drawing.Point(93, 461);
            this.txtQuery.Name = "txtQuery";
            this.txtQuery.Size = new System.Drawing.Size(435, 35);
            this.txtQuery.TabIndex = 105;
            this.txtQuery.TextChanged += new System.EventHandler(this.txtQuery_TextChanged);
            this.txtQuery.Enter += new System.EventHandler(this.txtQuery_Enter);
            // 
            // panelSoftKey
            // 
            this.panelSoftKey.Controls.Add(this.softKeybord);
            this.panelSoftKey.Location = new System.Drawing.Point(17, 520);
            this.panelSoftKey.Name = "panelSoftKey";
            this.panelSoftKey.Size = new System.Drawing.Size(579, 160);
            this.panelSoftKey.TabIndex = 107;
            // 
            // softKeybord
            // 
            this.softKeybord.BackColor = System.Drawing.Color.Transparent;
            this.softKeybord.CharColor = System.Drawing.Color.Empty;
            this.softKeybord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.softKeybord.InputText = this.txtQuery;
            this.softKeybord.Location = new System.Drawing.Point(0, 0);
            this.softKeybord.Name = "softKeybord";
            this.softKeybord.NumColor = System.Drawing.Color.Empty;
            this.softKeybord.Size = new System.Drawing.Size(579, 160);
            this.softKeybord.TabIndex = 100;
            this.softKeybord.TheParentForm = null;
            this.softKeybord.UpDownVisible = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label7.Location = new System.Drawing.Point(424, 505);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(155, 12);
            this.label7.TabIndex = 109;
            this.label7.Text = "点击键盘:可以调出软件键盘";
            // 
            // txtComment
            // 
            this.txtComment.BackColor = System.Drawing.Color.White;
            this.txtComment.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtComment.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.txtComment.Location = new System.Drawing.Point(80, 6);
            this.txtComment.MaxLength = 200;
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(484, 63);
            this.txtComment.TabIndex = 110;
            this.txtComment.Text = "";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.Location = new System.Drawing.Point(10, 19);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(51, 20);
            this.label8.TabIndex = 111;
            this.label8.Text = "备注";
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.Transparent;
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExit.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnExit.Location = new System.Drawing.Point(492, 5);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(90, 35);
            this.btnExit.TabIndex = 112;
            this.btnExit.Text = "取消(&Esc)";
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Transparent;
            this.panel4.Controls.Add(this.btnOK);
            this.panel4.Controls.Add(this.btnExit);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel4.Location = new System.Drawing.Point(0, 730);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(599, 42);
            this.panel4.TabIndex = 113;
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnOK.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOK.Location = new System.Drawing.Point(395, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 35);
            this.btnOK.TabIndex = 113;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // panelComment
            // 
            this.panelComment.BackColor = System.Drawing.Color.Transparent;
            this.panelComment.Controls.Add(this.txtComment);
            this.panelComment.Controls.Add(this.label8);
            this.panelComment.Location = new System.Drawing.Point(17, 656);
            this.panelComment.Name = "panelComment";
            this.panelComment.Size = new System.Drawing.Size(582, 73);
            this.panelComment.TabIndex = 114;
            // 
            // keyboard
            // 
            this.keyboard.BackColor = System.Drawing.Color.Transparent;
            this.keyboard.BackgroundImage = Obneza.Meal.Properties.Resources.keyboard_72px_1200378_easyicon_net;
            this.keyboard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.keyboard.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.keyboard.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.keyboard.Location = new System.Drawing.Point(534, 461);
            this.keyboard.Name = "keyboard";
            this.keyboard.Size = new System.Drawing.Size(48, 35);
            this.keyboard.TabIndex = 108;
            this.keyboard.UseVisualStyleBackColor = false;
            this.keyboard.Click += new System.EventHandler(this.keyboard_Click);
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.Transparent;
            this.panel5.BackgroundImage = Obneza.Meal.Properties.Resources.h70_left;
            this.panel5.Controls.Add(this.labFoodName1);
            this.panel5.Controls.Add(this.label1);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(0, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(599, 46);
            this.panel5.TabIndex = 93;
            // 
            // labFoodName1
            // 
            this.labFoodName1.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labFoodName1.Location = new System.Drawing.Point(75, 4);
            this.labFoodName1.Name = "labFoodName1";
            this.labFoodName1.Size = new System.Drawing.Size(507, 34);
            this.labFoodName1.TabIndex = 3;
            this.labFoodName1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(3, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 34);
            this.label1.TabIndex = 0;
            this.label1.Text = "菜名:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(-8, 469);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(116, 20);
            this.label3.TabIndex = 115;
            this.label3.Text = "    检索：";
            // 
            // FrmNewFoodSetting4Demand
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(234, 242, 253);
            this.ClientSize = new System.Drawing.Size(599, 772);
            this.Controls.Add(this.txtQuery);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.panelComment);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.keyboard);
            this.Controls.Add(this.panelSoftKey);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.gbProcess);
            this.Controls.Add(this.panelProductionMethod);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel5);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmNewFoodSetting4Demand";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "设置菜例要求";
            this.Load += new System.EventHandler(this.FrmNewFoodSetting4Demand_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmNewFoodSetting4Demand_KeyPress);
            this.gbProcess.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panelDesignation.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panelContraindications.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.panelSoftKey.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panelComment.ResumeLayout(false);
            this.panelComment.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel5;
        private Obneza.Generic.SLabelEx labFoodName1;
        private System.Windows.Forms.Label label1;
        private Obneza.Meal.自定义控件.SoftKeybord softKeybord;
        private Obneza.Generic.UserPagePanel panelProductionMethod;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox gbProcess;
        private System.Windows.Forms.Button btnProductionClear;
        private System.Windows.Forms.Button btnProductionSub;
        private System.Windows.Forms.Button btnProductionAdd;
        private System.Windows.Forms.Button btnTemporaryProduction;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelContraindications;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Panel panelDesignation;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Obneza.Generic.UserPagePanel ppTaste;
        private Obneza.Generic.UserPagePanel ppContraindications;
        private Obneza.Generic.UserPagePanel ppDesignation;
        private Obneza.Generic.UserPagePanel ppProductionMethod;
        private System.Windows.Forms.TextBox txtQuery;
        private System.Windows.Forms.Panel panelSoftKey;
        private System.Windows.Forms.Button keyboard;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.RichTextBox txtComment;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panelComment;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button btnContraindications;
        private System.Windows.Forms.Button btnTaste;
        private System.Windows.Forms.Button btnProductionMethod;
        private System.Windows.Forms.Button btnDesignation;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnOK;
    }
}
