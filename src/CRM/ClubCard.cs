using System;
using Obneza.HsHotelDAL.CRMDAL;
using Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSetTableAdapters;
using Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSetTableAdapters;

namespace Obneza.CRM
{
    /// <summary>
    /// Member cards. The central member records are this program's database (one site).
    /// </summary>
    public class ClubCard
    {
        /// <summary>
        /// The card with that number as the centre holds it now; null when there is none.
        /// </summary>
        public CRMBLLDataSet.V_ClubCardsRow GetAClubCardFromCenter(string clubCardNo)
        {
            CRMBLLDataSet.V_ClubCardsDataTable cards = new V_ClubCardsTableAdapter().GetDataByClubCardNo(clubCardNo);
            return cards.Count > 0 ? cards[0] : null;
        }

        /// <summary>
        /// The card with that number; null when there is none.
        /// </summary>
        public CRMBLLDataSet.V_ClubCardsRow GetAClubCard(string clubCardNo)
        {
            return GetAClubCardFromCenter(clubCardNo);
        }

        public CRMBLLDataSet.V_ClubCardsDataTable GetClubCardsByOwnerId(Guid ownerId)
        {
            return new V_ClubCardsTableAdapter().GetDataByOwnerId(ownerId);
        }

        /// <summary>
        /// The card with that id, or null.
        /// </summary>
        public CRMBLLDataSet.V_ClubCardsRow GetClubCardById(Guid clubCardId)
        {
            CRMBLLDataSet.V_ClubCardsDataTable cards = new V_ClubCardsTableAdapter().GetDataByClubCardId(clubCardId);
            return cards.Count > 0 ? cards[0] : null;
        }

        /// <summary>
        /// Whether the card may pay now: it is in use (Status 1) and not expired on the date.
        /// </summary>
        public bool CheckAClubCardUseTimes(string clubCardNo, DateTime businessDate, int businessHourId)
        {
            CRMBLLDataSet.V_ClubCardsRow card = GetAClubCard(clubCardNo);
            return card != null && card.Status == "1" && card.ValidDate.Date >= businessDate.Date;
        }
    }

    public class ClubCardType
    {
        public CustomersRelationsDataSet.ClubCardTypesDataTable GetClubCardTypes()
        {
            return new ClubCardTypesTableAdapter().GetData();
        }

        /// <summary>
        /// The card type; null when there is none.
        /// </summary>
        public CustomersRelationsDataSet.ClubCardTypesRow GetAClubCardType(Guid clubCardTypeId)
        {
            CustomersRelationsDataSet.ClubCardTypesDataTable types = new ClubCardTypesTableAdapter().GetDataById(clubCardTypeId);
            return types.Count > 0 ? types[0] : null;
        }

        /// <summary>
        /// The member price (CommonEnumerator.PriceType) the card type gives at the restaurant.
        /// </summary>
        public int GetMealClubPriceType(Guid clubCardTypeId)
        {
            return new V_ClubCardsTableAdapter().GetMealClubPriceType(clubCardTypeId);
        }
    }

    public class SavingAdjustment
    {
        /// <summary>
        /// The card's latest balance change for the bill, or null.
        /// </summary>
        public CRMBLLDataSet.V_ClubCardSavingLogsRow GetlastSavingLog(string billNo)
        {
            CRMBLLDataSet.V_ClubCardSavingLogsDataTable logs = new V_ClubCardSavingLogsTableAdapter().GetLastByConsumeNo(billNo);
            return logs.Count == 0 ? null : logs[0];
        }
    }

    public class ScoreAdjustment
    {
        /// <summary>
        /// Adds score (a negative one takes points back) to the card and logs why.
        /// </summary>
        public void AdjustScore(string clubCardNo, string billNo, decimal score, string reason)
        {
            new V_ClubCardsTableAdapter().AdjustScore(clubCardNo, billNo, score, reason);
        }
    }
}
