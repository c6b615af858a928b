/*
 * Fills a UserPagePanel with a leading "全部" button plus one button per dining area, then marks the
 * button matching a given area id as selected. The panel and the btn_Click handler must both be
 * set before DynamicAddButton runs, because every button is wired to that handler and sized from
 * the panel's width. The handler tells the areas apart by Tag: null for the all button, and the
 * area's Guid otherwise.
 */
using System;
using System.Windows.Forms;
using Obneza.Generic;
using Obneza.HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Common;

namespace Obneza.Meal
{
    public class UserPagePanelAddButton
    {
        public UserPagePanel PanelAddButton { set { panelAddButton = value; } }

        private UserPagePanel panelAddButton;
        private AreasManageDataSet.DiningAreasDataTable diningareasdatatable = new AreasManageDataSet.DiningAreasDataTable();

        public delegateButtonClick btn_Click;
        public delegate void delegateButtonClick(object sender, EventArgs e);

        private readonly int buttonHeight = 49;

        /// <summary>
        /// 动态添加Button，用在RcSperList判断
        /// </summary>
        /// <param name="id"></param>
        public void DynamicAddButton(Guid? id)
        {
            DiningArea dining = new DiningArea();
            diningareasdatatable = dining.GetDiningAreas();
            SButtonEx buttonSall = new SButtonEx();
            buttonSall.Text = "全部";
            buttonSall.Tag = null;
            buttonSall.Height = buttonHeight;
            // Each button is the panel width less 6, so a panel 200 wide gives buttons 194 wide,
            // and buttonHeight makes every button 49 high.
            buttonSall.Width = panelAddButton.Width - 6;
            buttonSall.Margin = new Padding(0);
            buttonSall.Click += new EventHandler(btn_Click);
            // The glow colour is changed only when a colour plan other than "默认" is active.
            if (HsHotelEnvironment.ColorPlan != "默认")
                buttonSall.GlowColor = HsHotelEnvironment.Color3;
            panelAddButton.Add(buttonSall);

            foreach (AreasManageDataSet.DiningAreasRow row in diningareasdatatable.Rows)
            {
                SButtonEx button = new SButtonEx();
                button.Text = row.DiningAreaName;
                button.Tag = row.Id;
                button.Width = panelAddButton.Width - 6;
                button.Height = buttonHeight;
                button.Margin = new Padding(0);
                button.Click += new EventHandler(btn_Click);
                if (HsHotelEnvironment.ColorPlan != "默认")
                    button.GlowColor = HsHotelEnvironment.Color3;
                panelAddButton.Add(button);
            }
            foreach (Control btn in panelAddButton.flp.Controls)
            {
                SButtonEx button = (SButtonEx)btn;
                // A null id matches the all button, whose Tag is null. An id with no matching area
                // leaves nothing selected, and the break keeps only the first match.
                if ((Guid?)button.Tag == id)
                {
                    panelAddButton.SelectItem(button, true);
                    break;
                }
            }
        }
    }
}
