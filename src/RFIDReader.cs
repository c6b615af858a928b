/*
 * Drives an RFID reader on a serial port to find which tagged plates are present, and maps each
 * plate ID to a food ID from a plate–food table. The first reader type is polled by a background
 * thread (Start, mReadRFID) or on demand (HandOperatedSelfReadRFID), with replies parsed by
 * ProcessReadRFIDData on the thread pool. The second type is sent commands by TheSecondReadRFID,
 * collects replies through the DataReceived event, and is parsed by SplitRFIDCardNum. All state is
 * static, so every instance shares one port, one buffer and one result set, published into
 * DicFoodAndPlate under RWLock.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Threading;
using Obneza.Meal;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.InterfaceDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// RFID读卡器时间触发类
    /// </summary>
    public class RFIDReader
    {
        #region  定义变量
        /// <summary>
        /// 是否开始读取ＲＦＩＤ
        /// </summary>
        public static bool StartRead = false;
        /// <summary>
        /// 是否关闭线程
        /// </summary>
        public static bool IsClosed = false;
        /// <summary>
        /// 读Com口是否出错
        /// </summary>
        public static bool ErrorState = false;
        /// <summary>
        /// 读Com口出错的消息
        /// </summary>
        public static string ErrorMessage = "";
        /// <summary>
        /// 定义一个公共字典变量菜和盘子
        /// </summary>
        public static Dictionary<string, Guid> DicFoodAndPlate = new Dictionary<string, Guid>();
        /// <summary>
        /// 定义读锁
        /// </summary>
        public static System.Threading.ReaderWriterLock RWLock = new System.Threading.ReaderWriterLock();
        /// <summary>
        /// 是否是新设计的读卡器
        /// </summary>
        public static bool IsNewDesign = false;
        /// <summary>
        /// 定义是不是手动读的标识
        /// </summary>
        private static bool IsHandRead = false;
        /// <summary>
        /// 使一个线程等待从另一个线程获得信号
        /// </summary>
        private static AutoResetEvent autoEvent = new AutoResetEvent(false);
        /// <summary>
        /// 大唐智讯RFID读卡器的读数据，单次读的指令
        /// </summary>
        private static byte[] byteDataGram = new byte[] { 0x05, 0x02, 0x02, 0xf0, 0xf1, 0x1C };
        /// <summary>
        /// 定义暂存大唐智讯的原始数据集合
        /// </summary>
        private static List<byte> buffer = new List<byte>(1024);
       
        /// <summary>
        /// 发送无线数据报
        /// </summary>
        private static string mReadRFIDData = string.Empty;

        /// <summary>
        /// 二代读写器当前需求
        /// </summary>
        private static StringBuilder builder = new StringBuilder();
        /// <summary>
        /// Plate-to-food lookup table used by both parsers. The string constructor fills it from
        /// the table adapter; otherwise it stays the empty table created here unless
        /// DtCorrelationFoodAndPlate is assigned.
        /// </summary>
        private static InterfaceDataSet.Meal_CorrelationFoodAndPlateDataTable dtCorrelationFoodAndPlate = new InterfaceDataSet.Meal_CorrelationFoodAndPlateDataTable();
        /// <summary>
        /// Holds the row from the latest lookup and is only read right after it is assigned.
        /// </summary>
        private static InterfaceDataSet.Meal_CorrelationFoodAndPlateRow rowCorrelationFoodAndPlate = null;
        /// <summary>
        /// Staging dictionary: the parsers fill it with plate ID to food ID, then copy it into
        /// DicFoodAndPlate under the writer lock and clear it. SplitRFIDCardNum returns this same
        /// instance, so its contents change on the next parse.
        /// </summary>
        private static Dictionary<string, Guid> mFoodAndPlate = new Dictionary<string, Guid>();

        /// <summary>
        /// 返回整个回复的
        /// </summary>
        private static string mAllReceiveInfo = "";
        /// <summary>
        /// 读取信息的时间
        /// </summary>
        private static DateTime mReceiveTime = DateTime.Now;
        /// <summary>
        /// 读取数据的线程对象
        /// </summary>
        private Thread threadReadRFId;
        /// <summary>
        /// 定义读写串口属性
        /// </summary>
        private static SerialPort serialPort;
        /// <summary>
        /// 读RFID读Com口
        /// </summary>
        private static string mReadCom = string.Empty;
        #endregion
       

        /// <summary>
        /// Replacing the table changes the lookups for all later parses in both reader paths.
        /// </summary>
        public static InterfaceDataSet.Meal_CorrelationFoodAndPlateDataTable DtCorrelationFoodAndPlate
        {
            get { return dtCorrelationFoodAndPlate; }
            set { dtCorrelationFoodAndPlate = value; }
        }

        public static string AllReceiveInfo
        {
            get { return mAllReceiveInfo; }
            set { mAllReceiveInfo = value; }
        }

        public static DateTime ReceiveTime
        {
            get { return mReceiveTime; }
            set { mReceiveTime = value; }
        }

        /// <summary>
        /// Port name used by both port-opening methods. With the parameterless constructor it has
        /// to be set before Start or TheSecondReadRFID, otherwise opening reports the not-set
        /// error.
        /// </summary>
        public static string ReadCom
        {
            set { mReadCom = value; }
            get { return mReadCom; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public RFIDReader()
        {
            // Leaves the lookup table and port name untouched, so ReadCom and, where lookups
            // matter, DtCorrelationFoodAndPlate must be set separately.
            IsNewDesign = true;
        }
        public RFIDReader(string ReadCom)
        {
            mReadCom = ReadCom;
            IsNewDesign = true;
            // Loads the whole plate–food table once as a DataTable snapshot. Later database
            // changes are not seen until the table is reloaded or replaced.
            dtCorrelationFoodAndPlate = new Meal_CorrelationFoodAndPlateTableAdapter().GetData();
        }
       
        public void Start()
        {
            try
            {
                // CreatSerialPort does not throw on a missing name or an open failure; it sets
                // ErrorState and ErrorMessage instead. The thread still starts, and every Write
                // then returns false until a port is open.
                CreatSerialPort();
                threadReadRFId = new Thread(new ThreadStart(mReadRFID));
                threadReadRFId.Start();
            }
            catch (Exception ex)
            {
                TxtLogs.Write("开启读RFID线程失败" + ex.Message, "Now:" + DateTime.Now.ToString("HH:mm:ss"));
            }
        }

        private void mReadRFID()
        {
            // Runs until IsClosed is set. Each cycle with StartRead true takes a 200 ms wait, then
            // the parse, then 800 ms, so about one command per second plus parse time.
            while (!IsClosed)
            {
                try
                {
                    if (StartRead)
                    {
                        if (IsOpen())
                        {
                            // Stale bytes from an earlier reply are dropped, so the parser only
                            // sees the answer to the command sent next.
                            serialPort.DiscardInBuffer();
                        }
                        if (Write(byteDataGram))
                        {
                            Thread.Sleep(200);
                            // Parsing runs on a pool thread while this thread blocks on autoEvent.
                            // ProcessReadRFIDData signals the event in its finally block, so this
                            // loop does not stay blocked after a failed parse.
                            ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessReadRFIDData), autoEvent);
                            autoEvent.WaitOne();
                        }
                        Thread.Sleep(800);
                    }
                    else
                    {
                        // While reading is off, any published result is cleared, so consumers do
                        // not keep seeing plates from the last active read.
                        if (DicFoodAndPlate.Count > 0)
                        {
                            RWLock.AcquireWriterLock(Timeout.Infinite);
                            try
                            {
                                DicFoodAndPlate.Clear();
                            }
                            finally
                            {
                                RWLock.ReleaseWriterLock();
                            }
                        }
                        Thread.Sleep(100);
                    }
                }
                catch (Exception ex)
                {
                    TxtLogs.Write("//向串口发送指令时出错" + ex.Message, "Now:" + DateTime.Now.ToString("HH:mm:ss"));
                }
            }

        }
        /// <summary>
        /// 处理读取无源RFID信号
        /// </summary>
        /// <param name="stateInfo"></param>
        private static void ProcessReadRFIDData(object stateInfo)
        {
            int dataLen = 0;
            byte[] data = null;
            int num = 0;
            string rfidNum = string.Empty; ;
            // Counts empty polls of the port. Each one waits 200 ms, so after 20 empty polls
            // (about 4 s) the published dictionary is cleared and the method ends.
            int nNumerOfDispose = 0;
                try
                {
                    while (nNumerOfDispose <= 20)
                    {
                        if (serialPort.BytesToRead > 0)
                        {
                            dataLen = serialPort.BytesToRead;
                            data = new byte[dataLen];
                            serialPort.Read(data, 0, dataLen);
                            buffer.AddRange(data);
                            // A reply must start with 0x02 and have 0xAA at index 2, and index 1
                            // gives the number of tags. The first chunk read is judged alone: if
                            // it fails either check, the buffer is cleared and the method returns,
                            // so a reply split over two reads is not joined.
                            if (buffer.Count >= 4 && buffer[0] == 0x02 && buffer[2] == 0xaa)
                            {
                                num = buffer[1];
                                // Each tag takes 20 bytes after the 3-byte header, plus at least
                                // one more byte. For 2 tags the buffer needs at least 3 + 40 + 1 =
                                // 44 bytes; with fewer, nothing is published and DicFoodAndPlate
                                // keeps its earlier contents.
                                if (buffer.Count < ((3 + (num * 20)) + 1))
                                {
                                    TxtLogs.Write("数据不够长跳出", "Now:" + DateTime.Now.ToString("HH:mm:ss"));
                                    buffer.Clear();
                                    mFoodAndPlate.Clear();
                                    break;
                                }
                                buffer.RemoveRange(0, 3);
                                for (int i = 0; i < num; i++)
                                {
                                    for (int j = 0; j < 20; j++)
                                    {
                                        builder.Append(buffer[(i * 20) + j].ToString("X2"));
                                    }
                                    // The 20 bytes give 40 hex characters, and the plate ID is the
                                    // first 16 of them, that is the first 8 bytes. A plate
                                    // reported twice in one reply is added only once.
                                    rfidNum = builder.ToString(0, 16);
                                    if (!mFoodAndPlate.ContainsKey(rfidNum))
                                    {
                                        rowCorrelationFoodAndPlate = dtCorrelationFoodAndPlate.GetFoodIdByPlateUId(rfidNum);
                                        if (rowCorrelationFoodAndPlate == null)
                                        {
                                            // Tags not found in the table are still reported, with
                                            // Guid.Empty as the food ID, so callers can tell an
                                            // unknown plate from no plate.
                                            mFoodAndPlate.Add(rfidNum, Guid.Empty);
                                        }
                                        else
                                        {
                                            mFoodAndPlate.Add(rfidNum, rowCorrelationFoodAndPlate.FoodId);
                                        }
                                    }
                                    // builder is shared static state and must be emptied before
                                    // the next tag. Otherwise ToString(0, 16) would keep returning
                                    // the first tag's ID.
                                    builder.Remove(0, builder.Length);
                                }
                                TxtLogs.Write("本次读取标签" + num.ToString(), "Now:" + DateTime.Now.ToString("HH:mm:ss"));
                                try
                                {
                                    // Waits at most 100 ms for the lock. On timeout the exception
                                    // is logged and nothing is published for this reply. The
                                    // release in finally is wrapped because ReleaseWriterLock
                                    // throws when the lock was never taken.
                                    RWLock.AcquireWriterLock(100);
                                    DicFoodAndPlate.Clear();
                                    // The dictionary is cleared first and refilled only if reading
                                    // is on or a manual read has happened. IsHandRead is set by
                                    // HandOperatedSelfReadRFID, and nothing in this class sets it
                                    // back to false.
                                    if (StartRead || IsHandRead)
                                    {
                                        foreach (KeyValuePair<string, Guid> keyOne in mFoodAndPlate)
                                        {
                                            DicFoodAndPlate.Add(keyOne.Key, keyOne.Value);
                                        }
                                    }
                                    buffer.Clear();
                                    mFoodAndPlate.Clear();
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    TxtLogs.Write("保存数据到字典中", ex.Message);
                                }
                                finally
                                {
                                    try
                                    {
                                        RWLock.ReleaseWriterLock();
                                    }
                                    catch (Exception)
                                    { }
                                }
                            }
                            else
                            {
                                // Bytes that do not start with the expected header are dropped as
                                // a whole, and the method ends without changing DicFoodAndPlate.
                                buffer.Clear();
                                mFoodAndPlate.Clear();
                                Thread.Sleep(200);
                                break;
                            }
                        }
                        else
                        {
                            buffer.Clear();
                            mFoodAndPlate.Clear();
                            Thread.Sleep(200);
                            nNumerOfDispose++;
                            // On the 20th empty poll the published result is cleared, so a reader
                            // that stops answering leaves an empty result rather than the last
                            // plates seen.
                            if (nNumerOfDispose == 20)
                            {
                                try
                                {
                                    RWLock.AcquireWriterLock(100);
                                    DicFoodAndPlate.Clear();
                                   
                                    break;
                                }
                                catch (Exception)
                                {
                                }
                                finally
                                {
                                    RWLock.ReleaseWriterLock();
                                }
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    TxtLogs.Write("处理大唐智讯读取数据的信息失败", ex.Message);
                }
                finally
                {
                  
                    // Releases the thread waiting in mReadRFID or HandOperatedSelfReadRFID whether
                    // the parse succeeded, found nothing or threw.
                    autoEvent.Set();
                }


           

        }

        /// <summary>
        /// 二代读写器读纯文本形式的rfid卡号
        /// </summary>
        public static String TheSecondReadRFID()
        {
            string Ret = String.Empty;
            // Starts from a new empty buffer and an empty mAllReceiveInfo, so everything collected
            // by Sp1_DataReceived belongs to this request only.
            buffer = buffer = new List<byte>(1024);
            try
            {
                mAllReceiveInfo=string.Empty;
                SecondCreatSerialPort();
                Thread.Sleep(50);
                // Three commands are written 50 ms apart, and the port is left open so replies
                // keep arriving through Sp1_DataReceived. SplitRFIDCardNum closes the port and
                // parses what was collected, so call it after the replies have had time to arrive.
                byte[] readData = new byte[] { 0x02, 0x05, 0x02, 0x05, 0x03 };
                Write(readData);
                Thread.Sleep(50);
                readData = new byte[] { 0x02, 0x05, 0x02, 0x05, 0x03 };
                Write(readData);
                Thread.Sleep(50);
                readData = new byte[] { 0x02, 0x05, 0x01, 0x05, 0x03 };
                Write(readData);
                Thread.Sleep(50);
            }
           catch (Exception ex)
            {
                // If opening or writing throws, the port is closed and the message is returned. An
                // empty return only means no exception reached here, not that the reader answered.
                Dispose();
                Ret = ex.Message;
            }
            return Ret; 
        }
        /// <summary>
        /// 关闭串口
        /// </summary>
        /// <returns></returns>
        public static bool Dispose()
        {
            // Returns false only when Close or Dispose throws. The field keeps the disposed
            // object, and the next open creates a new SerialPort.
            bool flag = true;
            if (serialPort != null)
            {
                if (serialPort.IsOpen)
                {
                    try
                    {
                        serialPort.Close();
                        serialPort.Dispose();
                    }
                    catch (Exception ex)
                    {
                        flag = false;
                    }
                }
                else
                {
                    try
                    {
                        serialPort.Dispose();
                    }
                    catch (Exception ex)
                    {
                        flag = false;
                    }
                }
            }
            return flag;
        }
        /// <summary>
        /// 接收读写器信息 二代迭起读写器处理方式
        /// </summary>
        private static void Sp1_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            // Stamps the time of every receive event, so ReceiveTime shows when the last chunk
            // arrived and a caller can tell when replies have stopped.
            mReceiveTime = DateTime.Now;
            int dataLen = 0;
            byte[] data = null;
           
            string str = "";
            try
            {
                if (serialPort.BytesToRead > 0)
                {
                    dataLen = serialPort.BytesToRead;
                    data = new byte[dataLen];
                    serialPort.Read(data, 0, dataLen);
                    buffer.AddRange(data);
                    // The whole buffer is re-encoded on each event, so mAllReceiveInfo holds every
                    // byte received since TheSecondReadRFID reset it. After chunks of 3 and 2
                    // bytes it is 10 hex characters, not just the last 4.
                    for (int i = 0; i < buffer.Count; i++)
                    {
                        str += buffer[i].ToString("X2");
                    }
                    mAllReceiveInfo = str;
                    TxtLogs.Write("二代读写器读标签", mAllReceiveInfo + "  Now:" + DateTime.Now.ToString("HH:mm:ss"));
                }

            }
            catch (Exception ex)
            {

                TxtLogs.Write("二代读写器读串口失败" + ex.Message, "Now:" + DateTime.Now.ToString("HH:mm:ss"));

            }
        }
        /// <summary>
        /// 二代读写器源码 
        /// </summary>
        private static void SecondCreatSerialPort()
        {

            if (string.IsNullOrEmpty(mReadCom))
            {
                ErrorState = true;
                throw new Exception("未设置智盘的Com口信息");
            }
            try
            {
                // Unlike CreatSerialPort, this opens at 115200 baud, attaches Sp1_DataReceived and
                // throws on failure. The handler is attached to a new SerialPort on each call, so
                // handlers do not pile up on one port.
                serialPort = new SerialPort();
                serialPort.PortName = mReadCom;
                serialPort.BaudRate = 115200;
                serialPort.DataBits = 8;
                serialPort.StopBits = System.IO.Ports.StopBits.One;
                serialPort.Parity = System.IO.Ports.Parity.None;
                serialPort.ReadTimeout = 4000;
                serialPort.WriteTimeout = 500;
                serialPort.DataReceived += new SerialDataReceivedEventHandler(Sp1_DataReceived);
                serialPort.Open();
                serialPort.DtrEnable = true;
                serialPort.RtsEnable = true;
            }
            catch (Exception ex)
            {
                ErrorState = true;
                throw new Exception("打开智盘Com口失败：" + ex.Message);
            }
        }
        /// <summary>
        /// 分解读写器读取到的带表头的rfid卡号并对其进行校验
        /// </summary>
        public static Dictionary<string,Guid> SplitRFIDCardNum(out string mEText)
        {
            // Closes the port first, so no more replies are added to mAllReceiveInfo while it is
            // being parsed.
            Dispose();
            mEText="";
            mFoodAndPlate.Clear();
            // An all-zero reply string is reported as a reader that is off or not connected, and
            // the result is empty.
            if(mAllReceiveInfo =="000000")
	        {
                mEText = "读卡器没有开机或者连接出错！";
                return mFoodAndPlate;
	        }
            // The hex string is split on "03020E0500". The text before the first occurrence is
            // skipped, and each later piece of at least 16 characters yields one plate ID from its
            // first 16 characters. For "XX03020E0500" + 18 characters + "03020E0500ABCD", only the
            // 18-character piece yields an ID. Without the sequence the result is empty.
            if(mAllReceiveInfo.Contains("03020E0500"))
            {
                mAllReceiveInfo = mAllReceiveInfo.Replace("03020E0500", "|");
                string[] CardNum = mAllReceiveInfo.Split('|');
                bool IsFirstRow = true;
                string RfidNum = "";
                foreach (string itemRow in CardNum)
                {
                    RfidNum = "";
                    if (IsFirstRow)
	                {
		                 IsFirstRow = false;
	                }
                    else if(itemRow.Length>=16)
                    {
                        RfidNum = itemRow.Substring(0, 16);
                        if (!mFoodAndPlate.ContainsKey(RfidNum))
                        {
                            rowCorrelationFoodAndPlate = dtCorrelationFoodAndPlate.GetFoodIdByPlateUId(RfidNum);
                            if (rowCorrelationFoodAndPlate == null)
                            {
                                mFoodAndPlate.Add(RfidNum, Guid.Empty);
                            }
                            else
                            {
                                mFoodAndPlate.Add(RfidNum, rowCorrelationFoodAndPlate.FoodId);
                            }
                        }
                    
                    }
                }
            }
            // The result is not copied into DicFoodAndPlate. Callers get the shared staging
            // instance itself, which the next parse clears.
            return mFoodAndPlate;
        }


        #region 非线程线程处理方式 大唐智讯
        /// <summary>
        /// 读取RFID数据
        /// </summary>
        private void mReadRFIDOld()
        {
            int dataLen = 0;
            byte[] data = null;
            int num = 0;
            string rfidNum = string.Empty;
            // doReTime starts above 4 and counts loop passes, and it is reset after each poll.
            // Later polls therefore happen only once it exceeds 4 again, on every fifth 240 ms
            // pass, about every 1.2 s.
            int doReTime = 5;//计算包含相关行为的周期次数用来检查当前标签的有效性
            int nNumerOfDispose = 0;
            bool isStartRead = false;//判断在读标签时是否存在从有读标签到停止读标签阶段
            while (!IsClosed)
            {
                doReTime++;
                if (StartRead)
                {
                    if (!isStartRead || doReTime > 4)
                    {
                        if (IsOpen())
                        {
                            if (Write(byteDataGram))
                            {
                                Thread.Sleep(240);
                                if (serialPort.BytesToRead > 0)
                                {
                                    dataLen = serialPort.BytesToRead;
                                    data = new byte[dataLen];
                                    serialPort.Read(data, 0, dataLen);
                                    buffer.AddRange(data);
                                    // At least 24 bytes are needed, the size of a reply holding
                                    // one tag (3 header bytes + 20 + 1).
                                    while (buffer.Count >= 24)
                                    {
                                        if (buffer[0] == 0x02 && buffer[2] == 0xaa)
                                        {
                                            num = buffer[1];
                                            if (buffer.Count < ((3 + (num * 20)) + 1))
                                            {
                                                TxtLogs.Write("数据不够长跳出", "Now:" + DateTime.Now.ToString("HH:mm:ss"));
                                                buffer.Clear();
                                                break;
                                            }

                                            buffer.RemoveRange(0, 3);
                                            for (int i = 0; i < num; i++)
                                            {
                                                for (int j = 0; j < 20; j++)
                                                {
                                                    builder.Append(buffer[(i * 20) + j].ToString("X2"));
                                                }

                                                rfidNum = builder.ToString(0, 16);

                                                if (!mFoodAndPlate.ContainsKey(rfidNum))
                                                {
                                                    rowCorrelationFoodAndPlate = dtCorrelationFoodAndPlate.GetFoodIdByPlateUId(rfidNum);

                                                    if (rowCorrelationFoodAndPlate == null)
                                                    {
                                                        mFoodAndPlate.Add(rfidNum, Guid.Empty);
                                                    }
                                                    else
                                                    {
                                                        mFoodAndPlate.Add(rfidNum, rowCorrelationFoodAndPlate.FoodId);
                                                    }
                                                }

                                                builder.Remove(0, builder.Length);
                                            }
                                            TxtLogs.Write("本次读取标签" + num.ToString(), "Now:" + DateTime.Now.ToString("HH:mm:ss"));
                                            //锁起来做数据操作
                                            try
                                            {
                                                RWLock.AcquireWriterLock(100);
                                                DicFoodAndPlate.Clear();
                                                foreach (KeyValuePair<string, Guid> keyOne in mFoodAndPlate)
                                                {
                                                    DicFoodAndPlate.Add(keyOne.Key, keyOne.Value);
                                                }
                                                buffer.Clear();
                                                mFoodAndPlate.Clear();
                                            }
                                            catch (Exception ex)
                                            {
                                                TxtLogs.Write("保存数据到字典中", ex.Message);
                                            }
                                            finally
                                            {
                                                try
                                                {
                                                    RWLock.ReleaseWriterLock();
                                                }
                                                catch (Exception)
                                                { }

                                            }
                                        }
                                        else
                                        {
                                            // On a header mismatch, one byte is dropped and the
                                            // header is looked for again. After more than 20 drops
                                            // the buffer is emptied and the counter restarts. The
                                            // counter is not reset by a successful parse, so drops
                                            // add up across polls.
                                            if (nNumerOfDispose > 20)
                                            {
                                                buffer.Clear();
                                                nNumerOfDispose = 0;

                                            }
                                            else
                                            {
                                                nNumerOfDispose++;

                                                buffer.RemoveAt(0);

                                                TxtLogs.Write("发生粘包", "第" + nNumerOfDispose + "次处理，时间:" + DateTime.Now.ToString("HH:mm:ss"));

                                            }
                                        }

                                    }
                                }
                                else
                                {

                                    // When no bytes arrive after the command, the published result
                                    // and staging data are cleared under the lock.
                                    TxtLogs.Write("未能从串口中读到数据", "时间：" + DateTime.Now.ToString("HH:mm:ss"));

                                    try
                                    {
                                        RWLock.AcquireWriterLock(100);
                                        DicFoodAndPlate.Clear();
                                        buffer.Clear();//清空以防发生粘包
                                        mFoodAndPlate.Clear();
                                    }
                                    catch (Exception ex)
                                    {
                                        TxtLogs.Write("清空字典表中的读取信息", "时间：" + DateTime.Now.ToString("HH:mm:ss"));
                                    }
                                    finally
                                    {
                                        RWLock.ReleaseWriterLock();
                                    }
                                }

                            }
                            // Set after any attempt on an open port, even if Write failed, so the
                            // next poll waits for doReTime to pass 4.
                            isStartRead = true;
                            doReTime = 0;
                            Thread.Sleep(240);
                            continue;
                        }
                    }
                }
                if (doReTime > 10)
                {
                    doReTime = 0;
                }
                if (!StartRead)
                {
                    //防止在启动这个功能的时候智盘无信号读入一次形成误读情况
                    if (isStartRead)
                    {
                        // When StartRead turns off after a read phase, results are cleared once.
                        // isStartRead is reset so that the next read phase polls on its first
                        // pass.
                        try
                        {
                            isStartRead = false;
                            DicFoodAndPlate.Clear();
                            buffer.Clear();
                            mFoodAndPlate.Clear();
                        }
                        catch
                        {
                        }
                    }
                }

                Thread.Sleep(240);
            }
        }
        /// <summary>
        /// 创建服务端监听器
        /// </summary>
        private static void CreatSerialPort()
        {
            try
            {
                // Errors are recorded in ErrorState and ErrorMessage instead of being thrown, so
                // callers check IsOpen or those fields. A missing port name returns before any
                // SerialPort is created, leaving any earlier one in place.
                if (string.IsNullOrEmpty(mReadCom))
                {
                    ErrorState = true;
                    ErrorMessage = "未设置智盘的Com口信息";
                    return;
                }
                serialPort = new SerialPort();
                serialPort.PortName = mReadCom;
                // This reader type runs at 57600 baud and the second type at 115200. Both use 8
                // data bits, no parity and one stop bit.
                serialPort.BaudRate = 57600;
                serialPort.DataBits = 8;
                serialPort.StopBits = System.IO.Ports.StopBits.One;
                serialPort.Parity = System.IO.Ports.Parity.None;
                serialPort.ReadTimeout = 4000;
                serialPort.WriteTimeout = 500;
                serialPort.Open();
                serialPort.DtrEnable = true;
                serialPort.RtsEnable = true;
            }
            catch (Exception ex)
            {
                ErrorState = true;
                ErrorMessage = "打开智盘Com口失败：" + ex.Message;
            }
        }

        /// <summary>
        /// 判断串口是否已经开启
        /// </summary>
        /// <returns></returns>
        private static bool IsOpen()
        {
            bool flag = false;
            // False both when no port was ever created and when the port is closed or failed to
            // open.
            if (serialPort != null && serialPort.IsOpen)
            {
                flag = true;
            }
            else
            {
                flag = false;
            }
            return flag;
        }
        /// <summary>
        /// 发送数据报到设备
        /// </summary>
        /// <param name="bdata"></param>
        /// <returns></returns>
        private static bool Write(byte[] bdata)
        {
            try
            {
                if (IsOpen())
                {
                    // An exception here sets ErrorState and ErrorMessage and returns false. A
                    // closed port also returns false, but without setting them.
                    serialPort.Write(bdata, 0, bdata.Length);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ErrorState = true;
                ErrorMessage = "向智盘发送指令时出错：" + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// 手动触发去读取ＲＦＩＤ大唐智讯读卡器
        /// </summary>
        public static bool HandOperatedSelfReadRFID(out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                // Opens the port on demand. If it is already open, unread bytes are dropped so the
                // parse only sees the reply to this command. If opening fails, Write returns false
                // and the caller gets the connection message.
                if (!IsOpen())
                {
                    CreatSerialPort();
                }
                //清空之前的响应
                else
                {
                    serialPort.DiscardInBuffer();
                }
                if (Write(byteDataGram))
                {
                    Thread.Sleep(200);
                    // Setting IsHandRead lets the parse publish even when StartRead is false. The
                    // method returns true once the parse has finished, whether or not any tag was
                    // found, and the plates are then read through CopyVariableDicFoodAndPlate.
                    IsHandRead = true;
                    ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessReadRFIDData), autoEvent);
                    autoEvent.WaitOne();
                    return true;
                }
                else
                {
                    errorMessage="像智盘发送指令失败：请检查串口线连接是否正常。";
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorMessage = "获取智盘信息失败：" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Two uppercase hex digits per byte, so {0x0A, 0xFF} gives "0AFF". A null array gives an
        /// empty string.
        /// </summary>
        private string byteToHexStr(byte[] bytes)
        {
            string returnStr = "";
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    returnStr += bytes[i].ToString("X2");
                }
            }
            return returnStr;
        }
        #endregion

        /// <summary>
        /// Copies DicFoodAndPlate under a reader lock, so callers can enumerate the copy while the
        /// parsers keep replacing the original. It waits with no time limit.
        /// </summary>
        public static Dictionary<string, Guid> CopyVariableDicFoodAndPlate()
        {
            Dictionary<string, Guid> mDic;
            RWLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                mDic = new Dictionary<string, Guid>(DicFoodAndPlate);
            }
            finally
            {
                RWLock.ReleaseReaderLock();
            }
            return mDic;

        }

        /// <summary>
        /// 执行一次复制打印菜品记录
        /// </summary>
        public static Dictionary<string, Guid> CopyVariableDicFoodAndPlate(Dictionary<string, Guid> mDic)
        {
            // Copies the given dictionary without taking RWLock, so it is a plain copy of whatever
            // the caller passes. A null argument throws.
            return new Dictionary<string, Guid>(mDic);

        }
    }
}
