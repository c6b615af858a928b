/*
 * Lets the user confirm or change an ordered dish's quantity, price, wait-to-be-called flag and
 * note. The caller sets FoodRow, Quantity, IsServing and Comment before showing the dialog, and
 * Load copies them into the boxes. OK checks the quantity and price, writes all four results back
 * and closes with OK. Cancel closes without touching any property.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.Generic;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    /// <summary>
    /// The quantity dialog of a dish ordered without a default quantity (NewMealBusiness.OrderAFood):
    /// its quantity, price, whether it waits to be called (叫起) and a note. OK hands them back
    /// through Quantity, FoodPrice, IsServing and Comment.
    /// </summary>
    public class FrmNewFoodSetting4Quantity : Form
    {
        public readonly Label labFoodName = new Label();
        public readonly TextBox txtQuantity = new TextBox();
        public readonly TextBox txtPrice = new TextBox();
        public readonly CheckBox chkWait = new CheckBox();
        public readonly TextBox txtComment = new TextBox();
        public readonly Button btnOK = new Button();

        public string[] SplitterDistance { get; set; }

        public MealBusinessBaseInfoDataSet.TastesDataTable TasteTable { get; set; }

        public MealBusinessBaseInfoDataSet.AvoidCertainFoodsDataTable AvoidTable { get; set; }

        public FoodDataSet.ProductionMethodsDataTable ProductionTable { get; set; }

        public NewMealBusinessDataSet.FoodsRow FoodRow { get; set; }

        public byte ApplicablePriceSpec { get; set; }

        /// <summary>
        /// Read at load and shown only when above 0; on OK it is overwritten with a value above 0.
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// Written only on OK; the price box starts from FoodRow.Price, not from this property.
        /// </summary>
        public decimal FoodPrice { get; set; }

        /// <summary>
        /// Shown inverted: true means served at once, so the 叫起 box starts unchecked.
        /// </summary>
        public bool IsServing { get; set; }

        public bool IsSubmitted { get; set; }

        public string SpecificationNo { get; set; }

        public bool IsScoreExchange { get; set; }

        /// <summary>
        /// A null value shows as empty; on OK it holds the trimmed note, which may be empty.
        /// </summary>
        public string Comment { get; set; }

        public NewMealBusiness Newmealbusiness { get; set; }

        public FrmNewFoodSetting4Quantity()
        {
            Text = "点菜数量";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 200);
            Button btnCancel = new Button();
            labFoodName.SetBounds(20, 15, 260, 20);
            Controls.Add(new Label { Text = "数量", Location = new Point(20, 48), AutoSize = true });
            Controls.Add(new Label { Text = "单价", Location = new Point(20, 78), AutoSize = true });
            Controls.Add(new Label { Text = "备注", Location = new Point(20, 138), AutoSize = true });
            txtQuantity.SetBounds(80, 45, 120, 23);
            txtPrice.SetBounds(80, 75, 120, 23);
            chkWait.Text = "叫起";
            chkWait.SetBounds(80, 105, 120, 23);
            txtComment.SetBounds(80, 135, 200, 23);
            btnOK.Text = "确定";
            btnOK.SetBounds(120, 168, 75, 26);
            btnOK.Click += btnOK_Click;
            btnCancel.Text = "取消";
            btnCancel.SetBounds(205, 168, 75, 26);
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { labFoodName, txtQuantity, txtPrice, chkWait, txtComment, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Load += FrmNewFoodSetting4Quantity_Load;
        }

        private void FrmNewFoodSetting4Quantity_Load(object sender, EventArgs e)
        {
            // Without a FoodRow, the name label and the price box stay empty, so OK rejects the
            // price until one is typed.
            if (FoodRow != null)
            {
                labFoodName.Text = FoodRow.FoodName + " " + FoodRow.Specification;
                txtPrice.Text = FoodRow.Price.ToString("0.00");
            }
            // Example: a Quantity of 0 leaves the box empty for typing, while a Quantity of 1.5 is
            // shown as GetDecString formats it.
            txtQuantity.Text = Quantity > 0 ? MealEnvironment.GetDecString(Quantity) : string.Empty;
            chkWait.Checked = !IsServing;
            txtComment.Text = Comment ?? string.Empty;
            txtQuantity.Select();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            decimal quantity, price;
            // TryParse uses the current culture. The quantity must be above 0, so "0" or "abc" is
            // rejected and the box reselected, while the price check below also accepts 0.
            if (!decimal.TryParse(txtQuantity.Text.Trim(), out quantity) || quantity <= 0)
            {
                HshotelMessage.CheckInformationMessage("数量必须是大于0的数字");
                txtQuantity.SelectAll();
                txtQuantity.Focus();
                return;
            }
            if (!decimal.TryParse(txtPrice.Text.Trim(), out price) || price < 0)
            {
                HshotelMessage.CheckInformationMessage("单价必须是不小于0的数字");
                txtPrice.SelectAll();
                txtPrice.Focus();
                return;
            }
            // Properties change only after both checks pass, so a rejected entry leaves the
            // caller's values as they were.
            Quantity = quantity;
            FoodPrice = price;
            IsServing = !chkWait.Checked;
            Comment = txtComment.Text.Trim();
            DialogResult = DialogResult.OK;
        }
    }
}
