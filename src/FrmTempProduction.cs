/*
 * Asks for a one-off cooking method in a small modal dialog and, on a valid OK, builds it as a row
 * of a new ProductionMethods table for the caller. The caller shows the form and reads
 * productionmethodsrow and ProductionName only after DialogResult.OK; on Cancel both stay null.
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
    /// A cooking method asked for once (临时做法): its name and charge. OK hands back the method
    /// as a ProductionMethods row (productionmethodsrow; Id 0, kept with the order only) and the
    /// text of its button (ProductionName).
    /// </summary>
    public class FrmTempProduction : Form
    {
        public readonly TextBox txtName = new TextBox();
        public readonly TextBox txtCharge = new TextBox();
        public readonly Button btnOK = new Button();

        /// <summary>
        /// Null until OK passes the checks; each successful OK makes a new table and a new row.
        /// </summary>
        public FoodDataSet.ProductionMethodsRow productionmethodsrow;

        /// <summary>
        /// Example: name "Spicy" with charge 2.5 gives "Spicy", a line break, GetDecString(2.5) and
        /// 元; a zero charge gives the name alone.
        /// </summary>
        public string ProductionName;

        public FrmTempProduction()
        {
            Text = "临时做法";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(260, 120);
            Button btnCancel = new Button();
            Controls.Add(new Label { Text = "做法", Location = new Point(20, 20), AutoSize = true });
            Controls.Add(new Label { Text = "加价", Location = new Point(20, 50), AutoSize = true });
            txtName.SetBounds(80, 17, 150, 23);
            txtCharge.SetBounds(80, 47, 150, 23);
            btnOK.Text = "确定";
            btnOK.SetBounds(70, 82, 75, 26);
            btnOK.Click += btnOK_Click;
            btnCancel.Text = "取消";
            btnCancel.SetBounds(155, 82, 75, 26);
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { txtName, txtCharge, btnOK, btnCancel });
            // Enter runs btnOK_Click, and Escape closes the dialog through the Cancel button's
            // DialogResult without building a row.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Starts at 0 so that a blank charge box means no surcharge.
            decimal charge = 0;
            string name = txtName.Text.Trim();
            // Accepts "" or "0" as no charge; rejects a blank name, "abc" (fails TryParse) and
            // "-1" (negative), and in those cases the form stays open.
            if (name.Length == 0 || (txtCharge.Text.Trim().Length > 0 && (!decimal.TryParse(txtCharge.Text.Trim(), out charge) || charge < 0)))
            {
                HshotelMessage.CheckInformationMessage("请输入做法名称和不小于0的加价");
                return;
            }
            FoodDataSet.ProductionMethodsDataTable methods = new FoodDataSet.ProductionMethodsDataTable();
            productionmethodsrow = methods.NewProductionMethodsRow();
            productionmethodsrow.Id = 0;
            productionmethodsrow.ProductionMethodNo = string.Empty;
            productionmethodsrow.ProductionMethodName = name;
            // A positive charge is charged by quantity, with QuantityIncrease 1; a zero charge
            // adds nothing.
            productionmethodsrow.IncreaseTypes = charge > 0 ? (int)ProcessCalcMethod.按量 : (int)ProcessCalcMethod.不加;
            productionmethodsrow.ProcessCharge = charge;
            productionmethodsrow.Percentage = 0;
            productionmethodsrow.QuantityIncrease = 1;
            productionmethodsrow.Spell = Spell.GetSpell(name);
            // Adding the row to its table makes its RowState Added rather than Detached.
            methods.AddProductionMethodsRow(productionmethodsrow);
            ProductionName = charge > 0 ? name + "\r\n" + MealEnvironment.GetDecString(charge) + "元" : name;
            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
