/*
 * A settings window for the meal module that loads environment values into its controls and writes
 * them back when OK is pressed. On load, each interface combo box is filled with every value of
 * its enum and set to the current selection from MealEnvironment. The Alipay and WeChat payment
 * text boxes and the payment-version radio buttons are filled from HsHotelEnvironment, and group
 * boxes are shown, hidden or moved depending on the MDI parent. saveSettings writes the settings
 * table loaded in the constructor, the chosen interfaces and the payment values back, and may add
 * missing payment methods. The per-interface buttons open modal configuration dialogs.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Obneza.HsHotelDAL.CommonActionDataSetTableAdapters;
using Obneza.HsHotelDAL;
using Obneza.Common;
using Obneza.Generic;
using Obneza.Meal.其他接口;

namespace Obneza.Meal
{
    public class TabPageMealPDASettings : TabPageSettingsBase
    {

        
        /// <summary>
        /// Loaded once in the constructor and written back whole by saveSettings. SetParamValue
        /// edits rows of this same instance, so such edits persist only after a save.
        /// </summary>
        private Obneza.HsHotelDAL.CommonActionDataSet.Meal_EnvironmentSettingsDataTable meal_EnvironmentSettings;
        private Obneza.Generic.SLabelEx sLabelEx3;

        private Obneza.Generic.SComboBoxEx cbPDAType;

        private Obneza.Generic.SCheckBoxEx cbNotAllowRepeatFood;
        private Obneza.Generic.SCheckBoxEx cbxCheckOutByPDA;
        private System.ComponentModel.IContainer components;
        private GroupBox gbxPDA;
        private Obneza.Generic.SButtonEx btnFinanceInterface;
        private Obneza.Generic.SLabelEx sLabelEx2;
        private Obneza.Generic.SComboBoxEx cbxFinanceInterface;
        private Obneza.Generic.SComboBoxEx cbxInterfaceType;
        private Obneza.Generic.SLabelEx sLabelEx1;
        private Obneza.Generic.SButtonEx btnInterfaceSet;
        private GroupBox gbxOtherInterface;
        private Obneza.Generic.SButtonEx btnConnectionString;
        private GroupBox gbGjp;
        private Obneza.Generic.SCheckBoxEx cbTiaoMa;
        private Obneza.Generic.SCheckBoxEx sCheckBoxEx1;
        private Obneza.Generic.SCheckBoxEx sCheckBoxEx2;
        private GroupBox gb_CHG;
        private Obneza.Generic.SCheckBoxEx cbUseSpiritInterFace;
        private GroupBox gbTiaoMa;
        private Obneza.Generic.SLabelEx sLabelEx5;
        private Obneza.Generic.SLabelEx sLabelEx4;
        private GroupBox sGroupBoxEx1;
        private Obneza.Generic.STextBoxEx txtZHFBCustomer;
        private Obneza.Generic.STextBoxEx txtZHFBServerAddress;

        /// <summary>
        /// Starts at 0 and is flipped by each successful save, so the success message box appears
        /// on the first save, the third save and every other save after that.
        /// </summary>
        private int mint;
        private Obneza.Generic.STextBoxEx txtWXZFCustomer;
        private Obneza.Generic.STextBoxEx txtWXZFAddress;
        private Obneza.Generic.SLabelEx sLabelEx6;
        private Obneza.Generic.SLabelEx sLabelEx7;
        private GroupBox sGroupBoxEx2;
        private GroupBox gpOtherInterFace;
        private Obneza.Generic.SButtonEx btnOtherManufacturer;
        private Obneza.Generic.SLabelEx sLabelEx8;
        private Obneza.Generic.SComboBoxEx cbOtherManufacturer;
        private GroupBox groupBox1;
        /// <summary>
        /// When checked, the Alipay and WeChat address groups are disabled (see
        /// rbZFVersionV2_CheckedChanged). Saving stores "V2" only while this button is checked, and
        /// "V1" otherwise.
        /// </summary>
        private RadioButton rbZFVersionV2;
        private RadioButton rbZFVersionV1;
        #region Dispose
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components is null when the designer added no container-owned components, so it is
            // checked before disposing. The base call runs in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.sLabelEx3 = new Obneza.Generic.SLabelEx();
            this.cbPDAType = new Obneza.Generic.SComboBoxEx();
            this.cbNotAllowRepeatFood = new Obneza.Generic.SCheckBoxEx();
            this.cbxCheckOutByPDA = new Obneza.Generic.SCheckBoxEx();
            this.gbxPDA = new System.Windows.Forms.GroupBox();
            this.cbxInterfaceType = new Obneza.Generic.SComboBoxEx();
            this.sLabelEx1 = new Obneza.Generic.SLabelEx();
            this.btnInterfaceSet = new Obneza.Generic.SButtonEx();
            this.gbxOtherInterface = new System.Windows.Forms.GroupBox();
            this.gbGjp = new System.Windows.Forms.GroupBox();
            this.btnConnectionString = new Obneza.Generic.SButtonEx();
            this.btnFinanceInterface = new Obneza.Generic.SButtonEx();
            this.sLabelEx2 = new Obneza.Generic.SLabelEx();
            this.cbxFinanceInterface = new Obneza.Generic.SComboBoxEx();
            this.gb_CHG = new System.Windows.Forms.GroupBox();
            this.cbUseSpiritInterFace = new Obneza.Generic.SCheckBoxEx();
            this.gbTiaoMa = new System.Windows.Forms.GroupBox();
            this.cbTiaoMa = new Obneza.Generic.SCheckBoxEx();
            this.sCheckBoxEx1 = new Obneza.Generic.SCheckBoxEx();
            this.sCheckBoxEx2 = new Obneza.Generic.SCheckBoxEx();
            this.sGroupBoxEx1 = new System.Windows.Forms.GroupBox();
            this.txtZHFBCustomer = new Obneza.Generic.STextBoxEx();
            this.txtZHFBServerAddress = new Obneza.Generic.STextBoxEx();
            this.sLabelEx5 = new Obneza.Generic.SLabelEx();
            this.sLabelEx4 = new Obneza.Generic.SLabelEx();
            this.sGroupBoxEx2 = new System.Windows.Forms.GroupBox();
            this.txtWXZFCustomer = new Obneza.Generic.STextBoxEx();
            this.txtWXZFAddress = new Obneza.Generic.STextBoxEx();
            this.sLabelEx6 = new Obneza.Generic.SLabelEx();
            this.sLabelEx7 = new Obneza.Generic.SLabelEx();
            this.gpOtherInterFace = new System.Windows.Forms.GroupBox();
            this.btnOtherManufacturer = new Obneza.Generic.SButtonEx();
            this.sLabelEx8 = new Obneza.Generic.SLabelEx();
            this.cbOtherManufacturer = new Obneza.Generic.SComboBoxEx();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbZFVersionV2 = new System.Windows.Forms.RadioButton();
            this.rbZFVersionV1 = new System.Windows.Forms.RadioButton();
            this.pButtons.SuspendLayout();
            this.gbxPDA.SuspendLayout();
            this.gbxOtherInterface.SuspendLayout();
            this.gbGjp.SuspendLayout();
            this.gb_CHG.SuspendLayout();
            this.gbTiaoMa.SuspendLayout();
            this.sGroupBoxEx1.SuspendLayout();
            this.sGroupBoxEx2.SuspendLayout();
            this.gpOtherInterFace.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pButtons
            // 
            this.pButtons.BackColor = System.Drawing.Color.Transparent;
            this.pButtons.Location = new System.Drawing.Point(0, 515);
            this.pButtons.Size = new System.Drawing.Size(485, 35);
            this.pButtons.TabIndex = 5;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(125, 5);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(45, 5);
            this.btnOk.TabIndex = 0;
            this.btnOk.Click += new System.EventHandler(this.saveSettings);

            // 
            // sLabelEx3
            // 
            this.sLabelEx3.AutoSize = true;
            this.sLabelEx3.Location = new System.Drawing.Point(18, 26);
            this.sLabelEx3.Name = "sLabelEx3";
            this.sLabelEx3.Size = new System.Drawing.Size(65, 12);
            this.sLabelEx3.TabIndex = 0;
            this.sLabelEx3.Text = "点菜机型号";
            // 
            // cbPDAType
            // 
            this.cbPDAType.BackColor = System.Drawing.Color.White;
            this.cbPDAType.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.cbPDAType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPDAType.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbPDAType.FormattingEnabled = true;
            this.cbPDAType.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.cbPDAType.Location = new System.Drawing.Point(87, 23);
            this.cbPDAType.Name = "cbPDAType";
            this.cbPDAType.Size = new System.Drawing.Size(121, 20);
            this.cbPDAType.TabIndex = 1;
            //  
            // cbNotAllowRepeatFood
            // 
            this.cbNotAllowRepeatFood.AutoSize = true;
            this.cbNotAllowRepeatFood.BackColor = System.Drawing.Color.Transparent;
            this.cbNotAllowRepeatFood.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbNotAllowRepeatFood.Location = new System.Drawing.Point(18, 67);
            this.cbNotAllowRepeatFood.Name = "cbNotAllowRepeatFood";
            this.cbNotAllowRepeatFood.Size = new System.Drawing.Size(117, 16);
            this.cbNotAllowRepeatFood.TabIndex = 2;
            this.cbNotAllowRepeatFood.Text = "不允许点重复菜例";
            this.cbNotAllowRepeatFood.UseVisualStyleBackColor = true;
            // 
            // cbxCheckOutByPDA
            // 
            this.cbxCheckOutByPDA.AutoSize = true;
            this.cbxCheckOutByPDA.BackColor = System.Drawing.Color.Transparent;
            this.cbxCheckOutByPDA.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxCheckOutByPDA.Location = new System.Drawing.Point(18, 89);
            this.cbxCheckOutByPDA.Name = "cbxCheckOutByPDA";
            this.cbxCheckOutByPDA.Size = new System.Drawing.Size(189, 16);
            this.cbxCheckOutByPDA.TabIndex = 11;
            this.cbxCheckOutByPDA.Text = "点菜后直接现金结账（不打折）";
            this.cbxCheckOutByPDA.UseVisualStyleBackColor = true;
            // 
            // gbxPDA
            // 
            this.gbxPDA.Controls.Add(this.sLabelEx3);
            this.gbxPDA.Controls.Add(this.cbxCheckOutByPDA);
            this.gbxPDA.Controls.Add(this.cbPDAType);
            this.gbxPDA.Controls.Add(this.cbNotAllowRepeatFood);
            this.gbxPDA.Location = new System.Drawing.Point(5, 470);
            this.gbxPDA.Name = "gbxPDA";
            this.gbxPDA.Size = new System.Drawing.Size(470, 20);
            this.gbxPDA.TabIndex = 12;
            this.gbxPDA.TabStop = false;
            this.gbxPDA.Text = "点菜机";
            this.gbxPDA.Visible = false;
            // 
            // cbxInterfaceType
            // 
            this.cbxInterfaceType.BackColor = System.Drawing.Color.White;
            this.cbxInterfaceType.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.cbxInterfaceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxInterfaceType.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxInterfaceType.FormattingEnabled = true;
            this.cbxInterfaceType.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.cbxInterfaceType.Location = new System.Drawing.Point(87, 18);
            this.cbxInterfaceType.Name = "cbxInterfaceType";
            this.cbxInterfaceType.Size = new System.Drawing.Size(121, 20);
            this.cbxInterfaceType.TabIndex = 3;
            this.cbxInterfaceType.SelectedIndexChanged += new System.EventHandler(this.cbxInterfaceType_SelectedIndexChanged);
            // 
            // sLabelEx1
            // 
            this.sLabelEx1.AutoSize = true;
            this.sLabelEx1.BackColor = System.Drawing.Color.Transparent;
            this.sLabelEx1.Location = new System.Drawing.Point(18, 21);
            this.sLabelEx1.Name = "sLabelEx1";
            this.sLabelEx1.Size = new System.Drawing.Size(65, 12);
            this.sLabelEx1.TabIndex = 2;
            this.sLabelEx1.Text = "  使用接口";
            // 
            // btnInterfaceSet
            // 
            this.btnInterfaceSet.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnInterfaceSet.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnInterfaceSet.ForeColor = System.Drawing.Color.Black;
            this.btnInterfaceSet.GlowColor = System.Drawing.Color.Empty;
            this.btnInterfaceSet.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnInterfaceSet.LeftOrRight = false;
            this.btnInterfaceSet.Location = new System.Drawing.Point(223, 15);
            this.btnInterfaceSet.Name = "btnInterfaceSet";
            this.btnInterfaceSet.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnInterfaceSet.PaintImg = false;
            this.btnInterfaceSet.Selected = false;
            this.btnInterfaceSet.ShineColor = System.Drawing.Color.Empty;
            this.btnInterfaceSet.Size = new System.Drawing.Size(75, 23);
            this.btnInterfaceSet.TabIndex = 4;
            this.btnInterfaceSet.Tabno1 = null;
            this.btnInterfaceSet.Text = "接口设置";
            this.btnInterfaceSet.UseVisualStyleBackColor = false;
            this.btnInterfaceSet.Click += new System.EventHandler(this.btnInterfaceSet_Click);
            // 
            // gbxOtherInterface
            // 
            this.gbxOtherInterface.BackColor = System.Drawing.Color.Transparent;
            this.gbxOtherInterface.Controls.Add(this.btnInterfaceSet);
            this.gbxOtherInterface.Controls.Add(this.sLabelEx1);
            this.gbxOtherInterface.Controls.Add(this.cbxInterfaceType);
            this.gbxOtherInterface.Location = new System.Drawing.Point(5, 2);
            this.gbxOtherInterface.Name = "gbxOtherInterface";
            this.gbxOtherInterface.Size = new System.Drawing.Size(470, 46);
            this.gbxOtherInterface.TabIndex = 0;
            this.gbxOtherInterface.TabStop = false;
            this.gbxOtherInterface.Text = "其他接口";
            // 
            // gbGjp
            // 
            this.gbGjp.BackColor = System.Drawing.Color.Transparent;
            this.gbGjp.Controls.Add(this.btnConnectionString);
            this.gbGjp.Controls.Add(this.btnFinanceInterface);
            this.gbGjp.Controls.Add(this.sLabelEx2);
            this.gbGjp.Controls.Add(this.cbxFinanceInterface);
            this.gbGjp.Location = new System.Drawing.Point(5, 342);
            this.gbGjp.Name = "gbGjp";
            this.gbGjp.Size = new System.Drawing.Size(470, 64);
            this.gbGjp.TabIndex = 1;
            this.gbGjp.TabStop = false;
            this.gbGjp.Text = "财务接口";
            // 
            // btnConnectionString
            // 
            this.btnConnectionString.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnConnectionString.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnConnectionString.ForeColor = System.Drawing.Color.Black;
            this.btnConnectionString.GlowColor = System.Drawing.Color.Empty;
            this.btnConnectionString.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnConnectionString.LeftOrRight = false;
            this.btnConnectionString.Location = new System.Drawing.Point(304, 21);
            this.btnConnectionString.Name = "btnConnectionString";
            this.btnConnectionString.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnConnectionString.PaintImg = false;
            this.btnConnectionString.Selected = false;
            this.btnConnectionString.ShineColor = System.Drawing.Color.Empty;
            this.btnConnectionString.Size = new System.Drawing.Size(86, 23);
            this.btnConnectionString.TabIndex = 5;
            this.btnConnectionString.Tabno1 = null;
            this.btnConnectionString.Text = "导出财务数据";
            this.btnConnectionString.UseVisualStyleBackColor = false;
            this.btnConnectionString.Click += new System.EventHandler(this.btnConnectionString_Click);
            // 
            // btnFinanceInterface
            // 
            this.btnFinanceInterface.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnFinanceInterface.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnFinanceInterface.ForeColor = System.Drawing.Color.Black;
            this.btnFinanceInterface.GlowColor = System.Drawing.Color.Empty;
            this.btnFinanceInterface.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnFinanceInterface.LeftOrRight = false;
            this.btnFinanceInterface.Location = new System.Drawing.Point(223, 21);
            this.btnFinanceInterface.Name = "btnFinanceInterface";
            this.btnFinanceInterface.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnFinanceInterface.PaintImg = false;
            this.btnFinanceInterface.Selected = false;
            this.btnFinanceInterface.ShineColor = System.Drawing.Color.Empty;
            this.btnFinanceInterface.Size = new System.Drawing.Size(75, 23);
            this.btnFinanceInterface.TabIndex = 4;
            this.btnFinanceInterface.Tabno1 = null;
            this.btnFinanceInterface.Text = "接口设置";
            this.btnFinanceInterface.UseVisualStyleBackColor = false;
            this.btnFinanceInterface.Click += new System.EventHandler(this.btnFinanceInterface_Click);
            // 
            // sLabelEx2
            // 
            this.sLabelEx2.AutoSize = true;
            this.sLabelEx2.BackColor = System.Drawing.Color.Transparent;
            this.sLabelEx2.Location = new System.Drawing.Point(18, 27);
            this.sLabelEx2.Name = "sLabelEx2";
            this.sLabelEx2.Size = new System.Drawing.Size(65, 12);
            this.sLabelEx2.TabIndex = 2;
            this.sLabelEx2.Text = "  使用接口";
            // 
            // cbxFinanceInterface
            // 
            this.cbxFinanceInterface.BackColor = System.Drawing.Color.White;
            this.cbxFinanceInterface.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.cbxFinanceInterface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFinanceInterface.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxFinanceInterface.FormattingEnabled = true;
            this.cbxFinanceInterface.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.cbxFinanceInterface.Location = new System.Drawing.Point(87, 24);
            this.cbxFinanceInterface.Name = "cbxFinanceInterface";
            this.cbxFinanceInterface.Size = new System.Drawing.Size(121, 20);
            this.cbxFinanceInterface.TabIndex = 3;
            this.cbxFinanceInterface.SelectedIndexChanged += new System.EventHandler(this.cbxFinanceInterface_SelectedIndexChanged);
            // 
            // gb_CHG
            // 
            this.gb_CHG.Controls.Add(this.cbUseSpiritInterFace);
            this.gb_CHG.Location = new System.Drawing.Point(5, 435);
            this.gb_CHG.Name = "gb_CHG";
            this.gb_CHG.Size = new System.Drawing.Size(470, 10);
            this.gb_CHG.TabIndex = 3;
            this.gb_CHG.TabStop = false;
            this.gb_CHG.Text = "挂账接口";
            this.gb_CHG.Visible = false;
            // 
            // cbUseSpiritInterFace
            // 
            this.cbUseSpiritInterFace.AutoSize = true;
            this.cbUseSpiritInterFace.BackColor = System.Drawing.Color.Transparent;
            this.cbUseSpiritInterFace.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbUseSpiritInterFace.Location = new System.Drawing.Point(35, 20);
            this.cbUseSpiritInterFace.Name = "cbUseSpiritInterFace";
            this.cbUseSpiritInterFace.Size = new System.Drawing.Size(117, 16);
            this.cbUseSpiritInterFace.TabIndex = 13;
            this.cbUseSpiritInterFace.Text = "使用唐人盛世接口";
            this.cbUseSpiritInterFace.UseVisualStyleBackColor = true;
            // 
            // gbTiaoMa
            // 
            this.gbTiaoMa.Controls.Add(this.cbTiaoMa);
            this.gbTiaoMa.Controls.Add(this.sCheckBoxEx1);
            this.gbTiaoMa.Controls.Add(this.sCheckBoxEx2);
            this.gbTiaoMa.Location = new System.Drawing.Point(5, 451);
            this.gbTiaoMa.Name = "gbTiaoMa";
            this.gbTiaoMa.Size = new System.Drawing.Size(470, 17);
            this.gbTiaoMa.TabIndex = 4;
            this.gbTiaoMa.TabStop = false;
            this.gbTiaoMa.Text = "条码点菜设置";
            this.gbTiaoMa.Visible = false;
            // 
            // cbTiaoMa
            // 
            this.cbTiaoMa.AutoSize = true;
            this.cbTiaoMa.BackColor = System.Drawing.Color.Transparent;
            this.cbTiaoMa.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbTiaoMa.Location = new System.Drawing.Point(35, 20);
            this.cbTiaoMa.Name = "cbTiaoMa";
            this.cbTiaoMa.Size = new System.Drawing.Size(141, 16);
            this.cbTiaoMa.TabIndex = 14;
            this.cbTiaoMa.Text = "点菜界面使用条码点菜";
            this.cbTiaoMa.UseVisualStyleBackColor = true;
            // 
            // sCheckBoxEx1
            // 
            this.sCheckBoxEx1.AutoSize = true;
            this.sCheckBoxEx1.BackColor = System.Drawing.Color.Transparent;
            this.sCheckBoxEx1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sCheckBoxEx1.Location = new System.Drawing.Point(18, 89);
            this.sCheckBoxEx1.Name = "sCheckBoxEx1";
            this.sCheckBoxEx1.Size = new System.Drawing.Size(189, 16);
            this.sCheckBoxEx1.TabIndex = 11;
            this.sCheckBoxEx1.Text = "点菜后直接现金结账（不打折）";
            this.sCheckBoxEx1.UseVisualStyleBackColor = true;
            // 
            // sCheckBoxEx2
            // 
            this.sCheckBoxEx2.AutoSize = true;
            this.sCheckBoxEx2.BackColor = System.Drawing.Color.Transparent;
            this.sCheckBoxEx2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sCheckBoxEx2.Location = new System.Drawing.Point(18, 67);
            this.sCheckBoxEx2.Name = "sCheckBoxEx2";
            this.sCheckBoxEx2.Size = new System.Drawing.Size(117, 16);
            this.sCheckBoxEx2.TabIndex = 2;
            this.sCheckBoxEx2.Text = "不允许点重复菜例";
            this.sCheckBoxEx2.UseVisualStyleBackColor = true;
            // 
            // sGroupBoxEx1
            // 
            this.sGroupBoxEx1.BackColor = System.Drawing.Color.Transparent;
            this.sGroupBoxEx1.Controls.Add(this.txtZHFBCustomer);
            this.sGroupBoxEx1.Controls.Add(this.txtZHFBServerAddress);
            this.sGroupBoxEx1.Controls.Add(this.sLabelEx5);
            this.sGroupBoxEx1.Controls.Add(this.sLabelEx4);
            this.sGroupBoxEx1.Location = new System.Drawing.Point(5, 103);
            this.sGroupBoxEx1.Name = "sGroupBoxEx1";
            this.sGroupBoxEx1.Size = new System.Drawing.Size(470, 79);
            this.sGroupBoxEx1.TabIndex = 2;
            this.sGroupBoxEx1.TabStop = false;
            this.sGroupBoxEx1.Text = "支付宝接口";
            // 
            // txtZHFBCustomer
            // 
            this.txtZHFBCustomer.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.txtZHFBCustomer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtZHFBCustomer.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtZHFBCustomer.Location = new System.Drawing.Point(131, 52);
            this.txtZHFBCustomer.MaxLength = 50;
            this.txtZHFBCustomer.Name = "txtZHFBCustomer";
            this.txtZHFBCustomer.Size = new System.Drawing.Size(320, 21);
            this.txtZHFBCustomer.TabIndex = 3;
            // 
            // txtZHFBServerAddress
            // 
            this.txtZHFBServerAddress.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.txtZHFBServerAddress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtZHFBServerAddress.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtZHFBServerAddress.Location = new System.Drawing.Point(131, 21);
            this.txtZHFBServerAddress.MaxLength = 100;
            this.txtZHFBServerAddress.Name = "txtZHFBServerAddress";
            this.txtZHFBServerAddress.Size = new System.Drawing.Size(320, 21);
            this.txtZHFBServerAddress.TabIndex = 2;
            // 
            // sLabelEx5
            // 
            this.sLabelEx5.AutoSize = true;
            this.sLabelEx5.BackColor = System.Drawing.Color.Transparent;
            this.sLabelEx5.Location = new System.Drawing.Point(59, 55);
            this.sLabelEx5.Name = "sLabelEx5";
            this.sLabelEx5.Size = new System.Drawing.Size(65, 12);
            this.sLabelEx5.TabIndex = 1;
            this.sLabelEx5.Text = "支付宝商户";
            // 
            // sLabelEx4
            // 
            this.sLabelEx4.AutoSize = true;
            this.sLabelEx4.BackColor = System.Drawing.Color.Transparent;
            this.sLabelEx4.Location = new System.Drawing.Point(35, 21);
            this.sLabelEx4.Name = "sLabelEx4";
            this.sLabelEx4.Size = new System.Drawing.Size(89, 12);
            this.sLabelEx4.TabIndex = 0;
            this.sLabelEx4.Text = "支付宝服务地址";
            // 
            // sGroupBoxEx2
            // 
            this.sGroupBoxEx2.BackColor = System.Drawing.Color.Transparent;
            this.sGroupBoxEx2.Controls.Add(this.txtWXZFCustomer);
            this.sGroupBoxEx2.Controls.Add(this.txtWXZFAddress);
            this.sGroupBoxEx2.Controls.Add(this.sLabelEx6);
            this.sGroupBoxEx2.Controls.Add(this.sLabelEx7);
            this.sGroupBoxEx2.Location = new System.Drawing.Point(3, 188);
            this.sGroupBoxEx2.Name = "sGroupBoxEx2";
            this.sGroupBoxEx2.Size = new System.Drawing.Size(470, 79);
            this.sGroupBoxEx2.TabIndex = 4;
            this.sGroupBoxEx2.TabStop = false;
            this.sGroupBoxEx2.Text = "微信支付接口";
            // 
            // txtWXZFCustomer
            // 
            this.txtWXZFCustomer.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.txtWXZFCustomer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWXZFCustomer.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtWXZFCustomer.Location = new System.Drawing.Point(131, 52);
            this.txtWXZFCustomer.MaxLength = 50;
            this.txtWXZFCustomer.Name = "txtWXZFCustomer";
            this.txtWXZFCustomer.Size = new System.Drawing.Size(320, 21);
            this.txtWXZFCustomer.TabIndex = 3;
            // 
            // txtWXZFAddress
            // 
            this.txtWXZFAddress.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.txtWXZFAddress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWXZFAddress.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtWXZFAddress.Location = new System.Drawing.Point(131, 21);
            this.txtWXZFAddress.MaxLength = 100;
            this.txtWXZFAddress.Name = "txtWXZFAddress";
            this.txtWXZFAddress.Size = new System.Drawing.Size(320, 21);
            this.txtWXZFAddress.TabIndex = 2;
            // 
            // sLabelEx6
            // 
            this.sLabelEx6.AutoSize = true;
            this.sLabelEx6.BackColor = System.Drawing.Color.Transparent;
            this.sLabelEx6.Location = new System.Drawing.Point(71, 55);
            this.sLabelEx6.Name = "sLabelEx6";
            this.sLabelEx6.Size = new System.Drawing.Size(53, 12);
            this.sLabelEx6.TabIndex = 1;
            this.sLabelEx6.Text = "微信商户";
            // 
            // sLabelEx7
            // 
            this.sLabelEx7.AutoSize = true;
            this.sLabelEx7.BackColor = System.Drawing.Color.Transparent;
            this.sLabelEx7.Location = new System.Drawing.Point(47, 21);
            this.sLabelEx7.Name = "sLabelEx7";
            this.sLabelEx7.Size = new System.Drawing.Size(77, 12);
            this.sLabelEx7.TabIndex = 0;
            this.sLabelEx7.Text = "微信服务地址";
            // 
            // gpOtherInterFace
            // 
            this.gpOtherInterFace.BackColor = System.Drawing.Color.Transparent;
            this.gpOtherInterFace.Controls.Add(this.btnOtherManufacturer);
            this.gpOtherInterFace.Controls.Add(this.sLabelEx8);
            this.gpOtherInterFace.Controls.Add(this.cbOtherManufacturer);
            this.gpOtherInterFace.Location = new System.Drawing.Point(3, 273);
            this.gpOtherInterFace.Name = "gpOtherInterFace";
            this.gpOtherInterFace.Size = new System.Drawing.Size(470, 64);
            this.gpOtherInterFace.TabIndex = 6;
            this.gpOtherInterFace.TabStop = false;
            this.gpOtherInterFace.Text = "对接其他厂商接口";
            // 
            // btnOtherManufacturer
            // 
            this.btnOtherManufacturer.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnOtherManufacturer.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnOtherManufacturer.ForeColor = System.Drawing.Color.Black;
            this.btnOtherManufacturer.GlowColor = System.Drawing.Color.Empty;
            this.btnOtherManufacturer.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnOtherManufacturer.LeftOrRight = false;
            this.btnOtherManufacturer.Location = new System.Drawing.Point(223, 21);
            this.btnOtherManufacturer.Name = "btnOtherManufacturer";
            this.btnOtherManufacturer.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnOtherManufacturer.PaintImg = false;
            this.btnOtherManufacturer.Selected = false;
            this.btnOtherManufacturer.ShineColor = System.Drawing.Color.Empty;
            this.btnOtherManufacturer.Size = new System.Drawing.Size(75, 23);
            this.btnOtherManufacturer.TabIndex = 4;
            this.btnOtherManufacturer.Tabno1 = null;
            this.btnOtherManufacturer.Text = "接口设置";
            this.btnOtherManufacturer.UseVisualStyleBackColor = false;
            this.btnOtherManufacturer.Click += new System.EventHandler(this.btnOtherManufacturer_Click);
            // 
            // sLabelEx8
            // 
            this.sLabelEx8.AutoSize = true;
            this.sLabelEx8.BackColor = System.Drawing.Color.Transparent;
            this.sLabelEx8.Location = new System.Drawing.Point(18, 27);
            this.sLabelEx8.Name = "sLabelEx8";
            this.sLabelEx8.Size = new System.Drawing.Size(65, 12);
            this.sLabelEx8.TabIndex = 2;
            this.sLabelEx8.Text = "  使用接口";
            // 
            // cbOtherManufacturer
            // 
            this.cbOtherManufacturer.BackColor = System.Drawing.Color.White;
            this.cbOtherManufacturer.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.cbOtherManufacturer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOtherManufacturer.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbOtherManufacturer.FormattingEnabled = true;
            this.cbOtherManufacturer.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.cbOtherManufacturer.Location = new System.Drawing.Point(87, 24);
            this.cbOtherManufacturer.Name = "cbOtherManufacturer";
            this.cbOtherManufacturer.Size = new System.Drawing.Size(121, 20);
            this.cbOtherManufacturer.TabIndex = 3;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbZFVersionV2);
            this.groupBox1.Controls.Add(this.rbZFVersionV1);
            this.groupBox1.Location = new System.Drawing.Point(5, 54);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(470, 43);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "支付版本";
            // 
            // rbZFVersionV2
            // 
            this.rbZFVersionV2.AutoSize = true;
            this.rbZFVersionV2.Location = new System.Drawing.Point(101, 20);
            this.rbZFVersionV2.Name = "rbZFVersionV2";
            this.rbZFVersionV2.Size = new System.Drawing.Size(35, 16);
            this.rbZFVersionV2.TabIndex = 0;
            this.rbZFVersionV2.TabStop = true;
            this.rbZFVersionV2.Text = "V2";
            this.rbZFVersionV2.UseVisualStyleBackColor = true;
            this.rbZFVersionV2.CheckedChanged += new System.EventHandler(this.rbZFVersionV2_CheckedChanged);
            // 
            // rbZFVersionV1
            // 
            this.rbZFVersionV1.AutoSize = true;
            this.rbZFVersionV1.Location = new System.Drawing.Point(21, 20);
            this.rbZFVersionV1.Name = "rbZFVersionV1";
            this.rbZFVersionV1.Size = new System.Drawing.Size(35, 16);
            this.rbZFVersionV1.TabIndex = 0;
            this.rbZFVersionV1.TabStop = true;
            this.rbZFVersionV1.Text = "V1";
            this.rbZFVersionV1.UseVisualStyleBackColor = true;
            // 
            // TabPageMealPDASettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(250)))), ((int)(((byte)(253)))));
            this.ClientSize = new System.Drawing.Size(485, 550);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gpOtherInterFace);
            this.Controls.Add(this.sGroupBoxEx2);
            this.Controls.Add(this.sGroupBoxEx1);
            this.Controls.Add(this.gbTiaoMa);
            this.Controls.Add(this.gb_CHG);
            this.Controls.Add(this.gbGjp);
            this.Controls.Add(this.gbxOtherInterface);
            this.Controls.Add(this.gbxPDA);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TabPageMealPDASettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.TabPageMealPDASettings_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TabPageMealPDASettings_KeyDown);
            this.Controls.SetChildIndex(this.gbxPDA, 0);
            this.Controls.SetChildIndex(this.gbxOtherInterface, 0);
            this.Controls.SetChildIndex(this.pButtons, 0);
            this.Controls.SetChildIndex(this.gbGjp, 0);
            this.Controls.SetChildIndex(this.gb_CHG, 0);
            this.Controls.SetChildIndex(this.gbTiaoMa, 0);
            this.Controls.SetChildIndex(this.sGroupBoxEx1, 0);
            this.Controls.SetChildIndex(this.sGroupBoxEx2, 0);
            this.Controls.SetChildIndex(this.gpOtherInterFace, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.pButtons.ResumeLayout(false);
            this.gbxPDA.ResumeLayout(false);
            this.gbxPDA.PerformLayout();
            this.gbxOtherInterface.ResumeLayout(false);
            this.gbxOtherInterface.PerformLayout();
            this.gbGjp.ResumeLayout(false);
            this.gbGjp.PerformLayout();
            this.gb_CHG.ResumeLayout(false);
            this.gb_CHG.PerformLayout();
            this.gbTiaoMa.ResumeLayout(false);
            this.gbTiaoMa.PerformLayout();
            this.sGroupBoxEx1.ResumeLayout(false);
            this.sGroupBoxEx1.PerformLayout();
            this.sGroupBoxEx2.ResumeLayout(false);
            this.sGroupBoxEx2.PerformLayout();
            this.gpOtherInterFace.ResumeLayout(false);
            this.gpOtherInterFace.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        public TabPageMealPDASettings()
        {
            InitializeComponent();
            // Runs after InitializeComponent so that every control already exists when the form
            // colouring is applied.
            ColorPlan.SetFrmColor(this);
            meal_EnvironmentSettings = MealEnvironment.GetMealEnvironmentSettings();
        }
        /// <summary>
        /// 保存餐饮环境设置到数据库
        /// </summary>
        public override void saveSettings(object sender, EventArgs e)
        {
            // Runs before the try block, so an exception thrown by the base save is not caught by
            // the handler below.
            base.saveSettings(sender, e);
            try
            {
                // Persists the table that was read in the constructor, including any row values
                // changed through SetParamValue.
                MealEnvironment.UpdateMealEnvironmentSettings(meal_EnvironmentSettings);
                // SelectedItem is null when the stored value was not among the listed enum values.
                // In that case the stored interface is left unchanged.
                if (cbxInterfaceType.SelectedItem != null)
                {
                    MealEnvironment.MealInterface = (EnumMealOtherInterface)cbxInterfaceType.SelectedItem;
                }
                if (cbxFinanceInterface.SelectedItem != null)
                {
                    MealEnvironment.MealFinanceInterface = (EnumMealFinanceInterface)cbxFinanceInterface.SelectedItem;
                }
                //唐人盛世财务接口
                MealEnvironment.IsUseSpiritInterFace = cbUseSpiritInterFace.Checked;

                // Alipay values are stored exactly as typed, while the WeChat values below are
                // trimmed first.
                HsHotelEnvironment.ZHFBServerAddress = this.txtZHFBServerAddress.Text;
                HsHotelEnvironment.ZHFBCustomers = this.txtZHFBCustomer.Text;

                HsHotelEnvironment.WXZFServerAddress = this.txtWXZFAddress.Text.Trim();
                HsHotelEnvironment.WXZFCustomers = this.txtWXZFCustomer.Text.Trim();

                // Any state other than V2 being checked saves "V1", matching the default branch
                // used on load.
                string ZfVersion=null;
                if (this.rbZFVersionV2.Checked)
                {
                    ZfVersion = "V2";
                }
                else
                {
                    ZfVersion = "V1";
                }
                HsHotelEnvironment.ZFVersion = ZfVersion;

                // The payment-method check is skipped only for the chain-company chain type.
                if (HsHotelEnvironment.ChainType != EnumChainType.连锁公司)
                {           
                    CheckTakeAwayPayment();//如果没有，添加微信支付和支付宝支付的支付方式
                }

                // Example: mint is 0, so the message is shown and mint becomes 1. On the next
                // successful save no message appears and mint returns to 0.
                if (mint == 0)
                {
                    System.Windows.Forms.MessageBox.Show("保存成功！");
                    mint = 1;
                }
                else
                {
                    mint = 0;
                }
            }
            catch
            {
                // Any exception in the steps above ends the save here and leaves the window open.
                // Settings written before the failing step are not undone.
                System.Windows.Forms.MessageBox.Show("系统设置保存失败！");
                return;
            }
            // Closes when the window is standalone or its MDI parent has the given title. Under
            // any other parent it stays open after saving.
            if (this.MdiParent == null)
            {
                this.Close();
                return;
            }
            if (this.MdiParent.Text == "基本信息")
            {
                this.Close();
            }
        }

        /// <summary>
        /// The combo boxes are filled by appending items, which relies on Load running once.
        /// Setting SelectedItem also fires the SelectedIndexChanged handlers, which enable or
        /// disable the matching settings buttons.
        /// </summary>
        private void TabPageMealPDASettings_Load(object sender, EventArgs e)
        {
            DisplayFinaceInterfaceType();
            DisplayInterfaceType();
            DisplayOtherManufacturerInterface();
            cbUseSpiritInterFace.Checked = MealEnvironment.IsUseSpiritInterFace;

            // Standalone, or under the named parent, the PDA, other-interface and charge groups
            // are hidden, and the finance group moves up to the top slot. Otherwise the finance
            // group is hidden and the charge group takes its position.
            if (this.MdiParent == null)
            {
                this.gbxPDA.Visible = false;
                this.gbxOtherInterface.Visible = false;
                this.gb_CHG.Visible = false;
                this.gbGjp.Top = this.gbxOtherInterface.Top;
            }
            else if (this.MdiParent.Text == "基本信息")
            {
                this.gbxPDA.Visible = false;
                this.gbxOtherInterface.Visible = false;
                this.gb_CHG.Visible = false;
                this.gbGjp.Top = this.gbxOtherInterface.Top;
            }
            else
            {
                this.gbGjp.Visible = false;
                this.gb_CHG.Top = this.gbGjp.Top;

            }
            this.txtZHFBServerAddress.Text = HsHotelEnvironment.ZHFBServerAddress;
            this.txtZHFBCustomer.Text = HsHotelEnvironment.ZHFBCustomers;
            this.txtWXZFAddress.Text = HsHotelEnvironment.WXZFServerAddress;
            this.txtWXZFCustomer.Text = HsHotelEnvironment.WXZFCustomers;
            // Any value other than "V2", including null, checks V1. Checking V2 fires
            // rbZFVersionV2_CheckedChanged, which disables the payment address groups.
            switch (HsHotelEnvironment.ZFVersion)
            {
                case "V2":
                    rbZFVersionV2.Checked = true;
                    break;
                default:
                    rbZFVersionV1.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Adds each EnumOrderFoodControls value to cbPDAType, then selects the stored value. This
        /// method appends items, so calling it twice would list each value twice.
        /// </summary>
        private void DisplayPDAType()
        {
            foreach (EnumOrderFoodControls item in Enum.GetValues(typeof(EnumOrderFoodControls)))
            {
                cbPDAType.Items.Add(item);
            }
            cbPDAType.SelectedItem = MealEnvironment.OrderFoodControls;
        }
        /// <summary>
        /// 显示财务接口类型
        /// </summary>
        private void DisplayFinaceInterfaceType()
        {
            // Items are the boxed enum values themselves, so saveSettings can cast SelectedItem
            // straight back to EnumMealFinanceInterface.
            foreach (EnumMealFinanceInterface item in Enum.GetValues(typeof(EnumMealFinanceInterface)))
            {
                cbxFinanceInterface.Items.Add(item);
            }
            cbxFinanceInterface.SelectedItem = MealEnvironment.MealFinanceInterface;
        }
        /// <summary>
        /// 显示
        /// </summary>
        private void DisplayInterfaceType()
        {
            foreach (EnumMealOtherInterface item in Enum.GetValues(typeof(EnumMealOtherInterface)))
            {
                cbxInterfaceType.Items.Add(item);
            }
            cbxInterfaceType.SelectedItem = MealEnvironment.MealInterface;
        }
        /// <summary>
        /// 显示其他厂商接口
        /// </summary>
        private void DisplayOtherManufacturerInterface()
        {
            foreach (EnumMealOtherManufacturerInterface item in Enum.GetValues(typeof(EnumMealOtherManufacturerInterface)))
            {
                cbOtherManufacturer.Items.Add(item);
            }
            cbOtherManufacturer.SelectedItem = MealEnvironment.MealOtherManufacturer;
        }

        /// <summary>
        /// paramCode must match an existing row, because FindByParamCode returns null for an
        /// unknown key and the next line would then throw. The value is assigned only when it
        /// differs from the current one.
        /// </summary>
        private void SetParamValue(string paramCode, string paramValue)
        {
            Obneza.HsHotelDAL.CommonActionDataSet.Meal_EnvironmentSettingsRow row = meal_EnvironmentSettings.FindByParamCode(paramCode);
            if (row.ParamValue != paramValue)
            {
                row.ParamValue = paramValue;
            }
        }
        #region 按钮事件
        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }
        private void TabPageMealPDASettings_KeyDown(object sender, KeyEventArgs e)
        {//“Ctrl+Enter”保存
            // KeyPreview is enabled, so the form sees Ctrl+Enter before the focused control. It
            // then goes through the same path as clicking OK.
            if (e.Control && e.KeyCode == Keys.Return)
            {
                this.btnOk.PerformClick();
            }
        }
        /// <summary>
        /// 回车键切换控件
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // A plain Enter moves focus to the next tab stop, wrapping at the end. The key is
            // still passed to the base handler afterwards.
            if (keyData == Keys.Enter)
            {
                this.SelectNextControl(this.ActiveControl, true, true, true, true);
            }
            return base.ProcessDialogKey(keyData);
        }
        #endregion
        #region 财务接口
        private void cbxFinanceInterface_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxFinanceInterface.SelectedItem != null)
            {
                // Both the settings button and the export button are enabled for every choice
                // except None.
                btnFinanceInterface.Enabled = !cbxFinanceInterface.SelectedItem.Equals(EnumMealFinanceInterface.None);
                //唐人盛世财务接口
                this.btnConnectionString.Enabled = !cbxFinanceInterface.SelectedItem.Equals(EnumMealFinanceInterface.None);
            }
        }
        private void btnFinanceInterface_Click(object sender, EventArgs e)
        {
            if (cbxFinanceInterface.SelectedItem != null)
            {
                // A changed selection is stored in MealEnvironment right away, before the dialog
                // opens and without waiting for saveSettings.
                if (!cbxFinanceInterface.SelectedItem.Equals(MealEnvironment.MealFinanceInterface))
                {
                    MealEnvironment.MealFinanceInterface = (EnumMealFinanceInterface)cbxFinanceInterface.SelectedItem;
                }
            }

            // The dialog opens whenever the button is clicked, even if no item is selected.
            FrmGJPInterface aFormInterface = new FrmGJPInterface();
            aFormInterface.ShowDialog();
        }
        #endregion
        #region 其它接口
        private void cbxInterfaceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxInterfaceType.SelectedItem != null)
            {
                btnInterfaceSet.Enabled = !cbxInterfaceType.SelectedItem.Equals(EnumMealOtherInterface.None);
            }
        }
        private void btnInterfaceSet_Click(object sender, EventArgs e)
        {
            if (cbxInterfaceType.SelectedItem != null)
            {
                // Choices are matched by comparing the item's text with the enum member name. Only
                // this first branch stores the selection before opening its dialog, and values
                // matching no branch do nothing.
                if (cbxInterfaceType.SelectedItem.ToString() == Convert.ToString(EnumMealOtherInterface.华铃接口))
                {
                    MealEnvironment.MealInterface = (EnumMealOtherInterface)cbxInterfaceType.SelectedItem;
                    FrmHLInterfaceSet frmInterface = new FrmHLInterfaceSet();
                    frmInterface.Text = "接口设置";
                    frmInterface.ShowDialog();
                }
                else if (cbxInterfaceType.SelectedItem.ToString() == Convert.ToString(EnumMealOtherInterface.信迪接口))
                {
                    FrmXDInterfaceSet frmInterface = new FrmXDInterfaceSet();
                    frmInterface.Text = "接口设置";
                    frmInterface.ShowDialog();
                }
                else if (cbxInterfaceType.SelectedItem.ToString() == Convert.ToString(EnumMealOtherInterface.昌特接口))
                {
                    FrmCTInterfaceSet frmInterface = new FrmCTInterfaceSet();
                    frmInterface.Text = "接口设置";
                    frmInterface.ShowDialog();
                }
                else if (cbxInterfaceType.SelectedItem.ToString() == Convert.ToString(EnumMealOtherInterface.重庆点评接口))
                {
                    FrmCQDPInterfaceSet frmInterface = new FrmCQDPInterfaceSet();
                    frmInterface.Text = "接口设置";
                    frmInterface.ShowDialog();
                }
                else if (cbxInterfaceType.SelectedItem.ToString() == Convert.ToString(EnumMealOtherInterface.罗斯福接口))
                {
                    FrmRooseveltInterfaceSet frmInterface = new FrmRooseveltInterfaceSet();
                    frmInterface.Text = "接口设置";
                    frmInterface.ShowDialog();
                }
                else if (cbxInterfaceType.SelectedItem.ToString() == Convert.ToString(EnumMealOtherInterface.中慧接口))
                {
                    Obneza.Meal.其他接口.FrmZHInterfaceSet frmZHInterfaceSet = new Obneza.Meal.其他接口.FrmZHInterfaceSet();
                    frmZHInterfaceSet.Text = "接口设置";
                    frmZHInterfaceSet.ShowDialog();
                }
                else if (cbxInterfaceType.SelectedItem.ToString() == Convert.ToString(EnumMealOtherInterface.珠海微网会接口))
                {
                    FrmZBWXHInterFaceSet frmInterface = new FrmZBWXHInterFaceSet();
                    frmInterface.Text = "接口设置";
                    frmInterface.ShowDialog();
                }

            }

        }
        private void btnConnectionString_Click(object sender, EventArgs e)
        {
            // The form type is found by its assembly-qualified name at run time, so the
            // MealBusiness assembly must be loadable. If the type cannot be found, Type.GetType
            // returns null and CreateInstance throws.
            Type type = Type.GetType("Obneza.Meal.frmMealCarryOver,MealBusiness");
            object obj = Activator.CreateInstance(type);
            Form frmMealCarryOver = (Form)obj;
            frmMealCarryOver.Text = "导出财务数据";
            frmMealCarryOver.ShowDialog();
        }
        #endregion

        private void btnOtherManufacturer_Click(object sender, EventArgs e)
        {
            if (cbOtherManufacturer.SelectedItem != null)
            {
                // Only this one enum member opens a dialog, and it stores the selection in
                // MealEnvironment first.
                if (cbOtherManufacturer.SelectedItem.ToString() == Convert.ToString(EnumMealOtherManufacturerInterface.厦门乙烯软件))
                {
                    MealEnvironment.MealOtherManufacturer = (EnumMealOtherManufacturerInterface)cbOtherManufacturer.SelectedItem;
                    FrmEissoft frmInterface = new FrmEissoft();
                    frmInterface.Text = "接口设置";
                    frmInterface.ShowDialog();
                }
            }
        }
        /// <summary>
        /// 检查是否存在微信和支付宝的支付方式
        /// </summary>
        private void CheckTakeAwayPayment()
        {
            // Adds the Alipay and WeChat card payment methods by exact name when they are missing,
            // then saves the table in one Update call.
            int payMentNo;//支付方式代码

            IPaymentMethod idbPaymentMethod = new DBPaymentMethod();
            HotelBaseInfoDataSet.PaymentMethodsDataTable aPaymentMethodsTable = idbPaymentMethod.GetPaymentMethods();

            if (aPaymentMethodsTable.Rows.Count > 0)
            {
                // The next number comes from the last row in table order, not from the largest
                // number. For example, a last row numbered 7 gives new rows 8 and 9, and an empty
                // table starts the numbering at 1.
                payMentNo = Convert.ToInt32(aPaymentMethodsTable.Rows[aPaymentMethodsTable.Rows.Count - 1]["PaymentMethodNo"]);
            }
            else
            {
                payMentNo = 0;
            }

            // Matching uses the exact method name, so a differently spelled existing entry does
            // not count and the method is still added.
            DataRow[] aPaymentMethodRow = aPaymentMethodsTable.Select("PaymentMethodName='支付宝刷卡'");
            string payMentName;
            string payMentSpell;
            if (aPaymentMethodRow.Length == 0)
            {
                payMentName = "支付宝刷卡";
                payMentSpell = "ZFBSK";
                InsertPayment(ref payMentNo, payMentName, payMentSpell, ref aPaymentMethodsTable);
            }

            aPaymentMethodRow = aPaymentMethodsTable.Select("PaymentMethodName='微信刷卡'");
            if (aPaymentMethodRow.Length == 0)
            {
                payMentName = "微信刷卡";
                payMentSpell = "WXSK";
                InsertPayment(ref payMentNo, payMentName, payMentSpell, ref aPaymentMethodsTable);
            }
            // An update failure is only reported to the user. saveSettings still goes on to its
            // success path afterwards.
            try
            {
                idbPaymentMethod.Update(aPaymentMethodsTable);
            }
            catch (Exception ex)
            {
                HshotelMessage.CheckInformationMessage("支付方式保存失败，请手动添加！" + ex.Message); 
            }
        }

        private void InsertPayment(ref int payMentNo, string payMentName, string payMentSpell, ref HotelBaseInfoDataSet.PaymentMethodsDataTable payMentsTable)
        {
            // payMentNo is passed by ref, so when both methods are added the second one gets the
            // number after the first.
            payMentNo += 1;
            HotelBaseInfoDataSet.PaymentMethodsRow aNewPayMentRow = payMentsTable.NewPaymentMethodsRow();
            aNewPayMentRow.PaymentMethodNo = string.Format(payMentNo.ToString(), "00");
            aNewPayMentRow.PaymentMethodName = payMentName;
            aNewPayMentRow.Spell = payMentSpell;
            aNewPayMentRow.IsInActive = false;
            // The row is only added to the in-memory table. It reaches the database through the
            // Update call in CheckTakeAwayPayment.
            payMentsTable.Rows.Add(aNewPayMentRow);
        }

        private void rbZFVersionV2_CheckedChanged(object sender, EventArgs e)
        {
            // This only enables or disables the address groups. saveSettings still saves their
            // text whichever version is chosen.
            if (rbZFVersionV2.Checked)
            {
                sGroupBoxEx1.Enabled = false;
                sGroupBoxEx2.Enabled = false;
            }
            else
            {
                sGroupBoxEx1.Enabled = true;
                sGroupBoxEx2.Enabled = true;
            }
        }
    }
}
