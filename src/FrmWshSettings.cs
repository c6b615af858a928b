/*
 * Edits the three credentials stored on MealEnvironment. Load fills the text boxes from those
 * settings. Save trims and checks each value, writes all three back and closes. Test runs the same
 * checks, then builds a WshClass from the typed values and calls QueryOperatorInfo and
 * SerializerOperatorJson. Test reports the outcome without changing the stored settings.
 */
using System;
using System.Windows.Forms;

namespace Obneza.Meal
{
    public partial class FrmWshSettings : Form
    {
        public FrmWshSettings()
        {
            InitializeComponent();
            Common.ColorPlan.SetFrmColor(this);
        }
        //设置保存
        private void btnSettingSave_Click(object sender, EventArgs e)
        {
            string appId = "";
            string appKey = "";
            string shopId = "";


            // Trimming makes whitespace-only input count as empty, so "  " fails the checks below.
            appId = this.txtAppId.Text.Trim();
            appKey = txtAppKey.Text.Trim();
            shopId = txtShopId.Text.Trim();

            // Checks run in the order AppId, AppKey, ShopId and stop at the first empty field, so
            // only one message appears.
            if (appId == string.Empty)
            {
                Generic.HshotelMessage.CheckInformationMessage("AppId 不能为空");
                return;
            }
            if (appKey == string.Empty)
            {
                Generic.HshotelMessage.CheckInformationMessage("AppKey 不能为空");
                return;
            }
            if (shopId == string.Empty)
            {
                Generic.HshotelMessage.CheckInformationMessage("ShopId 不能为空");
                return;
            }

            // Settings are written only after all three checks pass, so a rejected save leaves the
            // previous values untouched.
            MealEnvironment.WshAppId = appId;
            MealEnvironment.WshAppKey = appKey;
            MealEnvironment.WshShopId = shopId;

            Generic.HshotelMessage.CheckInformationMessage("保存成功！");
            this.Close();
        }

        //设置界面取消保存
        private void btnSettingExit_Click(object sender, EventArgs e)
        {
            // Closes without writing anything, so edits are discarded.
            this.Close();
        }

        private void FrmWshSettings_Load(object sender, EventArgs e)
        {
            // Prefilling with the current settings means pressing Save without edits writes the
            // same values back.
            this.txtAppId.Text = MealEnvironment.WshAppId;
            this.txtAppKey.Text = MealEnvironment.WshAppKey;
            this.txtShopId.Text = MealEnvironment.WshShopId;
        }

        private void btnCeshi_Click(object sender, EventArgs e)
        {
            string appId = "";
            string appKey = "";
            string shopId = "";


            appId = this.txtAppId.Text.Trim();
            appKey = txtAppKey.Text.Trim();
            shopId = txtShopId.Text.Trim();

            // Repeats Save's validation so an empty field is reported before any request is built.
            if (appId == string.Empty)
            {
                Generic.HshotelMessage.CheckInformationMessage("AppId 不能为空");
                return;
            }
            if (appKey == string.Empty)
            {
                Generic.HshotelMessage.CheckInformationMessage("AppKey 不能为空");
                return;
            }
            if (shopId == string.Empty)
            {
                Generic.HshotelMessage.CheckInformationMessage("ShopId 不能为空");
                return;
            }
            // Uses the typed values, not the saved ones, and does not change MealEnvironment.
            var wsh = new WshClass(appId, appKey, shopId);
            try
            {
                var res = wsh.QueryOperatorInfo();

                // An exception from either call jumps to the failure message and returns, so the
                // success message appears only when both calls finish.
                wsh.SerializerOperatorJson(res);

            }
            catch (Exception exception)
            {
                Generic.HshotelMessage.CheckInformationMessage("测试失败，" + exception.Message); ;
                return ;
            }

            Generic.HshotelMessage.CheckInformationMessage("测试成功"); 

        }
    }
}
