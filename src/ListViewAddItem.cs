/*
 * Fills a WinForms ListView of dining tables from typed DataSet tables in two modes: a detail list
 * of reservations or set-meal orders, and a large-icon map of tables. Bind methods clear the view
 * and rebuild it row by row. Refresh methods reconcile the items already shown against a fresh
 * table: each item's Tag row is matched to a new row and the item is updated or removed, then rows
 * with no item are appended. SelectImage turns table level and status into an image index used by
 * both modes. LvTableInfo must be set before any bind or refresh call, and AlarmTime and
 * AlermColor drive the overdue highlight in the reservation list.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Common;

namespace Obneza.Meal
{
    /// <summary>
    /// Keeps no row data of its own; the list view is the state, and every item carries its source
    /// row in Tag, which the refresh methods cast back and compare.
    /// </summary>
    public class ListViewAddItem
    {
        private ListView lvTableInfo;//桌位列表
        private ImageList imgListTableStatus; //桌位图片列表
        /// <summary>
        /// Minutes before the arrival time at which a booking still in 预订 status is highlighted;
        /// left at 0, only arrivals already at or past the server time are highlighted.
        /// </summary>
        private int alarmtime;
        /// <summary>
        /// Foreground color for that highlight.
        /// </summary>
        private Color alermcolor;

        /// <summary>
        /// 桌位图片列表
        /// </summary>
        public ImageList ImgListTableStatus
        {
            set { imgListTableStatus = value; }
        }

        /// <summary>
        /// 桌位列表
        /// </summary>
        public ListView LvTableInfo
        {
            // Every method reads this field without a null check, so it has to be assigned first.
            set { lvTableInfo = value; }
        }

        public int AlarmTime
        {
            set { alarmtime = value; }
        }

        public Color AlermColor
        {
            set { alermcolor = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ListViewAddItem()
        {

        }

        #region 列表绑定

        /// <summary>
        /// 绑定预订列表
        /// </summary>
        /// <param name="reservedtableDatatable"></param>
        public void BindingListView_List(MealReservedDataSet.V_ReservedDiningTablesDataTable reservedtableDatatable)
        {
            // Clearing first keeps a rebind from mixing with map items, whose Tags are a different
            // row type.
            this.lvTableInfo.Items.Clear();
            // A new image list is built on every bind, so the state images always come from
            // TableStatusView's current list.
            this.lvTableInfo.StateImageList = this.getImageList();
            foreach (MealReservedDataSet.V_ReservedDiningTablesRow dr in reservedtableDatatable.Rows)
            {
                AddAList(dr);
            }
            this.lvTableInfo.View = View.Details;
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        /// <param name="reservedtableDatatable"></param>
        public void RefreshListView_List(MealReservedDataSet.V_ReservedDiningTablesDataTable reservedtableDatatable)
        {
            // Items left from the map view carry V_DiningTablesRow tags that the cast below cannot
            // read as reservation rows, so coming from LargeIcon starts empty and the second loop
            // appends every row.
            if (this.lvTableInfo.View == View.LargeIcon)
            {
                this.lvTableInfo.Items.Clear();
            }
            this.lvTableInfo.StateImageList = this.getImageList();

            MealReservedDataSet.V_ReservedDiningTablesRow drows;
            foreach (ListViewItem itemli in this.lvTableInfo.Items)
            {
                drows = (MealReservedDataSet.V_ReservedDiningTablesRow)itemli.Tag;
                // A reservation is identified by its table and order together; only the first
                // matching row is used if several match.
                DataRow[] isexist = reservedtableDatatable.Select("DiningTableId = '" + drows.DiningTableId + "'"
                  + " and OrderId = '" + drows.OrderId + "'");
                if (isexist.Length > 0)
                {
                    MealReservedDataSet.V_ReservedDiningTablesRow newDr = (MealReservedDataSet.V_ReservedDiningTablesRow)isexist[0];
                    // The item is rewritten in place, so its position and selection in the list
                    // stay the same.
                    this.ModifyAList(itemli, newDr);
                    itemli.Tag = newDr;
                }
                if (isexist.Length == 0)
                {
                    // No row in the new table means the reservation is gone, so its item is
                    // dropped.
                    this.lvTableInfo.Items.Remove(itemli);
                }
            }

            // Rows whose reservation has no item yet are appended. This check matches on both
            // DiningTableId and OrderId, like the match above.
            foreach (MealReservedDataSet.V_ReservedDiningTablesRow dr in reservedtableDatatable.Rows)
            {
                // Linear scan over the current items, so the cost grows with rows times items.
                bool isnew = true;
                foreach (ListViewItem itemli in this.lvTableInfo.Items)
                {
                    MealReservedDataSet.V_ReservedDiningTablesRow role = (MealReservedDataSet.V_ReservedDiningTablesRow)itemli.Tag;
                    if (dr.DiningTableId == role.DiningTableId && dr.OrderId == role.OrderId)
                    {
                        isnew = false;
                        break;
                    }
                }
                if (isnew)
                {
                    this.AddAList(dr);
                }
            }
            this.lvTableInfo.View = View.Details;
        }

        /// <summary>
        /// 创建
        /// </summary>
        private void AddAList(MealReservedDataSet.V_ReservedDiningTablesRow dtrow)
        {
            int imgindex;
            // The stored integers are cast straight to the enums; a value outside the enum falls
            // to SelectImage's default case.
            EnumDiningTableStatus tablestatus = (EnumDiningTableStatus)dtrow.TableStatus;
            SelectImage((EnumDiningTableLevelType)dtrow.LevelType, tablestatus, out imgindex);

            string ci = dtrow.IsCustomerAndCompanyNull() ? "" : dtrow.CustomerAndCompany;
            string te = dtrow.IsTelephoneNull() ? "" : dtrow.Telephone;
            // Cuts the culture-formatted arrival time at its last colon to drop the seconds, so a
            // string ending in 18:30:00 becomes one ending in 18:30.
            string ar = dtrow.ArriveDatetime.ToString().Remove(dtrow.ArriveDatetime.ToString().LastIndexOf(':'));
            EnumReservedStatus r = (EnumReservedStatus)dtrow.Status;

            // The reservation time keeps its seconds in a fixed format, unlike the arrival time.
            ListViewAddList(imgindex, dtrow.DiningTableName, ci, te, ar, dtrow.ResvervedDatetime.ToString("yyyy-MM-dd HH:mm:ss"), r, dtrow);
        }

        private void ListViewAddList(int imageindex, string tablename, string info, string tel, string arrivetime, string reservedtime, EnumReservedStatus reservedstatus, MealReservedDataSet.V_ReservedDiningTablesRow tagvalue)
        {
            // Text is the table number followed by the name in parentheses; the same index serves
            // as image and state image, since the details view shows the state image.
            ListViewItem lvitem = new ListViewItem(tagvalue.DiningTableNo + "(" + tablename + ")", imageindex);
            lvitem.StateImageIndex = imageindex;
            lvitem.Tag = tagvalue;

            //根据枚举获取状态名称
            string statusname = string.Empty;
            // 已入座 shows √, 已取消 shows 取消, and every other status, 预订 included, shows ×.
            if (reservedstatus == EnumReservedStatus.已入座)
            {
                statusname = "√";
            }
            else if (reservedstatus == EnumReservedStatus.已取消)
            {
                statusname = "取消";
            }
            else
            {
                statusname = "×";
            }

            int numberOfAdults = tagvalue.NumberOfAdults;
            string comment = "";

            // Nullable columns become an empty string or 0 so each subitem always gets text.
            if (!tagvalue.IsCommentNull())
            {
                comment = tagvalue.Comment;
            }

            string salesPersonName = "";

            if (!tagvalue.IsSalesPersonNameNull())
            {
                salesPersonName = tagvalue.SalesPersonName;
            }

            string operatorName = "";

            if (!tagvalue.IsOperatorNameNull())
            {
                operatorName = tagvalue.OperatorName;
            }

            decimal deposit = 0;

            if (!tagvalue.IsDepositNull())
            {
                deposit = tagvalue.Deposit;
            }

            // The order these are added in fixes the columns, and ListViewModifyList writes them
            // back by index 1 to 10, so the two lists must stay in step.
            ListViewItem.ListViewSubItem subinfotitle = new ListViewItem.ListViewSubItem(lvitem, info);
            // Despite its name, this subitem holds the telephone.
            ListViewItem.ListViewSubItem subnumberofadults = new ListViewItem.ListViewSubItem(lvitem, tel);
            ListViewItem.ListViewSubItem subreservedstatustitle = new ListViewItem.ListViewSubItem(lvitem, statusname);
            ListViewItem.ListViewSubItem subarrive = new ListViewItem.ListViewSubItem(lvitem, arrivetime);
            ListViewItem.ListViewSubItem subredate = new ListViewItem.ListViewSubItem(lvitem, reservedtime);
            ListViewItem.ListViewSubItem subturnover = new ListViewItem.ListViewSubItem(lvitem, numberOfAdults.ToString());
            ListViewItem.ListViewSubItem subdeposit = new ListViewItem.ListViewSubItem(lvitem, deposit.ToString("0.00"));
            ListViewItem.ListViewSubItem subcomment = new ListViewItem.ListViewSubItem(lvitem, comment);
            ListViewItem.ListViewSubItem subSalesPersonName = new ListViewItem.ListViewSubItem(lvitem, salesPersonName);
            ListViewItem.ListViewSubItem subOperatorName = new ListViewItem.ListViewSubItem(lvitem, operatorName);

            lvitem.SubItems.Add(subinfotitle);
            lvitem.SubItems.Add(subnumberofadults);
            lvitem.SubItems.Add(subreservedstatustitle);
            lvitem.SubItems.Add(subarrive);
            lvitem.SubItems.Add(subredate);
            lvitem.SubItems.Add(subturnover);
            lvitem.SubItems.Add(subdeposit);
            lvitem.SubItems.Add(subcomment);
            lvitem.SubItems.Add(subSalesPersonName);
            lvitem.SubItems.Add(subOperatorName);

            // Convert.ToDateTime parses the trimmed arrival string, so the check works at minute
            // precision. With AlarmTime 30, server time 18:05 and arrival 18:30, 18:35 is later
            // than 18:30 and the item is colored.
            DateTime currentDatetime = HsHotelEnvironment.GetServerDatetime();
            DateTime arrivedatetime = Convert.ToDateTime(arrivetime);
            if (currentDatetime.AddMinutes(alarmtime) > arrivedatetime
                && reservedstatus == EnumReservedStatus.预订)
            {
                lvitem.ForeColor = alermcolor;
            }

            // A new 16-point 宋体 font is created for each item.
            Font font = new Font(new FontFamily("宋体"), 16);

            lvitem.Font = font;
            this.lvTableInfo.Items.Add(lvitem);
        }

        /// <summary>
        /// Same field preparation as AddAList, but writes into an existing item instead of adding
        /// one.
        /// </summary>
        private void ModifyAList(ListViewItem list, MealReservedDataSet.V_ReservedDiningTablesRow dtrow)
        {
            int imgindex;
            EnumDiningTableStatus tablestatus = (EnumDiningTableStatus)dtrow.TableStatus;
            SelectImage((EnumDiningTableLevelType)dtrow.LevelType, tablestatus, out imgindex);

            string ci = dtrow.IsCustomerAndCompanyNull() ? "" : dtrow.CustomerAndCompany;
            string te = dtrow.IsTelephoneNull() ? "" : dtrow.Telephone;
            string ar = dtrow.ArriveDatetime.ToString().Remove(dtrow.ArriveDatetime.ToString().LastIndexOf(':'));
            EnumReservedStatus r = (EnumReservedStatus)dtrow.Status;

            ListViewModifyList(list, imgindex, ci, te, ar, dtrow.ResvervedDatetime.ToString("yyyy-MM-dd HH:mm:ss"), r, dtrow);
        }

        private void ListViewModifyList(ListViewItem list, int imageindex, string info, string tel, string arrivetime, string reservedtime, EnumReservedStatus reservedstatus, MealReservedDataSet.V_ReservedDiningTablesRow tagvalue)
        {
            // Only the state image and Tag change; the item text with table number and name is
            // left as first added.
            list.StateImageIndex = imageindex;
            list.Tag = tagvalue;

            //根据枚举获取状态名称
            string statusname = string.Empty;
            if (reservedstatus == EnumReservedStatus.已入座)
            {
                statusname = "√";
            }
            else if (reservedstatus == EnumReservedStatus.已取消)
            {
                statusname = "取消";
            }
            else
            {
                statusname = "×";
            }

            int numberOfAdults = tagvalue.NumberOfAdults;
            string comment = "";

            if (!tagvalue.IsCommentNull())
            {
                comment = tagvalue.Comment;
            }

            string salesPersonName = "";

            if (!tagvalue.IsSalesPersonNameNull())
            {
                salesPersonName = tagvalue.SalesPersonName;
            }

            string operatorName = "";

            if (!tagvalue.IsOperatorNameNull())
            {
                operatorName = tagvalue.OperatorName;
            }

            decimal deposit = 0;

            if (!tagvalue.IsDepositNull())
            {
                deposit = tagvalue.Deposit;
            }

            // Subitem 0 is the item's own text, so the data columns start at index 1.
            list.SubItems[1].Text = info;
            list.SubItems[2].Text = tel;
            list.SubItems[3].Text = statusname;
            list.SubItems[4].Text = arrivetime;
            list.SubItems[5].Text = reservedtime;
            list.SubItems[6].Text = numberOfAdults.ToString();
            list.SubItems[7].Text = deposit.ToString("0.00");
            list.SubItems[8].Text = comment;
            list.SubItems[9].Text = salesPersonName;
            list.SubItems[10].Text = operatorName;

            DateTime currentDatetime = HsHotelEnvironment.GetServerDatetime();
            DateTime arrivedatetime = Convert.ToDateTime(arrivetime);
            if (currentDatetime.AddMinutes(alarmtime) > arrivedatetime
                && reservedstatus == EnumReservedStatus.预订)
            {
                list.ForeColor = alermcolor;
            }
            else
            {
                // Reset to black so a booking that has been seated, cancelled or moved later loses
                // an earlier highlight.
                list.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// 创建套餐点餐桌位列表
        /// </summary>
        /// <param name="table"></param>
        public void BindingListView_List(MealMakeSuitDataSet.SuitOrderDataTable table)
        {
            // Same rebuild as the reservation list, but each Tag holds a SuitOrderRow.
            this.lvTableInfo.Items.Clear();
            this.lvTableInfo.StateImageList = this.getImageList();

            foreach (MealMakeSuitDataSet.SuitOrderRow row in table.Rows)
            {
                AddAList(row);
            }
            this.lvTableInfo.View = View.Details;
        }

        /// <summary>
        /// 创建
        /// </summary>
        private void AddAList(MealMakeSuitDataSet.SuitOrderRow row)
        {
            int imgindex;
            // The image comes from the order row's Status column, read as a table status.
            this.SelectImage((EnumDiningTableLevelType)row.LevelType, (EnumDiningTableStatus)row.Status, out imgindex);
            ListViewItem item = new ListViewItem(row.DiningTableNo + "(" + row.DiningTableName + ")", imgindex);
            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, row.SuitName));
            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, row.Price4Suit.ToString("0.00")));
            // The guest count is shown with no decimals, the price and quantity with two.
            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, row.NumberOfGuests.ToString("0")));
            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, row.Quantity.ToString("0.00")));
            // Order time shows month, day, hour and minute only, without the year.
            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, row.OrderDatetime.ToString("MM-dd HH:mm")));
            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, row.Comment));
            item.StateImageIndex = imgindex;
            item.Tag = row;
            // Submitted orders get a light amber background; others are set to white explicitly.
            if (row.IsSubmit)
            {
                item.BackColor = Color.FromArgb(250, 218, 132);
            }
            else
            {
                item.BackColor = Color.White;
            }
            this.lvTableInfo.Items.Add(item);
        }

        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="diningtableDatatable"></param>
        public void BindingListView_Map(MealBusinessDataSet.V_DiningTablesDataTable diningtableDatatable)
        {
            this.lvTableInfo.Items.Clear();
            // The map uses the large image list and shows each table once, whatever its
            // reservations.
            this.lvTableInfo.LargeImageList = this.getImageMap();

            int imgindex;
            EnumDiningTableStatus tablestatus;
            foreach (MealBusinessDataSet.V_DiningTablesRow dr in diningtableDatatable.Rows)
            {
                tablestatus = (EnumDiningTableStatus)dr.TableStatus;
                this.SelectImage((EnumDiningTableLevelType)dr.LevelType, tablestatus, out imgindex);
                this.ListViewAddMap(imgindex, dr.DiningTableName, dr);
            }
            this.lvTableInfo.View = View.LargeIcon;
            // Cleared after switching to LargeIcon so the icons show only the large image.
            this.lvTableInfo.StateImageList = null;
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        /// <param name="diningtableDatatable"></param>
        public void RefreshListView_Map(MealBusinessDataSet.V_DiningTablesDataTable diningtableDatatable)
        {
            // The reverse of the list refresh: items from the details view carry other row types,
            // so the map starts empty.
            if (this.lvTableInfo.View == View.Details)
            {
                this.lvTableInfo.Items.Clear();
            }
            this.lvTableInfo.LargeImageList = this.getImageMap();

            int imgindex;
            EnumDiningTableStatus tablestatus;
            MealBusinessDataSet.V_DiningTablesRow drows;
            foreach (ListViewItem itemli in this.lvTableInfo.Items)
            {
                drows = (MealBusinessDataSet.V_DiningTablesRow)itemli.Tag;
                // Tables are matched by Id alone.
                DataRow[] isexist = diningtableDatatable.Select("Id = '" + drows.Id + "'");
                if (isexist.Length > 0)
                {
                    MealBusinessDataSet.V_DiningTablesRow newDr = (MealBusinessDataSet.V_DiningTablesRow)isexist[0];
                    tablestatus = (EnumDiningTableStatus)newDr.TableStatus;
                    this.SelectImage((EnumDiningTableLevelType)newDr.LevelType, tablestatus, out imgindex);
                    // Only the image and Tag are updated; the label keeps the number and name from
                    // when the item was added, until a full rebind.
                    this.ListViewModifyMap(itemli, imgindex, newDr);
                }
                if (isexist.Length == 0)
                {
                    this.lvTableInfo.Items.Remove(itemli);
                }
            }

            foreach (MealBusinessDataSet.V_DiningTablesRow dr in diningtableDatatable.Rows)
            {
                bool isnew = true;
                foreach (ListViewItem itemli in this.lvTableInfo.Items)
                {
                    MealBusinessDataSet.V_DiningTablesRow role = (MealBusinessDataSet.V_DiningTablesRow)itemli.Tag;
                    if (dr.Id == role.Id)
                    {
                        isnew = false;
                        break;
                    }
                }
                if (isnew)
                {
                    tablestatus = (EnumDiningTableStatus)dr.TableStatus;
                    this.SelectImage((EnumDiningTableLevelType)dr.LevelType, tablestatus, out imgindex);
                    // Tables that are new in the fresh table get an item with the same image
                    // choice as the bind.
                    this.ListViewAddMap(imgindex, dr.DiningTableName, dr);
                }
            }
            this.lvTableInfo.View = View.LargeIcon;
            this.lvTableInfo.StateImageList = null;
        }

        private void ListViewAddMap(int imageindex, string tablename, MealBusinessDataSet.V_DiningTablesRow tagvalue)
        {
            // The line break puts the name on a second line under the table number in the icon
            // label.
            ListViewItem lvitem = new ListViewItem(tagvalue.DiningTableNo + "\r\n(" + tablename + ")", imageindex);
            lvitem.Tag = tagvalue;

            // Map items use a smaller 9-point font than the 16-point list items.
            Font font = new Font(new FontFamily("宋体"), 9);

            lvitem.Font = font;
            this.lvTableInfo.Items.Add(lvitem);
        }

        private void ListViewModifyMap(ListViewItem list, int imageindex, MealBusinessDataSet.V_DiningTablesRow tagvalue)
        {
            // Sets ImageIndex, which the large-icon view draws, whereas the list refresh sets
            // StateImageIndex.
            list.ImageIndex = imageindex;
            list.Tag = tagvalue;
        }
        #endregion

        #region 图标切换
        /// <summary>
        /// 根据状体来切换桌位图
        /// </summary>
        /// <param name="leveltype"></param>
        /// <param name="tablestatus"></param>
        /// <param name="imageindex"></param>
        private void SelectImage(EnumDiningTableLevelType leveltype, EnumDiningTableStatus tablestatus, out int imageindex)
        {
            // Any status not named in a switch below keeps 0, the hall idle image, even for VIP
            // rooms.
            imageindex = 0;

            // Image indices follow a fixed layout in the image list. 0–3 are the hall idle,
            // dining, uncleaned and reserved images, and 4–7 are the same for VIP rooms, in the
            // order TableStatusView adds them.
            if (leveltype == EnumDiningTableLevelType.VIP房)
            {
                // VIP example: a VIP room in 预订 status gets index 7, the VIP reserved image.
                switch (tablestatus)
                {
                    case EnumDiningTableStatus.空闲:
                        imageindex = 4;
                        break;
                    case EnumDiningTableStatus.预订:
                        imageindex = 7;
                        break;
                    case EnumDiningTableStatus.用餐:
                        imageindex = 5;
                        break;
                    case EnumDiningTableStatus.未打扫:
                        imageindex = 6;
                        break;
                    default:
                        break;
                }
            }
            else //大厅桌
            {
                // Every level type other than VIP房 uses the hall set, so a hall table in 用餐 status
                // gets index 1.
                switch (tablestatus)
                {
                    case EnumDiningTableStatus.空闲:
                        imageindex = 0;
                        break;
                    case EnumDiningTableStatus.预订:
                        imageindex = 3;
                        break;
                    case EnumDiningTableStatus.用餐:
                        imageindex = 1;
                        break;
                    case EnumDiningTableStatus.未打扫:
                        imageindex = 2;
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region 获取桌位图片列表
        /// <summary>
        /// 获取桌位图片列表
        /// </summary>
        /// <returns></returns>
        private ImageList getImageList()
        {
            // A new TableStatusView and image list are created on each call.
            TableStatusView t = new TableStatusView();
            ImageList imgL = t.GetTableStatusImageList();
            // The details list draws these as 32 by 32 state images.
            imgL.ImageSize = new Size(32, 32);
            return imgL;
        }

        /// <summary>
        /// The map uses the list at the size TableStatusView gives it, without resizing.
        /// </summary>
        private ImageList getImageMap()
        {
            TableStatusView t = new TableStatusView();
            ImageList imgL = t.GetTableStatusImageList();
            return imgL;
        }
        #endregion
    }
}
