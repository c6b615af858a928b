/*
 * Reads the meal module's promotion and gift tables and saves gift-list and bill-card rows. Each
 * method passes one SQL text and its arguments to the inherited GetData, Scalar, Execute or
 * Update, and the arguments fill @p0, @p1 and so on in order. Promotion details are read top down:
 * a promotion's Id finds its contact, charge, food and time tiers through OP_PromotionOID, and
 * each tier's own Id finds that tier's gifts or food types.
 */
using System;

namespace Obneza.HsHotelDAL.MealDAL.PromotionDataSetTableAdapters
{
    public class Meal_Promotion4DiscountsTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.Meal_Promotion4DiscountsDataTable GetData()
        {
            return GetData<PromotionDataSet.Meal_Promotion4DiscountsDataTable>("select * from dbo.Meal_Promotion4Discounts order by PromotionNo");
        }

        public PromotionDataSet.Meal_Promotion4DiscountsDataTable GetDataById(Guid id)
        {
            return GetData<PromotionDataSet.Meal_Promotion4DiscountsDataTable>("select * from dbo.Meal_Promotion4Discounts where Id = @p0", id);
        }

        public int DeleteById(Guid id)
        {
            return Execute("delete from dbo.Meal_Promotion4Discounts where Id = @p0", id);
        }

        /// <summary>
        /// The number after the highest number with the prefix in tableName's PromotionNo, the
        /// prefix followed by digits up to length characters in all ("DP00000001" for the first).
        /// </summary>
        public string GetNextNo(string prefix, string tableName, int length)
        {
            // Sorting by length first makes a longer number the higher one, so DP100 beats DP99
            // even though DP99 comes later as text. Within one length, text order is numeric
            // order. The like pattern is the prefix plus %.
            string max = (string)Scalar("select PromotionNo from " + tableName + " where PromotionNo like @p0 order by length(PromotionNo) desc, PromotionNo desc limit 1", prefix + "%");
            // A null result starts numbering at 1. Otherwise the digits after the prefix are
            // parsed and raised, so DP00000041 gives 42. A suffix that is not all digits makes
            // long.Parse throw.
            long next = max == null ? 1 : long.Parse(max.Substring(prefix.Length)) + 1;
            // Prefix DP, length 10 and next 42 give DP plus 42 padded to 8 digits, DP00000042.
            // PadLeft never cuts, so a wider number makes a longer code, and a length below the
            // prefix length makes PadLeft throw.
            return prefix + next.ToString().PadLeft(length - prefix.Length, '0');
        }
    }

    public class Meal_PromotionDetails4DiscountsTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.Meal_PromotionDetails4DiscountsDataTable GetDataByPromotionId(Guid promotionId)
        {
            return GetData<PromotionDataSet.Meal_PromotionDetails4DiscountsDataTable>("select * from dbo.Meal_PromotionDetails4Discounts where Promotion4DiscountsId = @p0", promotionId);
        }
    }

    public class Meal_V_Promotion4DiscountsTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.Meal_V_Promotion4DiscountsDataTable GetDataByPromotionId(Guid promotionId)
        {
            // The same promotion's view rows, in FoodTypeNo order.
            return GetData<PromotionDataSet.Meal_V_Promotion4DiscountsDataTable>("select * from dbo.Meal_V_Promotion4Discounts where Promotion4DiscountsId = @p0 order by FoodTypeNo", promotionId);
        }
    }

    public class OP_GiftsTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.OP_GiftsDataTable GetData()
        {
            // The gift tables here are read whole; only OP_Gifts is sorted, and the others come in
            // whatever order the database returns.
            return GetData<PromotionDataSet.OP_GiftsDataTable>("select * from dbo.OP_Gifts order by GiftsName");
        }
    }

    public class OP_Gifts4CouponTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.OP_Gifts4CouponDataTable GetData()
        {
            return GetData<PromotionDataSet.OP_Gifts4CouponDataTable>("select * from dbo.OP_Gifts4Coupon");
        }
    }

    public class OP_Gifts4DiscountsTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.OP_Gifts4DiscountsDataTable GetData()
        {
            return GetData<PromotionDataSet.OP_Gifts4DiscountsDataTable>("select * from dbo.OP_Gifts4Discounts");
        }
    }

    public class OP_Gifts4FoodTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.OP_Gifts4FoodDataTable GetData()
        {
            return GetData<PromotionDataSet.OP_Gifts4FoodDataTable>("select * from dbo.OP_Gifts4Food");
        }
    }

    public class OP_Gifts4FoodDetailsTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.OP_Gifts4FoodDetailsDataTable GetData()
        {
            return GetData<PromotionDataSet.OP_Gifts4FoodDetailsDataTable>("select * from dbo.OP_Gifts4FoodDetails");
        }
    }

    public class OP_Gifts4PresentTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.OP_Gifts4PresentDataTable GetData()
        {
            return GetData<PromotionDataSet.OP_Gifts4PresentDataTable>("select * from dbo.OP_Gifts4Present");
        }
    }

    public class OP_Gifts4PresentDetailsTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.OP_Gifts4PresentDetailsDataTable GetData()
        {
            return GetData<PromotionDataSet.OP_Gifts4PresentDetailsDataTable>("select * from dbo.OP_Gifts4PresentDetails");
        }
    }

    public class OP_Gifts4ScoreTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.OP_Gifts4ScoreDataTable GetData()
        {
            return GetData<PromotionDataSet.OP_Gifts4ScoreDataTable>("select * from dbo.OP_Gifts4Score");
        }
    }

    public class Meal_PromotionTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The gift promotions running at the time given.
        /// </summary>
        public PromotionDataSet.Meal_PromotionDataTable GetDataByArrTime(DateTime arrangeDatetime)
        {
            // Both ends are inclusive and are compared with the full time passed, not its date
            // alone; only IsActive rows count, earliest start first.
            return GetData<PromotionDataSet.Meal_PromotionDataTable>("select * from dbo.Meal_Promotion where IsActive and BeginDate <= @p0 and EndDate >= @p0 order by BeginDate", arrangeDatetime);
        }
    }

    public class OP_Promotion4ContactsTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.OP_Promotion4ContactsDataTable GetDataByPromotionId(Guid promotionId)
        {
            // Contacts key on OP_PromotionOID like the tier tables; this is the list that a
            // named-contact promotion row carries as ContactsDT.
            return GetData<PromotionDataSet.OP_Promotion4ContactsDataTable>("select * from dbo.OP_Promotion4Contacts where OP_PromotionOID = @p0", promotionId);
        }
    }

    public class OP_Promotion4ChargeTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.OP_Promotion4ChargeDataTable GetData(Guid promotionId)
        {
            // Each charge tier returned has an Id that the two adapters below take as chargeId;
            // they key on OP_Promotion4ChargeOID, which is the tier's Id, not the promotion's.
            return GetData<PromotionDataSet.OP_Promotion4ChargeDataTable>("select * from dbo.OP_Promotion4Charge where OP_PromotionOID = @p0", promotionId);
        }
    }

    public class OP_ProCharge4FoodTypeTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.OP_ProCharge4FoodTypeDataTable GetData(Guid chargeId)
        {
            return GetData<PromotionDataSet.OP_ProCharge4FoodTypeDataTable>("select * from dbo.OP_ProCharge4FoodType where OP_Promotion4ChargeOID = @p0", chargeId);
        }
    }

    public class OP_ProCharge4GiftsTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.OP_ProCharge4GiftsDataTable GetData(Guid chargeId)
        {
            return GetData<PromotionDataSet.OP_ProCharge4GiftsDataTable>("select * from dbo.OP_ProCharge4Gifts where OP_Promotion4ChargeOID = @p0", chargeId);
        }
    }

    public class OP_Promotion4FoodTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.OP_Promotion4FoodDataTable GetData(Guid promotionId)
        {
            return GetData<PromotionDataSet.OP_Promotion4FoodDataTable>("select * from dbo.OP_Promotion4Food where OP_PromotionOID = @p0", promotionId);
        }
    }

    public class OP_ProFood4GiftsTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.OP_ProFood4GiftsDataTable GetData(Guid promotionFoodId)
        {
            // Food tiers follow the charge shape: a promotion's tiers by OP_PromotionOID, then
            // each tier's gifts by OP_Promotion4FoodOID. Time tiers below do the same.
            return GetData<PromotionDataSet.OP_ProFood4GiftsDataTable>("select * from dbo.OP_ProFood4Gifts where OP_Promotion4FoodOID = @p0", promotionFoodId);
        }
    }

    public class OP_Promotion4TimeTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.OP_Promotion4TimeDataTable GetData(Guid promotionId)
        {
            return GetData<PromotionDataSet.OP_Promotion4TimeDataTable>("select * from dbo.OP_Promotion4Time where OP_PromotionOID = @p0", promotionId);
        }
    }

    public class OP_ProTime4GiftsTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.OP_ProTime4GiftsDataTable GetData(Guid promotionTimeId)
        {
            return GetData<PromotionDataSet.OP_ProTime4GiftsDataTable>("select * from dbo.OP_ProTime4Gifts where OP_Promotion4TimeOID = @p0", promotionTimeId);
        }
    }

    public class Meal_GiftsListTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.Meal_GiftsListDataTable GetDataByBillId(Guid billId)
        {
            // A gift matches when this bill sent it or used it, so a gift given and redeemed on
            // the same bill comes back once; rows come in SendTime order.
            return GetData<PromotionDataSet.Meal_GiftsListDataTable>("select * from dbo.Meal_GiftsList where SendBillId = @p0 or UseBillId = @p0 order by SendTime", billId);
        }

        public PromotionDataSet.Meal_GiftsListDataTable GetDataById(Guid id)
        {
            return GetData<PromotionDataSet.Meal_GiftsListDataTable>("select * from dbo.Meal_GiftsList where ID = @p0", id);
        }

        public PromotionDataSet.Meal_GiftsListDataTable GetDataByClubCardId(Guid clubCardId)
        {
            // All gifts on the card across every bill, oldest send first.
            return GetData<PromotionDataSet.Meal_GiftsListDataTable>("select * from dbo.Meal_GiftsList where ClubcardId = @p0 order by SendTime", clubCardId);
        }

        /// <summary>
        /// How many tables were seated before the time given in the business date and period.
        /// </summary>
        public int? GetTableNumber(DateTime businessDate, int businessHourId, DateTime arrangeDatetime)
        {
            // Counts seatings strictly before the time given among bills of the same business date
            // and period, with businessDate.Date dropping any time part. Tables seated at 18:00,
            // 18:10 and 18:20 with a time of 18:20 give 2, so a seating at exactly that time is
            // not counted. The count never comes back null.
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_ArrangedTables a join dbo.Meal_Bills b on b.Id = a.BillId where b.BusinessDate = @p0 and b.BusinessHourId = @p1 and a.ArrangeDatetime < @p2",
                businessDate.Date, businessHourId, arrangeDatetime));
        }

        public int Update(PromotionDataSet.Meal_GiftsListDataTable table)
        {
            return Update(table, "Meal_GiftsList");
        }
    }

    public class UseClubCardsTableAdapter : TableAdapterBase
    {
        public PromotionDataSet.UseClubCardsDataTable GetData(Guid billId)
        {
            // IsFirstCard desc puts the first card on top, because true sorts after false; the
            // rest follow by card number.
            return GetData<PromotionDataSet.UseClubCardsDataTable>("select * from dbo.UseClubCards where BillId = @p0 order by IsFirstCard desc, ClubCardNo", billId);
        }

        /// <summary>
        /// How many of the bill's dishes were taken for the card's points.
        /// </summary>
        public int? CheckACardExchange(Guid billId, Guid clubCardId)
        {
            // Counts exchange rows for this bill and card pair, so 0 means the card took no dish
            // on the bill; the result is never null.
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_ScoreExchangeFood where BillId = @p0 and ClubCardId = @p1", billId, clubCardId));
        }

        public int Update(PromotionDataSet.UseClubCardsDataTable table)
        {
            return Update(table, "UseClubCards");
        }
    }
}
