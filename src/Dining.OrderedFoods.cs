/*
 * Manages the dishes ordered for one arranged table. It applies serving mode, taste and avoid-food
 * choices, adds and deletes order slips, lists foods that can be hurried, served or returned, and
 * builds merged views of all ordered food. The shared state is the cached slip table
 * meal_CaptainsOrdersDataTable, whose rows each carry an OrderFoods table, along with
 * meal_ArrangedTablesRow, diningTablesRow and mSuitCaptainsRow. Writes go through dbDining first,
 * and only then is the cache updated, either by importing the returned row or by reloading. A slip
 * whose CaptainsOrderId equals mSuitCaptainsRow.Id is a set-meal slip; in merged views it appears
 * as one synthetic row built by VirtualSuitOrderFoods.
 */
namespace Obneza.Meal
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using Obneza.Common;
	

	public partial class Dining
	{
		/// <summary>
		/// 设置就餐选菜，口味，避腥等
		/// </summary>
		/// <param name="ServingSetting">Serving Setting.</param>
		public Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_ArrangedTablesRow SetDiningSetting(
			EnumServingSetting? ServingSetting,
			IList<Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.TastesRow> tasteList,
			IList<Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow> AvoidCertainFoodList,
			string comment) {
			// Food types are loaded once before the loop. Only the Custom branch uses them, to
			// copy each type's IsServing onto its foods.
			Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable foodTypes = new FoodType().GetFoodTypes();
			List<Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow> rowsTobeUpdate = new List<Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow>();
			Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow updatedFood = null;
			// Only unsubmitted foods are changed; submitted foods keep their serving state. The
			// row in the slip cache and the matching row in OrderFoods both get the new flag, and
			// the OrderFoods row is queued for saving.
			if (ServingSetting.HasValue) {
				//更换送菜方式时，修改未提交菜品的送菜状态
				foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow captains in this.meal_CaptainsOrdersDataTable) {
					foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow foodRow in captains.OrderFoods) {
						if (!foodRow.IsSubmitted) {
							// If the food is not found in OrderFoods, the cached slip row itself
							// is queued, so each unsubmitted food still reaches the database call.
							updatedFood = this.OrderFoods.FindById(foodRow.Id);
							if (updatedFood == null) {
								updatedFood = foodRow;
							}

							// Caption turns automatic serving off and Automatic turns it on.
							// Custom takes the value from the food's type. Any other value leaves
							// the flags unchanged, but the row is still queued.
							switch (ServingSetting.Value) {
								case EnumServingSetting.Caption:
									foodRow.IsServing = false;
									updatedFood.IsServing = false;
									break;
								case EnumServingSetting.Automatic:
									foodRow.IsServing = true;
									updatedFood.IsServing = true;
									break;
								case EnumServingSetting.Custom:
									DataRow foodTypeRow = foodTypes.FindById(foodRow.FoodTypeId);
									if (foodTypeRow != null) {
										foodRow.IsServing = ((Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesRow)foodTypeRow).IsServing;
										updatedFood.IsServing = ((Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesRow)foodTypeRow).IsServing;
									}
									else {
										// Throwing here stops the method before the arranged-table
										// row is touched or anything is sent to dbDining.
										throw new Exception("未找到" + foodRow.FoodName + "的菜类！");
									}
									break;
								default:
									break;
							}

							rowsTobeUpdate.Add(updatedFood);
						}
					}
				}//foreach
			}

			//口味
			Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_TastesDataTable tb_dining_taste = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_TastesDataTable();
			// A fresh table is built on every call, with one row per selected taste keyed to the
			// current arranged table. An empty list gives an empty table, which replaces the
			// previous TasteList.
			foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.TastesRow taste in tasteList) {
				Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_TastesRow diningTasteRow = tb_dining_taste.NewMeal_TastesRow();
				diningTasteRow.ArrangedTableId = meal_ArrangedTablesRow.Id;
				diningTasteRow.TasteId = taste.Id;
				tb_dining_taste.AddMeal_TastesRow(diningTasteRow);
			}

			//忌口
			Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_AvoidCertainsDataTable tb_dining_avoidCertain = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_AvoidCertainsDataTable();
			// Built the same way as the taste table, with one row per avoid-food entry tied to the
			// current arranged table.
			foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow avoidCertainFood in AvoidCertainFoodList) {
				Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_AvoidCertainsRow diningAvoidCertainRow = tb_dining_avoidCertain.NewMeal_AvoidCertainsRow();
				diningAvoidCertainRow.ArrangedTableId = meal_ArrangedTablesRow.Id;
				diningAvoidCertainRow.AvoidCertainId = avoidCertainFood.Id;
				tb_dining_avoidCertain.AddMeal_AvoidCertainsRow(diningAvoidCertainRow);
			}

			// A null setting is stored as DB null rather than keeping the old value. A set value
			// is stored as the enum's byte value.
			if (ServingSetting.HasValue) {
				this.meal_ArrangedTablesRow.ServingFoodsSetting = (byte)ServingSetting.Value;
			}
			else {
				this.meal_ArrangedTablesRow.SetServingFoodsSettingNull();
			}
			this.meal_ArrangedTablesRow.TasteList = tb_dining_taste;
			this.meal_ArrangedTablesRow.AvoidCertainList = tb_dining_avoidCertain;
			this.meal_ArrangedTablesRow.Comment = comment;
			// If saving fails, RejectChanges restores the arranged-table row's setting, lists and
			// comment, and the exception is rethrown. The IsServing changes made to the food rows
			// above are not covered by this rollback.
			try {
				dbDining.SetDiningSetting(this.meal_ArrangedTablesRow, rowsTobeUpdate, tb_dining_taste, tb_dining_avoidCertain);
			}
			catch {
				meal_ArrangedTablesRow.RejectChanges();
				throw;
			}
			return this.meal_ArrangedTablesRow;
		}

		/// <summary>
		/// Convenience overload that adds the slip to the current arranged table.
		/// </summary>
		public Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow AddCaptainsOrder(Guid captainsOrderId, string orderNo, Guid ordererId) {
			return AddCaptainsOrder(captainsOrderId, this.ArrangedTable.Id, orderNo, ordererId);
		}

		public Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow AddCaptainsOrder(Guid captainsOrderId, Guid ArrangedTableId, string orderNo, Guid ordererId) {
			// Slips can be added only while the table is dining or just opened; any other status
			// throws. The current operator is recorded as the operator of the new slip.
			if (this.diningTablesRow.TableStatus == (byte)Obneza.Common.EnumMealTableStatus.DiningTable || this.diningTablesRow.TableStatus == (byte)Obneza.Common.EnumMealTableStatus.JustOpenedTable) {

				Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow capatinRow
					= dbDining.AddCaptainsOrder(ArrangedTableId, captainsOrderId, orderNo, ordererId, Obneza.Common.HsHotelEnvironment.CurrentOperator.Id);
				if (capatinRow != null) { //更新到缓存
					// ImportRow adds a copy, so the cached copy has to be looked up again by Id
					// before its OrderFoods and set-meal fields are set. Starting with an empty
					// OrderFoods lets later loops over the cache run without null checks. The
					// caller gets the row returned by dbDining, not the cached copy.
					this.meal_CaptainsOrdersDataTable.ImportRow(capatinRow);
					Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow captainsRow = this.meal_CaptainsOrdersDataTable.FindById(capatinRow.Id);
					captainsRow.OrderFoods = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable();
					captainsRow.CaptainsOrders4Suit = null;
				}
				else {
					throw new Exception("加单失败！");
				}

				return capatinRow;
			}
			else {
				throw new Exception("非就餐状态不允许加单！");
			}
		}

		/// <summary>
		/// Variant that takes a PDA number. It accepts only the DiningTable status, not
		/// JustOpenedTable. The slip type is the first non-gratis entry in table order from
		/// GetCaptainsOrders(false, false). The orderer is also passed as the operator, and the
		/// order number is null.
		/// </summary>
		public Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow AddCaptainsOrder(string PDANo, Guid ordererId) {
			if (this.diningTablesRow.TableStatus == (byte)Obneza.Common.EnumMealTableStatus.DiningTable) {
				Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.CaptainsOrdersRow findedCaptainsRow = null;
				//获得第一个非赠送的点菜单
				Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable capatinTable = captainsOrder.GetCaptainsOrders(false, false);
				foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.CaptainsOrdersRow capatinRow in capatinTable) {
					if (!capatinRow.IsGratis) {
						findedCaptainsRow = capatinRow;
						break;
					}
				}

				if (findedCaptainsRow != null) {
					Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow newCapatinRow
						= dbDining.AddCaptainsOrder(ArrangedTable.Id, findedCaptainsRow.Id, null, PDANo, ordererId, ordererId);
					if (newCapatinRow != null) { //更新到缓存
						this.meal_CaptainsOrdersDataTable.ImportRow(newCapatinRow);
						Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow newCaptainsRow = this.meal_CaptainsOrdersDataTable.FindById(newCapatinRow.Id);
						newCaptainsRow.OrderFoods = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable();
						newCaptainsRow.CaptainsOrders4Suit = null;
					}
					else {
						throw new Exception("加单失败！");
					}

					return newCapatinRow;
				}
				else {
					// Reached when the base data has no slip types, or when every slip type is
					// gratis.
					throw new Exception("加单失败,基本信息中没有点菜单");
				}
			}
			else {
				throw new Exception("非就餐状态不允许加单！");
			}
		}

		/// <summary>
		/// Returns true or throws; it never returns false. After a successful delete, the whole
		/// slip cache is reloaded for the primary arranged table, replacing every cached slip and
		/// its foods.
		/// </summary>
		public bool DeleteCaptainsOrder(Guid Id) {
			if (!dbDining.DeleteCaptainsOrder(Id)) {
				throw new Exception("没有找到该单据");
			}
			else {
				meal_CaptainsOrdersDataTable = captainsOrder.GetMeal_CaptainsOrders(this.meal_ArrangedTablesRow.PrimaryArrangedTableId);
				return true;
			}
		}

		/// <summary>
		/// 查询可催菜菜品
		/// </summary>
		public Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable GetHurryOrderFoods() {
			// Queried from the database rather than the cache: foods that are submitted but not
			// yet complete for this arranged table.
			return dbDining.GetSubmitAndNotCompleteOrderFoods(this.ArrangedTable.Id);
		}

		/// <summary>
		/// 可催菜的菜类
		/// </summary>
		public Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable GetFoodTypesByHurryOrderFoods() {
			// Builds the distinct food types of the hurry-able foods, sorted by FoodTypeNo. A type
			// is added only if it is not already in the growing table. For example, foods with
			// types A, B, A give one row for A and one for B. Types that GetAFoodType cannot find
			// are skipped.
			FoodType foodType = new FoodType();
			Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable groupByFoodTypDataTable = new Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable();
			Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesRow foodTypeRow;
			Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable orderFoodsTable = GetHurryOrderFoods();
			if (orderFoodsTable.Count > 0) {
				foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodsRow in orderFoodsTable) {
					Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesRow groupByRow
						= groupByFoodTypDataTable.FindById(orderFoodsRow.FoodTypeId);
					if (groupByRow == null) {
						foodTypeRow = foodType.GetAFoodType(orderFoodsRow.FoodTypeId);
						if (foodTypeRow != null) {
							groupByFoodTypDataTable.ImportRow(foodTypeRow);
						}
					}
				}
			}

			// Sorting the DefaultView does not reorder the table itself. The rows are therefore
			// copied in view order into a new table, so the returned table is sorted.
			groupByFoodTypDataTable.DefaultView.Sort = "FoodTypeNo ASC";
			Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable table = new Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable();
			foreach (DataRowView rowView in groupByFoodTypDataTable.DefaultView) {
				table.ImportRow(rowView.Row);
			}

			return table;
		}

		/// <summary>
		/// 查询可送菜菜品
		/// </summary>
		public Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable GetServingOrderFoods() {
			// Queried from the database: foods that are submitted but not yet served for this
			// arranged table.
			return dbDining.GetSumbitAndNotServingOrderFoods(this.ArrangedTable.Id);
		}

		/// <summary>
		/// 可送菜的菜类
		/// </summary>
		public Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable GetFoodTypesByServingOrderFoods() {
			// Same grouping and FoodTypeNo sort as the hurry version, applied to the foods that
			// can be served.
			FoodType foodType = new FoodType();
			Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable groupByFoodTypDataTable = new Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable();
			Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesRow foodTypeRow;
			Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable orderFoodsTable = GetServingOrderFoods();
			if (orderFoodsTable.Count > 0) {
				foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodsRow in orderFoodsTable) {
					Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesRow groupByRow
						= groupByFoodTypDataTable.FindById(orderFoodsRow.FoodTypeId);
					if (groupByRow == null) {
						foodTypeRow = foodType.GetAFoodType(orderFoodsRow.FoodTypeId);
						if (foodTypeRow != null) {
							groupByFoodTypDataTable.ImportRow(foodTypeRow);
						}
					}
				}
			}

			groupByFoodTypDataTable.DefaultView.Sort = "FoodTypeNo ASC";
			Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable table = new Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable();
			foreach (DataRowView rowView in groupByFoodTypDataTable.DefaultView) {
				table.ImportRow(rowView.Row);
			}

			return table;
		}

		/// <summary>
		/// 增加虚拟的套餐子菜品
		/// </summary>
		/// <param name="dr">套餐单据</param>
		/// <returns></returns>
		private Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable VirtualSuitOrderFoods(Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow dr) {
			// Condenses a whole set-meal slip into one order-food row. Returns null when the slip
			// has no set-meal record.
			Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow suitRow = dr.CaptainsOrders4Suit;
			Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodRow = null;
			if (suitRow == null) {
				return null;
			}

			decimal price = 0;

			// The food type id comes from the charge item whose No is "ct". If no charge item has
			// that number, a new random Guid is used, which matches no food type.
			Obneza.HsHotelDAL.MealDAL.ChargeItemsDataSet.ChargeItemsDataTable dtChangeItem = new DBChargeItems().GetChargeItems();
			Guid chargeItemsID = Guid.NewGuid();
			foreach(Obneza.HsHotelDAL.MealDAL.ChargeItemsDataSet.ChargeItemsRow drChargeItem in dtChangeItem) {
				if(drChargeItem.No == "ct") {
					chargeItemsID = drChargeItem.Id;
					break;
				}
			}
			// The status flags are copied from the first food of this slip as loaded from the
			// database, and only when the cached slip has foods. The index 0 assumes the query
			// returns at least one row.
			if (dr.OrderFoods != null && dr.OrderFoods.Count > 0) {
				orderFoodRow = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters.Meal_OrderFoodsTableAdapter().GetFoodsByCaptainsOrderId(dr.Id)[0];
			}

			// PriceType 1 derives a per-set price from the slip's foods through CalcPrice4Suit.
			// Any other PriceType uses the fixed Price4Suit.
			if (suitRow.PriceType == 1) {
				price = CalcPrice4Suit(dr, suitRow.Quantity);
			}
			else {
				price = suitRow.Price4Suit;
			}
			Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable orderFoodTable = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable();
			Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow newOrderFoodRow = orderFoodTable.NewMeal_OrderFoodsRow();
			// The row takes the set-meal record's Id, and ReactOnId below points to that same Id,
			// so the synthetic row refers to itself.
			newOrderFoodRow.Id = suitRow.Id;
			newOrderFoodRow.ApplicablePriceSpec = (byte)1;
			newOrderFoodRow.CaptainsOrderId = dr.Id;
			newOrderFoodRow.Comment = string.Empty;
			newOrderFoodRow.Commission = 0;
			if (suitRow.IsDiscountNull()) {
				// A null discount becomes 100. Because the charge is divided by 100, that means
				// full price.
				newOrderFoodRow.Discount = 100;
			}
			else {
				newOrderFoodRow.Discount = suitRow.Discount;
			}
			if (suitRow.IsSuitIdNull()) {
				newOrderFoodRow.FoodId = Guid.Empty;
			}
			else {
				newOrderFoodRow.FoodId = suitRow.SuitId;
			}
			newOrderFoodRow.FoodNo = "9999";
			newOrderFoodRow.FoodName = suitRow.IsSuitNameNull()? string.Empty : suitRow.SuitName;
			newOrderFoodRow.FoodTypeId = chargeItemsID;
			newOrderFoodRow.FoodTypeName = "套餐";
			newOrderFoodRow.FoodTypeNo = "." + newOrderFoodRow.FoodName;
			newOrderFoodRow.OrderDatetime = dr.OrderDatetime;
			newOrderFoodRow.OrdererId = dr.OrdererId;
			newOrderFoodRow.OrderFoodCategory = (byte)1;
			newOrderFoodRow.ReactOnId = newOrderFoodRow.Id;
			newOrderFoodRow.SequenceNo = 1;
			newOrderFoodRow.Specification = "套";
			newOrderFoodRow.IsReturnSale = false;
			newOrderFoodRow.IsSuit = true;
			newOrderFoodRow.IsDisableDiscount = true;
			newOrderFoodRow.Quantity = (decimal)suitRow.Quantity;
			newOrderFoodRow.Price = price;
			newOrderFoodRow.ClubPriceDis = suitRow.ClubPriceDis;
			// Worked example: Price 88, Quantity 2, ClubPriceDis 5, PricePromotionDis 3 and
			// Discount 90 give Dues4Food 176 and Charge4Food (88-5-3)*2*90/100 = 144. Neither
			// value is rounded here.
			newOrderFoodRow.Dues4Food = newOrderFoodRow.Price * newOrderFoodRow.Quantity;
			newOrderFoodRow.IsScoreExchange = suitRow.IsScoreExchange;
			newOrderFoodRow.IsPromotion = suitRow.IsPromotion;
			newOrderFoodRow.PricePromotionDis = suitRow.PricePromotionDis;
			newOrderFoodRow.Charge4Food = (newOrderFoodRow.Price-newOrderFoodRow.ClubPriceDis-newOrderFoodRow.PricePromotionDis) * newOrderFoodRow.Quantity * (decimal)newOrderFoodRow.Discount / 100;
			newOrderFoodRow.OperatorId = dr.OperatorId;
			newOrderFoodRow.CountUnitQuantity = 0;
			// A slip without foods gets all status flags false. Otherwise the flags mirror the
			// first component food.
			if (orderFoodRow == null) {
				newOrderFoodRow.IsPrinted = false;
				newOrderFoodRow.IsServed = false;
				newOrderFoodRow.IsServing = false;
				newOrderFoodRow.IsSubmitted = false;
				newOrderFoodRow.IsConsignment = false;
				newOrderFoodRow.IsBasis = false;
			}
			else {
				newOrderFoodRow.IsPrinted = orderFoodRow.IsPrinted;
				newOrderFoodRow.IsServed = orderFoodRow.IsServed;
				newOrderFoodRow.IsServing = orderFoodRow.IsServing;
				newOrderFoodRow.IsSubmitted = orderFoodRow.IsSubmitted;
				newOrderFoodRow.IsConsignment = orderFoodRow.IsConsignment;
				newOrderFoodRow.IsBasis = orderFoodRow.IsBasis;
			}

			orderFoodTable.AddMeal_OrderFoodsRow(newOrderFoodRow);
			return orderFoodTable;
		}

		/// <summary>
		/// 计算单点套餐价格
		/// </summary>
		/// <param name="dr">套餐单据</param>
		/// <returns></returns>
		private decimal CalcPrice4Suit(Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow dr, int quantity) {
			// Sums Price*Quantity over the slip's cached foods and divides by the set quantity.
			// For example, 30×2 plus 20×1 is 80, and with quantity 2 the result is 40. If the
			// total or the quantity is zero or less, the undivided total is returned. Returned
			// foods with negative quantities lower the total.
			decimal price = 0;
			foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodRow in dr.OrderFoods) {
				price = price + (orderFoodRow.Price * orderFoodRow.Quantity);
			}

			if (price > 0 && quantity > 0) {
				price = price / quantity;
			}

			return price;
		}

		/// <summary>
		/// 所有点过的菜
		/// </summary>
		public Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable PlacedOrderFoods {
			// Merges the foods of all slips into one table. Lines are combined when FoodId,
			// category, price, score-exchange flag, promotion flag and promotion discount all
			// match. Returns carry negative quantities, so they cancel against sales. Each
			// set-meal slip adds a single synthetic row instead of its individual foods.
			get {
				Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable table = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable();
				Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow preRow = null;
				foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow orderRow in this.CaptainsOrders) {
					if (this.mSuitCaptainsRow != null && orderRow.CaptainsOrderId == this.mSuitCaptainsRow.Id) {
						table.Merge(this.VirtualSuitOrderFoods(orderRow));
					}
					else {
						foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow foodRow in orderRow.OrderFoods) {
							// The filter is built as text from the row's values. Matching lines
							// are folded into the row already in the table, so normally zero or
							// one row matches. A match folds this food in; otherwise the food is
							// imported as a new line.
							DataRow[] rows=table.Select("FoodId='" + foodRow.FoodId+"' and OrderFoodCategory="+foodRow.OrderFoodCategory+" and Price="+foodRow.Price+" and IsScoreExchange="+foodRow.IsScoreExchange+" and IsPromotion = " + foodRow.IsPromotion + " and PricePromotionDis = "+ foodRow.PricePromotionDis);
							if (rows.Length == 1) {
								preRow = (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow)rows[0];
								// Example: 2 plus 1 of a dish at 50 gives Quantity 3 and Dues4Food
								// 150.
								preRow.Quantity = foodRow.Quantity + preRow.Quantity;
								preRow.Dues4Food = Math.Round((preRow.Price) * (preRow.Quantity), 2);
								preRow.ClubPriceDis = foodRow.ClubPriceDis;
								// The lower of the two discounts wins and is written to both rows.
								// This changes the cached source row as well as the merged row.
								foodRow.Discount = preRow.Discount < foodRow.Discount ? preRow.Discount : foodRow.Discount;
								preRow.Discount = foodRow.Discount;
								// Only category 1 is charged; every other category gets a charge
								// of 0. Example: price 50, no reductions, discount 80, quantity 3
								// gives 120.00.
								preRow.Charge4Food = preRow.OrderFoodCategory == 1 ? Math.Round((preRow.Price -preRow.ClubPriceDis-preRow.PricePromotionDis) * (decimal)preRow.Discount * preRow.Quantity / 100, 2) : 0;
								// This recomputes the cached source row's own charge from its own
								// quantity. The club and promotion reductions are taken from the
								// merged row.
								foodRow.Charge4Food = preRow.OrderFoodCategory == 1 ? Math.Round((foodRow.Price -preRow.ClubPriceDis-preRow.PricePromotionDis) * (decimal)foodRow.Discount * foodRow.Quantity / 100, 2) : 0;
							}
							else {
								table.ImportRow(foodRow);
							}
						}
					}
				}

				//套餐退菜
				DataRow[] zeroRows = table.Select("Quantity <= 0");
				foreach (DataRow zeroRow in zeroRows) {
					table.RemoveMeal_OrderFoodsRow((Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow)zeroRow);
				}

				return table;
			}
		}


		/// <summary>
		/// 所有点过的菜(退菜不相互抵消)
		/// </summary>
		public Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable PlacedOrderFoodsContainReturn
		{
			// Same merge as PlacedOrderFoods, but the key uses IsReturnSale instead of
			// IsScoreExchange. Sales and returns therefore stay on separate lines, and no
			// zero-quantity lines are removed. The charge formula here leaves out ClubPriceDis.
			get
			{
				Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable table = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable();
				Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow preRow = null;
				foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow orderRow in this.CaptainsOrders)
				{
					if (this.mSuitCaptainsRow != null && orderRow.CaptainsOrderId == this.mSuitCaptainsRow.Id)
					{
						table.Merge(this.VirtualSuitOrderFoods(orderRow));
					}
					else
					{
						foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow foodRow in orderRow.OrderFoods)
						{
							DataRow[] rows = table.Select("FoodId='" + foodRow.FoodId + "' and OrderFoodCategory=" + foodRow.OrderFoodCategory + " and Price=" + foodRow.Price + " and IsReturnSale=" + foodRow.IsReturnSale + " and IsPromotion = " + foodRow.IsPromotion + " and PricePromotionDis = " + foodRow.PricePromotionDis);
							if (rows.Length == 1)
							{
								preRow = (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow)rows[0];
								preRow.Quantity = foodRow.Quantity + preRow.Quantity;
								preRow.Dues4Food = Math.Round((preRow.Price) * (preRow.Quantity), 2);
								foodRow.Discount = preRow.Discount < foodRow.Discount ? preRow.Discount : foodRow.Discount;
								preRow.Discount = foodRow.Discount;
                                // The merged row takes the promotion values of the most recent
                                // food folded into it.
                                preRow.IsPromotion = foodRow.IsPromotion;
                                preRow.PricePromotionDis = foodRow.PricePromotionDis;
								preRow.Charge4Food = preRow.OrderFoodCategory == 1 ? Math.Round((preRow.Price - preRow.PricePromotionDis) * (decimal)preRow.Discount * preRow.Quantity / 100, 2) : 0;
								foodRow.Charge4Food = preRow.OrderFoodCategory == 1 ? Math.Round((foodRow.Price - preRow.PricePromotionDis) * (decimal)foodRow.Discount * foodRow.Quantity / 100, 2) : 0;
							}
							else
							{
								table.ImportRow(foodRow);
							}
						}
					}
				}


				return table;
			}
		}

		/// <summary>
		/// 获取可退菜的菜类(退菜不计算其它退过的菜)
		/// </summary>
		public Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable ReturnableOrderFoods {
			get {
				// Null means every slip, with set-meal foods marked as such.
				return GetReturnableOrderFoods(null);
			}
		}

		/// <summary>
		/// 获取可退菜的菜类(退菜不计算其它退过的菜)
		/// </summary>
		public Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable GetReturnableOrderFoods(bool? isSuit) {  //满足套餐的情况
			// isSuit set to true keeps only set-meal foods, and set to false keeps only the
			// others; both need a set-meal slip type. Score-exchange foods and score-exchange set
			// meals are always left out.
			if (this.mSuitCaptainsRow == null && isSuit.HasValue) {
				throw new Exception("没有套餐单据");
			}
			//记录全部不兑换积分的菜
			Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable original = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable();
			foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow orderRow in this.CaptainsOrders) {
				if (!isSuit.HasValue) {
					// When isSuit has no value, this compares against mSuitCaptainsRow.Id after
					// the null check used in PlacedOrderFoods: mSuitCaptainsRow is null when no
					// set-meal slip type is set up.
					if (this.mSuitCaptainsRow != null && orderRow.CaptainsOrderId == this.mSuitCaptainsRow.Id) {
						if (!orderRow.CaptainsOrders4Suit.IsScoreExchange) {

							//需要对象区分是否来自套餐单
							Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable newOrderFoodsDataTable = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable();
							// Merging into a fresh table means that setting IsSuit changes copies,
							// not the cached rows.
							newOrderFoodsDataTable.Merge(orderRow.OrderFoods);
							foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderfoodRow in newOrderFoodsDataTable) {
								orderfoodRow.IsSuit = true;
							}
							original.Merge(newOrderFoodsDataTable);
						}
					}
					else {
						foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow foodRow in orderRow.OrderFoods) {
							if (!foodRow.IsScoreExchange) {
								original.ImportRow(foodRow);
							}
						}
					}
				}
				else if (isSuit.Value) {
					if (orderRow.CaptainsOrderId == this.mSuitCaptainsRow.Id && !orderRow.CaptainsOrders4Suit.IsScoreExchange) {
						//需要区分是否来自套餐单
						Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable newOrderFoodsDataTable = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable();
						newOrderFoodsDataTable.Merge(orderRow.OrderFoods);
						foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderfoodRow in newOrderFoodsDataTable) {
							orderfoodRow.IsSuit = true;
						}
						original.Merge(newOrderFoodsDataTable);
					}
				}
				else {
					if (orderRow.CaptainsOrderId != this.mSuitCaptainsRow.Id) {
						foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow foodRow in orderRow.OrderFoods) {
							if (!foodRow.IsScoreExchange) {
								original.ImportRow(foodRow);
							}
						}
					}
				}
			}
			//源菜单中不包含退菜
			Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable table = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable();
			//计算当前就餐单可退的菜
			DataRow[] returnRows = original.Select("IsReturnSale='true' and IsSubmitted ='true'");
			DataRow[] saleRows = original.Select("IsSubmitted='true' and IsReturnSale='false'");
			foreach (DataRow saleRow in saleRows) {
				table.ImportRow(saleRow);
			}
			table.AcceptChanges();
			//退菜为自减少
			foreach (DataRow returnRow in returnRows) {
				// Returns whose original sale is not in the table are ignored. This happens, for
				// example, when isSuit filtered that sale out.
				DataRow findRow = table.FindById(((Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow)returnRow).ReactOnId);
				if (findRow != null) {
					Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow findFoodRow = (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow)findRow;
					findFoodRow.Quantity += ((Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow)returnRow).Quantity;
					if (findFoodRow.Quantity == 0) {
						findFoodRow.Delete();
					}
				}
			}
			// The second AcceptChanges removes the deleted rows and marks the modified ones
			// Unchanged, so GetChanges(Unchanged) returns every row left. DataTable.GetChanges
			// returns null when no rows qualify, so an empty result comes back as null.
			table.AcceptChanges();
			return (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable)table.GetChanges(DataRowState.Unchanged);
		}


		/// <summary>
		/// 获取可退的套餐
		/// </summary>
		/// <returns></returns>
		public Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable GetEnableReturnSuits() {
			Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable table = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable();
			// Works from OrderFoods rather than the slip cache. It keeps submitted set-meal foods
			// that are not score exchanges and whose slip still has a non-zero net quantity.
			foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow foodRow in this.OrderFoods) {
				if (!foodRow.IsScoreExchange && foodRow.IsSuit && foodRow.IsSubmitted && !IsAllReturn(foodRow.CaptainsOrderId)) {//判断是否是积分兑换出来的菜
					table.ImportRow(foodRow);
				}
			}
			return table;
		}

		/// <summary>
		/// 套餐是否已经全部退完
		/// </summary>
		/// <param name="CaptainsOrderId">套餐OrderId</param>
		/// <returns >true:已经全退了，false:没有</returns>
		private bool IsAllReturn(Guid CaptainsOrderId) {
			// Adds up every food quantity in the cached slip. Returns are negative, so a sum of
			// exactly zero means everything sold was returned. Any other sum, even a negative one,
			// counts as not fully returned.
			Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable fooddatatable = this.meal_CaptainsOrdersDataTable.FindById(CaptainsOrderId).OrderFoods;
			decimal totalQuantity = 0;
			foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow foodrow in fooddatatable) {
				totalQuantity = totalQuantity + foodrow.Quantity;
			}
			return totalQuantity.Equals(0m);
		}
		#region //中餐服务
		/// <summary>
		/// True when every cached food in the slip is submitted. A slip with no foods also returns
		/// true.
		/// </summary>
		public bool AllSubmitFoods(Guid CaptainsOrderId) {
			Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable fooddatatable = this.meal_CaptainsOrdersDataTable.FindById(CaptainsOrderId).OrderFoods;
			foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow foodrow in fooddatatable) {
				if (foodrow.IsSubmitted == false) {
					return false;
				}
			}
			return true;
		}
		#endregion
	}
}
