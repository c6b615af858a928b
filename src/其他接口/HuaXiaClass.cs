/*
 * Runs a card-payment exchange over a serial port. OpenPort must be called first, because Write
 * and ReturnMoney send nothing while the port is closed. Each request is a fixed-length frame:
 * STX, a two-character command, a four-character length field, a right-aligned data field, 80
 * spaces, ETX, and an XOR check byte. Before each send, ReturnClassHuaXia is replaced with an
 * empty result object. The DataReceived handler gathers bytes in a static buffer until a frame
 * ends in ETX plus one byte, then parses it into that object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Windows.Forms;

namespace Obneza.Meal.其他接口
{
    public class HuaXiaClass
    {
        private SerialPort serialPort;

        /// <summary>
        /// 想要发送的数据内容 STX CMD LEN DATA（各种付款情况不一样） ETX  CRC
        /// </summary>
        //01 先付 
        //02 后付
        //03 撤消上次支付操作
        //04 撤消指定支付操作
        //00 测试通信
        //分别是  1， 2，4，12，80，1，1（校验码-这个需要运算的）；其中加起来的长度是101个。
        private byte[] packageSTX = new byte[1] { 0x02 };
        /// <summary>
        /// These header and data arrays are fields that are refilled on each send, so their
        /// contents carry over between calls.
        /// </summary>
        private byte[] packageCMD = new byte[2];
        private byte[] packageLEN = new byte[4];
        private byte[] packageMoney = new byte[12];
        private byte[] packageSpace80 = new byte[80];
        private byte[] packageETX = new byte[1] { 0x03 };
        private byte[] packageCRC = new byte[1];

        private HuaXIaReturnClass mreturnClassHuaXia = new HuaXIaReturnClass();
        public HuaXIaReturnClass ReturnClassHuaXia
        {
            get { return mreturnClassHuaXia; }
            set { mreturnClassHuaXia = value; }
        }
        /// <summary>
        /// Baud rate; it is read only when OpenPort creates the port.
        /// </summary>
        private int mBound = 19200;

        public int Bound // eg:19200
        {
            get { return mBound; }
            set { mBound = value; }
        }
        private string mCom = "COM1";

        public string Com  //eg:"COM2"
        {
            get { return mCom; }
            set { mCom = value; }
        }

        private string mAllReceiveInfo = "";

        /// <summary>
        /// 连接串口
        /// </summary>
        /// <returns>串口是否已开启</returns>
        public bool OpenPort()
        {
            // If the port is already open, it returns true without applying any Bound or Com
            // changes. Otherwise it builds a new port with 8 data bits, one stop bit and no
            // parity, a 4000 ms read timeout and a 500 ms write timeout. It attaches the receive
            // handler before opening, and sets RTS and DTR after opening. An exception while
            // opening goes to the caller.
            bool portIsOpened = false;
            if (serialPort != null && serialPort.IsOpen == true)
            {
                portIsOpened = true;// 串口已经开启
            }
            else
            {

                try
                {
                    if (serialPort != null && serialPort.IsOpen == true)
                    {
                        serialPort.Close();
                    }
                    serialPort = new SerialPort(mCom);
                    serialPort.BaudRate = mBound;
                    serialPort.DataBits = 8;
                    serialPort.StopBits = StopBits.One;
                    serialPort.Parity = Parity.None;// 不存在较验位
                    serialPort.ReadTimeout = 4000;
                    serialPort.WriteTimeout = 500;
                    serialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
                    serialPort.Open();
                    serialPort.RtsEnable = true;
                    serialPort.DtrEnable = true;
                    portIsOpened = true;
                }
                catch (Exception ex)
                {
                    throw ex;
                }


            }
            return portIsOpened;

        }

        private string returnComstring = "";

        /// <summary>
        /// 串口接收的数据 
        /// </summary>
        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
           
            // The serial port raises this event on a background thread. The buffer is static, so
            // all instances share it.
            mReceiveTime = DateTime.Now;
            int numBytes = 0;
            Byte[] bytesReceived = null;
            try
            {
                if (serialPort.BytesToRead > 0)
                {
                    numBytes = serialPort.BytesToRead;
                    bytesReceived = new Byte[numBytes];
                    serialPort.Read(bytesReceived, 0, numBytes);
                    
                    buffer.AddRange(bytesReceived);
                    int stxIndex = buffer.IndexOf((byte)0x02);
                    // Drops everything before the first STX, or the whole buffer if there is no
                    // STX, so a new frame always starts at index 0.
                    buffer.RemoveRange(0, stxIndex < 0 ? buffer.Count : stxIndex);
                    // A frame is complete when ETX is the second-to-last byte, with the last byte
                    // being the check byte, which is not verified. A frame that arrives split
                    // across events waits in the buffer until then.
                    if(buffer.Count > 1 && buffer[0] == 0x02 && buffer[buffer.Count - 2] == 0x03)
                    {
                        bytesReceived = new byte[buffer.Count];

                        for (int i = 0; i < buffer.Count; i++)
                        {
                            bytesReceived[i] = buffer[i];
                        }
                        buffer.Clear();
                        // The bytes are decoded with the system's default code page and trimmed
                        // before parsing. Any exception, including from a reply that is too short
                        // to parse, is dropped by the empty catch.
                        string returnComstring = Encoding.Default.GetString(bytesReceived);

                        mreturnClassHuaXia.ResolveRetrunMessage(returnComstring.Trim());
                        returnComstring = "";
                        buffer.Clear();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private static DateTime mReceiveTime = System.DateTime.Now;

        private static List<byte> buffer = new List<byte>(1024);


        /// <summary>
        /// 华夏通用卡——串口通信关闭
        /// </summary>
        public void closePort()
        {
            // Closes the port only if it is open. The handler stays attached to that port object.
            if (serialPort != null && serialPort.IsOpen == true)
            {
                serialPort.Close();
            }
        }
        /// <summary>
        /// 按不同的付款方式发送数据 
        /// </summary>
        /// <param name="PayType">付款方式</param>
        /// <param name="Money">金额</param>
        public void Write(string PayType,string Money)
        {


            // Pay codes "01" and "02" build the same frame: the code, length "0092", and the
            // amount right-aligned and zero-padded to 12 digits. For example, "1500" becomes
            // "000000001500". Errors are shown in a message box instead of being thrown.
            if (serialPort != null && serialPort.IsOpen == true)
            {
                try
                {
                    CreateBtyeArray("", packageSpace80, 80, " ");
                    switch (PayType)
                    {
                        case "01":
                            CreateBtyeArray(PayType, packageCMD, 2, "");
                            CreateBtyeArray("92", packageLEN, 4, "0");
                            CreateBtyeArray(Money, packageMoney, 12, "0");
                            CreateBtyeArray("", packageSpace80, 80, " ");
                            break;
                        case "02":
                            CreateBtyeArray(PayType, packageCMD, 2, "");
                            CreateBtyeArray("92", packageLEN, 4, "0");
                            CreateBtyeArray(Money, packageMoney, 12, "0");
                            CreateBtyeArray("", packageSpace80, 80, " ");
                            break;
                    }
                    // The final +1 leaves the last byte free for the check value.
                    int arrayLength = packageSTX.Length + packageCMD.Length + packageLEN.Length + packageMoney.Length + packageSpace80.Length + packageETX.Length + 1;
                    package = new byte[arrayLength];// 存放以上所有数据的数组
                    packageSTX.CopyTo(package, 0);
                    packageCMD.CopyTo(package, packageSTX.Length);
                    packageLEN.CopyTo(package, (packageSTX.Length + packageCMD.Length));
                    packageMoney.CopyTo(package, (packageSTX.Length + packageCMD.Length + packageLEN.Length));
                    packageSpace80.CopyTo(package, (packageSTX.Length + packageCMD.Length + packageLEN.Length + packageMoney.Length));
                    packageETX.CopyTo(package, (packageSTX.Length + packageCMD.Length + packageLEN.Length + packageMoney.Length + packageSpace80.Length));
                    // The check byte is the XOR of every byte except itself, STX and ETX included.
                    byte xorresult = packageSTX[0];
                    for (int i = 1; i < package.Length - 1; i++)
                    {
                        xorresult ^= package[i];
                    }
                    package[package.Length - 1] = Convert.ToByte(xorresult);
                    returnComstring = "";
                    // The old result object is replaced before sending, so a caller holding the
                    // previous ReturnClassHuaXia will not see the reply.
                    mreturnClassHuaXia = new HuaXIaReturnClass();
                    serialPort.Write(package, 0, package.Length);//将数组发出去
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Writes the input right-aligned into the array, one byte per character. If the input is
        /// shorter, the array is first filled entirely with spaces when FillChar is " ", and with
        /// '0' (48) otherwise. Input of exactly the array's length is copied unchanged. Longer
        /// input gives a negative index and throws, and a character above 255 makes Convert.ToByte
        /// throw.
        /// </summary>
        public void CreateBtyeArray(string input, byte[] byteArray, int byteArrayLen, string FillChar)
        {
            char[] InputChar = input.ToCharArray();
            if (InputChar.Length < byteArray.Length)
            {
                if (FillChar == " ")
                {
                    for (int i = 0; i < byteArray.Length; i++)
                    {
                        byteArray[i] = Convert.ToByte(32);//空号的ASCII码值
                    }

                    for (int i = 0; i < byteArray.Length; i++)
                    {
                        byteArray[i] = Convert.ToByte(byteArray[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < byteArray.Length; i++)
                    {
                        byteArray[i] = Convert.ToByte(48);//"0":的ASCII码值
                        byteArray[i] = Convert.ToByte(byteArray[i]);
                    }
                }
            }

            for (int i = 0; i < InputChar.Length; i++)
            {
                int tempIN = Convert.ToInt32(InputChar[i]);
                byteArray[i + (byteArray.Length - InputChar.Length)] = Convert.ToByte(tempIN);
            }
        }

        /// <summary>
        /// For "03", it sends the bill number right-aligned and space-padded into 32 bytes, with
        /// length "0112". The frame is 1+2+4+32+80+1+1 = 121 bytes, using the same XOR check as
        /// Write.
        /// </summary>
        public void ReturnMoney(string PayType, string billno)
        {
            if (serialPort != null && serialPort.IsOpen == true)
            {
                try
                {
                    CreateBtyeArray("", packageSpace80, 80, " ");
                    switch (PayType)
                    {
                        case "03":
                            CreateBtyeArray(PayType, packageCMD, 2, "");
                            CreateBtyeArray("112", packageLEN, 4, "0");
                            CreateBtyeArray(billno, packageReturnMoney, 32, " ");
                            CreateBtyeArray("", packageSpace80, 80, " ");
                            break;
                        case "04":
                            break;
                    }
                    int arrayLength = packageSTX.Length + packageCMD.Length + packageLEN.Length + packageReturnMoney.Length + packageSpace80.Length + packageETX.Length + 1;
                    package = new byte[arrayLength];// 存放以上所有数据的数组
                    packageSTX.CopyTo(package, 0);
                    packageCMD.CopyTo(package, packageSTX.Length);
                    packageLEN.CopyTo(package, (packageSTX.Length + packageCMD.Length));
                    packageReturnMoney.CopyTo(package, (packageSTX.Length + packageCMD.Length + packageLEN.Length));
                    packageSpace80.CopyTo(package, (packageSTX.Length + packageCMD.Length + packageLEN.Length + packageReturnMoney.Length));
                    packageETX.CopyTo(package, (packageSTX.Length + packageCMD.Length + packageLEN.Length + packageReturnMoney.Length + packageSpace80.Length));
                    byte xorresult = packageSTX[0];
                    for (int i = 1; i < package.Length - 1; i++)
                    {
                        xorresult ^= package[i];
                    }
                    package[package.Length - 1] = Convert.ToByte(xorresult);
                    mreturnClassHuaXia = new HuaXIaReturnClass();
                    serialPort.Write(package, 0, package.Length);//将数组发出去
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private byte[] package;
        private byte[] packageReturnMoney = new byte[32];

        /// <summary>
        /// Holds the parsed fields of one reply. Fields stay empty or null until
        /// ResolveRetrunMessage runs.
        /// </summary>
        public class HuaXIaReturnClass
        {
            private string mReturnCode = "";

            public string ReturnCode
            {
                get { return mReturnCode; }
                set { mReturnCode = value; }
            }
            private string mPayDateTime;

            public string PayDateTime
            {
                get { return mPayDateTime; }
                set { mPayDateTime = value; }
            }
            private string mPayBillNo = "";

            public string PayBillNo
            {
                get { return mPayBillNo; }
                set { mPayBillNo = value; }
            }
            private string mPayReturnMessage = "";

            public string PayReturnMessage
            {
                get { return mPayReturnMessage; }
                set { mPayReturnMessage = value; }
            }
            private string mAddMessage = "";

            public string AddMessage
            {
                get { return mAddMessage; }
                set { mAddMessage = value; }
            }
            private string mPayTypeCode = "";

            public string PayTypeCode
            {
                get { return mPayTypeCode; }
                set { mPayTypeCode = value; }
            }
            /// <summary>
            /// 解析返回字符串 包括返回码  时间  票据号  详细信息
            /// </summary>
            /// <param name="returnString">返回字符串</param>
            public void ResolveRetrunMessage(string returnString)
            {
                // Offsets count from STX at 0. Characters 1-2 are the command, the return code
                // follows the 4-character length at 7-8, and 9-22 hold a 14-digit timestamp. That
                // timestamp is reshaped, for example "20240105123000" becomes "2024-01-05
                // 12:30:00".
                mPayTypeCode = returnString.Substring(1, 2);
                mReturnCode = returnString.Substring(7, 2);
                string strData = returnString.Substring(9, 14);
                char[] rq = strData.ToCharArray();
                mPayDateTime = strData.Substring(0, 4)
                    + "-" + rq[4] + rq[5] + "-" + rq[6] + rq[7]
                    + " " + rq[8] + rq[9] + ":" + rq[10] + rq[11] + ":" + rq[12] + rq[13];
                // Code "00" means success. For command "01" it reads a 32-character bill number
                // and then a 50-character message. For command "02" it reads a 6-character bill
                // number and then a 50-character message. Code "01" carries only a message, 82 or
                // 56 characters long. Any other code or command leaves the bill number and message
                // unchanged.
                switch (mReturnCode)
                {
                    case "00":
                        {
                            if (mPayTypeCode == "01")
                            {
                                mPayBillNo = returnString.Substring(23, 32);
                                mPayReturnMessage = returnString.Substring(55, 50).Trim();
                            }
                            else if (mPayTypeCode == "02")
                            {
                                mPayBillNo = returnString.Substring(23, 6);
                                mPayReturnMessage = returnString.Substring(29, 50).Trim();
                            }
                            break;
                        }
                    case "01":
                        {
                            if (mPayTypeCode == "01")
                            {
                                mPayReturnMessage = returnString.Substring(23, 82).Trim();
                            }
                            else if (mPayTypeCode == "02")
                            {
                                mPayReturnMessage = returnString.Substring(23, 56).Trim();
                            }

                            break;
                        }

                }
            }

        }


    }
}
