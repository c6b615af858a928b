// Stand-in for the Aclas (顶尖) OS2X scale SDK and its wrapper AclasDllClass, which
// FrmElectronicScale uses for that scale type. There is no Aclas scale here: opening the port
// answers false, a reading answers false (no weight) and closing does nothing.
using System.Text;

namespace Obneza.Meal
{
    public static class AclasDllClass
    {
        public static bool __Open(string comPort, int baudRate)
        {
            return false;
        }

        public static bool __GetWeightEx(ref StringBuilder buffer)
        {
            return false;
        }

        public static bool __Close()
        {
            return true;
        }
    }
}
