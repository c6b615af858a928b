// The start of the local server stand-ins (run beside the program, see README.md): StandInServer on
// the port of the program's URL settings, its store (members, member-service apps, chat-app
// branches, cashiers) read from StandInServer.json, and SpiritInterfaceProgram on the program's
// database. Both settings come from MealBusiness.exe.config beside it. It runs until stopped.
using System;
using System.Configuration;
using System.IO;
using System.Threading;
using Newtonsoft.Json;
using Obneza.Meal;

namespace Stubs
{
    public static class StandIns
    {
        public static void Main()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            Configuration config = ConfigurationManager.OpenExeConfiguration(Path.Combine(folder, "MealBusiness.exe"));
            StandInServer server = StandInServer.Start(new Uri(config.AppSettings.Settings["WshServiceUrl"].Value).Port);
            lock (server)
            {
                JsonConvert.PopulateObject(File.ReadAllText(Path.Combine(folder, "StandInServer.json")), server);
            }
            new SpiritInterfaceProgram(config.ConnectionStrings.ConnectionStrings["HsHotelDALConnectionString"].ConnectionString).Start();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
