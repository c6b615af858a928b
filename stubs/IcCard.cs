// Stand-in for the IC-card reader class (the card reader's driver and its wrapper IcCard), which
// frmCardLogin polls for an employee card. The reader answers, but no card ever lies on it: each
// read fails with the reader's "寻卡错误" (no card found), so the caller keeps polling until the
// card number is swiped on the keyboard instead or the dialog is closed.
using System;

namespace Obneza.Common
{
    public class IcCard
    {
        public IcCard()
        {
        }

        public IcCard(string cardReader, string comPort, int baudRate)
        {
        }

        public string ReadCard()
        {
            throw new Exception("寻卡错误");
        }
    }
}
