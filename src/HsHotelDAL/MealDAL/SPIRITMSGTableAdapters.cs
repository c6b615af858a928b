/*
 * Queues messages into SPIRITMSG_SEND with a send time and status, reads queued rows back by that
 * send time, and reads the results kept in SPIRITMSG_RESULT under a send's ID.
 */
using System;

namespace Obneza.HsHotelDAL.MealDAL.SPIRITMSGTableAdapters
{
    public class SPIRITMSG_SENDTableAdapter : TableAdapterBase
    {
        public int InsertSpiritMsg(string msg, DateTime sendTime, int status)
        {
            return Execute("insert into dbo.SPIRITMSG_SEND (MSG, SENDTIME, STATUS) values (@p0, @p1, @p2)", msg, sendTime, status);
        }

        public SPIRITMSG.SPIRITMSG_SENDDataTable GetSpiritMSGSend(DateTime sendTime)
        {
            // The send time must match exactly, so a caller needs the same DateTime that was
            // inserted; rows come in ID order.
            return GetData<SPIRITMSG.SPIRITMSG_SENDDataTable>("select * from dbo.SPIRITMSG_SEND where SENDTIME = @p0 order by ID", sendTime);
        }
    }

    public class SPIRITMSG_RESULTTableAdapter : TableAdapterBase
    {
        public SPIRITMSG.SPIRITMSG_RESULTDataTable GetResultMsg(int sendId)
        {
            return GetData<SPIRITMSG.SPIRITMSG_RESULTDataTable>("select * from dbo.SPIRITMSG_RESULT where SENDID = @p0 order by ID", sendId);
        }
    }
}
