/*
 * Reads and writes the CT mall upload settings as named strings through one shared IDBBelleza
 * store. Each property's getter asks the store for the value under its own key and its setter
 * writes it back under that key, so the class itself holds no copy and a change shows on the next
 * read.
 */
namespace Obneza.Meal
{
    /// <summary>
    /// The CT mall's upload settings (FrmCTInterfaceSet), each kept under its own name in the IDBBelleza store.
    /// </summary>
    public static class ZalreTec
    {
        /// <summary>
        /// Created once, on the class's first use, and used by every property below.
        /// </summary>
        private static IDBBelleza iDBBelleza = new DBBelleza();

        /// <summary>
        /// The getter and setter of each property use the same key string; if they ever differ, a
        /// saved value is no longer read back.
        /// </summary>
        public static string CTPlazaUserName
        {
            get { return iDBBelleza.GetValue("CTPlazaUserName"); }
            set { iDBBelleza.SetValue("CTPlazaUserName", value); }
        }

        public static string CTPlazaPassWord
        {
            get { return iDBBelleza.GetValue("CTPlazaPassWord"); }
            set { iDBBelleza.SetValue("CTPlazaPassWord", value); }
        }

        public static string CTPlazaCommodityName
        {
            get { return iDBBelleza.GetValue("CTPlazaCommodityName"); }
            set { iDBBelleza.SetValue("CTPlazaCommodityName", value); }
        }

        public static string CTPlazaCommodityNo
        {
            get { return iDBBelleza.GetValue("CTPlazaCommodityNo"); }
            set { iDBBelleza.SetValue("CTPlazaCommodityNo", value); }
        }

        public static string CTPlazaFTPServiceIP
        {
            get { return iDBBelleza.GetValue("CTPlazaFTPServiceIP"); }
            set { iDBBelleza.SetValue("CTPlazaFTPServiceIP", value); }
        }

        public static string CTPlazaPosNo
        {
            get { return iDBBelleza.GetValue("CTPlazaPosNo"); }
            set { iDBBelleza.SetValue("CTPlazaPosNo", value); }
        }

        public static string CTPlazaStoreNo
        {
            get { return iDBBelleza.GetValue("CTPlazaStoreNo"); }
            set { iDBBelleza.SetValue("CTPlazaStoreNo", value); }
        }

        public static string CTPlazaOutPath
        {
            get { return iDBBelleza.GetValue("CTPlazaOutPath"); }
            set { iDBBelleza.SetValue("CTPlazaOutPath", value); }
        }
    }
}
