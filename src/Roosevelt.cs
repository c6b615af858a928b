namespace Obneza.Meal
{
    /// <summary>
    /// The Roosevelt mall's web-service settings (FrmRooseveltInterfaceSet), each kept under its own name in the IDBBelleza store.
    /// </summary>
    public static class Roosevelt
    {
        private static IDBBelleza iDBBelleza = new DBBelleza();

        public static string RooseveltStoreNo
        {
            get { return iDBBelleza.GetValue("RooseveltStoreNo"); }
            set { iDBBelleza.SetValue("RooseveltStoreNo", value); }
        }

        public static string RooseveltServiceAddress
        {
            get { return iDBBelleza.GetValue("RooseveltServiceAddress"); }
            set { iDBBelleza.SetValue("RooseveltServiceAddress", value); }
        }

        public static string RooseveltFunctionName
        {
            get { return iDBBelleza.GetValue("RooseveltFunctionName"); }
            set { iDBBelleza.SetValue("RooseveltFunctionName", value); }
        }
    }
}
