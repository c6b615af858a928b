/*
 * Sends a lock message through database tables and waits for the reply. The message is inserted as
 * a row stamped with the server time. That row is read back by its time to get its ID, and a
 * result table is then polled for a reply with that ID. AskQuestion hands the text to sendmessage
 * through the instance field strAskMessage and reads the outcome back from strRecieveMessage and
 * isReceiveError. Errors come back as text in the reply string instead of being thrown.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.SPIRITMSGTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// 精伦门锁通讯类
    /// </summary>
    public class SpiritUDPMessage
    {
        private SpiritBaseInfo mspiritBaseInfo;
        /// <summary>
        /// 设置门锁信
        /// </summary>
        public SpiritBaseInfo spiritBaseInfo
        {
            get { return mspiritBaseInfo; }
            set { mspiritBaseInfo = value; }
        }
       
        /// <summary>
        /// 是否需要线程收发消息
        /// </summary>
        private bool receiveThreadIsToRun = true;//是否需要线程收发消息
        //UDP传输协议
        /// <summary>
        /// UDP传输协议 发送
        /// </summary>
        private UdpClient udpClient;
        /// <summary>
        /// UDP传输协议 接受
        /// </summary>
        private UdpClient udpReceiver;

        /// <summary>
        /// 接受消息Thread
        /// </summary>
        private Thread receiveThread;
        /// <summary>
        /// 发送消息
        /// </summary>
        private string strAskMessage = string.Empty;
        /// <summary>
        /// 接受的消息
        /// </summary>
        private string strRecieveMessage = string.Empty;
        /// <summary>
        /// 是否接收不到消息
        /// </summary>
        private bool isReceiveError = true;
        /// <summary>
        /// 向服务发送；消息并得到答复
        /// </summary>
        /// <param name="strMessage">发送的消息</param>
        /// <param name="isSucces"></param>
        /// <returns></returns>
        public string AskQuestion(string strMessage, out bool isSucces)
        {
            // An out parameter must be assigned before the method returns, so it starts as false.
            isSucces = false;
            // sendmessage takes no arguments and reads the outgoing text from this field.
            strAskMessage = strMessage;
            sendmessage();
            // Succeeds once a reply row has been read (the flag is cleared only then).
            isSucces = !isReceiveError;
            return strRecieveMessage;

        }
        /// <summary>
        /// 发送消息
        /// </summary>
        private void sendmessage()
        {
            try
            {
                SPIRITMSG_SENDTableAdapter msgSendDITableAdapter = new SPIRITMSG_SENDTableAdapter();
                SPIRITMSG_RESULTTableAdapter msgResultTableAdapter = new SPIRITMSG_RESULTTableAdapter();
                SPIRITMSG.SPIRITMSG_SENDDataTable msgSendDataTable = new SPIRITMSG.SPIRITMSG_SENDDataTable();

                SPIRITMSG.SPIRITMSG_SENDRow msgSpiritSendRow = msgSendDataTable.NewSPIRITMSG_SENDRow();
                SPIRITMSG.SPIRITMSG_RESULTDataTable msgSpiritResultDataTable = new SPIRITMSG.SPIRITMSG_RESULTDataTable();

                // The same server time is written into the new row and then used as the key to
                // find that row again, which is how its ID is obtained.
                DateTime sendTime = HsHotelEnvironment.GetServerDatetime();
                msgSendDataTable = null;

                // The insert returns the number of affected rows, and any value other than 1 is
                // reported as a save failure.
                int result = msgSendDITableAdapter.InsertSpiritMsg(strAskMessage, sendTime, 0);
                //返回失败
                if (result != 1)
                {
                    strRecieveMessage = "保存信息出错";
                    return;
                }
                //成功的返回消息
                msgSendDataTable = msgSendDITableAdapter.GetSpiritMSGSend(sendTime);
                //获取发送的流水ID
                if (msgSendDataTable.Rows.Count > 0)
                {

                    // If several rows share the send time, the first one returned supplies the ID.
                    msgSpiritSendRow = (SPIRITMSG.SPIRITMSG_SENDRow)msgSendDataTable.Rows[0];
                    // Polls at most 8 times with a 500 ms sleep before each query, so it waits
                    // about 4 seconds at most before giving up.
                    for (int i = 0; i < 8; i++)
                    {
                        //每次500毫秒
                        System.Threading.Thread.Sleep(500);
                        msgSpiritResultDataTable = msgResultTableAdapter.GetResultMsg(msgSpiritSendRow.ID);
                        if (msgSpiritResultDataTable.Rows.Count > 0)
                        {
                            break;
                        }

                    }
                    // An empty result after the loop means no reply arrived within the polling
                    // window.
                    if (msgSpiritResultDataTable.Rows.Count < 1)
                    {
                        strRecieveMessage = "未获取到返回信息，请检查接口程序是否开启";
                        return;
                    }
                    SPIRITMSG.SPIRITMSG_RESULTRow msgResultRow = (SPIRITMSG.SPIRITMSG_RESULTRow)msgSpiritResultDataTable.Rows[0];
                    // The reply is the XML column of the first matching result row.
                    strRecieveMessage = msgResultRow.XML;
                }
                else
                {
                    strRecieveMessage = "发送询问信息出错";
                    return;
                }
                // Only reached after a reply has been read, because each early return skips it.
                isReceiveError = false;
            }
            catch (Exception ex)
            {
                // The exception text becomes the reply, and the error flag keeps whatever value it
                // already had.
                strRecieveMessage = ex.ToString();
            }

        }
    }
}
