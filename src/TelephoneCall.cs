/*
 * Passes telephone call reply-flag updates and date-based queries straight to DBTelephoneCall,
 * returning its int results and Meal_TelephoneCall tables unchanged. Each method creates its own
 * DBTelephoneCall, so nothing is shared between calls.
 */
using System;
using Obneza.Generic;
using Obneza.HsHotelDAL.MealDAL.MealReservedDataSetTableAdapters;

namespace Obneza.Meal
{
    public class TelephoneCall
    {
        public int UpdateIsReply(bool IsReply, Guid Id)
        {
            DBTelephoneCall dbTelephoneCall = new DBTelephoneCall();
            return dbTelephoneCall.Update(IsReply, Id);
        }

        public int UpdateCustomerIdAndIsReply(bool IsReply, Guid CustomerId, Guid Id)
        {
            DBTelephoneCall dbTelephoneCall = new DBTelephoneCall();
            // CustomerId sits between the flag and the record Id, the order this Update overload
            // takes.
            return dbTelephoneCall.Update(IsReply, CustomerId, Id);
        }

        public Obneza.HsHotelDAL.MealDAL.MealReservedDataSet.Meal_TelephoneCallDataTable GetDataByCurDate()
        {
            DBTelephoneCall dbTelephoneCall = new DBTelephoneCall();
            return dbTelephoneCall.Get();
        }

        public Obneza.HsHotelDAL.MealDAL.MealReservedDataSet.Meal_TelephoneCallDataTable GetDataByDateAndIsReply(DateTime beginTime, DateTime endTime, Boolean isReply)
        {
            DBTelephoneCall dbTelephoneCall = new DBTelephoneCall();
            // Both bounds and the flag pass through unchecked; a begin time after the end time is
            // not rejected here.
            return dbTelephoneCall.Get(beginTime, endTime, isReply);
        }

        public Obneza.HsHotelDAL.MealDAL.MealReservedDataSet.Meal_TelephoneCallDataTable GetDataByDate(DateTime beginTime, DateTime endTime)
        {
            DBTelephoneCall dbTelephoneCall = new DBTelephoneCall();
            return dbTelephoneCall.Get(beginTime, endTime);
        }
    }
}
