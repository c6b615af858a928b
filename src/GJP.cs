/*
 * Builds the mapping between this system's business items and GJP account codes, stores it, and
 * uses it to write one day's accounting voucher lines to a text file. GetItemData and
 * GetDetailItemData list the items that can be mapped. GetRelationData and GetRelationDetailData
 * fill those lists from the saved mapping tables read through IGjp. SaveRelationData and
 * SaveRelationDetailData replace those tables with whatever rows the caller filled in. CreateTxt
 * writes a header and then the income, stock-cost and club-card sections; the stock sections
 * gather bills with GetBillCode and emit lines through CreateDepartmentTxt, CreateClassTxt,
 * CreateSupplierTxt and AppendText. The field i is a voucher-number counter shared by all sections
 * of one export, and loadChildrenTable is scratch state for the category subtree lookup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    public class GJP
    {
        /// <summary>
        /// Every read and write of the mapping and category tables goes through this one
        /// data-access object, created with the instance.
        /// </summary>
        private IGJP IGjp = new DBGJP();
        /// <summary>
        /// Voucher-number counter for one CreateTxt run. The income section bumps it once if it
        /// wrote anything, each stock bill bumps it once, and the club-card section bumps it once.
        /// It returns to 0 only after a successful file write. Example: income present, two
        /// purchase bills, nothing else: income lines carry 1, the bills carry 2 and 3, and the
        /// club-card lines carry 4.
        /// </summary>
        private int i = 0;
        /// <summary>
        /// 获取管家婆往来单位数据（现基础设置库中客户表中代码大于99999数据）
        /// </summary>
        /// <returns></returns>
        public GJPDataSet.BtypeDataTable GetGJPCustomers()
        {
            // The table from the data layer is returned unchanged; no filtering happens at this
            // level.
            return IGjp.GetGJPCustomers();
        }
        /// <summary>
        /// 获取管家婆科目分类表数据
        /// </summary>
        /// <returns></returns>
        public GJPDataSet.atypecwDataTable GetGJPTypeData()
        {
            // The full category table. The overload below also uses it as the in-memory source for
            // walking parents and children.
            return IGjp.GetGJPTypeData();
        }
        /// <summary>
        /// 获取管家婆指定行的父级科目分类表数据
        /// </summary>
        public GJPDataSet.atypecwDataTable GetGJPTypeData(GJPDataSet.atypecwRow row)
        {
            // The table is loaded once, and both the ancestor walk and the descendant search run
            // against this copy.
            GJPDataSet.atypecwDataTable atypecwTable = GetGJPTypeData();
            GJPDataSet.atypecwDataTable getTable = new GJPDataSet.atypecwDataTable();
            GJPDataSet.atypecwRow getrow = null;
            // A null row means no filtering: the whole category table is returned.
            if (row != null)
            {
                // The walk starts at the row's parent, so the row itself is imported separately
                // once the ancestors are in.
                string typeId = row.parid;
                // "root" is the parid value that ends the walk. Every parid on the chain must name
                // a typeId in the table, and the chain must reach "root". Example: C has parid B,
                // B has parid A, A has parid "root"; this imports B, then A, then C below.
                while (typeId != "root")
                {
                    getrow = atypecwTable.FindBytypeId(typeId);
                    typeId = getrow.parid;
                    getTable.ImportRow(getrow);
                }
                // The selected row is added after its ancestors, so the result reads nearest
                // parent, upward, then the row.
                getTable.ImportRow(row);
                // loadChildrenTable is a field that LoadChildren only appends to. Without this
                // Clear, descendants from the previous call would be merged into this result too.
                loadChildrenTable.Clear();
                LoadChildren(row,atypecwTable);
                // Appends the row's whole subtree, gathered by LoadChildren, after the ancestor
                // chain and the row.
                getTable.Merge(loadChildrenTable);
                return getTable;
            }
            else
            {
                return atypecwTable;
            }
        }

        /// <summary>
        /// Accumulator filled by LoadChildren's recursion. Its contents only hold until the next
        /// GetGJPTypeData(row) call clears it.
        /// </summary>
        private GJPDataSet.atypecwDataTable loadChildrenTable = new GJPDataSet.atypecwDataTable();

        private void LoadChildren(GJPDataSet.atypecwRow row, GJPDataSet.atypecwDataTable table)
        {
            // Finds the direct children of row by matching their parid to its typeId. Each child
            // is imported before its own subtree, so the order is depth first: child, its
            // descendants, next sibling.
            DataRow[] childrows = table.Select(string.Format("parid = '{0}'", row.typeId));
            foreach (DataRow childrow in childrows)
            {
                GJPDataSet.atypecwRow atypecrow = (GJPDataSet.atypecwRow)childrow;
                loadChildrenTable.ImportRow(atypecrow);
                // Recursion happens only when the child has children of its own. The parid links
                // must form a tree; a cycle would recurse without end.
                if (table.Select(string.Format("parid = '{0}'", atypecrow.typeId)).Length > 0)
                {
                    LoadChildren(atypecrow, table);
                }
            }
        }

        /// <summary>
        /// 转义筛选表达式中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeFilterValue(string value)
        {
            // Doubling a quote is how a quote is written inside a DataTable filter string literal,
            // e.g. A'B becomes A''B. A null value becomes an empty string, so the filter compares
            // against ''.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取系统对管家婆接口的科目设置值
        /// </summary>
        /// <param name="type">管家婆接口数据类型（1：财务收入，2：成本，3：会员卡）</param>
        /// <returns></returns>
        public GJPDataSet.GetRelationDataTable GetRelationData(EnumGJPDataType type)
        {
            //获取系统设置的接口数据项
            GJPDataSet.GetRelationDataTable getRelationTable = GetItemData(type);
            // Reused for each item's matches in the loop below.
            DataRow[] rows = null;
            //从对照表中获取科目数据
            GJPDataSet.GJPInterfaceSetDataTable InterfaceSetTable = IGjp.GetInterfaceSetData(type);
            GJPDataSet.GJPInterfaceSetRow InterfaceSetRow = null;
            //进行对照
            foreach (GJPDataSet.GetRelationRow row in getRelationTable)
            {
                // The match needs both the item type and its name, so an identical DataName saved
                // under another data type is not picked up.
                rows = InterfaceSetTable.Select(string.Format("DataItemType = '{0}' and DataItem = '{1}'", EscapeFilterValue(row.Type), EscapeFilterValue(row.DataName)));
                // If several saved rows match, each one overwrites the fields, so the last row in
                // the Select result wins.
                foreach (DataRow datarow in rows)
                {
                    InterfaceSetRow = datarow as GJPDataSet.GJPInterfaceSetRow;
                    row.CoursesNo = InterfaceSetRow.GJPUserCode;
                    row.CoursesName = InterfaceSetRow.GJPName;
                    // Stored direction codes map back to the debit label ("d") and credit label
                    // ("l"). Any other stored value leaves CreditOrDebit unchanged for that match.
                    if (InterfaceSetRow.Direction == "d")
                    {
                        row.CreditOrDebit = "借方";
                    }
                    if (InterfaceSetRow.Direction == "l")
                    {
                        row.CreditOrDebit = "贷方";
                    }
                }
            }
            // Items without a saved mapping are still returned, just without code, name or
            // direction filled in.
            return getRelationTable;
        }
        /// <summary>
        /// 获取项接口项目数据（用于对照）
        /// </summary>
        /// <param name="type">管家婆接口数据类型（1：财务收入，2：成本，3：会员卡）</param>
        /// <returns></returns>
        public GJPDataSet.GetRelationDataTable GetItemData(EnumGJPDataType type)
        {
            // Any enum value other than the three handled cases leaves this null, and null is
            // returned.
            GJPDataSet.GetRelationDataTable getRelationTable = null;
            switch (type)
            {
                case EnumGJPDataType.BusinessData://财务收入
                    getRelationTable = GetBusinessData();
                    break;
                case EnumGJPDataType.StockAndCost://成本
                    getRelationTable = GetStockCost();
                    break;
                case EnumGJPDataType.ClubCard://会员卡
                    getRelationTable = GetClubCard();
                    break;
            }
            return getRelationTable;
        }
        /// <summary>
        /// 获取已经设置的财务收入接口项目对照数据行
        /// </summary>
        /// <returns></returns>
        private GJPDataSet.GetRelationDataTable GetBusinessData()
        {
            // Income items come from two sources: department/charge-type pairs and payment
            // methods. The DataName strings built here are the keys that CreateBusinessTxt later
            // compares with DataItem.
            GJPDataSet.GetRelationDataTable getRelationTable = new GJPDataSet.GetRelationDataTable();
            GJPDataSet.GetRelationRow row = null;

            //获取当前酒店的食品分类
            FoodType foodtyp = new FoodType();
            // The food types are loaded here but play no part in the rows this method builds.
            FoodDataSet.FoodTypesDataTable typTable = foodtyp.GetFoodTypes();

            //获取创建的结算方式
            Obneza.Common.PaymentMethod pay = new Obneza.Common.PaymentMethod();
            HotelBaseInfoDataSet.PaymentMethodsDataTable payTable = pay.GetPaymentMethods();

            //获取所有的收入类型
            Obneza.Common.HotelChargeType hc = new Obneza.Common.HotelChargeType();
            HotelBaseInfoDataSet.V_AllBusinessChageTypesDataTable chargeTypeTable = hc.GetChargeTypes();

            foreach (HotelBaseInfoDataSet.V_AllBusinessChageTypesRow chgrow in chargeTypeTable)
            {
                row = getRelationTable.NewGetRelationRow();
                // The key is "department name-charge type name", e.g. "Restaurant-Other".
                // CreateBusinessTxt rebuilds the key from the report's DepartmentTypeName and
                // ChargeTypeName, so both must yield the same text for a mapping to find its data.
                row.DataName = chgrow.DepartmentName + "-" + chgrow.ChargeTypeName;
                row.Type = EnumGJPDataType.BusinessData.ToString();
                getRelationTable.AddGetRelationRow(row);
            }
            foreach (HotelBaseInfoDataSet.PaymentMethodsRow payrow in payTable)
            {
                row = getRelationTable.NewGetRelationRow();
                // Payment methods get a fixed prefix to share the same key space. "结算方式-签单" is the
                // one key CreateBusinessTxt treats specially.
                row.DataName = "结算方式-" + payrow.PaymentMethodName;
                row.Type = EnumGJPDataType.BusinessData.ToString();
                getRelationTable.AddGetRelationRow(row);
            }
            return getRelationTable;
        }
        /// <summary>
        /// 获取已经设置的成本接口项目对照数据行
        /// </summary>
        /// <returns></returns>
        private GJPDataSet.GetRelationDataTable GetStockCost()
        {
            // A fixed list of 16 stock entries, mostly in pairs. The Get*Txt stock methods find
            // their mappings by searching DataItem for these exact texts, so changing a text here
            // cuts its link to the export.
            GJPDataSet.GetRelationDataTable getRelationTable = new GJPDataSet.GetRelationDataTable();
            GJPDataSet.GetRelationRow row = null;

            row = getRelationTable.NewGetRelationRow();
            row.DataName = "直拨到部门物品增加";
            row.Type = EnumGJPDataType.StockAndCost.ToString();
            getRelationTable.AddGetRelationRow(row);

            row = getRelationTable.NewGetRelationRow();
            row.DataName = "直拨供应商应付增加";
            row.Type = EnumGJPDataType.StockAndCost.ToString();
            getRelationTable.AddGetRelationRow(row);

            row = getRelationTable.NewGetRelationRow();
            row.DataName = "部门退供应商部门物品减少";
            row.Type = EnumGJPDataType.StockAndCost.ToString();
            getRelationTable.AddGetRelationRow(row);

            row = getRelationTable.NewGetRelationRow();
            row.DataName = "部门退供应商金额应付减少";
            row.Type = EnumGJPDataType.StockAndCost.ToString();
            getRelationTable.AddGetRelationRow(row);

            row = getRelationTable.NewGetRelationRow();
            row.DataName = "采购入库供应商金额应付增加";
            row.Type = EnumGJPDataType.StockAndCost.ToString();
            getRelationTable.AddGetRelationRow(row);

            row = getRelationTable.NewGetRelationRow();
            row.DataName = "采购入库仓库物品增加";
            row.Type = EnumGJPDataType.StockAndCost.ToString();
            getRelationTable.AddGetRelationRow(row);

            row = getRelationTable.NewGetRelationRow();
            row.DataName = "部门领料仓库物品减少";
            row.Type = EnumGJPDataType.StockAndCost.ToString();
            getRelationTable.AddGetRelationRow(row);

            row = getRelationTable.NewGetRelationRow();
            row.DataName = "部门领料部门物品增加";
            row.Type = EnumGJPDataType.StockAndCost.ToString();
            getRelationTable.AddGetRelationRow(row);

            row = getRelationTable.NewGetRelationRow();
            row.DataName = "部门退仓库部门物品减少";
            row.Type = EnumGJPDataType.StockAndCost.ToString();
            getRelationTable.AddGetRelationRow(row);

            row = getRelationTable.NewGetRelationRow();
            row.DataName = "部门退仓库仓库物品增加";
            row.Type = EnumGJPDataType.StockAndCost.ToString();
            getRelationTable.AddGetRelationRow(row);

            row = getRelationTable.NewGetRelationRow();
            row.DataName = "仓库退供应商应付减少";
            row.Type = EnumGJPDataType.StockAndCost.ToString();
            getRelationTable.AddGetRelationRow(row);

            row = getRelationTable.NewGetRelationRow();
            row.DataName = "仓库退供应商仓库物品减少";
            row.Type = EnumGJPDataType.StockAndCost.ToString();
            getRelationTable.AddGetRelationRow(row);

            row = getRelationTable.NewGetRelationRow();
            row.DataName = "报损仓库物品减少";
            row.Type = EnumGJPDataType.StockAndCost.ToString();
            getRelationTable.AddGetRelationRow(row);

            row = getRelationTable.NewGetRelationRow();
            row.DataName = "报损仓库费用增加";
            row.Type = EnumGJPDataType.StockAndCost.ToString();
            getRelationTable.AddGetRelationRow(row);
            
            row = getRelationTable.NewGetRelationRow();
            row.DataName = "报溢仓库物品增加";
            row.Type = EnumGJPDataType.StockAndCost.ToString();
            getRelationTable.AddGetRelationRow(row);

            row = getRelationTable.NewGetRelationRow();
            row.DataName = "报溢库费用减少";
            row.Type = EnumGJPDataType.StockAndCost.ToString();
            getRelationTable.AddGetRelationRow(row);
            return getRelationTable;
        }
        /// <summary>
        /// 获取已经设置的会员卡接口项目对照数据行
        /// </summary>
        /// <returns></returns>
        private GJPDataSet.GetRelationDataTable GetClubCard()
        {
            // Four fixed club-card entries. CreateClubCardTxt compares DataItem to these texts
            // with ==, so they must stay identical.
            GJPDataSet.GetRelationDataTable getRelationTable = new GJPDataSet.GetRelationDataTable();
            GJPDataSet.GetRelationRow row = null;

            row = getRelationTable.NewGetRelationRow();
            row.DataName = "储值金额";
            row.Type = EnumGJPDataType.ClubCard.ToString();
            getRelationTable.AddGetRelationRow(row);
            
            row = getRelationTable.NewGetRelationRow();
            row.DataName = "现金实收金额";
            row.Type = EnumGJPDataType.ClubCard.ToString();
            getRelationTable.AddGetRelationRow(row);

            row = getRelationTable.NewGetRelationRow();
            row.DataName = "银行实收金额";
            row.Type = EnumGJPDataType.ClubCard.ToString();
            getRelationTable.AddGetRelationRow(row);

            row = getRelationTable.NewGetRelationRow();
            row.DataName = "优惠金额";
            row.Type = EnumGJPDataType.ClubCard.ToString();
            getRelationTable.AddGetRelationRow(row);
            return getRelationTable;
        }
        /// <summary>
        /// 保存管家婆接口对照数据
        /// </summary>
        public void SaveRelationData(GJPDataSet.GetRelationDataTable RelationTable)
        {
            // Builds a fresh mapping table from the edited rows. Nothing is merged with what is
            // already stored.
            GJPDataSet.GJPInterfaceSetDataTable interfaceTable = new GJPDataSet.GJPInterfaceSetDataTable();
            GJPDataSet.GJPInterfaceSetRow row = null;
            foreach (GJPDataSet.GetRelationRow datarow in RelationTable)
            {
                // A row is saved only when code, name and direction are all non-blank after
                // trimming. Clearing any one of them is how a mapping is removed.
                if (datarow.CoursesNo.Trim().Length > 0 && datarow.CoursesName.Trim().Length > 0 && datarow.CreditOrDebit.Trim().Length > 0)
                {
                    row = interfaceTable.NewGJPInterfaceSetRow();
                    // Ids are new on every save because the whole table is replaced below, so they
                    // do not stay stable from one save to the next.
                    row.Id = Guid.NewGuid();
                    row.DataItem = datarow.DataName;
                    row.DataItemType = datarow.Type;
                    row.GJPUserCode = datarow.CoursesNo;
                    row.GJPName = datarow.CoursesName;
                    // Only the exact debit label becomes "d"; any other non-blank direction text
                    // is stored as credit "l".
                    if (datarow.CreditOrDebit == "借方")
                    {
                        row.Direction = "d";
                    }
                    else
                    {
                        row.Direction = "l";
                    }
                    interfaceTable.AddGJPInterfaceSetRow(row);
                }
            }
            //先清空table里的数据，再提交修改
            IGjp.DeleteInterfaceSetData();
            // Replace-all: after the delete, the stored table holds exactly the rows built above
            // and none of the earlier set.
            IGjp.UpDate(interfaceTable);
        }
        /// <summary>
        /// 获取用于科目对照的详细数据（往来单位，分类，部门，供应商）
        /// </summary>
        /// <param name="type">数据类型(0:往来单位，1：分类，2：部门，3：供应商)</param>
        /// <returns></returns>
        public GJPDataSet.GetRelationDetailDataTable GetRelationDetailData(EnumGJPDetailTypecs type)
        {
            //获取需要对照的分类
            GJPDataSet.GetRelationDetailDataTable getRelationDetailTable = GetDetailItemData(type);

            //和对照表中对照
            DataRow[] rows = null;
            // The saved detail mappings for this type, matched below against the candidate rows.
            GJPDataSet.GJPInterfaceSetDetailDataTable interfaceDetailTable = IGjp.GetInterfaceSetDetailData(type);
            GJPDataSet.GJPInterfaceSetDetailRow interfaceDetailRow = null;
            foreach (GJPDataSet.GetRelationDetailRow row in getRelationDetailTable)
            {
                // The match needs Type, No and Name together, so renaming a customer, class,
                // department or supplier drops its mapping. Only the first match is used, unlike
                // GetRelationData where the last match wins.
                rows = interfaceDetailTable.Select(string.Format("Type = '{0}' and No = '{1}' and Name = '{2}'", EscapeFilterValue(row.Type), EscapeFilterValue(row.No), EscapeFilterValue(row.Name)));
                if (rows.Length > 0)
                {
                    interfaceDetailRow = rows[0] as GJPDataSet.GJPInterfaceSetDetailRow;
                    row.CoursesNo = interfaceDetailRow.GJPUserCode;
                    row.CoursesName = interfaceDetailRow.GJPName;
                }
            }
            return getRelationDetailTable;
        }
        /// <summary>
        /// 获取需要对照的详细类型，使用在对照里（往来单位，分类，部门，供应商）
        /// </summary>
        /// <param name="type">数据类型(0:往来单位，1：分类，2：部门，3：供应商)</param>
        /// <returns></returns>
        public GJPDataSet.GetRelationDetailDataTable GetDetailItemData(EnumGJPDetailTypecs type)
        {
            // Any enum value outside the four cases returns null.
            GJPDataSet.GetRelationDetailDataTable getRelationDetailTable = null;
            switch (type)
            {
                case EnumGJPDetailTypecs.CustomerType://往来单位
                    getRelationDetailTable = GetCustomerData();
                    break;
                case EnumGJPDetailTypecs.ClassType://分类
                    getRelationDetailTable = GetMaterialClassData();
                    break;
                case EnumGJPDetailTypecs.DepartmentType://部门
                    getRelationDetailTable = GetDepartmentData();
                    break;
                case EnumGJPDetailTypecs.SupplierType://供应商
                    getRelationDetailTable = GetSupplier();
                    break;
            }
            return getRelationDetailTable;
        }
        /// <summary>
        /// 获取往来单位数据
        /// </summary>
        /// <returns></returns>
        private GJPDataSet.GetRelationDetailDataTable GetCustomerData()
        {
            // Only customers whose EnableTick is set are offered for mapping.
            GJPDataSet.GetRelationDetailDataTable getRelationDetailTable = new GJPDataSet.GetRelationDetailDataTable();
            GJPDataSet.GetRelationDetailRow row = null;
            //获取客户
            Obneza.CRM.Customer employee = new Obneza.CRM.Customer();
            HsHotelDAL.CRMDAL.CustomersRelationsDataSet.CustomersDataTable custTable = employee.GetCustomers();
            foreach (HsHotelDAL.CRMDAL.CustomersRelationsDataSet.CustomersRow datarow in custTable)
            {
                if (datarow.EnableTick)
                {
                    row = getRelationDetailTable.NewGetRelationDetailRow();
                    row.Type = EnumGJPDetailTypecs.CustomerType.ToString();
                    row.No = datarow.CustomerNo;
                    row.Name = datarow.CustomerName;
                    getRelationDetailTable.AddGetRelationDetailRow(row);
                }
            }
            return getRelationDetailTable;
        }
        /// <summary>
        /// 获取物品分类数据
        /// </summary>
        /// <returns></returns>
        private GJPDataSet.GetRelationDetailDataTable GetMaterialClassData()
        {
            // Every material class is listed with its No and class name; no filter is applied.
            GJPDataSet.GetRelationDetailDataTable getRelationDetailTable = new GJPDataSet.GetRelationDetailDataTable();
            GJPDataSet.GetRelationDetailRow row = null;
            //获取物品分类
            Obneza.Stock.MaterialClass matclass = new Obneza.Stock.MaterialClass();
            HsHotelDAL.StockDAL.MaterialDataSet.MaterialClassesDataTable matTable = matclass.GetMaterialClasses();
            foreach (HsHotelDAL.StockDAL.MaterialDataSet.MaterialClassesRow datarow in matTable)
            {
                row = getRelationDetailTable.NewGetRelationDetailRow();
                row.Type = EnumGJPDetailTypecs.ClassType.ToString();
                row.No = datarow.No;
                row.Name = datarow.MaterialClassName;
                getRelationDetailTable.AddGetRelationDetailRow(row);
            }
            return getRelationDetailTable;
        }
        /// <summary>
        /// 获取部门数据
        /// </summary>
        /// <returns></returns>
        private GJPDataSet.GetRelationDetailDataTable GetDepartmentData()
        {
            // Department candidates are whatever GetKichens returns.
            GJPDataSet.GetRelationDetailDataTable getRelationDetailTable = new GJPDataSet.GetRelationDetailDataTable();
            GJPDataSet.GetRelationDetailRow row = null;
            //获取部门
            MealDepartments dep = new MealDepartments();
            EmployeeDataSet.DepartmentsDataTable depTable = dep.GetKichens();
            foreach (EmployeeDataSet.DepartmentsRow drow in depTable)
            {
                row = getRelationDetailTable.NewGetRelationDetailRow();
                row.Type = EnumGJPDetailTypecs.DepartmentType.ToString();
                row.No = drow.DepartmentNo;
                row.Name = drow.DepartmentName;
                getRelationDetailTable.AddGetRelationDetailRow(row);
            }
            return getRelationDetailTable;
        }
        /// <summary>
        /// 获取供应商数据
        /// </summary>
        /// <returns></returns>
        private GJPDataSet.GetRelationDetailDataTable GetSupplier()
        {
            // Every supplier is listed with its number and name.
            GJPDataSet.GetRelationDetailDataTable getRelationDetailTable = new GJPDataSet.GetRelationDetailDataTable();
            GJPDataSet.GetRelationDetailRow row = null;
            //获取供应商
            Obneza.Stock.Supplier supp = new Obneza.Stock.Supplier();
            HsHotelDAL.StockDAL.SupplierDataSet.SuppliersDataTable supTable =supp.GetSuppliers();
            foreach (HsHotelDAL.StockDAL.SupplierDataSet.SuppliersRow drow in supTable)
            {
                row = getRelationDetailTable.NewGetRelationDetailRow();
                row.Type = EnumGJPDetailTypecs.SupplierType.ToString();
                row.No = drow.SupplierNo;
                row.Name = drow.SupplierName;
                getRelationDetailTable.AddGetRelationDetailRow(row);
            }
            return getRelationDetailTable;
        }
        /// <summary>
        /// 保存管家婆对照详细数据
        /// </summary>
        public void SaveRelationDetailData(GJPDataSet.GetRelationDetailDataTable RelationDetailTable)
        {
            // Detail rows need only a non-blank code to be saved. A blank CoursesName is stored as
            // given, Direction is always "d", and PreUserCode is always empty.
            GJPDataSet.GJPInterfaceSetDetailDataTable interfaceTable = new GJPDataSet.GJPInterfaceSetDetailDataTable();
            GJPDataSet.GJPInterfaceSetDetailRow row = null;
            foreach (GJPDataSet.GetRelationDetailRow datarow in RelationDetailTable)
            {
                if (datarow.CoursesNo.Trim().Length > 0)
                {
                    row = interfaceTable.NewGJPInterfaceSetDetailRow();
                    row.Id = Guid.NewGuid();
                    row.PreUserCode = string.Empty;
                    row.Type = datarow.Type;
                    row.No = datarow.No;
                    row.Name = datarow.Name;
                    row.GJPUserCode = datarow.CoursesNo;
                    row.GJPName = datarow.CoursesName;
                    row.Direction = "d";
                    interfaceTable.AddGJPInterfaceSetDetailRow(row);
                }
            }
            //先清空table里的数据，再提交修改
            IGjp.DeleteInterfaceSetDetailData();
            // Same replace-all order as SaveRelationData: clear the stored details, then write the
            // rows built here.
            IGjp.UpDate(interfaceTable);
        }
        /// <summary>
        /// 根据日期创建txt文件
        /// </summary>
        /// <param name="dt"></param>
        public void CreateTxt(DateTime dt)
        {
            // The output folder sits on the current user's desktop and is created on first use.
            // The file name is the export date as yyyyMMdd.txt, so there is one file name per
            // date.
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)  + "\\希望之星管家婆接口数据";

            //判断桌面上是否有接口数据目录，如果没有则创建;
            if (!System.IO.Directory.Exists(desktop))
            {
                System.IO.Directory.CreateDirectory(desktop);
            }
            desktop = desktop + "\\" + dt.ToString("yyyyMMdd") + ".txt";
            StringBuilder content = new StringBuilder();
            // Fixed header line written once at the top of every export.
            content.Append("凭证输出,V350,财贸IIJJ,,2010\r\n");
            // The section order sets the numbering. Income lines always carry 1, and the stock
            // bills then take successive values of i. The club-card section takes the next value
            // even if it writes no lines.
            content.Append(CreateBusinessTxt(dt));
            content.Append(CreateStockCostTxt(dt));
            content.Append(CreateClubCardTxt(dt));
            // i is reset only after the write succeeds. If the write throws, the counter keeps its
            // value, and the next export on this instance continues from there.
            try
            {
                Obneza.Common.CommonMethod.WriteFile(desktop, content.ToString());
                this.i = 0;
            }
            catch (Exception ex)
            {
                // Only the message of the original exception is carried over; it is not attached
                // as an inner exception.
                throw new Exception("写入txt文件时出错，" + ex.Message);
            }
        }
        /// <summary>
        /// 追加一行凭证数据
        /// </summary>
        /// <param name="contents"></param>
        /// <param name="strdt"></param>
        /// <param name="no"></param>
        /// <param name="comment"></param>
        /// <param name="code"></param>
        /// <param name="dAmount"></param>
        /// <param name="lAmount"></param>
        /// <param name="employeeName"></param>
        /// <param name="Handler"></param>
        /// <param name="supplier"></param>
        /// <param name="customer"></param>
        private void AppendText(ref StringBuilder contents,string strdt,int no,string comment,string code,string dAmount,string lAmount,string employeeName,string Handler,string supplier,string customer)
        {
            // One comma-separated line per call, with fixed columns: date, voucher number,
            // comment, account code, debit, credit, operator, handler, supplier and customer in
            // set positions, the rest constant. Values are not quoted, so they must not contain
            // commas or line breaks. Example: strdt D, no 3, comment B001, code X, debit 12.50,
            // credit 0 gives a line starting "D,记,3,1,B001,X,12.50,0,0,0,0,0,".
            contents.Append(string.Format("{0},记,{1},1,{2},{3},{4},{5},0,0,0,0,{6},,,,,{7},{8},{9},,,,,,,,,,,,,,,0,0,0,0,,,1\r\n", strdt, no, comment, code, dAmount, lAmount, employeeName,Handler,supplier,customer));
        }
        /// <summary>
        /// 创建财务收入TXT
        /// </summary>
        private string CreateBusinessTxt(DateTime dt)
        {
            // Income section. There is one summary line per mapped income item with a non-zero
            // daily total, and signed bills can be split per customer.
            StringBuilder content = new StringBuilder();

            //收银员
            string employeeName = Obneza.Common.HsHotelEnvironment.CurrentOperator.EmployeeName;
            // Every section builds the date text the same way, as yyyy-MM-dd, e.g. month 3 becomes
            // "03".
            string strdt = dt.Year.ToString() + "-" + dt.Month.ToString("00") + "-" + dt.Day.ToString("00");

            // DataItems already written. A second mapping row with the same DataItem is skipped,
            // so each item appears once per export.
            IList<string> gjpCodeList = new List<string>();

            //获取财务收入的管家婆对照科目
            GJPDataSet.GJPInterfaceSetDataTable interfaceTable = IGjp.GetInterfaceSetData(EnumGJPDataType.BusinessData);
            //往来单位对照
            GJPDataSet.GJPInterfaceSetDetailDataTable interfaceDetailTable = IGjp.GetInterfaceSetDetailData(EnumGJPDetailTypecs.CustomerType);

            //营业数据
            HsHotelDAL.HotelDAL.HotelLocalReports.DS4HotelSynthesizeDataSet.ufnDailyBusinessReportDataTable businessTable = new Obneza.Hotel.SynthesizeReport().GetHsHotelDailyBusinessReports(dt);

            //签单消费数据
            HsHotelDAL.MealDAL.DS4LocalReport.V_ConsumeByOnTickDataTable onTickTable = new HsHotelDAL.MealDAL.DS4LocalReportTableAdapters.V_ConsumeByOnTickTableAdapter().GetData(dt, dt, "%", "%", "%");

            // The loop runs over the mappings, not the report, so report rows with no saved
            // mapping never reach the file.
            foreach (HsHotelDAL.MealDAL.GJPDataSet.GJPInterfaceSetRow row in interfaceTable)
            {
                // Amount and both column strings are reset for each mapping row.
                decimal amount = 0;

                string sumAmountText = string.Empty;
                string debitAmount = string.Empty;
                string lendAmount = string.Empty;//贷方金额


                //从汇总数据中，找到对应的值
                HsHotelDAL.HotelDAL.HotelLocalReports.DS4HotelSynthesizeDataSet.ufnDailyBusinessReportRow commdataRow = null;
                //创建收入类型时，一个类型只能创建来做一种部门的数据（前台的“其他”类型有可能是多个部门的，要修改一下，修改方式为：另建一个收入类型，类型名与部门名相关：前台-其他、餐厅-其他）
                string key;
                // Linear search for the first report row whose key equals DataItem. The break
                // keeps that first row, so if two report rows share a key only the first total is
                // exported.
                foreach (HsHotelDAL.HotelDAL.HotelLocalReports.DS4HotelSynthesizeDataSet.ufnDailyBusinessReportRow bottom in businessTable)
                {
                    key = bottom.DepartmentTypeName + "-" + bottom.ChargeTypeName;

                    if (key == row.DataItem)
                    {
                        commdataRow = bottom;
                        break;
                    }
                }
                
                // Items with no report row or a zero total produce no line. A negative total is
                // written with its sign.
                if (commdataRow != null && Math.Abs(commdataRow.sumAmountToday) != 0)
                {
                    
                    if (!gjpCodeList.Contains(row.DataItem))
                    {
                        gjpCodeList.Add(row.DataItem);

                        //汇总金额，直接取汇总数据的数据，不能更改
                        amount = commdataRow.sumAmountToday;
                        sumAmountText = amount.ToString("0.00");

                        //签单按往来单位输出
                        if (Obneza.Common.HsHotelEnvironment.IsCustomer4sign && row.DataItem == "结算方式-签单")
                        {
                            // In this branch each on-tick row becomes its own line under the
                            // customer's mapped code, and the summary line is skipped by the
                            // continue. Customers without a mapping contribute nothing. Example:
                            // rows of 100 and 50, with only the first customer mapped, give one
                            // line of 100.00, and sumAmountToday is not written.
                            string customerCode;
                            foreach (HsHotelDAL.MealDAL.DS4LocalReport.V_ConsumeByOnTickRow tickRow in onTickTable)
                            {
                                customerCode = GetCodeByName(interfaceDetailTable, tickRow.CustomerName);
                                // An empty code means GetCodeByName found no customer mapping with
                                // that exact name.
                                if (customerCode.Length > 0)
                                {
                                    // The item's direction decides which column gets the amount;
                                    // the other column gets "0".
                                    if (row.Direction == "d")
                                    {
                                        debitAmount = tickRow.OnTickAmount.ToString("0.00");
                                        lendAmount = "0";
                                    }
                                    else
                                    {
                                        lendAmount = tickRow.OnTickAmount.ToString("0.00");
                                        debitAmount = "0";
                                    }
                                    // Signed-bill lines also use voucher number 1 and a comment of
                                    // the date plus "签单收入".
                                    AppendText(ref content, strdt, 1, strdt + "签单收入", customerCode, debitAmount, lendAmount, employeeName, employeeName, string.Empty, string.Empty);
                                }
                            }
                            continue;
                        }

                        // Same column choice for the summary line: "d" fills debit, anything else
                        // fills credit.
                        if (row.Direction == "d")
                        {
                            debitAmount = sumAmountText;
                            lendAmount = "0";
                        }
                        else
                        {
                            lendAmount = sumAmountText;
                            debitAmount = "0";
                        }

                        //创建GJP txt行数据
                        AppendText(ref content, strdt, 1, strdt + commdataRow.ChargeTypeName + "收入", row.GJPUserCode, debitAmount, lendAmount, employeeName, employeeName, string.Empty, string.Empty);

                    }
                }
            }
            // i moves once for the whole income section, and only when it wrote something. The
            // stock bills that follow then start at the next number.
            if (content.Length > 0)
            {
                this.i = this.i + 1;
            }
            return content.ToString();
        }
        /// <summary>
        /// 根据物品获取到对应的物品分类名称
        /// </summary>
        /// <param name="classTable">物品分类表</param>
        /// <param name="mateTable">物品表</param>
        /// <param name="mateId">物品Id</param>
        /// <returns></returns>
        private string GetClassNameByMetaId(Obneza.HsHotelDAL.StockDAL.MaterialDataSet.MaterialClassesDataTable classTable,Obneza.HsHotelDAL.StockDAL.MaterialDataSet.MaterialsDataTable mateTable,Guid mateId)
        {
            // The material must exist in mateTable, because its class id is read directly from the
            // found row. The result is an empty string when the class id has no row in classTable,
            // and GetBillCode skips such details.
            string str = string.Empty;
            HsHotelDAL.StockDAL.MaterialDataSet.MaterialClassesRow classRow = classTable.FindById(mateTable.FindById(mateId).MaterialClassId);
            if (classRow != null)
            {
                str = classRow.MaterialClassName;
            }
            return str;
        }
        /// <summary>
        /// 通过食品分类名称，找到部门再获取到部门名称
        /// </summary>
        /// <param name="departTable">部门表</param>
        /// <param name="foodTypeTable">食品分类表</param>
        /// <param name="typeName">食品分类名称</param>
        /// <returns></returns>
        private string GetDepNameByTypeName(Obneza.HsHotelDAL.EmployeeDataSet.DepartmentsDataTable departTable, Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable foodTypeTable, string typeName)
        { 
            DataRow[] foodNameRows = null;
            string strdepartName = string.Empty;
            foodNameRows = foodTypeTable.Select(string.Format("FoodTypeName = '{0}'", EscapeFilterValue(typeName)));
            if (foodNameRows.Length > 0)
            {
                EmployeeDataSet.DepartmentsRow departRow = departTable.FindById(((HsHotelDAL.MealDAL.FoodDataSet.FoodTypesRow)foodNameRows[0]).DepartmentId);
                if (departRow != null)
                {
                    strdepartName = departRow.DepartmentName;
                }
            }
            return strdepartName;
        }
        /// <summary>
        /// 通过对照类型-名称细分得到GJPUserCode
        /// </summary>
        /// <param name="interfaceDetailTable"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetCodeByName(GJPDataSet.GJPInterfaceSetDetailDataTable interfaceDetailTable, string name)
        {
            //来做对照的值为就编码或编号
            DataRow[] rows = null;
            // Matches by Name alone, so callers pass a table that already holds just one detail
            // type. The first match's code is returned, or an empty string when nothing matches.
            string str = string.Empty;
            rows = interfaceDetailTable.Select(string.Format("Name = '{0}'", EscapeFilterValue(name)));
            if (rows.Length > 0)
            {
                str = ((GJPDataSet.GJPInterfaceSetDetailRow)rows[0]).GJPUserCode;
            }
            return str;
        }
        /// <summary>
        /// 创建成本TXT
        /// </summary>
        /// <param name="dt"></param>
        private string CreateStockCostTxt(DateTime dt)
        {
            // Eight stock sections run in a fixed order, which also fixes the order in which bills
            // take voucher numbers from i.
            StringBuilder content = new StringBuilder();
            //直拨
            content.Append(GetZBTxt(dt));
            //直退
            content.Append(GetZTTxt(dt));
            //入库
            content.Append(GetJHTxt(dt));
            //领用
            content.Append(GetLYTxt(dt));
            //退库
            content.Append(GetTKTxt(dt));
            //价退
            content.Append(GetJTTxt(dt));
            //报损
            content.Append(GetBSTxt(dt));
            //报益
            content.Append(GetBYTxt(dt));
            return content.ToString();
        }
        /// <summary>
        /// 获取直拨TXT
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetZBTxt(DateTime dt)
        {
            //获取“直拨”的管家婆对照科目
            GJPDataSet.GJPInterfaceSetDataTable interfaceTable = IGjp.GetInterfaceSetData(EnumGJPDataType.StockAndCost);
            // Each stock section needs two mappings, one per side of the voucher, found by text
            // search over the StockAndCost mappings.
            GJPDataSet.GJPInterfaceSetRow interfaceRow = null;
            GJPDataSet.GJPInterfaceSetRow interfaceSupplierRow = null;
            // Contains is used rather than equality, and the first row in table order whose
            // DataItem contains the text is taken.
            foreach(GJPDataSet.GJPInterfaceSetRow row in interfaceTable.Rows)
            {
                if(row.DataItem.Contains("直拨到部门物品增加"))
                {
                    interfaceRow = row;
                    break;
                }
            }
            foreach (GJPDataSet.GJPInterfaceSetRow row in interfaceTable.Rows)
            {
                if (row.DataItem.Contains("直拨供应商应付增加"))
                {
                    interfaceSupplierRow = row;
                    break;
                }
            }
            // If either side has no mapping, the whole section is empty and i does not move.
            if ((interfaceRow == null)||(interfaceSupplierRow == null))
            {
                return string.Empty;
            }
            StringBuilder content = new StringBuilder();
            string employeeName = string.Empty;
            string Handler = string.Empty;
            // The employee table is loaded once per section to turn operator and handler ids into
            // names.
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesDataTable empTable = new Obneza.Common.Employee().GetEmployees();
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow empRow;
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow handRow;
            string strdt = dt.Year.ToString() + "-" + dt.Month.ToString("00") + "-" + dt.Day.ToString("00");

            // Purchase bills feed this section. Each has a department side and a supplier side,
            // both priced at the bill's SumCost.
            IList<BillAndCode> billAndCodeList = GetBillCode(dt, Obneza.Stock.EnumStockBillType.Purchase);

            foreach (BillAndCode billAndCode in billAndCodeList)
            {
                // One voucher number per bill, shared by its two sides. Each side is written only
                // when its department or supplier has a detail mapping, so a bill can yield zero,
                // one or two lines.
                this.i++;
                empRow = empTable.FindById(billAndCode.BillRow.OperatorId);
                // A bill with no handler is still looked up, and when no employee row is found the
                // handler name is left blank.
                handRow = empTable.FindById(billAndCode.BillRow.IsHandlerNull() ? Guid.Empty : billAndCode.BillRow.Handler);
                // A missing employee row gives an empty name instead of stopping the export.
                employeeName = (empRow == null) ? string.Empty : empRow.EmployeeName;
                Handler = (handRow == null) ? string.Empty : handRow.EmployeeName;
                //部门
                CreateDepartmentTxt(this.i, ref content, employeeName, Handler, strdt, billAndCode, interfaceRow.GJPUserCode, interfaceRow.Direction);
                //供应商
                CreateSupplierTxt(this.i, ref content, employeeName, Handler, strdt, billAndCode, interfaceSupplierRow.GJPUserCode, interfaceSupplierRow.Direction);
            }
            return content.ToString();
        }
        /// <summary>
        /// 获取直退TXT
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetZTTxt(DateTime dt)
        {
            //获取“直退”的管家婆对照科目
            GJPDataSet.GJPInterfaceSetDataTable interfaceTable = IGjp.GetInterfaceSetData(EnumGJPDataType.StockAndCost);
            // Return-to-supplier-from-department section: same two-sided pattern, with a
            // department side and a supplier side.
            GJPDataSet.GJPInterfaceSetRow interfaceRow = null;
            GJPDataSet.GJPInterfaceSetRow interfaceSupplierRow = null;
            foreach (GJPDataSet.GJPInterfaceSetRow row in interfaceTable.Rows)
            {
                if (row.DataItem.Contains("部门退供应商部门物品减少"))
                {
                    interfaceRow = row;
                    break;
                }
            }
            foreach (GJPDataSet.GJPInterfaceSetRow row in interfaceTable.Rows)
            {
                if (row.DataItem.Contains("部门退供应商金额应付减少"))
                {
                    interfaceSupplierRow = row;
                    break;
                }
            }
            if ((interfaceRow == null) || (interfaceSupplierRow == null))
            {
                return string.Empty;
            }

            StringBuilder content = new StringBuilder();

            string employeeName = string.Empty;
            string Handler = string.Empty;

            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesDataTable empTable = new Obneza.Common.Employee().GetEmployees();
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow empRow;
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow handRow;
            string strdt = dt.Year.ToString() + "-" + dt.Month.ToString("00") + "-" + dt.Day.ToString("00");

            // BackStock bills feed this section.
            IList<BillAndCode> billAndCodeList = GetBillCode(dt, Obneza.Stock.EnumStockBillType.BackStock);

            foreach (BillAndCode billAndCode in billAndCodeList)
            {
                this.i++;
                empRow = empTable.FindById(billAndCode.BillRow.OperatorId);
                handRow = empTable.FindById(billAndCode.BillRow.IsHandlerNull() ? Guid.Empty : billAndCode.BillRow.Handler);
                employeeName = (empRow == null) ? string.Empty : empRow.EmployeeName;
                Handler = (handRow == null) ? string.Empty : handRow.EmployeeName;
                //部门
                CreateDepartmentTxt(this.i, ref content, employeeName, Handler, strdt, billAndCode, interfaceRow.GJPUserCode, interfaceRow.Direction);
                //供应商
                CreateSupplierTxt(this.i, ref content, employeeName, Handler, strdt, billAndCode, interfaceSupplierRow.GJPUserCode, interfaceSupplierRow.Direction);
            }
            return content.ToString();
        }
        /// <summary>
        /// 获取入库TXT
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetJHTxt(DateTime dt)
        {
            //获取“入库”的管家婆对照科目
            GJPDataSet.GJPInterfaceSetDataTable interfaceTable = IGjp.GetInterfaceSetData(EnumGJPDataType.StockAndCost);
            // Storage section: one side is split by material class and the other goes to the
            // supplier.
            GJPDataSet.GJPInterfaceSetRow interfaceRow = null;
            GJPDataSet.GJPInterfaceSetRow interfaceSupplierRow = null;
            foreach (GJPDataSet.GJPInterfaceSetRow row in interfaceTable.Rows)
            {
                if (row.DataItem.Contains("采购入库仓库物品增加"))
                {
                    interfaceRow = row;
                    break;
                }
            }
            foreach (GJPDataSet.GJPInterfaceSetRow row in interfaceTable.Rows)
            {
                if (row.DataItem.Contains("采购入库供应商金额应付增加"))
                {
                    interfaceSupplierRow = row;
                    break;
                }
            }
            if ((interfaceRow == null) || (interfaceSupplierRow == null))
            {
                return string.Empty;
            }
            StringBuilder content = new StringBuilder();
            string employeeName = string.Empty;
            string Handler = string.Empty;
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesDataTable empTable = new Obneza.Common.Employee().GetEmployees();
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow empRow;
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow handRow;
            string strdt = dt.Year.ToString() + "-" + dt.Month.ToString("00") + "-" + dt.Day.ToString("00");

            // Storage bills feed this section. CreateClassTxt may write several lines per bill,
            // one per mapped class code.
            IList<BillAndCode> billAndCodeList = GetBillCode(dt, Obneza.Stock.EnumStockBillType.Storage);

            foreach (BillAndCode billAndCode in billAndCodeList)
            {
                this.i++;
                empRow = empTable.FindById(billAndCode.BillRow.OperatorId);
                handRow = empTable.FindById(billAndCode.BillRow.IsHandlerNull() ? Guid.Empty : billAndCode.BillRow.Handler);
                employeeName = (empRow == null) ? string.Empty : empRow.EmployeeName;
                Handler = (handRow == null) ? string.Empty : handRow.EmployeeName;
                //分类
                CreateClassTxt(this.i, ref content, employeeName, Handler, strdt, billAndCode, interfaceRow.GJPUserCode, interfaceRow.Direction);
                //供应商
                CreateSupplierTxt(this.i, ref content, employeeName, Handler, strdt, billAndCode, interfaceSupplierRow.GJPUserCode, interfaceSupplierRow.Direction);
            }
            return content.ToString();
        }
        /// <summary>
        /// 获取领用TXT
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetLYTxt(DateTime dt)
        {
            //获取“领用”的管家婆对照科目
            GJPDataSet.GJPInterfaceSetDataTable interfaceTable = IGjp.GetInterfaceSetData(EnumGJPDataType.StockAndCost);
            // Requisition section: the department-increase mapping is paired with the department
            // line, and the warehouse-decrease mapping with the class lines.
            GJPDataSet.GJPInterfaceSetRow interfaceRow = null;
            GJPDataSet.GJPInterfaceSetRow interfaceDepartmentRow = null;
            foreach (GJPDataSet.GJPInterfaceSetRow row in interfaceTable.Rows)
            {
                if (row.DataItem.Contains("部门领料仓库物品减少"))
                {
                    interfaceRow = row;
                    break;
                }
            }
            foreach (GJPDataSet.GJPInterfaceSetRow row in interfaceTable.Rows)
            {
                if (row.DataItem.Contains("部门领料部门物品增加"))
                {
                    interfaceDepartmentRow = row;
                    break;
                }
            }
            if ((interfaceRow == null) || (interfaceDepartmentRow == null))
            {
                return string.Empty;
            }
            StringBuilder content = new StringBuilder();
            string employeeName = string.Empty;
            string Handler = string.Empty;

            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesDataTable empTable = new Obneza.Common.Employee().GetEmployees();
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow empRow;
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow handRow;
            string strdt = dt.Year.ToString() + "-" + dt.Month.ToString("00") + "-" + dt.Day.ToString("00");

            // OutStock bills feed this section.
            IList<BillAndCode> billAndCodeList = GetBillCode(dt, Obneza.Stock.EnumStockBillType.OutStock);

            foreach (BillAndCode billAndCode in billAndCodeList)
            {
                this.i++;
                empRow = empTable.FindById(billAndCode.BillRow.OperatorId);
                handRow = empTable.FindById(billAndCode.BillRow.IsHandlerNull() ? Guid.Empty : billAndCode.BillRow.Handler);
                employeeName = (empRow == null) ? string.Empty : empRow.EmployeeName;
                Handler = (handRow == null) ? string.Empty : handRow.EmployeeName;
                //部门
                CreateDepartmentTxt(this.i, ref content, employeeName, Handler, strdt, billAndCode, interfaceDepartmentRow.GJPUserCode, interfaceDepartmentRow.Direction);
                //分类
                CreateClassTxt(this.i, ref content, employeeName, Handler, strdt, billAndCode, interfaceRow.GJPUserCode, interfaceRow.Direction);
            }
            return content.ToString();
        }
        /// <summary>
        /// 获取退库TXT
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetTKTxt(DateTime dt)
        {
            //获取“退库”的管家婆对照科目
            GJPDataSet.GJPInterfaceSetDataTable interfaceTable = IGjp.GetInterfaceSetData(EnumGJPDataType.StockAndCost);
            // Return-to-warehouse section: the same sides as requisition with the directions
            // reversed, department decrease and warehouse increase.
            GJPDataSet.GJPInterfaceSetRow interfaceRow = null;
            GJPDataSet.GJPInterfaceSetRow interfaceDepartmentRow = null;
            foreach (GJPDataSet.GJPInterfaceSetRow row in interfaceTable.Rows)
            {
                if (row.DataItem.Contains("部门退仓库仓库物品增加"))
                {
                    interfaceRow = row;
                    break;
                }
            }
            foreach (GJPDataSet.GJPInterfaceSetRow row in interfaceTable.Rows)
            {
                if (row.DataItem.Contains("部门退仓库部门物品减少"))
                {
                    interfaceDepartmentRow = row;
                    break;
                }
            }
            if ((interfaceRow == null) || (interfaceDepartmentRow == null))
            {
                return string.Empty;
            }
            StringBuilder content = new StringBuilder();
            string employeeName = string.Empty;
            string Handler = string.Empty;
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesDataTable empTable = new Obneza.Common.Employee().GetEmployees();
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow empRow;
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow handRow;
            string strdt = dt.Year.ToString() + "-" + dt.Month.ToString("00") + "-" + dt.Day.ToString("00");

            // BackOutStock bills feed this section.
            IList<BillAndCode> billAndCodeList = GetBillCode(dt, Obneza.Stock.EnumStockBillType.BackOutStock);

            foreach (BillAndCode billAndCode in billAndCodeList)
            {
                this.i++;
                empRow = empTable.FindById(billAndCode.BillRow.OperatorId);
                handRow = empTable.FindById(billAndCode.BillRow.IsHandlerNull() ? Guid.Empty : billAndCode.BillRow.Handler);
                employeeName = (empRow == null) ? string.Empty : empRow.EmployeeName;
                Handler = (handRow == null) ? string.Empty : handRow.EmployeeName;
                //部门
                CreateDepartmentTxt(this.i, ref content, employeeName, Handler, strdt, billAndCode, interfaceDepartmentRow.GJPUserCode, interfaceDepartmentRow.Direction);
                //分类
                CreateClassTxt(this.i, ref content, employeeName, Handler, strdt, billAndCode, interfaceRow.GJPUserCode, interfaceRow.Direction);
            }
            return content.ToString();
        }
        /// <summary>
        /// 获取价退TXT
        /// </summary>
        /// <returns></returns>
        private string GetJTTxt(DateTime dt)
        {
            //获取“价退”的管家婆对照科目
            GJPDataSet.GJPInterfaceSetDataTable interfaceTable = IGjp.GetInterfaceSetData(EnumGJPDataType.StockAndCost);
            // Warehouse-return-to-supplier section: a class side paired with a supplier side.
            GJPDataSet.GJPInterfaceSetRow interfaceRow = null;
            GJPDataSet.GJPInterfaceSetRow interfaceSupplierRow = null;
            foreach (GJPDataSet.GJPInterfaceSetRow row in interfaceTable.Rows)
            {
                if (row.DataItem.Contains("仓库退供应商仓库物品减少"))
                {
                    interfaceRow = row;
                    break;
                }
            }
            foreach (GJPDataSet.GJPInterfaceSetRow row in interfaceTable.Rows)
            {
                if (row.DataItem.Contains("仓库退供应商应付减少"))
                {
                    interfaceSupplierRow = row;
                    break;
                }
            }
            if ((interfaceRow == null) || (interfaceSupplierRow == null))
            {
                return string.Empty;
            }
            StringBuilder content = new StringBuilder();
            string employeeName = string.Empty;
            string Handler = string.Empty;
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesDataTable empTable = new Obneza.Common.Employee().GetEmployees();
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow empRow;
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow handRow;
            string strdt = dt.Year.ToString() + "-" + dt.Month.ToString("00") + "-" + dt.Day.ToString("00");

            // StockBackSupplier bills feed this section.
            IList<BillAndCode> billAndCodeList = GetBillCode(dt, Obneza.Stock.EnumStockBillType.StockBackSupplier);

            foreach (BillAndCode billAndCode in billAndCodeList)
            {
                this.i++;
                empRow = empTable.FindById(billAndCode.BillRow.OperatorId);
                handRow = empTable.FindById(billAndCode.BillRow.IsHandlerNull() ? Guid.Empty : billAndCode.BillRow.Handler);
                employeeName = (empRow == null) ? string.Empty : empRow.EmployeeName;
                Handler = (handRow == null) ? string.Empty : handRow.EmployeeName;
                //分类
                CreateClassTxt(this.i, ref content, employeeName, Handler, strdt, billAndCode, interfaceRow.GJPUserCode, interfaceRow.Direction);
                //供应商
                CreateSupplierTxt(this.i, ref content, employeeName, Handler, strdt, billAndCode, interfaceSupplierRow.GJPUserCode, interfaceSupplierRow.Direction);
            }
            return content.ToString();
        }
        /// <summary>
        /// 获取报损TXT
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetBSTxt(DateTime dt)
        {
            //获取“报损”的管家婆对照科目
            GJPDataSet.GJPInterfaceSetDataTable interfaceTable = IGjp.GetInterfaceSetData(EnumGJPDataType.StockAndCost);
            // Loss section: an expense line at the bill's SumCost plus the class lines for the
            // warehouse side.
            GJPDataSet.GJPInterfaceSetRow interfaceRow = null;
            GJPDataSet.GJPInterfaceSetRow interfaceAccountRow = null;
            foreach (GJPDataSet.GJPInterfaceSetRow row in interfaceTable.Rows)
            {
                if (row.DataItem.Contains("报损仓库物品减少"))
                {
                    interfaceRow = row;
                    break;
                }
            }
            foreach (GJPDataSet.GJPInterfaceSetRow row in interfaceTable.Rows)
            {
                if (row.DataItem.Contains("报损仓库费用增加"))
                {
                    interfaceAccountRow = row;
                    break;
                }
            }
            if ((interfaceRow == null) || (interfaceAccountRow == null))
            {
                return string.Empty;
            }
            StringBuilder content = new StringBuilder();
            GJPDataSet.GJPInterfaceSetRow codeDetailInt = null;
            string employeeName = string.Empty;
            string Handler = string.Empty;
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesDataTable empTable = new Obneza.Common.Employee().GetEmployees();
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow empRow;
            Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow handRow;
            string strdt = dt.Year.ToString() + "-" + dt.Month.ToString("00") + "-" + dt.Day.ToString("00");

            // Loss bills (LoseOrGainLose) feed this section.
            IList<BillAndCode> billAndCodeList = GetBillCode(dt, Obneza.Stock.EnumStockBillType.LoseOrGainLose);

            string debit = string.Empty;
            string lend = string.Empty;
            foreach (BillAndCode billAndCode in billAndCodeList)
            {
                this.i++;
                // The expense mapping is the same for every bill; only the amount changes.
                codeDetailInt = interfaceAccountRow;
                // The expense side's direction decides which column gets SumCost.
                if (interfaceAccountRow.Direction == "d")
                {
                    debit = billAndCode.BillRow.SumCost.ToString("0.00");
                    lend = "0";
                }
                else
                {
                    debit = "0";
                    lend = billAndCode.BillRow.SumCost.ToString("0.00");
                }
                if (codeDetailInt != null)
                {
                    // Names are resolved here, so the expense line and the class lines of one bill
                    // carry the same operator and handler.
                    empRow = empTable.FindById(billAndCode.BillRow.OperatorId);
                    handRow = empTable.FindById(billAndCode.BillRow.IsHandlerNull() ? Guid.Empty : billAndCode.BillRow.Handler);
                    employeeName = (empRow == null) ? string.Empty : empRow.EmployeeName;
                    Handler = (handRow == null) ? string.Empty : handRow.EmployeeName;
                    //费用
                    AppendText(ref content, strdt, this.i, billAndCode.BillRow.BillNo, codeDetailInt.GJPUserCode, debit, lend, employeeName, Handler, string.Empty, string.Empty);
                    //分类
                    CreateClassTxt(this.i, ref content, employeeName, Handler, strdt, billAndCode, interfaceRow.GJPUserCode, interfaceRow.Direction);
                    codeDetailInt = null;
                }
            }
            return content.ToString();
        }
        /// <summary>
        /// 获取报益TXT
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetBYTxt(DateTime dt)
        {
            //获取“报溢”的管家婆对照科目
            GJPDataSet.GJPInterfaceSetDataTable interfaceTable = IGjp.GetInterfaceSetData(EnumGJPDataType.StockAndCost);
            // Gain section. The warehouse side comes from the stock mappings, and the amount side
            // from a separate lookup below.
            GJPDataSet.GJPInterfaceSetRow interfaceRow = null;
            GJPDataSet.GJPInterfaceSetRow interfaceAccountRow = null;
            foreach (GJPDataSet.GJPInterfaceSetRow row in interfaceTable.Rows)
            {
                if (row.DataItem.Contains("报溢仓库物品增加"))
                {
                    interfaceRow = row;
                    break;
                }
            }
            foreach (GJPDataSet.GJPInterfaceSetRow row in interfaceTable.Rows)
            {
                if (row.DataItem.Contains("报溢仓库物品增加"))
                {
                    interfaceAccountRow = row;
                    break;
                }
            }
            if ((interfaceRow == null) || (interfaceAccountRow == null))
            {
                return string.Empty;
            }
            StringBuilder content = new StringBuilder();
            string employeeName = string.Empty;
            string Handler = string.Empty;

            //获取“报盈金额”的管家婆对照科目
            GJPDataSet.GJPInterfaceSetRow interfaceProfitRow = IGjp.GetInterfaceSetData("报溢金额", "l");
            // The amount side is fetched from the data layer by the label "报溢金额" and "l". If that
            // lookup returns nothing, the section is empty.
            if (interfaceProfitRow != null)
            {
                Obneza.HsHotelDAL.EmployeeDataSet.EmployeesDataTable empTable = new Obneza.Common.Employee().GetEmployees();
                Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow empRow;
                Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow handRow;
                string strdt = dt.Year.ToString() + "-" + dt.Month.ToString("00") + "-" + dt.Day.ToString("00");

                // Gain bills (LoseOrGainProfit) feed this section.
                IList<BillAndCode> billAndCodeList = GetBillCode(dt, Obneza.Stock.EnumStockBillType.LoseOrGainProfit);

                string debit = string.Empty;
                string lend = string.Empty;
                foreach (BillAndCode billAndCode in billAndCodeList)
                {
                    this.i++;
                    empRow = empTable.FindById(billAndCode.BillRow.OperatorId);
                    handRow = empTable.FindById(billAndCode.BillRow.IsHandlerNull() ? Guid.Empty : billAndCode.BillRow.Handler);
                    employeeName = (empRow == null) ? string.Empty : empRow.EmployeeName;
                    Handler = (handRow == null) ? string.Empty : handRow.EmployeeName;
                    //分类
                    CreateClassTxt(this.i, ref content, employeeName, Handler, strdt, billAndCode, interfaceRow.GJPUserCode, interfaceRow.Direction);
                    //费用
                    if (interfaceProfitRow.Direction == "d")
                    {
                        debit = billAndCode.BillRow.SumCost.ToString("0.00");
                        lend = "0";
                    }
                    else
                    {
                        debit = "0";
                        lend = billAndCode.BillRow.SumCost.ToString("0.00");
                    }
                    // The amount line follows the class lines of the same bill. It uses SumCost,
                    // with its column chosen by the fetched row's direction.
                    AppendText(ref content, strdt, this.i, billAndCode.BillRow.BillNo, interfaceProfitRow.GJPUserCode, debit, lend, employeeName, Handler, string.Empty, string.Empty);
                }
            }
            return content.ToString();
        }
        /// <summary>
        /// 根据物品分类生成txt
        /// </summary>
        /// <param name="contents"></param>
        /// <param name="billAndCode"></param>
        /// <param name="direction"></param>
        private void CreateClassTxt(int i, ref StringBuilder contents, string employeeName, string Handler, string strdt, BillAndCode billAndCode, string gjpUserCode, string direction)
        {
            // Only "d" counts as debit; any other direction writes the amount in the credit
            // column.
            bool isDebit = false;
            if (direction == "d")
            {
                isDebit = true;
            }
            // With IsDept4Dept set, the class side becomes a single line at the bill's SumCost
            // under the section's mapping code. Otherwise the line is split per mapped class code.
            if (Obneza.Common.HsHotelEnvironment.IsDept4Dept)
            {
                //部门分类制单
                AppendText(ref contents, strdt, i, billAndCode.BillRow.BillNo, gjpUserCode, isDebit ? billAndCode.BillRow.SumCost.ToString("0.00") : "0", isDebit ? "0" : billAndCode.BillRow.SumCost.ToString("0.00"), employeeName, Handler, string.Empty, string.Empty);
            }
            else
            {
                // One line per code in CodeAmount, each with its subtotal. Example: {X:30, Y:20}
                // with a credit direction gives two credit lines of 30.00 and 20.00. An empty
                // CodeAmount writes nothing. These subtotals cover mapped classes only, so
                // together they can differ from SumCost.
                foreach (string gjpCode in billAndCode.CodeAmount.Keys)
                {
                    AppendText(ref contents, strdt, i, billAndCode.BillRow.BillNo, gjpCode, isDebit ? billAndCode.CodeAmount[gjpCode].ToString("0.00") : "0", isDebit ? "0" : billAndCode.CodeAmount[gjpCode].ToString("0.00"), employeeName, Handler, string.Empty, string.Empty);
                }
            }
        }
        /// <summary>
        /// 根据物品部门生成txt
        /// </summary>
        /// <param name="i"></param>
        /// <param name="contents"></param>
        /// <param name="employeeName"></param>
        /// <param name="Handler"></param>
        /// <param name="strdt"></param>
        /// <param name="billAndCode"></param>
        /// <param name="gjpUserCode"></param>
        /// <param name="direction"></param>
        private void CreateDepartmentTxt(int i, ref StringBuilder contents, string employeeName, string Handler, string strdt, BillAndCode billAndCode, string gjpUserCode, string direction)
        {
            // The department side always uses the bill's SumCost; only the account code depends on
            // the IsDept4Dept setting.
            bool isDebit = false;
            if (direction == "d")
            {
                isDebit = true;
            }
            MealDepartments meadept = new MealDepartments();
            // The department is found by the bill's DeptStockId. If it is not found, no line is
            // written.
            EmployeeDataSet.DepartmentsRow dprow = meadept.GetADepartment(billAndCode.BillRow.DeptStockId);
            if (dprow != null)
            {
                // The department mapping is matched by department name. The line requires it even
                // when IsDept4Dept is off and the section's own code is used instead.
                DataRow[] rows = IGjp.GetInterfaceSetDetailData(EnumGJPDetailTypecs.DepartmentType).Select(string.Format("Name = '{0}'", EscapeFilterValue(dprow.DepartmentName)));
                if (rows.Length > 0)
                {
                    HsHotelDAL.MealDAL.GJPDataSet.GJPInterfaceSetDetailRow colsdrow = rows[0] as HsHotelDAL.MealDAL.GJPDataSet.GJPInterfaceSetDetailRow;
                    string gjp;
                    // IsDept4Dept switches which side is itemised. Here the department line takes
                    // the department's own code, while CreateClassTxt collapses to one line.
                    if (Obneza.Common.HsHotelEnvironment.IsDept4Dept)
                    {
                        //部门分类制单
                        gjp = colsdrow.GJPUserCode;
                    }
                    else
                    {
                        gjp = gjpUserCode;
                    }

                    // The line goes into the caller's builder under the shared bill number i.
                    AppendText(ref contents, strdt, i, billAndCode.BillRow.BillNo, gjp, isDebit ? billAndCode.BillRow.SumCost.ToString("0.00") : "0", isDebit ? "0" : billAndCode.BillRow.SumCost.ToString("0.00"), employeeName, Handler, string.Empty, string.Empty);
                }
            }
        }
        /// <summary>
        /// 根据供应商生成txt
        /// </summary>
        /// <param name="i"></param>
        /// <param name="contents"></param>
        /// <param name="employeeName"></param>
        /// <param name="Handler"></param>
        /// <param name="strdt"></param>
        /// <param name="billAndCode"></param>
        /// <param name="gjpUserCode"></param>
        /// <param name="direction"></param>
        private void CreateSupplierTxt(int i, ref StringBuilder contents, string employeeName, string Handler, string strdt, BillAndCode billAndCode, string gjpUserCode, string direction)
        {
            // The supplier side mirrors the department side, always at SumCost, with the code
            // chosen by IsSupplier4Dues.
            bool isDebit = false;
            if (direction == "d")
            {
                isDebit = true;
            }
            Obneza.Stock.Supplier supply = new Obneza.Stock.Supplier();
            // The supplier is found by the bill's SupplierId. If it is not found, no supplier line
            // is written.
            HsHotelDAL.StockDAL.SupplierDataSet.SuppliersRow surow = supply.GetASupplier(billAndCode.BillRow.SupplierId);
            if (surow != null)
            {
                // The supplier mapping is matched by supplier name, and the line requires it even
                // when the section's own code is used.
                DataRow[] rows = IGjp.GetInterfaceSetDetailData(EnumGJPDetailTypecs.SupplierType).Select(string.Format("Name = '{0}'", EscapeFilterValue(surow.SupplierName)));
                if (rows.Length > 0)
                {
                    HsHotelDAL.MealDAL.GJPDataSet.GJPInterfaceSetDetailRow gjpcdrow = rows[0] as HsHotelDAL.MealDAL.GJPDataSet.GJPInterfaceSetDetailRow;
                    string gjp;
                    // With IsSupplier4Dues set, the supplier's own mapped code replaces the
                    // section's code.
                    if (Obneza.Common.HsHotelEnvironment.IsSupplier4Dues)
                    {
                        //供应商往来单位制单
                        gjp = gjpcdrow.GJPUserCode;
                    }
                    else
                    {
                        gjp = gjpUserCode;
                    }
                    AppendText(ref contents, strdt, i, billAndCode.BillRow.BillNo, gjp, isDebit ? billAndCode.BillRow.SumCost.ToString("0.00") : "0", isDebit ? "0" : billAndCode.BillRow.SumCost.ToString("0.00"), employeeName, Handler, string.Empty, string.Empty);
                }
            }
            
        }
        /// <summary>
        /// 根据仓库，部门，物品分类，获取出入明细
        /// </summary>
        /// <param name="dt">日期</param>
        /// <param name="type">单据类型，只能是入库，领用，报损，报益，退库，退废，直拨，直退</param>
        /// <returns></returns>
        private IList<BillAndCode> GetBillCode(DateTime dt, Obneza.Stock.EnumStockBillType type)
        {
            // Collects each bill of the given type on the date, together with its amounts summed
            // per mapped class account code.
            IList<BillAndCode> billAndCodeList = new List<BillAndCode>();
            // Class and material tables are loaded once and shared by all bills for the class
            // lookups.
            HsHotelDAL.StockDAL.MaterialDataSet.MaterialClassesDataTable classTable = new Obneza.Stock.MaterialClass().GetMaterialClasses();
            HsHotelDAL.StockDAL.MaterialDataSet.MaterialsDataTable mateTable = new Obneza.Stock.Material().GetMaterials();
            Obneza.Stock.StockBill stockbill = new Obneza.Stock.StockBill();
            //获取指定条件下的单据
            HsHotelDAL.StockDAL.StockDataSet.V_StockBillsDataTable VstockbillTable = stockbill.GetV_StockBills(null, type, "%", dt, dt.AddHours(23), dt, dt.AddHours(23), null, "001");
            // Bills come from a window from dt to 23 hours later for both date ranges, with the
            // other filter arguments passed as written.
            foreach (HsHotelDAL.StockDAL.StockDataSet.V_StockBillsRow billRow in VstockbillTable)
            {
                //部门分类下的小计金额
                Dictionary<string, decimal> dicClassAmount = new Dictionary<string, decimal>();
                //对照科目下的小计金额
                Dictionary<string, decimal> dicCodeAmount = new Dictionary<string, decimal>();

                // Detail amounts are first summed by class name, then regrouped by account code
                // below.
                string classNames = string.Empty;
                foreach (HsHotelDAL.StockDAL.StockDataSet.StockBillDetailsRow detail in stockbill.GetStockBillDeatials(billRow.Id))
                {
                    classNames = GetClassNameByMetaId(classTable, mateTable, detail.MaterialId);
                    if (classNames.Length > 0)
                    {
                        
                        //根据本大类下，汇总各物品分类的总金额
                        if (!dicClassAmount.ContainsKey(classNames))
                        {
                            // The key is the class name, not its id, so two classes with the same
                            // name are summed together.
                            dicClassAmount.Add(classNames, detail.Amount);
                        }
                        else
                        {
                            //如果已有该大类，进行申加
                            dicClassAmount[classNames] = dicClassAmount[classNames] + detail.Amount;
                        }
                    }
                }
                // The class mappings are fetched again for every bill.
                GJPDataSet.GJPInterfaceSetDetailDataTable detailTable = IGjp.GetInterfaceSetDetailData(EnumGJPDetailTypecs.ClassType);
                foreach (GJPDataSet.GJPInterfaceSetDetailRow detailrow in detailTable)
                {
                    // Several classes mapped to one code are added together. Example: details
                    // A:10, A:5, B:7 give {A:15, B:7}, and with A and B both mapped to X the
                    // result is {X:22}. Classes with no mapping are left out.
                    if (!dicCodeAmount.ContainsKey(detailrow.GJPUserCode))
                    {
                        if (dicClassAmount.ContainsKey(detailrow.Name))
                        {
                            dicCodeAmount.Add(detailrow.GJPUserCode, dicClassAmount[detailrow.Name]);
                        }
                    }
                    else
                    {
                        //如果已有该大类，进行申加
                        if (dicClassAmount.ContainsKey(detailrow.Name))
                        {
                            dicCodeAmount[detailrow.GJPUserCode] = dicCodeAmount[detailrow.GJPUserCode] + dicClassAmount[detailrow.Name];
                        }
                    }
                }
                // A bill is kept when any detail had a class, even if no class was mapped, and
                // then CodeAmount is empty. Bills whose details have no class are dropped, which
                // also removes their department and supplier lines.
                if ((dicCodeAmount.Count > 0)||(dicClassAmount.Count > 0))
                {
                    billAndCodeList.Add(new BillAndCode(dicCodeAmount, billRow));
                }
            }
            return billAndCodeList;
        }

        /// <summary>
        /// 创建会员卡
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string CreateClubCardTxt(DateTime dt)
        {
            // Club-card section: sums the day's saving logs into four totals and writes one line
            // per mapped total that is non-zero.
            StringBuilder content = new StringBuilder();
            DateTime dtStart = dt;
            // The window ends at 23:59 on the date, and both ends are exclusive, so a log stamped
            // exactly at dt is not counted.
            DateTime dtEnd = dt.AddHours(23).AddMinutes(59);
            string employeeName = Obneza.Common.HsHotelEnvironment.CurrentOperator.EmployeeName;
            string strdt = dt.Year.ToString() + "-" + dt.Month.ToString("00") + "-" + dt.Day.ToString("00");
            string debitInfo = strdt + "会员卡储值";
            //总储值
            decimal totalSave = 0;
            //现金实收
            decimal totalMoney = 0;
            //银行
            decimal BankMoney = 0;
            // The discount total is built from each log's SaveValue.
            decimal DisCount = 0;
            string debit = string.Empty;
            string lend = string.Empty;

            decimal amount = 0;
            // All club-card lines share this single number, and it is taken even when no line is
            // written.
            this.i++;

            HsHotelDAL.MealDAL.GJPDataSetTableAdapters.ClubCardSavingLogsTableAdapter logTable = new HsHotelDAL.MealDAL.GJPDataSetTableAdapters.ClubCardSavingLogsTableAdapter();
            // Every saving log is read, then filtered by date in memory below.
            GJPDataSet.ClubCardSavingLogsDataTable logDetailTable = logTable.GetData();

            foreach (GJPDataSet.ClubCardSavingLogsRow row in logDetailTable)
            {
                // Example: log 1 has adjustment 500, paid 450, no "银行" in its comment, save value
                // 50; log 2 has adjustment 300, paid 300, "银行" in its comment, save value 0.
                // Totals: stored 800, cash 450, bank 300, discount 50.
                if ((row.OccurDateTime > dtStart) && (row.OccurDateTime < dtEnd))
                {
                    totalSave = totalSave + row.AdjustmentValue;

                    // Payments whose comment contains "银行" count as bank receipts; all others
                    // count as cash.
                    if (row.Comment.Contains("银行"))
                    {
                        BankMoney = BankMoney + row.PayAmount;
                    }
                    else
                    {
                        totalMoney = totalMoney + row.PayAmount;
                    }

                    DisCount = DisCount + row.SaveValue;
                }
            }
            // Each mapping row picks its total by exact DataItem text. Duplicate mapping rows for
            // the same label would each write a line.
            GJPDataSet.GJPInterfaceSetDataTable interfaceTable = IGjp.GetInterfaceSetData(EnumGJPDataType.ClubCard);
            foreach (GJPDataSet.GJPInterfaceSetRow row in interfaceTable)
            {
                if (row.DataItem == "现金实收金额")
                {
                    // Zero totals are skipped, so an item with no activity that day writes no
                    // line.
                    if (totalMoney == 0)
                    {
                        continue;
                    }
                    amount = totalMoney;
                }
                else if (row.DataItem == "银行实收金额")
                {
                    if (BankMoney == 0)
                    {
                        continue;
                    }
                    amount = BankMoney;
                }
                else if (row.DataItem == "优惠金额")
                {
                    if (DisCount == 0)
                    {
                        continue;
                    }
                    amount = DisCount;
                }
                else if (row.DataItem == "储值金额")
                {
                    if (totalSave == 0)
                    {
                        continue;
                    }
                    amount = totalSave;
                }
                else
                {
                    // Mapping rows with any other label are ignored.
                    continue;
                }
                // The direction sets the column, as in the other sections.
                if (row.Direction == "d")
                {
                    debit = amount.ToString("0.00");
                    lend = "0";
                }
                else
                {
                    debit = "0";
                    lend = amount.ToString("0.00");
                }
                // The comment is the date plus "会员卡储值" for every line, and the handler field is
                // left empty.
                AppendText(ref content, strdt, this.i, debitInfo, row.GJPUserCode, debit, lend, employeeName, string.Empty, string.Empty, string.Empty);
            }
            return content.ToString();
        }
    }
}
