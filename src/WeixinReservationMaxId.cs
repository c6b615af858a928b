using Obneza.HsHotelDAL.MealDAL.ChangedLogsTableAdapters;

// Minimal stand-ins for the chat-app reservation facade of issue 11 (WeixinReservation.cs and its
// IWeiXinReservation/DBWeiXinReservation), with only the MaxId that ChangedProcess.UploadImageData
// calls. Drop this file when WeixinReservation.cs comes into the build; its GetMaxId is the newest
// dish-picture change logged.
namespace Obneza.Meal
{
    public class WeixinReservation
    {
        IWeiXinReservation WXReservation = new DBWeiXinReservation();

        public int? MaxId(string Key)
        {
            return WXReservation.GetMaxId(Key);
        }
    }

    public interface IWeiXinReservation
    {
        int? GetMaxId(string key);
    }

    public class DBWeiXinReservation : IWeiXinReservation
    {
        public int? GetMaxId(string key)
        {
            return new DataChangedLogsTableAdapter().GetMaxImageId(key);
        }
    }
}
