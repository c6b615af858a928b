using Obneza.Generic;
namespace Obneza.Meal
{
    public partial class MealSoftKeybord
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnZ = new System.Windows.Forms.Label();
            this.btnV = new System.Windows.Forms.Label();
            this.btnW = new System.Windows.Forms.Label();
            this.btnX = new System.Windows.Forms.Label();
            this.btnR = new System.Windows.Forms.Label();
            this.btnS = new System.Windows.Forms.Label();
            this.btnT = new System.Windows.Forms.Label();
            this.btnN = new System.Windows.Forms.Label();
            this.btnO = new System.Windows.Forms.Label();
            this.btnP = new System.Windows.Forms.Label();
            this.btnJ = new System.Windows.Forms.Label();
            this.btnK = new System.Windows.Forms.Label();
            this.btnL = new System.Windows.Forms.Label();
            this.btnF = new System.Windows.Forms.Label();
            this.btnG = new System.Windows.Forms.Label();
            this.btnH = new System.Windows.Forms.Label();
            this.btnY = new System.Windows.Forms.Label();
            this.btnU = new System.Windows.Forms.Label();
            this.btnQ = new System.Windows.Forms.Label();
            this.btnM = new System.Windows.Forms.Label();
            this.btnI = new System.Windows.Forms.Label();
            this.btnE = new System.Windows.Forms.Label();
            this.btnB = new System.Windows.Forms.Label();
            this.btnC = new System.Windows.Forms.Label();
            this.btnD = new System.Windows.Forms.Label();
            this.btnA = new System.Windows.Forms.Label();
            this.btnSpaceNumber = new System.Windows.Forms.Label();
            this.btn1 = new System.Windows.Forms.Label();
            this.btn0 = new System.Windows.Forms.Label();
            this.btn2 = new System.Windows.Forms.Label();
            this.btn3 = new System.Windows.Forms.Label();
            this.btn4 = new System.Windows.Forms.Label();
            this.btn5 = new System.Windows.Forms.Label();
            this.btn6 = new System.Windows.Forms.Label();
            this.btn7 = new System.Windows.Forms.Label();
            this.btn8 = new System.Windows.Forms.Label();
            this.btn9 = new System.Windows.Forms.Label();
            this.btnBackSpace = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnZ
            // 
            this.btnZ.BackColor = System.Drawing.Color.Transparent;
            this.btnZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnZ.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnZ.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnZ.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnZ.ForeColor = System.Drawing.Color.Black;
            this.btnZ.Location = new System.Drawing.Point(29, 132);
            this.btnZ.Name = "btnZ";
            this.btnZ.Size = new System.Drawing.Size(49, 39);
            this.btnZ.TabIndex = 20;
            this.btnZ.Text = "z";
            this.btnZ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnZ.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnZ.Click += new System.EventHandler(this.miniKey_Click);
            this.btnZ.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnZ.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnV
            // 
            this.btnV.BackColor = System.Drawing.Color.Transparent;
            this.btnV.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnV.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnV.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnV.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnV.ForeColor = System.Drawing.Color.Black;
            this.btnV.Location = new System.Drawing.Point(194, 132);
            this.btnV.Name = "btnV";
            this.btnV.Size = new System.Drawing.Size(49, 39);
            this.btnV.TabIndex = 23;
            this.btnV.Text = "v";
            this.btnV.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnV.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnV.Click += new System.EventHandler(this.miniKey_Click);
            this.btnV.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnV.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnW
            // 
            this.btnW.BackColor = System.Drawing.Color.Transparent;
            this.btnW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnW.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnW.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnW.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnW.ForeColor = System.Drawing.Color.Black;
            this.btnW.Location = new System.Drawing.Point(59, 44);
            this.btnW.Name = "btnW";
            this.btnW.Size = new System.Drawing.Size(49, 39);
            this.btnW.TabIndex = 1;
            this.btnW.Text = "w";
            this.btnW.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnW.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnW.Click += new System.EventHandler(this.miniKey_Click);
            this.btnW.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnW.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnX
            // 
            this.btnX.BackColor = System.Drawing.Color.Transparent;
            this.btnX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnX.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnX.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnX.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnX.ForeColor = System.Drawing.Color.Black;
            this.btnX.Location = new System.Drawing.Point(84, 132);
            this.btnX.Name = "btnX";
            this.btnX.Size = new System.Drawing.Size(49, 39);
            this.btnX.TabIndex = 21;
            this.btnX.Text = "x";
            this.btnX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnX.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnX.Click += new System.EventHandler(this.miniKey_Click);
            this.btnX.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnX.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnR
            // 
            this.btnR.BackColor = System.Drawing.Color.Transparent;
            this.btnR.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnR.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnR.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnR.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnR.ForeColor = System.Drawing.Color.Black;
            this.btnR.Location = new System.Drawing.Point(169, 44);
            this.btnR.Name = "btnR";
            this.btnR.Size = new System.Drawing.Size(49, 39);
            this.btnR.TabIndex = 3;
            this.btnR.Text = "r";
            this.btnR.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnR.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnR.Click += new System.EventHandler(this.miniKey_Click);
            this.btnR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnS
            // 
            this.btnS.BackColor = System.Drawing.Color.Transparent;
            this.btnS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnS.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnS.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnS.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnS.ForeColor = System.Drawing.Color.Black;
            this.btnS.Location = new System.Drawing.Point(84, 88);
            this.btnS.Name = "btnS";
            this.btnS.Size = new System.Drawing.Size(49, 39);
            this.btnS.TabIndex = 11;
            this.btnS.Text = "s";
            this.btnS.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnS.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnS.Click += new System.EventHandler(this.miniKey_Click);
            this.btnS.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnS.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnT
            // 
            this.btnT.BackColor = System.Drawing.Color.Transparent;
            this.btnT.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnT.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnT.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnT.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnT.ForeColor = System.Drawing.Color.Black;
            this.btnT.Location = new System.Drawing.Point(224, 44);
            this.btnT.Name = "btnT";
            this.btnT.Size = new System.Drawing.Size(49, 39);
            this.btnT.TabIndex = 4;
            this.btnT.Text = "t";
            this.btnT.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnT.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnT.Click += new System.EventHandler(this.miniKey_Click);
            this.btnT.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnT.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnN
            // 
            this.btnN.BackColor = System.Drawing.Color.Transparent;
            this.btnN.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnN.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnN.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnN.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnN.ForeColor = System.Drawing.Color.Black;
            this.btnN.Location = new System.Drawing.Point(304, 132);
            this.btnN.Name = "btnN";
            this.btnN.Size = new System.Drawing.Size(49, 39);
            this.btnN.TabIndex = 25;
            this.btnN.Text = "n";
            this.btnN.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnN.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnN.Click += new System.EventHandler(this.miniKey_Click);
            this.btnN.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnN.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnO
            // 
            this.btnO.BackColor = System.Drawing.Color.Transparent;
            this.btnO.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnO.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnO.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnO.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnO.ForeColor = System.Drawing.Color.Black;
            this.btnO.Location = new System.Drawing.Point(444, 44);
            this.btnO.Name = "btnO";
            this.btnO.Size = new System.Drawing.Size(49, 39);
            this.btnO.TabIndex = 8;
            this.btnO.Text = "o";
            this.btnO.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnO.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnO.Click += new System.EventHandler(this.miniKey_Click);
            this.btnO.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnO.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnP
            // 
            this.btnP.BackColor = System.Drawing.Color.Transparent;
            this.btnP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnP.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnP.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnP.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnP.ForeColor = System.Drawing.Color.Black;
            this.btnP.Location = new System.Drawing.Point(499, 44);
            this.btnP.Name = "btnP";
            this.btnP.Size = new System.Drawing.Size(49, 39);
            this.btnP.TabIndex = 9;
            this.btnP.Text = "p";
            this.btnP.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnP.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnP.Click += new System.EventHandler(this.miniKey_Click);
            this.btnP.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnP.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnJ
            // 
            this.btnJ.BackColor = System.Drawing.Color.Transparent;
            this.btnJ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnJ.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnJ.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnJ.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnJ.ForeColor = System.Drawing.Color.Black;
            this.btnJ.Location = new System.Drawing.Point(359, 88);
            this.btnJ.Name = "btnJ";
            this.btnJ.Size = new System.Drawing.Size(49, 39);
            this.btnJ.TabIndex = 16;
            this.btnJ.Text = "j";
            this.btnJ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnJ.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnJ.Click += new System.EventHandler(this.miniKey_Click);
            this.btnJ.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnJ.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnK
            // 
            this.btnK.BackColor = System.Drawing.Color.Transparent;
            this.btnK.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnK.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnK.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnK.ForeColor = System.Drawing.Color.Black;
            this.btnK.Location = new System.Drawing.Point(418, 88);
            this.btnK.Name = "btnK";
            this.btnK.Size = new System.Drawing.Size(49, 39);
            this.btnK.TabIndex = 17;
            this.btnK.Text = "k";
            this.btnK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnK.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnK.Click += new System.EventHandler(this.miniKey_Click);
            this.btnK.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnK.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnL
            // 
            this.btnL.BackColor = System.Drawing.Color.Transparent;
            this.btnL.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnL.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnL.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnL.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnL.ForeColor = System.Drawing.Color.Black;
            this.btnL.Location = new System.Drawing.Point(476, 88);
            this.btnL.Name = "btnL";
            this.btnL.Size = new System.Drawing.Size(49, 39);
            this.btnL.TabIndex = 18;
            this.btnL.Text = "l";
            this.btnL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnL.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnL.Click += new System.EventHandler(this.miniKey_Click);
            this.btnL.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnL.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnF
            // 
            this.btnF.BackColor = System.Drawing.Color.Transparent;
            this.btnF.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnF.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnF.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnF.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnF.ForeColor = System.Drawing.Color.Black;
            this.btnF.Location = new System.Drawing.Point(194, 88);
            this.btnF.Name = "btnF";
            this.btnF.Size = new System.Drawing.Size(49, 39);
            this.btnF.TabIndex = 13;
            this.btnF.Text = "f";
            this.btnF.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnF.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnF.Click += new System.EventHandler(this.miniKey_Click);
            this.btnF.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnF.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnG
            // 
            this.btnG.BackColor = System.Drawing.Color.Transparent;
            this.btnG.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnG.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnG.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnG.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnG.ForeColor = System.Drawing.Color.Black;
            this.btnG.Location = new System.Drawing.Point(249, 88);
            this.btnG.Name = "btnG";
            this.btnG.Size = new System.Drawing.Size(49, 39);
            this.btnG.TabIndex = 14;
            this.btnG.Text = "g";
            this.btnG.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnG.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnG.Click += new System.EventHandler(this.miniKey_Click);
            this.btnG.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnG.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnH
            // 
            this.btnH.BackColor = System.Drawing.Color.Transparent;
            this.btnH.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnH.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnH.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnH.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnH.ForeColor = System.Drawing.Color.Black;
            this.btnH.Location = new System.Drawing.Point(304, 88);
            this.btnH.Name = "btnH";
            this.btnH.Size = new System.Drawing.Size(49, 39);
            this.btnH.TabIndex = 15;
            this.btnH.Text = "h";
            this.btnH.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnH.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnH.Click += new System.EventHandler(this.miniKey_Click);
            this.btnH.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnH.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnY
            // 
            this.btnY.BackColor = System.Drawing.Color.Transparent;
            this.btnY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnY.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnY.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnY.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnY.ForeColor = System.Drawing.Color.Black;
            this.btnY.Location = new System.Drawing.Point(279, 44);
            this.btnY.Name = "btnY";
            this.btnY.Size = new System.Drawing.Size(49, 39);
            this.btnY.TabIndex = 5;
            this.btnY.Text = "y";
            this.btnY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnY.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnY.Click += new System.EventHandler(this.miniKey_Click);
            this.btnY.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnY.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnU
            // 
            this.btnU.BackColor = System.Drawing.Color.Transparent;
            this.btnU.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnU.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnU.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnU.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnU.ForeColor = System.Drawing.Color.Black;
            this.btnU.Location = new System.Drawing.Point(334, 44);
            this.btnU.Name = "btnU";
            this.btnU.Size = new System.Drawing.Size(49, 39);
            this.btnU.TabIndex = 6;
            this.btnU.Text = "u";
            this.btnU.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnU.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnU.Click += new System.EventHandler(this.miniKey_Click);
            this.btnU.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnU.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnQ
            // 
            this.btnQ.BackColor = System.Drawing.Color.Transparent;
            this.btnQ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnQ.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnQ.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnQ.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnQ.ForeColor = System.Drawing.Color.Black;
            this.btnQ.Location = new System.Drawing.Point(4, 44);
            this.btnQ.Name = "btnQ";
            this.btnQ.Size = new System.Drawing.Size(49, 39);
            this.btnQ.TabIndex = 0;
            this.btnQ.Text = "q";
            this.btnQ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnQ.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnQ.Click += new System.EventHandler(this.miniKey_Click);
            this.btnQ.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnQ.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnM
            // 
            this.btnM.BackColor = System.Drawing.Color.Transparent;
            this.btnM.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnM.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnM.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnM.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnM.ForeColor = System.Drawing.Color.Black;
            this.btnM.Location = new System.Drawing.Point(359, 132);
            this.btnM.Name = "btnM";
            this.btnM.Size = new System.Drawing.Size(49, 39);
            this.btnM.TabIndex = 26;
            this.btnM.Text = "m";
            this.btnM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnM.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnM.Click += new System.EventHandler(this.miniKey_Click);
            this.btnM.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnM.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnI
            // 
            this.btnI.BackColor = System.Drawing.Color.Transparent;
            this.btnI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnI.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnI.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnI.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnI.ForeColor = System.Drawing.Color.Black;
            this.btnI.Location = new System.Drawing.Point(389, 44);
            this.btnI.Name = "btnI";
            this.btnI.Size = new System.Drawing.Size(49, 39);
            this.btnI.TabIndex = 7;
            this.btnI.Text = "i";
            this.btnI.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnI.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnI.Click += new System.EventHandler(this.miniKey_Click);
            this.btnI.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnI.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnE
            // 
            this.btnE.BackColor = System.Drawing.Color.Transparent;
            this.btnE.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnE.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnE.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnE.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnE.ForeColor = System.Drawing.Color.Black;
            this.btnE.Location = new System.Drawing.Point(114, 44);
            this.btnE.Name = "btnE";
            this.btnE.Size = new System.Drawing.Size(49, 39);
            this.btnE.TabIndex = 2;
            this.btnE.Text = "e";
            this.btnE.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnE.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnE.Click += new System.EventHandler(this.miniKey_Click);
            this.btnE.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnE.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnB
            // 
            this.btnB.BackColor = System.Drawing.Color.Transparent;
            this.btnB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnB.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnB.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnB.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnB.ForeColor = System.Drawing.Color.Black;
            this.btnB.Location = new System.Drawing.Point(249, 132);
            this.btnB.Name = "btnB";
            this.btnB.Size = new System.Drawing.Size(49, 39);
            this.btnB.TabIndex = 24;
            this.btnB.Text = "b";
            this.btnB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnB.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnB.Click += new System.EventHandler(this.miniKey_Click);
            this.btnB.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnB.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnC
            // 
            this.btnC.BackColor = System.Drawing.Color.Transparent;
            this.btnC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnC.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnC.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnC.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnC.ForeColor = System.Drawing.Color.Black;
            this.btnC.Location = new System.Drawing.Point(139, 132);
            this.btnC.Name = "btnC";
            this.btnC.Size = new System.Drawing.Size(49, 39);
            this.btnC.TabIndex = 22;
            this.btnC.Text = "c";
            this.btnC.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnC.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnC.Click += new System.EventHandler(this.miniKey_Click);
            this.btnC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnC.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnD
            // 
            this.btnD.BackColor = System.Drawing.Color.Transparent;
            this.btnD.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnD.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnD.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnD.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnD.ForeColor = System.Drawing.Color.Black;
            this.btnD.Location = new System.Drawing.Point(139, 88);
            this.btnD.Name = "btnD";
            this.btnD.Size = new System.Drawing.Size(49, 39);
            this.btnD.TabIndex = 12;
            this.btnD.Text = "d";
            this.btnD.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnD.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnD.Click += new System.EventHandler(this.miniKey_Click);
            this.btnD.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnD.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnA
            // 
            this.btnA.BackColor = System.Drawing.Color.Transparent;
            this.btnA.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnA.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnA.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnA.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnA.ForeColor = System.Drawing.Color.Black;
            this.btnA.Location = new System.Drawing.Point(29, 88);
            this.btnA.Name = "btnA";
            this.btnA.Size = new System.Drawing.Size(49, 39);
            this.btnA.TabIndex = 10;
            this.btnA.Text = "a";
            this.btnA.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnA.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnA.Click += new System.EventHandler(this.miniKey_Click);
            this.btnA.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnA.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnSpaceNumber
            // 
            this.btnSpaceNumber.BackColor = System.Drawing.Color.Transparent;
            this.btnSpaceNumber.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnSpaceNumber.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSpaceNumber.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSpaceNumber.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnSpaceNumber.ForeColor = System.Drawing.Color.Black;
            this.btnSpaceNumber.Location = new System.Drawing.Point(29, 176);
            this.btnSpaceNumber.Name = "btnSpaceNumber";
            this.btnSpaceNumber.Size = new System.Drawing.Size(269, 39);
            this.btnSpaceNumber.TabIndex = 33;
            this.btnSpaceNumber.Text = "空格键";
            this.btnSpaceNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSpaceNumber.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnSpaceNumber.Click += new System.EventHandler(this.miniKey_Click);
            this.btnSpaceNumber.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnSpaceNumber.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btn1
            // 
            this.btn1.BackColor = System.Drawing.Color.Transparent;
            this.btn1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btn1.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btn1.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btn1.ForeColor = System.Drawing.Color.Black;
            this.btn1.Location = new System.Drawing.Point(4, 2);
            this.btn1.Name = "btn1";
            this.btn1.Size = new System.Drawing.Size(49, 39);
            this.btn1.TabIndex = 0;
            this.btn1.Text = "1";
            this.btn1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btn1.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btn1.Click += new System.EventHandler(this.miniKey_Click);
            this.btn1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btn1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btn0
            // 
            this.btn0.BackColor = System.Drawing.Color.Transparent;
            this.btn0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btn0.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn0.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btn0.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btn0.ForeColor = System.Drawing.Color.Black;
            this.btn0.Location = new System.Drawing.Point(499, 2);
            this.btn0.Name = "btn0";
            this.btn0.Size = new System.Drawing.Size(49, 39);
            this.btn0.TabIndex = 9;
            this.btn0.Text = "0";
            this.btn0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btn0.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btn0.Click += new System.EventHandler(this.miniKey_Click);
            this.btn0.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btn0.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btn2
            // 
            this.btn2.BackColor = System.Drawing.Color.Transparent;
            this.btn2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btn2.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btn2.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btn2.ForeColor = System.Drawing.Color.Black;
            this.btn2.Location = new System.Drawing.Point(59, 2);
            this.btn2.Name = "btn2";
            this.btn2.Size = new System.Drawing.Size(49, 39);
            this.btn2.TabIndex = 1;
            this.btn2.Text = "2";
            this.btn2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btn2.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btn2.Click += new System.EventHandler(this.miniKey_Click);
            this.btn2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btn2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btn3
            // 
            this.btn3.BackColor = System.Drawing.Color.Transparent;
            this.btn3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btn3.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btn3.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btn3.ForeColor = System.Drawing.Color.Black;
            this.btn3.Location = new System.Drawing.Point(114, 2);
            this.btn3.Name = "btn3";
            this.btn3.Size = new System.Drawing.Size(49, 39);
            this.btn3.TabIndex = 2;
            this.btn3.Text = "3";
            this.btn3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btn3.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btn3.Click += new System.EventHandler(this.miniKey_Click);
            this.btn3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btn3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btn4
            // 
            this.btn4.BackColor = System.Drawing.Color.Transparent;
            this.btn4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btn4.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn4.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btn4.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btn4.ForeColor = System.Drawing.Color.Black;
            this.btn4.Location = new System.Drawing.Point(169, 2);
            this.btn4.Name = "btn4";
            this.btn4.Size = new System.Drawing.Size(49, 39);
            this.btn4.TabIndex = 3;
            this.btn4.Text = "4";
            this.btn4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btn4.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btn4.Click += new System.EventHandler(this.miniKey_Click);
            this.btn4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btn4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btn5
            // 
            this.btn5.BackColor = System.Drawing.Color.Transparent;
            this.btn5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btn5.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn5.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btn5.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btn5.ForeColor = System.Drawing.Color.Black;
            this.btn5.Location = new System.Drawing.Point(224, 2);
            this.btn5.Name = "btn5";
            this.btn5.Size = new System.Drawing.Size(49, 39);
            this.btn5.TabIndex = 4;
            this.btn5.Text = "5";
            this.btn5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btn5.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btn5.Click += new System.EventHandler(this.miniKey_Click);
            this.btn5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btn5.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btn6
            // 
            this.btn6.BackColor = System.Drawing.Color.Transparent;
            this.btn6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btn6.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn6.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btn6.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btn6.ForeColor = System.Drawing.Color.Black;
            this.btn6.Location = new System.Drawing.Point(279, 2);
            this.btn6.Name = "btn6";
            this.btn6.Size = new System.Drawing.Size(49, 39);
            this.btn6.TabIndex = 5;
            this.btn6.Text = "6";
            this.btn6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btn6.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btn6.Click += new System.EventHandler(this.miniKey_Click);
            this.btn6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btn6.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btn7
            // 
            this.btn7.BackColor = System.Drawing.Color.Transparent;
            this.btn7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btn7.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn7.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btn7.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btn7.ForeColor = System.Drawing.Color.Black;
            this.btn7.Location = new System.Drawing.Point(334, 2);
            this.btn7.Name = "btn7";
            this.btn7.Size = new System.Drawing.Size(49, 39);
            this.btn7.TabIndex = 6;
            this.btn7.Text = "7";
            this.btn7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btn7.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btn7.Click += new System.EventHandler(this.miniKey_Click);
            this.btn7.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btn7.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btn8
            // 
            this.btn8.BackColor = System.Drawing.Color.Transparent;
            this.btn8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btn8.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn8.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btn8.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btn8.ForeColor = System.Drawing.Color.Black;
            this.btn8.Location = new System.Drawing.Point(389, 2);
            this.btn8.Name = "btn8";
            this.btn8.Size = new System.Drawing.Size(49, 39);
            this.btn8.TabIndex = 7;
            this.btn8.Text = "8";
            this.btn8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btn8.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btn8.Click += new System.EventHandler(this.miniKey_Click);
            this.btn8.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btn8.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btn9
            // 
            this.btn9.BackColor = System.Drawing.Color.Transparent;
            this.btn9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btn9.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn9.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btn9.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btn9.ForeColor = System.Drawing.Color.Black;
            this.btn9.Location = new System.Drawing.Point(444, 2);
            this.btn9.Name = "btn9";
            this.btn9.Size = new System.Drawing.Size(49, 39);
            this.btn9.TabIndex = 8;
            this.btn9.Text = "9";
            this.btn9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btn9.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btn9.Click += new System.EventHandler(this.miniKey_Click);
            this.btn9.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btn9.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // btnBackSpace
            // 
            this.btnBackSpace.BackColor = System.Drawing.Color.Transparent;
            this.btnBackSpace.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnBackSpace.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnBackSpace.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnBackSpace.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.btnBackSpace.ForeColor = System.Drawing.Color.Black;
            this.btnBackSpace.Location = new System.Drawing.Point(418, 132);
            this.btnBackSpace.Name = "btnBackSpace";
            this.btnBackSpace.Size = new System.Drawing.Size(107, 39);
            this.btnBackSpace.TabIndex = 11;
            this.btnBackSpace.Text = "回退";
            this.btnBackSpace.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnBackSpace.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.btnBackSpace.Click += new System.EventHandler(this.miniKey_Click);
            this.btnBackSpace.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.btnBackSpace.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Cursor = System.Windows.Forms.Cursors.Default;
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.label1.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(304, 176);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 39);
            this.label1.TabIndex = 190;
            this.label1.Text = "清除";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label1.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.label1.Click += new System.EventHandler(this.miniKey_Click);
            this.label1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.label1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label2.Cursor = System.Windows.Forms.Cursors.Default;
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.label2.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold);
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(418, 176);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(107, 39);
            this.label2.TabIndex = 191;
            this.label2.Text = "退出";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label2.MouseLeave += new System.EventHandler(this.btnU_MouseLeave);
            this.label2.Click += new System.EventHandler(this.miniKey_Click);
            this.label2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            this.label2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_MouseUp);
            // 
            // MealSoftKeybord
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btn1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btn0);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btn2);
            this.Controls.Add(this.btnQ);
            this.Controls.Add(this.btn3);
            this.Controls.Add(this.btnBackSpace);
            this.Controls.Add(this.btn4);
            this.Controls.Add(this.btnZ);
            this.Controls.Add(this.btn5);
            this.Controls.Add(this.btnP);
            this.Controls.Add(this.btn6);
            this.Controls.Add(this.btn7);
            this.Controls.Add(this.btn8);
            this.Controls.Add(this.btnV);
            this.Controls.Add(this.btn9);
            this.Controls.Add(this.btnW);
            this.Controls.Add(this.btnX);
            this.Controls.Add(this.btnR);
            this.Controls.Add(this.btnS);
            this.Controls.Add(this.btnT);
            this.Controls.Add(this.btnN);
            this.Controls.Add(this.btnO);
            this.Controls.Add(this.btnJ);
            this.Controls.Add(this.btnK);
            this.Controls.Add(this.btnL);
            this.Controls.Add(this.btnF);
            this.Controls.Add(this.btnG);
            this.Controls.Add(this.btnH);
            this.Controls.Add(this.btnY);
            this.Controls.Add(this.btnU);
            this.Controls.Add(this.btnM);
            this.Controls.Add(this.btnI);
            this.Controls.Add(this.btnE);
            this.Controls.Add(this.btnB);
            this.Controls.Add(this.btnC);
            this.Controls.Add(this.btnD);
            this.Controls.Add(this.btnA);
            this.Controls.Add(this.btnSpaceNumber);
            this.Name = "MealSoftKeybord";
            this.Size = new System.Drawing.Size(551, 220);
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.Label btnBackSpace;
        public System.Windows.Forms.Label btnZ;
        public System.Windows.Forms.Label btnV;
        public System.Windows.Forms.Label btnW;
        public System.Windows.Forms.Label btnX;
        public System.Windows.Forms.Label btnR;
        public System.Windows.Forms.Label btnS;
        public System.Windows.Forms.Label btnT;
        public System.Windows.Forms.Label btnN;
        public System.Windows.Forms.Label btnO;
        public System.Windows.Forms.Label btnP;
        public System.Windows.Forms.Label btnJ;
        public System.Windows.Forms.Label btnK;
        public System.Windows.Forms.Label btnL;
        public System.Windows.Forms.Label btnF;
        public System.Windows.Forms.Label btnG;
        public System.Windows.Forms.Label btnH;
        public System.Windows.Forms.Label btnY;
        public System.Windows.Forms.Label btnU;
        public System.Windows.Forms.Label btnQ;
        public System.Windows.Forms.Label btnM;
        public System.Windows.Forms.Label btnI;
        public System.Windows.Forms.Label btnE;
        public System.Windows.Forms.Label btnB;
        public System.Windows.Forms.Label btnC;
        public System.Windows.Forms.Label btnD;
        public System.Windows.Forms.Label btnA;
        public System.Windows.Forms.Label btn9;
        public System.Windows.Forms.Label btn8;
        public System.Windows.Forms.Label btn7;
        public System.Windows.Forms.Label btn6;
        public System.Windows.Forms.Label btn5;
        public System.Windows.Forms.Label btn4;
        public System.Windows.Forms.Label btn3;
        public System.Windows.Forms.Label btnSpaceNumber;
        public System.Windows.Forms.Label btn2;
        public System.Windows.Forms.Label btn1;
        public System.Windows.Forms.Label btn0;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.Label label2;
    }
}
