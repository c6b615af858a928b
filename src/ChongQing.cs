/*
 * Stores the mall upload settings as named values in one shared store. Each property reads its
 * value from iDBBelleza on every get and writes it on every set. Nothing is cached here, so the
 * next read sees a change made elsewhere in the store.
 */
namespace Obneza.Meal
{
    /// <summary>
    /// The CQDP mall's upload settings (FrmCQDPInterfaceSet), each kept under its own name in the IDBBelleza store.
    /// </summary>
    public static class ChongQing
    {
        /// <summary>
        /// Created once with the class and shared by every property.
        /// </summary>
        private static IDBBelleza iDBBelleza = new DBBelleza();

        /// <summary>
        /// Each property uses its own name as the key string, so changing a key string leaves the
        /// value saved under the old key unread.
        /// </summary>
        public static string CQPlazaUserName
        {
            get { return iDBBelleza.GetValue("CQPlazaUserName"); }
            set { iDBBelleza.SetValue("CQPlazaUserName", value); }
        }

        public static string CQPlazaPassWord
        {
            // Saved and read as given, like the other values.
            get { return iDBBelleza.GetValue("CQPlazaPassWord"); }
            set { iDBBelleza.SetValue("CQPlazaPassWord", value); }
        }

        public static string CQPlazaCommodityName
        {
            get { return iDBBelleza.GetValue("CQPlazaCommodityName"); }
            set { iDBBelleza.SetValue("CQPlazaCommodityName", value); }
        }

        public static string CQPlazaFTPServiceIP
        {
            get { return iDBBelleza.GetValue("CQPlazaFTPServiceIP"); }
            set { iDBBelleza.SetValue("CQPlazaFTPServiceIP", value); }
        }

        public static string CQPlazaPosNo
        {
            get { return iDBBelleza.GetValue("CQPlazaPosNo"); }
            set { iDBBelleza.SetValue("CQPlazaPosNo", value); }
        }

        public static string CQPlazaStoreNo
        {
            get { return iDBBelleza.GetValue("CQPlazaStoreNo"); }
            set { iDBBelleza.SetValue("CQPlazaStoreNo", value); }
        }

        /// <summary>
        /// Returned exactly as stored; nothing here checks that the path exists.
        /// </summary>
        public static string CQPlazaOutPath
        {
            get { return iDBBelleza.GetValue("CQPlazaOutPath"); }
            set { iDBBelleza.SetValue("CQPlazaOutPath", value); }
        }
    }
}
