using System.Windows.Forms;
using Obneza.Generic;

namespace Obneza.Meal.自定义控件
{
    /// <summary>
    /// The soft keyboard of FrmNewFoodSetting4Demand: the same keyboard as MealSoftKeybord, under
    /// the name and namespace that the form's designer uses. Its input may be any TextBox; the
    /// keys go to the focused box (the keyboard binds an STextBoxEx only).
    /// </summary>
    public class SoftKeybord : MealSoftKeybord
    {
        public new TextBox InputText
        {
            get { return base.InputText; }
            set { base.InputText = value as STextBoxEx; }
        }
    }
}
