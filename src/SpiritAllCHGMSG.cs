/*
 * Carries the values of one CHG message for a bill (type, room, guest, account, limit and amounts,
 * pay code, card number and password, table and customer count) as plain read-write properties
 * over private fields. InitializeSpiritMsg clears them for reuse.
 */
namespace Obneza.Meal
{
   public  class SpiritAllCHGMSG
    {
       /// <summary>
       /// String fields start null, not empty, until InitializeSpiritMsg runs; numbers start at
       /// zero and isCHG at false.
       /// </summary>
       private string mCHGType;
       private bool isCHG = false;
       private string mRoomNo;
       private string mGuestNo;
       private string mAccnt;
       private decimal mLimitAmount = 0;
       private decimal mCHGAmount = 0;
       private decimal mAmount=0;
       /// <summary>
       /// A decimal despite its name; InitializeSpiritMsg leaves it untouched, so its value can
       /// outlive a reset.
       /// </summary>
       private decimal mPayCode=0;
       private string mCardNo;
       private string mCardPWD;
       private string mTableNo;
       private int mCustomerNum=0;
       private string mBillNo;
        public string CHGType
       {
           get { return mCHGType; }set{mCHGType=value;}
       }
       public bool IsCHG
       {
           get { return isCHG; }set{isCHG=value;}
       }
       public string RoomNo
       {
           get { return mRoomNo; }set{mRoomNo=value;}
       }
       public string GuestNo
       {
           get { return mGuestNo; }set{mGuestNo=value;}
       }
       public string Accnt
       {
           get { return mAccnt; }set{mAccnt =value;}
       }
       public decimal LimitAmount
       {
           get { return mLimitAmount; }set{mLimitAmount=value;}
       }
       public decimal CHGAmount
       {
           get { return mCHGAmount; }set{mCHGAmount=value;}
       }
       public decimal Amount
       {
           get { return mAmount; }set{mAmount=value;}
       }
       public decimal PayCode
       {
           get { return mPayCode; }set{mPayCode=value;}
       }
       public string CardNo
       {
           get { return mCardNo; }set{mCardNo=value;}
       }
       public string CardPWD
       {
           get { return mCardPWD; }set{mCardPWD=value;}
       }
       public string TableNo
       {
           get { return mTableNo; }set{mTableNo=value;}
       }
       public int CustomerNum
       {
           get { return mCustomerNum; }set{mCustomerNum=value;}
       }
       public string BillNo
       {
           get { return mBillNo; } set { mBillNo=value; }
       }
       /// <summary>
       /// Sets all eight strings to empty, every number except mPayCode to zero, and IsCHG to
       /// false.
       /// </summary>
       public void InitializeSpiritMsg()
       {
           mGuestNo = "";
           mBillNo = "";
           mCardNo = "";
           mCardPWD = "";
           mCHGAmount=0;
           mCHGType = "";
           mCustomerNum = 0;
           mTableNo = "";
           mLimitAmount = 0;
           mRoomNo = "";
           mAccnt = "";
           isCHG = false;
           mAmount = 0;
       }

    }
}
