/*
 * Computes and keeps the money figures of a dining bill for the partial Dining class, with
 * meal_BillsRow as the shared state behind the stored fields. Order-food rows are summed into
 * totals such as consumption, charged value, gifts, and member and promotion reductions. PayAmount
 * and Oddment combine those totals with amounts stored on the bill row. The Customer and
 * V_ClubCardsRow setters cascade: changing the customer or card rewrites customer, company and
 * card fields and clears payment rows of certain method ids. CalcSaveValueAndCharges rebuilds the
 * bill's per-type discount table, then applies it to ordinary dishes, to the suit order and, in
 * its one-argument form, to charge items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.CRMDAL;
using System.Collections;
using Obneza.CRM;

namespace Obneza.Meal
{
    public partial class Dining
    {
        /// <summary>
        /// Reading builds a fresh customer lookup from the stored CustomerId on every access.
        /// Writing updates the bill's customer, company and sales fields, and on a real customer
        /// change also drops club-card data, some payments and the derate value.
        /// </summary>
        public CustomersRelationsDataSet.CustomersRow Customer
        {
            set
            {
                // With no bill row loaded the setter does nothing, so a customer assigned before
                // the bill exists is not kept anywhere.
                if (meal_BillsRow == null)
                    return;
                if ((value != null))
                {
                    // The reset of customer, card, payments and derate only runs when no order
                    // food is a score exchange and no score compensation is recorded. Otherwise
                    // only the company and sales fields below are updated, and CustomerId keeps
                    // its old value.
                    if ((!IsExchangeFood) && ScoreCompensateAmount <= 0)
                    {
                        // Reassigning the same customer id skips the reset, so reselecting the
                        // current customer keeps the card, payments and derate value.
                        if (meal_BillsRow.IsCustomerIdNull() || value.Id != meal_BillsRow.CustomerId)
                        {
                            meal_BillsRow.CustomerId = value.Id;
                            if (!value.IsCompanyIdNull())
                            {
                                meal_BillsRow.CompanyId = value.CompanyId;
                            }
                            else
                            {
                                meal_BillsRow.SetCompanyIdNull();
                            }
                            meal_BillsRow.SetClubCardNoNull();
                            meal_BillsRow.SetClubCardTypeIdNull();
                            // Goes through the V_ClubCardsRow setter, which clears the cached card
                            // and, when DiscountCategory is 1, also empties FoodDiscountSetting.
                            V_ClubCardsRow = null;
                            // Only the first payment row with method id 5 is removed. The break
                            // right after the removal keeps the loop from indexing past the now
                            // shorter table.
                            int count = meal_BillsRow.PaymentList.Count;
                            for (int i = 0; i < count; i++)
                            {
                                if (meal_BillsRow.PaymentList[i].PaymentMethodId == 5)
                                {
                                    meal_BillsRow.PaymentList.RemoveMeal_PaymentListRow(meal_BillsRow.PaymentList[i]);
                                    break;
                                }
                            }
                            // The count is read again because the removal above may have shortened
                            // the table.
                            count = meal_BillsRow.PaymentList.Count;
                            for (int i = 0; i < count; i++)
                            {
                                if (meal_BillsRow.PaymentList[i].PaymentMethodId == 4)
                                {
                                    meal_BillsRow.PaymentList.RemoveMeal_PaymentListRow(meal_BillsRow.PaymentList[i]);
                                    break;
                                }
                            }
                            // The manual derate amount is cleared, so PayAmount rises by the old
                            // derate value.
                            meal_BillsRow.DerateValue = 0;
                        }
                    }
                    // Runs on every non-null assignment, including the blocked cases above, so the
                    // company follows the new customer. A customer with no SalesManageId leaves
                    // the bill's previous one in place.
                    if (!value.IsCompanyIdNull())
                    {
                        meal_BillsRow.CompanyId = value.CompanyId;
                    }
                    else
                    {
                        meal_BillsRow.SetCompanyIdNull();
                    }
                    if (!value.IsSalesManageIdNull())
                    {
                        meal_BillsRow.SalesManageId = value.SalesManageId;
                    }
                }
                else
                {
                    // A null customer clears the customer, company and sales ids but leaves club
                    // card, payments and derate untouched.
                    meal_BillsRow.SetCustomerIdNull();
                    meal_BillsRow.SetCompanyIdNull();
                    meal_BillsRow.SetSalesManageIdNull();
                }
            }
            get
            {
                // Nothing is cached: each read calls GetACustomer again, so code that reads this
                // repeatedly should keep the result.
                if (!meal_BillsRow.IsCustomerIdNull())
                {
                    Customer customer = new Customer();
                    return customer.GetACustomer(meal_BillsRow.CustomerId, true);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Looks up the company row from CompanyId on each read and returns null when the bill has
        /// no company. There is no setter; the company changes through Customer or V_ClubCardsRow.
        /// </summary>
        public CustomersRelationsDataSet.CompaniesRow Company
        {
            get
            {
                if (!meal_BillsRow.IsCompanyIdNull())
                {
                    Company company = new Company();
                    return company.GetACompany(meal_BillsRow.CompanyId);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The card row is cached in m_v_ClubCardsRow and loaded by ClubCardNo on the first read
        /// after the cache is cleared. The setter keeps the cached row and the bill's card fields
        /// in step.
        /// </summary>
        public CRMBLLDataSet.V_ClubCardsRow V_ClubCardsRow
        {
            get
            {
                if (m_v_ClubCardsRow != null)
                {
                    return m_v_ClubCardsRow;
                }
                else
                {
                    // When the bill has no card number nothing is cached, so every read repeats
                    // this check.
                    if (!meal_BillsRow.IsClubCardNoNull() && meal_BillsRow.ClubCardNo != null)//修改会员卡查询方式为通过卡号查询
                    {
                        ClubCard ClubCardrow = new ClubCard();
                        m_v_ClubCardsRow = ClubCardrow.GetAClubCard(meal_BillsRow.ClubCardNo);
                        return m_v_ClubCardsRow;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            set
            {
                if ((value == null))
                {
                    // Clearing the card also drops the per-type discount table when
                    // DiscountCategory is 1, so card-based discounts do not outlive the card.
                    // Customer and company remain as they were.
                    m_v_ClubCardsRow = value;
                    meal_BillsRow.SetClubCardNoNull();
                    meal_BillsRow.SetClubCardTypeIdNull();
                    if (meal_BillsRow.DiscountCategory == 1)
                    {
                        meal_BillsRow.FoodDiscountSetting.Clear();
                    }
                }
                else
                {
                    // Card number, type and a zero derate are written on every non-null
                    // assignment, even when the same card is set again.
                    meal_BillsRow.ClubCardNo = value.ClubCardNo;
                    meal_BillsRow.ClubCardTypeId = value.ClubCardTypeId;
                    meal_BillsRow.DerateValue = 0;
                    // Compares with the cached field, not the getter. If the card was never read,
                    // the assignment is treated as a change and the owner fields and payments
                    // below are reset.
                    if ((m_v_ClubCardsRow == null) || value.ClubCardNo != m_v_ClubCardsRow.ClubCardNo)
                    {
                        m_v_ClubCardsRow = value;
                        if (!m_v_ClubCardsRow.IsOwnerIdNull())
                        {
                            // The card's owner replaces the bill customer directly, bypassing the
                            // Customer setter and its payment clean-up.
                            meal_BillsRow.CustomerId = m_v_ClubCardsRow.OwnerId;
                        }
                        else
                        {
                            meal_BillsRow.SetCustomerIdNull();
                        }

                        if (!m_v_ClubCardsRow.IsCompanyIdNull())
                        {
                            meal_BillsRow.CompanyId = m_v_ClubCardsRow.CompanyId;
                        }
                        else
                        {
                            meal_BillsRow.SetCompanyIdNull();
                        }
                        // Only the first payment row with method id 4 is handled. Unlike the
                        // Customer setter it uses DataRow.Delete: a row loaded from the database
                        // stays in the table in Deleted state, while a newly added row is removed.
                        int count = meal_BillsRow.PaymentList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            if (meal_BillsRow.PaymentList[i].PaymentMethodId == 4)
                            {
                                meal_BillsRow.PaymentList[i].Delete();
                                break;
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Exposes the bill row's pending payment table directly. Assigning replaces the table
        /// object held by the row, not its contents.
        /// </summary>
        public MealBusinessDataSet.Meal_PaymentListDataTable PaymentList
        {
            set
            {
                meal_BillsRow.PaymentList = value;
            }
            get
            {
                return meal_BillsRow.PaymentList;
            }
        }

        public MealBusinessDataSet.Meal_FoodDiscountSettingDataTable FoodDiscountSetting
        {
            get
            {
                return meal_BillsRow.FoodDiscountSetting;
            }
        }

        /// <summary>
        /// Read-only here; customer changes, card changes and CalcSaveValueAndCharges reset it to
        /// zero on the bill row.
        /// </summary>
        public decimal DerateValue
        {
            get
            {
                return meal_BillsRow.DerateValue;
            }
        }

        /// <summary>
        /// 台位所属账单当前还应付的款项
        /// </summary>
        public decimal PayAmount
        {
            get
            {
                // Charged food plus charge items, less payments, charge-item member and discount
                // reductions, manual derate, rounding, exchange debt and score cash. Example with
                // MoneyOdd: food 180.40, charges 20, paid 50 and all else 0 give Oddment 0.40, so
                // 180.40 + 20 − 50 − 0.40 = 150.00.
                return AfterDiscountedValue + ConsumeValue - PaiedAmount - ConsumeClubPriceDis - ConsumeDiscountValue - meal_BillsRow.DerateValue - Oddment - ExchangeFoodAmount - ScoreCompensateAmount;
            }
        }

        /// <summary>
        /// 台位所属账单未折扣应付款项
        /// </summary>
        public decimal UnDeratePayAmount
        {
            get
            {
                // Leaves out derate, oddment, charge-item member discount, and exchange and score
                // amounts, but takes off the promotion discount. It is the balance before manual
                // and rounding reductions.
                return AfterDiscountedValue + ConsumeValue - ConsumeDiscountValue - PaiedAmount - BillPricePromotionDis;
            }
        }

        /// <summary>
        /// 台位打折方案
        /// </summary>
        public EnumDiscountCategory DiscountCategory
        {
            get
            {
                return (EnumDiscountCategory)meal_BillsRow.DiscountCategory;
            }
            set
            {
                // Stored as a byte on the row, so the enum values must fit in 0 to 255. Leaving
                // promotion mode drops DiscountPromotionId, so no stale promotion stays attached.
                meal_BillsRow.DiscountCategory = (byte)value;
                if (value != EnumDiscountCategory.DiscountInPromotion)
                {
                    if (!meal_BillsRow.IsDiscountPromotionIdNull())
                    {
                        meal_BillsRow.SetDiscountPromotionIdNull();
                    }
                }
            }
        }

        public decimal DiscountValue
        {
            get
            {
                // Total discount on dishes: full dues minus gifts, minus what is charged, minus
                // member and promotion reductions. Example: dues 300, gifts 20, charged 230,
                // member 10 and promotion 0 give 40.
                return VolumeOfConsumption - GratisValue - AfterDiscountedValue - BillClubPriceDis - BillPricePromotionDis;
            }
        }

        /// <summary>
        /// 整除金额。即账单应找数。
        /// </summary>
        public decimal Oddment
        {
            get
            {
                // The base total leaves out payments and score compensation, so the rounding
                // amount stays the same while the bill is partly paid.
                decimal tempOddment = AfterDiscountedValue + ConsumeValue - ConsumeDiscountValue - ConsumeClubPriceDis - meal_BillsRow.DerateValue - ExchangeFoodAmount - BillPricePromotionDis;
                switch (MealEnvironment.OddmentSetting)
                {
                    case EnumOddmentSetting.MoneyOdd:
                        // MoneyOdd drops the fraction: 123.45 gives 0.45, and PayAmount subtracts
                        // it to reach 123. Math.Truncate moves toward zero, so a negative total
                        // such as −3.70 gives −0.70.
                        return tempOddment - Math.Truncate(tempOddment);
                    case EnumOddmentSetting.MoneyDrop:
                        // MoneyDrop rounds up: 123.45 gives 0.45 − 1 = −0.55, and subtracting that
                        // makes the payable 124. Whole totals return 0.
                        decimal tempp = tempOddment - Math.Truncate(tempOddment);
                        if (tempp > 0)
                        {
                            return tempp - 1;
                        }
                        else
                        {
                            return 0;
                        }
                    case EnumOddmentSetting.MoneyRound:
                        // MoneyRound uses Math.Round with its default to-even rule: 123.6 gives
                        // −0.4 (pay 124) and 123.45 gives 0.45 (pay 123).
                        decimal tempb = tempOddment - Math.Round(tempOddment);
                        // An exact half rounds to even, so 122.5 gives +0.5 here. Flipping it to
                        // −0.5 makes every half round up, to 123 in this case.
                        if (tempb.Equals(Convert.ToDecimal(0.5)))
                        {
                            tempb = -Convert.ToDecimal(0.5);
                        }
                        return tempb;
                    default:
                        // Any other setting leaves the total unrounded.
                        return 0;
                }
            }
        }

        public decimal AfterDiscountedValue
        {
            get
            {
                // Sums Charge4Food over PlacedOrderFoods, using the per-line charges already
                // written by orderFoodsDiscount and SuitDiscount. It does not recompute any
                // discount.
                MealBusinessDataSet.Meal_OrderFoodsDataTable t = PlacedOrderFoods;
                decimal value = 0;
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow row in t)
                {
                    value += row.Charge4Food;
                }
                return value;
            }
        }

        /// <summary>
        /// 菜肴合计
        /// </summary>
        public decimal FoodAmounts
        {
            get
            {
                // Same rows as AfterDiscountedValue, but sums Dues4Food, the undiscounted amount.
                MealBusinessDataSet.Meal_OrderFoodsDataTable t = PlacedOrderFoods;
                decimal value = 0;
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow row in t)
                {
                    value += row.Dues4Food;
                }
                return value;
            }
        }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal GratisValue
        {
            get
            {
                decimal value = 0;
                // DataTable.Select with the filter OrderFoodCategory=2 picks those lines from
                // OrderFoods; their full dues count as the gratis value.
                System.Data.DataRow[] z = this.OrderFoods.Select("OrderFoodCategory=" + 2);
                foreach (System.Data.DataRow row in z)
                {
                    MealBusinessDataSet.Meal_OrderFoodsRow tempRow = (MealBusinessDataSet.Meal_OrderFoodsRow)row;

                    value += tempRow.Dues4Food;
                }
                return value;
            }
        }

        public decimal Score
        {
            get
            {
                return m_Score;
            }
        }

        public string InVoiceNo
        {
            get
            {
                return meal_BillsRow.InvoiceNo;
            }
            set
            {
                meal_BillsRow.InvoiceNo = value;
            }
        }

        public Decimal InVoiceAmount
        {
            get
            {
                return meal_BillsRow.InvoiceAmount;
            }
            set
            {
                meal_BillsRow.InvoiceAmount = value;
            }
        }

        public bool IsInvoiced
        {
            get
            {
                return meal_BillsRow.IsInvoiced;
            }
            set
            {
                meal_BillsRow.IsInvoiced = value;
            }
        }

        /// <summary>
        /// 台位消费价格类型
        /// </summary>
        public int ClubPriceType
        {
            get
            {
                return mClubPriceType;
            }
            set
            {
                mClubPriceType = value;
            }
        }

        /// <summary>
        /// 设置台位消费价格类型
        /// </summary>
        /// <param name="cardType"></param>
        public void SetClubPriceType(Guid cardType)
        {
            // Resolves the meal price type for a card type and stores it in the same field
            // ClubPriceType returns. Nothing on the bill row changes.
            ClubCardType clubCardType = new ClubCardType();
            mClubPriceType = clubCardType.GetMealClubPriceType(cardType);
        }

        public MealBusinessBaseInfoDataSet.DerationsRow DerateReason
        {
            get
            {
                // Loaded on each read from DerationId; null when no reason is recorded.
                if (!meal_BillsRow.IsDerationIdNull())
                {
                    Deration dbDeration = new Deration();
                    MealBusinessBaseInfoDataSet.DerationsRow derationRow = dbDeration.GetADeration(meal_BillsRow.DerationId);
                    return derationRow;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 消费额
        /// </summary>
        public decimal VolumeOfConsumption
        {
            get
            {
                decimal dues = 0;
                // Unlike FoodAmounts, this walks OrderFoods rather than PlacedOrderFoods and
                // includes category-2 lines.
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow tempRow in this.OrderFoods)
                {
                    dues = dues + tempRow.Dues4Food;
                }
                return dues;
            }
        }

        /// <summary>
        /// 台位会员折扣总额
        /// </summary>
        public decimal BillClubPriceDis
        {
            get
            {

                decimal money = 0;
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFood in this.OrderFoods)
                {
                    // The member discount is stored per unit, so it is multiplied by quantity: 3
                    // items at 4.00 off give 12.00.
                    money += orderFood.Quantity * orderFood.ClubPriceDis;
                }
                return money;
            }
        }

        /// <summary>
        /// 台位促销优惠总额
        /// </summary>
        public decimal BillPricePromotionDis
        {
            get
            {
                decimal money = 0;
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFood in this.OrderFoods)
                {
                    // Only lines flagged as promotions count, and their per-unit PricePromotionDis
                    // is multiplied by quantity.
                    if ((orderFood.OrderFoodCategory != 2) && orderFood.IsPromotion)//增菜不计入促销优惠中。
                    {
                        money += orderFood.Quantity * orderFood.PricePromotionDis;
                    }
                }
                return money;
            }
        }
        /// <summary>
        /// 房费
        /// </summary>
        public decimal Charge4Room
        {
            get
            {
                return meal_BillsRow.Charge4Room;
            }
            set
            {
                meal_BillsRow.Charge4Room = value;
            }
        }

        /// <summary>
        /// 修改场租
        /// </summary>
        /// <param name="billRow"></param>
        public void ModifyCharge4Room(MealBusinessDataSet.Meal_BillsRow billRow)
        {
            // Like the other Modify methods here, this writes the passed row's value, not
            // meal_BillsRow's, keyed by that row's Id. A false result becomes an exception.
            if (!dbDining.UpdateBill(billRow.Id, billRow.Charge4Room))
                throw new Exception("修改失败");
        }

        public decimal ChargeLimit
        {
            get
            {
                return meal_BillsRow.ChargeLimit;
            }

        }

        /// <summary>
        /// 消费项目
        /// </summary>
        public decimal ConsumeValue
        {
            get
            {
                return meal_BillsRow.ConsumeValue;
            }
            set
            {
                meal_BillsRow.ConsumeValue = value;
            }
        }
        /// <summary>
        /// 修改消费项目
        /// </summary>
        /// <param name="billrow"></param>
        public void ModifyConsumeValue(MealBusinessDataSet.Meal_BillsRow billrow)
        {
            if (!dbDining.UpdateConsumeValue(billrow.Id, billrow.ConsumeValue))
                throw new Exception("修改失败");
        }

        /// <summary>
        /// 消费项目打折
        /// </summary>
        public decimal ConsumeDiscountValue
        {
            get
            {
                return meal_BillsRow.ConsumeDiscountValue;
            }
            set
            {
                meal_BillsRow.ConsumeDiscountValue = value;
            }
        }
        /// <summary>
        /// 修改消费项目打折
        /// </summary>
        /// <param name="billrow"></param>
        public void ModifyConsumeDiscountValue(MealBusinessDataSet.Meal_BillsRow billrow)
        {
            if (!dbDining.UpdateConsumeDiscountValue(billrow.Id, billrow.ConsumeDiscountValue))
                throw new Exception("修改失败");
        }

        /// <summary>
        /// 消费价格会员折扣
        /// </summary>
        public decimal ConsumeClubPriceDis
        {
            get
            {
                return meal_BillsRow.ConsumeClubDis;
            }
            set
            {
                meal_BillsRow.ConsumeClubDis = value;
            }
        }

        /// <summary>
        /// 修改消费项目会员折扣
        /// </summary>
        /// <param name="billrow"></param>
        public void ModifyConsumeClubPriceDis(MealBusinessDataSet.Meal_BillsRow billrow)
        {
            if (!dbDining.UpdateConsumeClubDis(billrow.Id, billrow.ConsumeClubDis))
                throw new Exception("修改失败");
        }
        /// <summary>
        /// 账单菜肴会员折扣
        /// </summary>
        public decimal FoodClubDis
        {
            get
            {
                return meal_BillsRow.FoodClubDis;
            }
            set
            {
                meal_BillsRow.FoodClubDis = value;
            }
        }
        /// <summary>
        /// 修改账单菜肴会员折扣
        /// </summary>
        /// <param name="billrow"></param>
        public void ModifyFoodClubDis(MealBusinessDataSet.Meal_BillsRow billrow)
        {
            if (!dbDining.UpdateFoodClubDis(billrow.Id, billrow.FoodClubDis))
                throw new Exception("修改失败");
        }


        /// <summary>
        /// Same sum as BillClubPriceDis but over PlacedOrderFoods. The result is returned, and
        /// FoodClubDis is left unchanged.
        /// </summary>
        public decimal GetFoodClubDis()
        {
            decimal z = 0;
            MealBusinessDataSet.Meal_OrderFoodsDataTable t = PlacedOrderFoods;
            foreach (MealBusinessDataSet.Meal_OrderFoodsRow row in t)
            {
                z = z + row.ClubPriceDis * row.Quantity;
            }
            return z;
        }
        /// <summary>
        /// 已付付款项
        /// </summary>
        public decimal PaiedAmount
        {
            get
            {
                decimal paiedAmount = 0;
                // Adds the paid rows of this bill and, when that list is set, of the bills
                // combined with it, so their payments reduce this bill's balance.
                foreach (MealBusinessDataSet.Meal_PaymentListRow row in meal_BillsRow.PayedList)
                {
                    paiedAmount += row.PayAmount;
                }
                if (meal_BillsRow.OtherCombinedPayedList != null)
                {
                    foreach (MealBusinessDataSet.Meal_PaymentListRow row in meal_BillsRow.OtherCombinedPayedList)
                    {
                        paiedAmount += row.PayAmount;
                    }
                }
                return paiedAmount;
            }
        }
        public bool IsPartPay
        {
            get
            {
                // True when either paid list has a row, even if the amounts sum to zero.
                if (meal_BillsRow.PayedList != null && meal_BillsRow.PayedList.Count > 0)
                {
                    return true;
                }
                else
                {
                    if (meal_BillsRow.OtherCombinedPayedList != null && meal_BillsRow.OtherCombinedPayedList.Count > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public MealBusinessDataSet.Meal_PaymentListDataTable PaidList
        {
            get
            {
                return meal_BillsRow.PayedList;
            }
        }

        public bool IsExchangeFood
        {
            get
            {
                // One score-exchange line is enough. The Customer setter uses this flag to skip
                // its reset.
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow row in this.OrderFoods)
                {
                    if (row.IsScoreExchange)
                        return true;
                }
                return false;
            }
        }

        public decimal ExchangeFoodAmount
        {
            get
            {
                return meal_BillsRow.ScoreExchangeFoodAmount;
            }
            set
            {
                meal_BillsRow.ScoreExchangeFoodAmount = value;
            }
        }
        /// <summary>
        /// 修改积分兑换菜肴欠款
        /// </summary>
        /// <param name="billrow"></param>
        public void ModifyScoreExchangeFoodAmount(MealBusinessDataSet.Meal_BillsRow billrow)
        {
            if (!dbDining.UpdateScoreExchangeFoodAmount(billrow.Id, billrow.ScoreExchangeFoodAmount))
                throw new Exception("修改失败");
        }

        public decimal ScoreCompensateAmount
        {
            // Setting zero also deletes the stored score compensation records for Meal_BillId at
            // once. Nonzero values only reach the database through ModifyScoreCompensateAmount.
            set { meal_BillsRow.ScoreCompensateAmount = value; ; if (value == 0) dbDining.DeleteScoreCompensateByBillId(Meal_BillId); }
            get { return meal_BillsRow.ScoreCompensateAmount; }
        }
        /// <summary>
        /// 修改积分兑换现金
        /// </summary>
        /// <param name="billrow"></param>
        public void ModifyScoreCompensateAmount(MealBusinessDataSet.Meal_BillsRow billrow)
        {
            if (!dbDining.UpdateScoreCompensateAmount(billrow.Id, billrow.ScoreCompensateAmount))
                throw new Exception("修改失败");
        }
        public void CalcSaveValueAndCharges(IList<FoodDataSet.FoodDiscountSettingRow> foodTypeDiscountSetting)
        {
            // A new discount scheme always drops the manual derate amount here; the two-argument
            // overload makes this optional.
            meal_BillsRow.DerateValue = 0;

            // The table is rebuilt from scratch with new ids and this bill's id, so every earlier
            // setting row is gone.
            meal_BillsRow.FoodDiscountSetting.Clear();
            foreach (FoodDataSet.FoodDiscountSettingRow row in foodTypeDiscountSetting)
            {
                MealBusinessDataSet.Meal_FoodDiscountSettingRow newInformation = meal_BillsRow.FoodDiscountSetting.NewMeal_FoodDiscountSettingRow();
                newInformation.Id = Guid.NewGuid();
                newInformation.BillId = meal_BillsRow.Id;
                newInformation.FoodTypeId = row.FoodTypeId;
                newInformation.Discount = row.Discount;
                meal_BillsRow.FoodDiscountSetting.AddMeal_FoodDiscountSettingRow(newInformation);
            }
            // Order matters: dish and suit discounts read the rebuilt table, and ConsumeDiscount
            // below reads it again for charge items.
            orderFoodsDiscount(meal_BillsRow.FoodDiscountSetting);
            SuitDiscount();

            if (MealEnvironment.IsLowerPayByDiscount)
            {
                #region 计算折扣值
                decimal chargesAmount, consumeValue, tempDecimal;
                // ComputeConsume recalculates charges for this table's bill and the combined bills
                // with the new settings and card. Only its first and third outputs are kept.
                chargeitems.ComputeConsume(this.ArrangedTable.BillId, false, out chargesAmount, out consumeValue, out tempDecimal, this.OtherCombinedBills, this.Meal_BillsRow.FoodDiscountSetting, this.V_ClubCardsRow);
                this.ConsumeValue = chargesAmount;//还原消费项。
                this.ConsumeClubPriceDis = tempDecimal;//还原消费项会员价折扣
                #endregion
            }
            // Runs whether or not the option above is set, and overwrites ConsumeDiscountValue.
            ConsumeDiscount();
        }
        /// <summary>
        /// 计算账单的费用。
        /// </summary>
        /// <param name="foodTypeDiscountSetting">打折类别的折扣设置</param>
        /// <param name="isDerateZero">是否清除手工折扣金额</param>
        public void CalcSaveValueAndCharges(IList<FoodDataSet.FoodDiscountSettingRow> foodTypeDiscountSetting, bool isDerateZero)
        {
            // Unlike the one-argument form, this one neither recomputes charge items nor calls
            // ConsumeDiscount, so charge-item discounts keep their old values.
            if (isDerateZero)
            {
                meal_BillsRow.DerateValue = 0;
            }

            meal_BillsRow.FoodDiscountSetting.Clear();
            foreach (FoodDataSet.FoodDiscountSettingRow row in foodTypeDiscountSetting)
            {
                MealBusinessDataSet.Meal_FoodDiscountSettingRow newInformation = meal_BillsRow.FoodDiscountSetting.NewMeal_FoodDiscountSettingRow();
                newInformation.Id = Guid.NewGuid();
                newInformation.BillId = meal_BillsRow.Id;
                newInformation.FoodTypeId = row.FoodTypeId;
                newInformation.Discount = row.Discount;
                meal_BillsRow.FoodDiscountSetting.AddMeal_FoodDiscountSettingRow(newInformation);
            }
            orderFoodsDiscount(meal_BillsRow.FoodDiscountSetting);
            SuitDiscount();
        }
        /// <summary>
        /// 为账单的每一份菜设置相应的折扣。
        /// </summary>
        /// <param name="foodDiscountSetting"></param>
        private void orderFoodsDiscount(MealBusinessDataSet.Meal_FoodDiscountSettingDataTable foodDiscountSetting)
        {
            // Every captain order except the suit one is processed; the suit order is left to
            // SuitDiscount.
            foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow captainsOrder in meal_CaptainsOrdersDataTable)
            {
                if (mSuitCaptainsRow == null || captainsOrder.CaptainsOrderId != mSuitCaptainsRow.Id)
                {
                    foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFood in captainsOrder.OrderFoods)
                    {
                        // Lines of any other category keep their current discount and charge.
                        if (orderFood.OrderFoodCategory == 1 && !orderFood.IsScoreExchange && !orderFood.IsPromotion)//正餐、非促销并且不是积分兑换物品
                        {
                            // Setting the key to FoodTypeId makes the typed FindById lookup match
                            // on the food type rather than on the setting's own id.
                            foodDiscountSetting.PrimaryKey = new System.Data.DataColumn[] { foodDiscountSetting.Columns["FoodTypeId"] };
                            System.Data.DataRow row = foodDiscountSetting.FindById(orderFood.FoodTypeId);
                            if (row != null)
                            {
                                MealBusinessDataSet.Meal_FoodDiscountSettingRow foodDiscountRow = (MealBusinessDataSet.Meal_FoodDiscountSettingRow)row;
                                if (!orderFood.IsDisableDiscount)
                                {
                                    orderFood.Discount = foodDiscountRow.Discount;
                                    // Example: Price 48, member discount 8, Discount 85 and
                                    // Quantity 2 give (48 − 8) × 85 × 2 / 100 = 68.00.
                                    orderFood.Charge4Food = Math.Round((orderFood.Price - orderFood.ClubPriceDis) * foodDiscountRow.Discount * orderFood.Quantity / 100, 2);
                                }
                                else if (orderFood.Discount != 100)
                                {
                                    // A line blocked from discounting goes back to full price only
                                    // if it carries some other discount. A line already at 100
                                    // keeps its existing charge.
                                    orderFood.Discount = 100;
                                    orderFood.Charge4Food = Math.Round((orderFood.Price - orderFood.ClubPriceDis) * orderFood.Discount * orderFood.Quantity / 100, 2);
                                }
                            }
                            else
                            {
                                // When no setting exists for this food type, lines not at 100 go
                                // back to full price, less member and promotion reductions.
                                if (orderFood.Discount != 100)
                                {
                                    orderFood.Discount = 100;
                                    orderFood.Charge4Food = Math.Round((orderFood.Price - orderFood.ClubPriceDis - orderFood.PricePromotionDis) * orderFood.Discount * orderFood.Quantity / 100, 2);
                                }
                            }
                        }
                        if (orderFood.OrderFoodCategory == 1 && orderFood.IsScoreExchange)
                        {//如果是积分兑换物品
                            // Score-exchange lines, and promotion lines below, are charged at 100
                            // percent minus only the member discount. They are recomputed only
                            // when their discount is not already 100.
                            if (orderFood.Discount != 100)
                            {
                                orderFood.Discount = 100;
                                orderFood.Charge4Food = Math.Round((orderFood.Price - orderFood.ClubPriceDis) * orderFood.Discount * orderFood.Quantity / 100, 2);
                            }
                        }
                        if (orderFood.OrderFoodCategory == 1 && orderFood.IsPromotion)
                        {//如果是促销物品
                            if (orderFood.Discount != 100)
                            {
                                orderFood.Discount = 100;
                                orderFood.Charge4Food = Math.Round((orderFood.Price - orderFood.ClubPriceDis) * orderFood.Discount * orderFood.Quantity / 100, 2);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 为账单设置消费项打折
        /// </summary>

        public void ConsumeDiscount()
        {
            MealBusinessDataSet.Meal_FoodDiscountSettingDataTable foodTypeDiscountSetting = meal_BillsRow.FoodDiscountSetting;
            // Each charge item is first reset to 100 percent on this bill and its table. It then
            // gets the discount of any setting whose FoodTypeId equals the item's id, so charge
            // items and food types share one discount table.
            ChargeItemsDataSet.ChargeItemsDataTable chargeItemRow = chargeitems.GetChargeItems();
            decimal dec_ConsumeDiscountValue = 0;
            // With no charge items defined, nothing is reset and ConsumeDiscountValue keeps its
            // previous value.
            if (chargeItemRow.Rows.Count > 0)//现有的台位费用项目中至少有1项。
            {
                try
                {
                    foreach (ChargeItemsDataSet.ChargeItemsRow itemRow in chargeItemRow)
                    {
                        chargeitems.UpdateBillTimeChargesDiscount(meal_BillsRow.Id, itemRow.Id, 100);//清空账单原有的折扣
                        chargeitems.UpdateArrangedTableChargesDiscont(meal_BillsRow.Id, itemRow.Id, 100);//清空台位原有的折扣
                        foreach (MealBusinessDataSet.Meal_FoodDiscountSettingRow row in foodTypeDiscountSetting)
                        {
                            if (itemRow.Id == row.FoodTypeId)
                            {
                                chargeitems.UpdateBillTimeChargesDiscount(row.BillId, row.FoodTypeId, row.Discount);
                                chargeitems.UpdateArrangedTableChargesDiscont(row.BillId, row.FoodTypeId, row.Discount);
                            }
                        }
                        // Combined bills get the same reset and discounts, using this bill's
                        // settings.
                        if (OtherCombinedBills != null)
                        {
                            foreach (MealBusinessDataSet.Meal_BillsRow otherBillRow in OtherCombinedBills)
                            {
                                chargeitems.UpdateBillTimeChargesDiscount(otherBillRow.Id, itemRow.Id, 100);//清空账单原有的折扣
                                chargeitems.UpdateArrangedTableChargesDiscont(otherBillRow.Id, itemRow.Id, 100);//清空台位原有的折扣
                                foreach (MealBusinessDataSet.Meal_FoodDiscountSettingRow row in foodTypeDiscountSetting)
                                {
                                    if (itemRow.Id == row.FoodTypeId)
                                    {
                                        chargeitems.UpdateBillTimeChargesDiscount(otherBillRow.Id, row.FoodTypeId, row.Discount);
                                        chargeitems.UpdateArrangedTableChargesDiscont(otherBillRow.Id, row.FoodTypeId, row.Discount);
                                    }
                                }
                            }
                        }
                    }
                    // The resulting discount amounts are read back and summed across this bill and
                    // its combined bills into ConsumeDiscountValue.
                    dec_ConsumeDiscountValue = chargeitems.GetBillConsumeDiscount(meal_BillsRow.Id);
                    if (OtherCombinedBills != null)
                    {
                        foreach (MealBusinessDataSet.Meal_BillsRow otherBillRow in OtherCombinedBills)
                        {
                            dec_ConsumeDiscountValue += chargeitems.GetBillConsumeDiscount(otherBillRow.Id);
                        }
                    }
                    ConsumeDiscountValue = dec_ConsumeDiscountValue;
                }
                catch
                {
                    // Any failure in the updates or reads is replaced by this generic exception,
                    // which does not carry the original one.
                    throw new System.Exception("费用打折出错");
                }
            }
        }
        /// <summary>
        ///  设置账单时，套菜折扣为套菜折扣
        /// </summary>
        public void SuitDiscount()
        {
            MealBusinessDataSet.Meal_FoodDiscountSettingDataTable foodTypeDiscountSetting = meal_BillsRow.FoodDiscountSetting;
            Guid suitFoodTypeID = Guid.Empty;
            bool flag = false;//判断是否有设置套菜折扣的类别。
            ChargeItemsDataSet.ChargeItemsDataTable chargeItemRow = chargeitems.GetChargeItems();
            if (chargeItemRow.Rows.Count > 0)
            {
                foreach (ChargeItemsDataSet.ChargeItemsRow itemRow in chargeItemRow)
                {
                    // The suit food type is the charge item whose No is "ct". Without such an item
                    // nothing in this method changes.
                    if (itemRow.No == "ct")
                    {
                        suitFoodTypeID = itemRow.Id;
                        break;
                    }
                }
                if (suitFoodTypeID != Guid.Empty)
                {
                    foreach (MealBusinessDataSet.Meal_FoodDiscountSettingRow row in foodTypeDiscountSetting)
                    {
                        // Only the first setting for the suit type is used, because of the break
                        // below.
                        if (suitFoodTypeID == row.FoodTypeId)//是否有套菜打折类别
                        {
                            flag = true;
                            foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow captainsOrder in meal_CaptainsOrdersDataTable)
                            {
                                // Only the captain order held in mSuitCaptainsRow is the suit
                                // order. With no suit order, the loop changes nothing.
                                if (mSuitCaptainsRow != null && captainsOrder.CaptainsOrderId == mSuitCaptainsRow.Id)
                                {
                                    MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow suitCaptainsOrder = captainsOrder.CaptainsOrders4Suit;
                                    if (suitCaptainsOrder == null)
                                    {
                                        // Falls back to the database when the suit record is not
                                        // loaded on the order row.
                                        suitCaptainsOrder = mealBusiness.GetAMeal_CaptainsOrders4SuitByOrderId(captainsOrder.Id);
                                    }
                                    // Score-exchange or promotion suits stay at full price, Price
                                    // times Quantity with no member discount taken off. The value
                                    // 100 is also saved on the suit record.
                                    if (suitCaptainsOrder.IsScoreExchange || suitCaptainsOrder.IsPromotion)
                                    {
                                        foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFood in captainsOrder.OrderFoods)
                                        {
                                            orderFood.Discount = 100;
                                            orderFood.Charge4Food = Math.Round(orderFood.Price * orderFood.Quantity, 2);
                                        }
                                        suitCaptainsOrder.Discount = 100;
                                        mealBusiness.UpdateCaptainsOrders4SuitsDiscount(suitCaptainsOrder.Id, 100);
                                    }
                                    else
                                    {
                                        foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFood in captainsOrder.OrderFoods)
                                        {
                                            orderFood.Discount = row.Discount;
                                            // Example: Price 30, Quantity 2 and Discount 90 give
                                            // 30 × 90 × 2 / 100 = 54.00. Unlike dishes in
                                            // orderFoodsDiscount, no member discount is
                                            // subtracted.
                                            orderFood.Charge4Food = Math.Round(orderFood.Price * row.Discount * orderFood.Quantity / 100, 2);
                                        }
                                        suitCaptainsOrder.Discount = row.Discount;
                                        mealBusiness.UpdateCaptainsOrders4SuitsDiscount(suitCaptainsOrder.Id, row.Discount);
                                    }
                                }
                            }
                            break;
                        }
                    }
                    // When a suit type exists but has no setting, the suit order goes back to full
                    // price and 100 is saved.
                    if (!flag)//没有设套菜打折的类别
                    {
                        foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow captainsOrder in meal_CaptainsOrdersDataTable)
                        {
                            if (mSuitCaptainsRow != null && captainsOrder.CaptainsOrderId == mSuitCaptainsRow.Id)
                            {
                                foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFood in captainsOrder.OrderFoods)
                                {
                                    orderFood.Discount = 100;
                                    orderFood.Charge4Food = Math.Round(orderFood.Price * orderFood.Quantity, 2);
                                }
                                // This uses the loaded CaptainsOrders4Suit, with the same
                                // database fallback as the one above.
                                MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow suitCaptainsOrder = captainsOrder.CaptainsOrders4Suit;
                                if (suitCaptainsOrder == null)
                                {
                                    suitCaptainsOrder = mealBusiness.GetAMeal_CaptainsOrders4SuitByOrderId(captainsOrder.Id);
                                }
                                // The discount is set on the record and also written to the
                                // database right away. The dish charges above are only changed on
                                // the rows.
                                suitCaptainsOrder.Discount = 100;
                                mealBusiness.UpdateCaptainsOrders4SuitsDiscount(suitCaptainsOrder.Id, 100);
                            }
                        }
                    }
                }
            }
        }
    }
}
