using System;
using Npgsql;

namespace Obneza.HsHotelDAL.MealDAL.WeixinReservedTableAdapters
{
    /// <summary>
    /// The run claims that let one station of several run a background job (Meal_WXThreadRunTime:
    /// one row per job id, with the time its runner last reported).
    /// </summary>
    public class Meal_WXCaptainsOrdersTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The runner reports that it still runs the job.
        /// </summary>
        public int UpdateRunTime(int id)
        {
            return Execute("update dbo.Meal_WXThreadRunTime set RunTime = localtimestamp where Id = @p0", id);
        }

        /// <summary>
        /// The job's last report time, and whether it is older than the given seconds (then the
        /// job may be taken over); a job not seen before is free.
        /// </summary>
        public void Meal_CheckWeiXinThreadRunTime(int id, int seconds, ref DateTime? runTime, ref bool? isNeedCompete)
        {
            using (NpgsqlConnection connection = OpenConnection())
            {
                CreateCommand(connection, "insert into dbo.Meal_WXThreadRunTime (Id, RunTime) values (@p0, '2000-01-01') on conflict (Id) do nothing", new object[] { id }).ExecuteNonQuery();
                using (NpgsqlDataReader reader = CreateCommand(connection, "select RunTime, RunTime < localtimestamp - make_interval(secs => @p1) from dbo.Meal_WXThreadRunTime where Id = @p0", new object[] { id, seconds }).ExecuteReader())
                {
                    reader.Read();
                    runTime = reader.GetDateTime(0);
                    isNeedCompete = reader.GetBoolean(1);
                }
            }
        }

        /// <summary>
        /// Takes the job over, if its report time is still the one read: no other station took
        /// it in between.
        /// </summary>
        public void Meal_UpdateWeiXinThreadRunTime(int id, DateTime? runTime, ref bool? isSuccess)
        {
            isSuccess = Execute("update dbo.Meal_WXThreadRunTime set RunTime = localtimestamp where Id = @p0 and RunTime = @p1", id, runTime) == 1;
        }
    }

    /// <summary>
    /// Booking requests from the chat app; RequestStatus 1 requested, 2 booked, 4 cancel requested.
    /// </summary>
    public class Meal_WXReservationFoodsTableAdapter : TableAdapterBase
    {
        public WeixinReserved.Meal_WXReservationFoodsDataTable GetData()
        {
            return GetData<WeixinReserved.Meal_WXReservationFoodsDataTable>("select * from dbo.Meal_WXReservationFoods order by RequestTime");
        }

        public WeixinReserved.Meal_WXReservationFoodsDataTable GetDataByRequestStatus(byte requestStatus)
        {
            return GetData<WeixinReserved.Meal_WXReservationFoodsDataTable>("select * from dbo.Meal_WXReservationFoods where RequestStatus = @p0 order by RequestTime", (short)requestStatus);
        }

        public WeixinReserved.Meal_WXReservationFoodsDataTable GetRequestsSince(DateTime runTime)
        {
            return GetData<WeixinReserved.Meal_WXReservationFoodsDataTable>("select * from dbo.Meal_WXReservationFoods where RequestStatus = 1 and RequestTime >= @p0 order by RequestTime", runTime);
        }

        public WeixinReserved.Meal_WXReservationFoodsDataTable GetDataByReservedOrderId(Guid reservedOrderId)
        {
            return GetData<WeixinReserved.Meal_WXReservationFoodsDataTable>("select * from dbo.Meal_WXReservationFoods where ReservedOrderId = @p0", reservedOrderId);
        }

        public int Update(WeixinReserved.Meal_WXReservationFoodsDataTable table)
        {
            return Update(table, "Meal_WXReservationFoods");
        }

        /// <summary>
        /// The id after the newest logged image change of the business (key), from its view
        /// V_{key}_ImageChangedLogs; the callers take the changes below it.
        /// </summary>
        public int? GetMaxId(string key)
        {
            object value = Scalar("select max(Id) + 1 from dbo.V_" + key + "_ImageChangedLogs");
            return value == null ? (int?)null : Convert.ToInt32(value);
        }
    }

    public class ClubCardInfoTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The member card with its customer and company.
        /// </summary>
        public WeixinReserved.ClubCardInfoDataTable GetData(string clubCardNo)
        {
            return GetData<WeixinReserved.ClubCardInfoDataTable>("select * from dbo.ClubCardInfo where ClubCardNo = @p0", clubCardNo);
        }
    }
}
