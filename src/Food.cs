/*
 * Business-layer wrapper around the food data-access object: most methods pass straight through to
 * DBFood, or to DBFoodMultiSpecification for multi-specification data. Several overloads fetch a
 * full data-layer table and filter it in memory against a food-type table, copying the matches
 * into a new table with ImportRow. Update is the one real workflow. When a food becomes a
 * consignment, it first links the food to a stock material and gives it a one-line cost card, then
 * writes the food row. The material is an existing one reused after the user confirms it, or a new
 * one created together with its stock class.
 */
using System;
using System.Data;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters;
using static Obneza.HsHotelDAL.MealDAL.FoodDataSet;
using static Obneza.HsHotelDAL.MealDAL.AreasManageDataSet;
using static Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet;
using System.Drawing;
using static Obneza.HsHotelDAL.StockDAL.MaterialDataSet;
using static Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSet;
using Obneza.Stock;
using Obneza.Generic;

namespace Obneza.Meal
{
    /// <summary>
    /// Food 的摘要说明
    /// </summary>
    public class Food
	{
        /// <summary>
        /// Data-access object behind nearly every query and save here; the GetCurrentNo overloads
        /// also need it to implement IAutoIncrease.
        /// </summary>
        private IFood ifood = new DBFood();
        /// <summary>
        /// These three stock-side helpers are used only by Update and the row builders below, to
        /// link consignment foods to stock materials, classes and cost cards.
        /// </summary>
        private FoodsCostCarts foodsCostcarts = new FoodsCostCarts();
        private Obneza.Stock.Material material = new Obneza.Stock.Material();
        private Obneza.Stock.MaterialClass materialclass = new Obneza.Stock.MaterialClass();
        /// <summary>
        /// Separate data-access object for the multi-specification records of a food.
        /// </summary>
        private IFoodMultiSpecification imultiSp = new DBFoodMultiSpecification();
		public Food()
		{}

		#region 获取一个菜品

        public FoodsDataTable GetFoods()
        {
            return ifood.GetFoods();
        }

        /// <summary>
        /// 取得所有的有照片的菜式（不仅仅用于点菜界面）
        /// </summary>
        /// <returns></returns>
        public FoodsDataTable GetHavePhotoFoods()
        {
            return ifood.GetHavePhotoFoods();
        }

        /// <summary>
        /// 获取反切菜之外的菜品
        /// </summary>
        /// <returns>菜品</returns>
        public FoodsDataTable GetFoodsExceptChef()
        {
            return ifood.GetFoodsExceptChef();
        }
       
        public FoodsDataTable GetFoods(bool isActive)
        {
            return ifood.GetFoods(isActive);
        }

        public FoodsDataTable GetFoods(Guid foodtypeId)
        {
            return ifood.GetFoods(foodtypeId);
        }

        public FoodsDataTable GetFoods(FoodTypesDataTable typeTable)
        {
            FoodsDataTable dt = new FoodsDataTable();

            // Only active foods are considered. A food is kept when its FoodTypeId is found by
            // primary key in typeTable, so an empty typeTable gives an empty result; ImportRow
            // copies each match into the new table and leaves the source untouched.
            foreach (FoodsRow row in ifood.GetFoods(true))
            {
                if (typeTable.FindById(row.FoodTypeId) != null)
                {
                    dt.ImportRow(row);
                }
            }

            return dt;
        }

        /// <summary>
        /// 菜品查询
        /// </summary>
        /// <param name="foodtypename">类别名称</param>
        /// <param name="foodNo">菜品编码</param>
        /// <param name="foodName">菜品名称</param>
        /// <param name="spell">简拼</param>
        /// <param name="spec">规格</param>
        /// <param name="isBasis">基本菜式</param>
        /// <param name="isDisableDiscount">禁用折扣</param>
        /// <param name="isNeedSubmit">需要厨打</param>
        /// <param name="isCurrentPriceDishes">时价菜</param>
        /// <param name="isConsignment">商品</param>
        /// <param name="hasDefaultQuantity">默认份数</param>
        /// <param name="isInActive">库存物品类别</param>
        /// <param name="OnTouchScreen">在触摸屏显示</param>
        /// <returns>菜品表</returns>
        public FoodsDataTable GetFoods(string foodtypename, string foodNo, string foodName, string spell, string spec, bool? isBasis, bool? isDisableDiscount, bool? isNeedSubmit, bool? isCurrentPriceDishes, bool? isConsignment, bool? hasDefaultQuantity, bool? isInActive, bool? OnTouchScreen,string selfFood)
        {

            return ifood.GetFoods(foodtypename, foodNo, foodName, spell, spec, isBasis, isDisableDiscount, isNeedSubmit, isCurrentPriceDishes, isConsignment, hasDefaultQuantity, isInActive, OnTouchScreen,selfFood);
        }

        /// <summary>
        /// 菜品条码查重
        /// </summary>
        /// <param name="tiaoma">条码</param>
        /// <param name="foodno">菜品编号</param>
        /// <returns></returns>
        public bool checkTiaoMa(string tiaoma, string foodno)
        {
            // A barcode counts as a duplicate only when another food number owns it. An unused
            // barcode returns true, and so does one already held by foodno itself, so editing a
            // food without changing its barcode passes; a barcode held by A01 checked for A02
            // gives false.
            FoodsRow thefood = ifood.GetAFoodByTiaoMa(tiaoma);
            if (thefood != null && thefood.FoodNo != foodno)
            {
                return false;
            }

            return true;
        }

		/// <summary>
		/// 从数据库中删除一个菜品
		/// </summary>
		public bool DeleteAFood(Guid foodId)
		{
			return ifood.DeleteAFood(foodId);
		}

        /// <summary>
        /// 菜品的修改和增加
        /// </summary>
        /// <param name="foods"></param>
        /// <returns></returns>
        public bool Update(FoodsRow foods)
        {
            // A deleted DataRow only allows reading its Original version, so the key is read from
            // there and the delete skips all the stock logic below.
            if (foods.RowState == DataRowState.Deleted)
            {
                return ifood.DeleteAFood((Guid)foods["Id", DataRowVersion.Original]);
            }

            // A cost card is needed only when the food turns into a consignment. That is either a
            // new row with IsConsignment set, or a modified row whose stored copy was not yet a
            // consignment. Editing a food that is already a consignment needs none.
            bool isNeedCostCard = false;
            if (foods.IsConsignment)
            {
                if (foods.RowState == DataRowState.Added)
                {
                    isNeedCostCard = true;
                }
                else if (foods.RowState == DataRowState.Modified)
                {
                    // Compares against the copy re-read from the database, not against the row's
                    // Original version.
                    FoodsRow oldfood = this.GetAFood(foods.Id);
                    if (!oldfood.IsConsignment)
                    {
                        isNeedCostCard = true;
                    }
                }
            }

            // The environment flag turns off the whole stock link, leaving only the food save at
            // the end.
            if (isNeedCostCard && !MealEnvironment.IsConsignmentNotInsertSCM)
            {
                //根据菜例编号去仓库中查询物品信息
                MaterialsRow materialRow = material.GetAMaterial(foods.FoodNo);
                //判读是否存在此物品
                if (materialRow != null)
                {
                    // A material with the food's number already exists, so the user is asked
                    // whether both are the same item; answering no throws, and the food is not
                    // saved.
                    if (HshotelMessage.DeleteQueryMessage("仓库中已经存在相同编号的物品：" + materialRow.MaterialName + "，两者是否为同一物品？"))
                    {
                        // An existing non-food material is turned into a food material whose
                        // kitchen unit is the food's specification at a ratio of 1, then written
                        // back.
                        if (!materialRow.IsFood)
                        {
                            materialRow.IsFood = true;
                            materialRow.IsKitchenUnit = true;
                            materialRow.KitchenUnit = foods.Specification;
                            materialRow.KitchenCompute = 1;

                            material.Update(materialRow);
                        }
                        // A cost card is created only when the food has none yet, so saving the
                        // same food again does not add a second card.
                        FoodsCostCartsRow foodscost = foodsCostcarts.GetAFoodsCostCartByFoodId(foods.Id);
                        if (foodscost == null)
                        {
                            FoodsCostCartsRow FoodscarstRow = this.GenericFoodCostCardsRow(foods.Id, materialRow.Id, materialRow.MaterialName);
                            foodsCostcarts.SaveAFoodsCostCart(FoodscarstRow);
                        }
                    }
                    else
                    {
                        throw new Exception("物品编号重复");
                    }
                }
                else
                {
                    // With no number match, materials are searched by the food name with the other
                    // criteria as wildcards. The loop then compares names exactly, so only an
                    // identical name under a different number blocks the save.
                    MaterialsDataTable materialTable = material.GetMaterials("%", foods.FoodName, "%", "%", "%", null, null, null, null, null);
                    if (materialTable.Count != 0)
                    {
                        foreach (MaterialsRow newmaterialrow in materialTable)
                        {
                            if (newmaterialrow.MaterialName == foods.FoodName)
                            {
                                throw new Exception("仓库中有同名但编号不同的物品，不能将本菜例设置为商品！");
                            }
                        }
                    }

                    // The new material is filed under a stock class named after the food's type;
                    // GenericMaterialRow creates that class if it is missing.
                    FoodType foodType = new FoodType();
                    FoodTypesRow foodTypeRow = foodType.GetAFoodType(foods.FoodTypeId);
                    materialRow = this.GenericMaterialRow(foods.FoodNo, foods.FoodName, foods.Spell, foods.Specification, foodTypeRow.FoodTypeName);

                    try
                    {
                        material.Update(materialRow);
                    }
                    catch (Exception e)
                    {
                        // The new exception's message carries the whole text of the original,
                        // including its type and stack trace.
                        throw new Exception(e.ToString());
                    }

                    FoodsCostCartsRow foodscost = foodsCostcarts.GetAFoodsCostCartByFoodId(foods.Id);
                    if (foodscost == null)
                    {
                        FoodsCostCartsRow FoodscarstRow = this.GenericFoodCostCardsRow(foods.Id, materialRow.Id, materialRow.MaterialName);
                        foodsCostcarts.SaveAFoodsCostCart(FoodscarstRow);
                    }
                }
            }

            // Runs last, after any material and cost card writes; the result is true when the data
            // layer reports at least one affected row.
            return ifood.Update(foods) > 0;
        }

        /// <summary>
        /// Builds, but does not save, a stock material for a consignment food; Update saves it with
        /// material.Update. Stock unit, specification and kitchen unit all take the food's
        /// specification with a kitchen ratio of 1, so one stock unit counts as one kitchen unit.
        /// Stock limits start at 0.
        /// </summary>
        private MaterialsRow GenericMaterialRow(string materialNo, string materialName, string materialSpell, string specification, string materialclassname)
        {
            // The class is looked up by name with the other criteria as wildcards, and the first
            // row returned is used. When nothing is found, a class is created and saved at once,
            // before the material.
            MaterialClassesDataTable materialclassTable = this.materialclass.QueryMateClass("%",materialclassname,"%");
            MaterialClassesRow materialclassrow;
            if (materialclassTable.Rows.Count == 0)
            {
                materialclassrow = materialclassTable.NewMaterialClassesRow();
                materialclassrow.Id = Guid.NewGuid();
                string NO = string.Empty, Error;
                try
                {
                    // Fills NO with the next class number. Any failure here or in the save below
                    // becomes a message asking the user to add a class of that name in stock
                    // management by hand.
                    this.materialclass.GetCurrentNo(ref NO, out Error);
                }
                catch
                {
                    throw new Exception("增加物品类别错误，请在库存管理中增加一个名称为 " + materialclassname + " 的物品类别！");
                }
                materialclassrow.No = NO;
                materialclassrow.MaterialClassName = materialclassname;
                materialclassrow.Spell = Common.Spell.GetSpell(materialclassname);
                materialclassrow.MaterialClassType = 0;
                materialclassrow.Comment = "";
                materialclassTable.AddMaterialClassesRow(materialclassrow);
                try
                {
                    this.materialclass.Update(materialclassTable);
                }
                catch
                {
                    throw new Exception("增加物品类别错误，请在库存管理中增加一个名称为 " + materialclassname + " 的物品类别！");
                }
            }
            else
            {
                materialclassrow = materialclassTable[0] as MaterialClassesRow;
            }
            Guid MaterialClassId = materialclassrow.Id;
            MaterialsDataTable dt = new MaterialsDataTable();
            // Adding the row to a fresh table attaches it and puts it in the Added state.
            MaterialsRow dr = dt.NewMaterialsRow();
            dr.Id = Guid.NewGuid();
            dr.MaterialClassId = MaterialClassId;
            dr.No = materialNo;
            dr.MaterialName = materialName;
            dr.Spell = materialSpell;
            dr.Specification = specification;
            dr.Unit = specification;
            dr.LeastQty = 0;
            dr.MostQty = 0;
            dr.PriceTyp = "0";
            dr.IsProductionDate = false;
            dr.IsCount = false;
            dr.CountUnit = "";
            dr.IsAssistantUnit = false;
            dr.AssistantUnit = "";
            dr.AssistantCompute = 0;
            dr.IsKitchenUnit = true;
            dr.KitchenUnit = specification;
            dr.KitchenCompute = 1;
            dr.IsInActive = false;
            dr.IsFood = true;
            dr.Comment = "";
            dt.AddMaterialsRow(dr);
            return dr;

        }

        /// <summary>
        /// Builds an unsaved cost card whose single detail line uses quantity 1 of the given
        /// material per food. The detail table is attached through FoodsCostCartsDetails, and the
        /// card row is added to its own table so it is in the Added state when SaveAFoodsCostCart
        /// receives it.
        /// </summary>
        private FoodsCostCartsRow GenericFoodCostCardsRow(Guid foodId, Guid materialId, string materialName)
        {
            FoodsCostCartsDataTable foodscostcarts = new FoodsCostCartsDataTable();
            FoodsCostCartsRow foodcarstRow = foodscostcarts.NewFoodsCostCartsRow();
            foodcarstRow.Id = Guid.NewGuid();
            foodcarstRow.appoint = 0;
            foodcarstRow.FoodId = foodId;
            foodcarstRow.QualityStandards = string.Empty;
            foodcarstRow.Step = string.Empty;
            foodcarstRow.BusinessType = 2;
            FoodsCostCartsDetailsDataTable details = new FoodsCostCartsDetailsDataTable();
            FoodsCostCartsDetailsRow foodcarsdetailrow = details.NewFoodsCostCartsDetailsRow();
            foodcarsdetailrow.FoodsCostCartsId = foodcarstRow.Id;
            foodcarsdetailrow.MaterialId = materialId;
            foodcarsdetailrow.MaterialName = materialName;
            foodcarsdetailrow.Quantity = 1;
            foodcarsdetailrow.CardUnit = string.Empty;
            foodcarsdetailrow.StockUnit = string.Empty;
            foodcarsdetailrow.isAutoOutStock = false;
            details.AddFoodsCostCartsDetailsRow(foodcarsdetailrow);
            foodcarstRow.FoodsCostCartsDetails = details;
            foodscostcarts.AddFoodsCostCartsRow(foodcarstRow);

            return foodcarstRow;
        }

		public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
		{
			// Needs ifood to implement IAutoIncrease; otherwise the as-cast yields null and the
			// call throws NullReferenceException. CurrentValue is both input and output.
			return (ifood as IAutoIncrease).GetCurrentNo(ref CurrentValue, out ErrorMsg);
		}

        /// <summary>
        /// 用于编写菜品编号
        /// </summary>
        /// <param name="foodTypeId">菜品分类的Id,如果只有一个分类那么就直接按所有菜品统计。</param>
        /// <returns></returns>
        public string GetCurrentNo(Guid foodTypeId)
        {
            // Starts from the largest existing number for the type; an empty result means there is
            // nothing to increment from, and an empty string is returned for the caller to handle.
            string CurrentValue = ifood.GetMaxFoodNo(foodTypeId);

            if (CurrentValue.Length == 0)
            {
                return string.Empty;
            }
            else
            {
                string ErrorMsg = string.Empty;

                // The increment rewrites CurrentValue in place; a false result is raised as an
                // exception carrying ErrorMsg instead of being returned.
                bool Flag = (ifood as IAutoIncrease).GetCurrentNo(ref CurrentValue, out ErrorMsg);

                if (Flag)
                {
                    return CurrentValue;
                }
                else
                {
                    throw new Exception(ErrorMsg);
                }
            }
        }

        /// <summary>
        /// 获取 菜品编号自动增加中 当前最大菜品编号
        /// </summary>
        /// <param name="foodTypeId"></param>
        /// <returns></returns>
        public string GetMaxFoodNo(Guid foodTypeId)
        {
            return ifood.GetMaxFoodNo(foodTypeId);
        }

		public FoodsExpandAttributeRow GetAFoodsExpandAttribute(Guid FoodId)
		{
            // Never returns null. When no attribute row is stored, a default is built in a fresh
            // table with a new Id, ModifyQuantity4Submit off and CostPrice 0. It sits in the Added
            // state, ready to be stored through SaveFoodsExpandAttribute.
            FoodsExpandAttributeRow Row = ifood.GetAFoodsExpandAttribute(FoodId);
			if (Row == null)
			{
				FoodsExpandAttributeDataTable dt = new FoodsExpandAttributeDataTable();
				Row = dt.NewFoodsExpandAttributeRow();
				Row.Id = System.Guid.NewGuid();
				Row.FoodId = FoodId;
				Row.ModifyQuantity4Submit = false;
			    Row.CostPrice = Convert.ToDecimal(0.00);
				dt.AddFoodsExpandAttributeRow(Row);
			}
			return Row;
		}
		
		public FoodsExpandAttributeDataTable GetFoodsExpandAttributes()
		{
			return ifood.GetFoodsExpandAttributes();
		}
		
		public void SaveFoodsExpandAttribute(FoodsExpandAttributeRow mrow)
		{
			ifood.SaveFoodsExpandAttribute(mrow);
		}

        public ProductionMethodsDataTable GetProductionMethods(FoodsRow theFood)
        {
            return ifood.GetProductionMethods(theFood);
        }

        private bool ValidateSpecification(FoodsRow theFood)
        {
            int length = 5;
            string[] specs = new string[length];
            specs[0] = theFood.Specification;

            for (int i = 1; i < length; i++)
            {
                string[] tempSpecs = new string[length - i];
                for (int j = i; j < length; j++)
                {
                    tempSpecs[j - i] = specs[j];
                }

                if (Array.IndexOf<string>(tempSpecs, specs[i - 1]) >= 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 获取菜品小图
        /// </summary>
        /// <param name="FoodId">FoodId</param>
        /// <returns>菜品小图（若无小图，返回null）</returns>
        public Image GetSmallPhoto(Guid FoodId)
        {
            return ifood.GetSmallPhoto(FoodId);
        }

        /// <summary>
        /// 获取菜品大图
        /// </summary>
        /// <param name="FoodId">FoodId</param>
        /// <returns>菜品大图（若无大图，返回null）</returns>
        public Image GetLargePhoto(Guid FoodId)
        {
            return ifood.GetLargePhoto(FoodId);
        }

		#endregion

		#region 获取菜品
		/// <summary>
		/// 获取一个菜品
		/// </summary>
		/// <param name="foodId">菜品Id</param>
		/// <returns>菜品，如果没有那么返回null</returns>
		public FoodsRow GetAFood(Guid foodId)
        {
            return ifood.GetAFood(foodId);
        }
		
		public FoodsDataTable GetFoods(string FoodNo,string FoodName)
		{
			return ifood.GetFoods(FoodNo,FoodName);
		}

        public FoodsRow GetAFood(string foodNo)
        {
            // Only the food number is constrained and every other filter is a wildcard or null.
            // When several rows come back, the first is returned and the rest are ignored; an
            // empty result gives null.
            FoodsDataTable tb = ifood.GetFoods("%", foodNo, "%", "%", "%", null, null, null, null, null, null, null, null,"%");
            if (tb.Count > 0)
            {
                return tb[0];
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region 获取菜品视图
        /// <summary>
        /// 获取某桌可以点的所有菜品视图
        /// </summary>
        /// <param name="areaId">区域Id</param>
        /// <returns>菜品视图</returns>
        public V_Foods4OrderDataTable GetFoods4Order(Guid areaId)
        {
            return ifood.GetFoods4Order(areaId);
        }

        public V_Foods4OrderDataTable GetFoods4Order(Guid areaId, CashierCountersRow cashierCounterRow)
        {
            // Foods orderable in the area are narrowed to the food types the given cashier counter
            // may sell.
            V_Foods4OrderDataTable sourcetable = ifood.GetFoods4Order(areaId);

            V_Foods4OrderDataTable returntable = new V_Foods4OrderDataTable();

            FoodTypesDataTable typeTable = new FoodType().GetFoodTypes(cashierCounterRow);

            foreach (V_Foods4OrderRow row in sourcetable)
            {
                // DataTable.Select filters with an expression built from the Guid's string form,
                // Id = '<FoodTypeId>'. Any hit keeps the row, and ImportRow copies it into the
                // result.
                if (typeTable.Select("Id = '" + row.FoodTypeId + "'").Length > 0)
                {
                    returntable.ImportRow(row);
                }
            }

            return returntable;
        }

        public V_Foods4OrderDataTable GetFoods4Order(Guid areaId, CashierCountersRow cashierCounterRow,bool EnableAddToSuit)
        {
            V_Foods4OrderDataTable sourcetable = ifood.GetFoods4Order(areaId);

            V_Foods4OrderDataTable returntable = new V_Foods4OrderDataTable();

            // Same filtering as the overload above, but the type list comes from the counter
            // lookup that also takes EnableAddToSuit.
            FoodTypesDataTable typeTable = new FoodType().GetFoodTypes(cashierCounterRow,EnableAddToSuit);

            foreach (V_Foods4OrderRow row in sourcetable)
            {
                if (typeTable.Select("Id = '" + row.FoodTypeId + "'").Length > 0)
                {
                    returntable.ImportRow(row);
                }
            }

            return returntable;
        }

        public V_Foods4OrderDataTable GetFoods4Order()
        {
            return ifood.GetFoods4Order();
        }

        public V_Foods4OrderDataTable GetFoods4Order(FoodTypesDataTable FoodTypeTable)
        {
            V_Foods4OrderDataTable sourcetable = ifood.GetFoods4Order();

            V_Foods4OrderDataTable returntable = new V_Foods4OrderDataTable();

            foreach (V_Foods4OrderRow row in sourcetable)
            {
                // Here the type table is matched through its primary key with FindById instead of
                // a Select expression.
                if (FoodTypeTable.FindById(row.FoodTypeId) != null)
                {
                    returntable.ImportRow(row);
                }
            }

            return returntable;
        }
        #endregion

        #region 点餐
        /// <summary>
        /// 获取所有商品类型的菜品
        /// </summary>
        /// <returns>商品表</returns>
        public FoodsDataTable GetCommodities()
        {
            // Only the consignment filter is set, to true; every other filter is a wildcard or
            // null, so all consignment foods are returned.
            return ifood.GetFoods("%", "%", "%", "%", "%", null, null, null, null, true, null, null, null,"%");
        }

        #endregion

        #region 绑定的菜品视图和菜品表

        public V_FoodsDataTable GetFoodsView()
        {
            return ifood.GetFoodsView();
        }

        public V_FoodsRow GetAViewFoodById(Guid id)
        {
            return ifood.GetAViewFoodById(id);
        }

        public FoodsQueryDataTable GetFoodsQuery(string foodNo, string foodTypeName, string foodName, string spell, string specification, bool? isDisableDiscount, bool? isConsignment, bool? isNeedSubmit, bool? hasDefaultQuantity, bool? onTouchScreen, bool? isInActive)
        {
            return ifood.GetFoodsQuery(foodNo, foodTypeName, foodName, spell, specification, isDisableDiscount, isConsignment, isNeedSubmit, hasDefaultQuantity, onTouchScreen, isInActive);
        }
        #endregion

        #region 根据区域获取菜品

        /// <summary>
        /// 根据区域Id获取该区域可点的菜式
        /// </summary>
        /// <param name="RegionId">区域Id</param>
        /// <param name="IsValid">True：获取有效菜式 False：获取无效菜式</param>
        /// <returns>可点菜式集</returns>
        public V_FoodsDataTable GetFoodsByRegionId(Guid RegionId, bool IsValid)
        {
            return ifood.GetFoodsByRegionId(RegionId, IsValid);
        }

        /// <summary>
        /// 根据区域Id获取该区域的所有菜式
        /// </summary>
        /// <param name="regionId">区域Id</param>
        /// <returns>区域菜式集</returns>
        public V_FoodsDataTable GetAllFoodsByRegionId(Guid regionId)
        {
            return ifood.GetAllFoodsByRegionId(regionId);
        }

        /// <summary>
        /// 时价菜区域设置中“可选”菜场
        /// </summary>
        /// <param name="regionId">区域Id</param>
        /// <returns>菜式集</returns>
        public V_FoodsDataTable GetPriceFoodByRegionId(Guid regionId, bool isValid)
        {
            return ifood.GetPriceFoodByRegionId(regionId, isValid);
        }

        /// <summary>
        /// 更新菜品区域表——分配菜式
        /// </summary>
        /// <param name="regionId">区域Id</param>
        /// <returns>菜品表</returns>
        public V_FoodsDataTable GetAssginFoodsById(Guid regionId)
        {
            return ifood.GetAssginFoodsById(regionId);
        }

        /// <summary>
        /// 更新菜品区域表——可用菜式
        /// </summary>
        /// <param name="regionId">区域Id</param>
        /// <returns>菜品表</returns>
        public V_FoodsDataTable GetNoAssginFoodsById(Guid regionId)
        {
            return ifood.GetNoAssginFoodsById(regionId);
        }
        #endregion

        #region 关于菜品多规格
        /// <summary>
        ///根据菜品Id获取菜品的规格数
        /// </summary>
        public FoodMultiSpecificationDataTable GetMultiSpeciByFoodId(Guid foodId)
        {
            return imultiSp.GetMultiSpeciByFoodId(foodId);
        }

        //保存菜品的多规格数据
        public bool SaveMultiSpeci(FoodMultiSpecificationDataTable multiSpTable, Guid foodId)
        {
            return imultiSp.SaveMultiSpeci(multiSpTable, foodId);
        }
        #endregion

        public V_FoodsIsHasCastDataTable GetFoodsIsHasCast()
        {
            return ifood.GetFoodsIsHasCast();
        }

        //菜品/套餐界面取视图
        public Meal_VFoodOrSuitDataTable GetVFoodOrSuit()
        {
            return ifood.GetVFoodOrSuit();
        }

        #region 开枱前必点菜式设置
        public Meal_OpenTableRequiredFoodsDataTable GetOpenTableRequiredFood()
        {
            return ifood.GetOpenTableRequiredFood();
        }

        public void SaveOpenTableRequired(Meal_OpenTableRequiredFoodsDataTable dtRequiredFoods)
        {
            ifood.SaveOpenTableRequired(dtRequiredFoods);
        }
        #endregion
    }
}
