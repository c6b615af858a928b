using System;
using System.Collections.Generic;

namespace Obneza.Meal
{
    /// <summary>
    /// A notice to the kitchen print server: which ordered dishes (Ids) of which table session to
    /// print, and why. sendMsg puts it on the print server's queue (MessageSender).
    /// </summary>
    [Serializable]
    public class FoodPrintNotice
    {
        private List<Guid> ids = new List<Guid>();

        public EnumPrintCause PrintCause { get; set; }

        public string OldDiningTableNo { get; set; }

        public Guid ArrangeTableId { get; set; }

        public Guid CurDiningTableId { get; set; }

        public bool IsTransferred { get; set; }

        /// <summary>
        /// The takeaway platform of the order (Meal_TakeAwayPlatTypes.Id), 0 for a table's order.
        /// </summary>
        public int PlatTypeId { get; set; }

        /// <summary>
        /// A platform order's name and the kitchen slip's extra title and comment lines.
        /// </summary>
        public string TakeAwayPlatBillName { get; set; }

        public string AddTitleString { get; set; }

        public string AddCommentString { get; set; }

        /// <summary>
        /// The ordered dishes (Meal_OrderFoods ids) the notice is about.
        /// </summary>
        public List<Guid> Ids
        {
            get { return ids; }
        }

        public void sendMsg()
        {
            MessageSender.SenderMessage(this);
        }

        /// <summary>
        /// The notice as text for Production_Messages.FpMessage: as the binary formatter writes it
        /// (the queue's form), in Base64.
        /// </summary>
        public string GetSerializeMessage()
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, this);
                return Convert.ToBase64String(stream.ToArray());
            }
        }
    }
}
