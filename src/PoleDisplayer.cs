/*
 * Sends text to a customer pole display without blocking the caller. Display stores its arguments
 * in static fields and then starts an STA thread. That thread's parameterless method reads the
 * fields and passes them to LED8 when the type string is "1", or to HengXinZhiNeng when it is "2".
 * Any other type string shows nothing.
 */
using Obneza.Meal;
using System.Threading;

namespace Obneza.Meal
{
    public class PoleDisplayer
    {
        private static string text;
        private static PoleDisplayType type;
        private static string PORT_NAME = "COM1";//显示器端口名
        private static string sPoleDisplayType = string.Empty;
        /// <summary>
        /// 在客显上显示信息
        /// </summary>
        /// <param name="_text">待显示的文本</param>
        /// <param name="_type">显示类型</param>
        public static void Display(string _text, PoleDisplayType _type,string portName,string _PoleDisplayType)
        {
            text = _text;
            type = _type;
            // This replaces the default port name for this call and for every later call.
            PORT_NAME = portName;


            sPoleDisplayType = _PoleDisplayType;

            //为了防止在客显上显示的时候点单中程序无法使用，采用线程，让显示独立出来
            Thread thre = new Thread(Display);
            thre.SetApartmentState(ApartmentState.STA);
            thre.Start();
        }
        private static void Display()//ThreadStart里变量必须为空
        {
            //LED客显

            if (sPoleDisplayType == "1")
            {
                LED8.Display(text, type, PORT_NAME);
            }
            //恒欣智能客显
            if (sPoleDisplayType == "2")
            {
                HengXinZhiNeng.Display(text, type, PORT_NAME);
            }
        }

    }
}
