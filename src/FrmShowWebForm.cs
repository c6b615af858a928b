using System;
using System.Windows.Forms;

namespace Obneza.Meal
{
    /// <summary>
    /// Shows a page of the member cloud, such as the one that opens a member's card (WhyOpenCard):
    /// the address is the cloud's path of that name, with the store and the mobile number.
    /// </summary>
    public partial class FrmShowWebForm : Form
    {
        private readonly WebBrowser browser = new WebBrowser();
        private readonly string address;

        public FrmShowWebForm(string pageName, string storeNo, string mobile)
        {
            Text = "微会员";
            Width = 800;
            Height = 600;
            StartPosition = FormStartPosition.CenterScreen;
            browser.Dock = DockStyle.Fill;
            Controls.Add(browser);
            address = MealEnvironment.WeixinCloudUrl + MealEnvironment.GetRouterProxy(pageName) + "?store=" + Uri.EscapeDataString(storeNo)
                + "&mobile=" + Uri.EscapeDataString(mobile);
            Load += delegate { browser.Navigate(address); };
        }
    }
}
