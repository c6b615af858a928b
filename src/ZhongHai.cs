/*
 * Mall-integration settings are kept as static string properties backed by a key-value store:
 * store number, service address, mall id, item code, till id, user name and password. Each getter
 * reads and each setter writes straight through to that store, and nothing is cached in this
 * class. A value set through one property is therefore what the next read of that property
 * returns, wherever in the process it is made.
 */
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    /// <summary>
    /// Mall-integration settings, each stored and read by its key through the shared IDBBelleza
    /// store.
    /// </summary>
    public static class ZhongHai
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by all seven properties. Each
        /// property's key string equals its own name, so renaming a property alone leaves the
        /// stored key unchanged.
        /// </summary>
        private static IDBBelleza iDBBelleza = new DBBelleza();

        public static string ZHStoreNo
        {
            set { iDBBelleza.SetValue("ZHStoreNo", value); }
            get { return iDBBelleza.GetValue("ZHStoreNo"); }
        }

        public static string ZHServiceAddress
        {
            set { iDBBelleza.SetValue("ZHServiceAddress", value); }
            get { return iDBBelleza.GetValue("ZHServiceAddress"); }
        }

        public static string ZHMallId
        {
            set { iDBBelleza.SetValue("ZHMallId", value); }
            get { return iDBBelleza.GetValue("ZHMallId"); }
        }

        public static string ZHItemCode
        {
            set { iDBBelleza.SetValue("ZHItemCode", value); }
            get { return iDBBelleza.GetValue("ZHItemCode"); }
        }

        public static string ZHTillId
        {
            set { iDBBelleza.SetValue("ZHTillId", value); }
            get { return iDBBelleza.GetValue("ZHTillId"); }
        }

        public static string ZHUserName
        {
            set { iDBBelleza.SetValue("ZHUserName", value); }
            get { return iDBBelleza.GetValue("ZHUserName"); }
        }

        /// <summary>
        /// Kept in the same key-value store as the other settings and returned as it was given.
        /// </summary>
        public static string ZHPassword
        {
            set { iDBBelleza.SetValue("ZHPassword", value); }
            get { return iDBBelleza.GetValue("ZHPassword"); }
        }
    }
}
