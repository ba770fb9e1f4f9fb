/*
 * Seeds Mono's registry with SQL Server instance entries and Windows Installer product records,
 * then checks what the SQL repair utilities read from them. It checks instance names across both
 * registry views, the version of each instance, the 2008 components with their uninstall commands,
 * and the recommended uninstall list. A second test runs the service check with the instance's
 * service key removed and compares the listener's callbacks.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using Xunit;
using ZENMEREX.Tools.SQLRepair.Business.Helpers;
using ZENMEREX.Tools.SQLRepair.Business.Services;

namespace Tests
{
    // 002: the inventory read from Mono's registry (seeded here as a database-server setup leaves it) and the service check.
    public class SqlRepairBusinessTests
    {
        const string SqlKey = @"SOFTWARE\Microsoft\Microsoft SQL Server";
        const string Wow64SqlKey = @"SOFTWARE\Wow6432Node\Microsoft\Microsoft SQL Server";
        /// <summary>
        /// S-1-5-18 is the LocalSystem account, under which Windows Installer records per-machine
        /// products.
        /// </summary>
        const string ProductsKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products";

        static void Clear()
        {
            // Passing false makes each delete a no-op when the tree is missing, so Clear also
            // works on a clean registry.
            foreach (var key in new[] { SqlKey, Wow64SqlKey, ProductsKey })
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
        }

        static void AddInstance(string sqlKey, string name, string version)
        {
            // The name maps to an MSSQL-prefixed value, while the version goes under a key named
            // after the plain instance name.
            using (var names = Registry.LocalMachine.CreateSubKey(sqlKey + @"\Instance Names\SQL"))
                names.SetValue(name, "MSSQL." + name);
            using (var current = Registry.LocalMachine.CreateSubKey(sqlKey + @"\" + name + @"\MSSQLServer\CurrentVersion"))
                current.SetValue("CurrentVersion", version);
        }

        [Fact]
        public void InventoryListsInstancesAndPutsSetupEntriesLast()
        {
            Clear();
            try
            {
                AddInstance(SqlKey, "QSRNVIVO10", "10.50.1600.1");
                AddInstance(SqlKey, "SQLEXPRESS", "9.00.5000.00");
                AddInstance(Wow64SqlKey, "NVIVO32", "10.00.5500.00");   // only in the 32-bit view

                // Products are keyed by packed product code; the registry lists them in an order of its own,
                // so the display names are handed out in that order: the first two listed are setup entries.
                string[] guids = { "{6C026A91-640F-4A23-8B68-05D589CC6F18}", "{AB8DE9BA-19E1-446A-BCFA-6B3DA9751E21}",
                                   "{4A1DEB7A-341B-453E-A3AF-7EA9902F9711}", "{A1B2C3D4-0004-4A5B-8C9D-0E1F2A3B4C5D}",
                                   "{A1B2C3D4-0005-4A5B-8C9D-0E1F2A3B4C5D}" };
                string[] names = { "SQL Server 2008 R2 Setup Support Files", "SQL Server 2008 R2 Setup (English)",
                                   "SQL Server 2008 R2 Database Engine Services", "SQL Server 2008 R2 Management Objects",
                                   "SQL Server 2012 Native Client" };
                var byPacked = guids.ToDictionary(g => Utilities.GetCompressedGuid(g).ToLowerInvariant());
                string[] listed;
                using (var products = Registry.LocalMachine.CreateSubKey(ProductsKey))
                {
                    foreach (var packed in byPacked.Keys)
                        products.CreateSubKey(packed).Close();
                    listed = products.GetSubKeyNames().Select(n => byPacked[n.ToLowerInvariant()]).ToArray();
                }
                // names[i] and the version go to the i-th GUID in listed order, so index 4 is the
                // only product with version 11.0.2100.60.
                for (int i = 0; i < listed.Length; i++)
                    using (var properties = Registry.LocalMachine.CreateSubKey(ProductsKey + @"\" + Utilities.GetCompressedGuid(listed[i]) + @"\InstallProperties"))
                    {
                        properties.SetValue("DisplayName", names[i]);
                        properties.SetValue("DisplayVersion", i == 4 ? "11.0.2100.60" : "10.50.1600.1");
                        properties.SetValue("UninstallString", "MsiExec.exe /I" + listed[i]);
                    }

                // Worked trace: the first three groups are reversed character by character
                // (6C026A91 to 19A620C6, 640F to F046, 4A23 to 32A4), the rest has each pair
                // swapped (8B68 to B886), and braces and dashes are dropped.
                Assert.Equal("19A620C6F04632A4B886505D98CCF681", Utilities.GetCompressedGuid(guids[0]));
                // Sorted here so the check does not depend on the order returned; the 32-bit-view
                // instance appears with the other two.
                Assert.Equal(new[] { "NVIVO32", "QSRNVIVO10", "SQLEXPRESS" }, Utilities.GetSqlInstancesAsStrings().OrderBy(n => n));
                // SQLEXPRESS, at 9.00, is left out; 10.00 maps to Sql2008 and 10.50 to Sql2008R2.
                Assert.Equal(new[] { "NVIVO32:Sql2008", "QSRNVIVO10:Sql2008R2" },
                    Utilities.Get2008SqlInstances().Select(i => i.InstanceName + ":" + i.SQLVersion).OrderBy(s => s));
                // The lower-case lookup still finds SQLEXPRESS, and an unknown name gives NotFound
                // rather than an exception.
                Assert.Equal(SQLVersion.Sql2005, Utilities.GetSqlVersionFromInstance("sqlexpress"));
                Assert.Equal(SQLVersion.NotFound, Utilities.GetSqlVersionFromInstance("NOSUCH"));

                var components = Utilities.Get2008SqlComponents();
                // Each entry is "DisplayName [DisplayVersion]:UninstallString"; the 11.0 product
                // is dropped, and the setup entries 0 and 1 follow 2 and 3, each pair in listed
                // order.
                Assert.Equal(new[] { 2, 3, 0, 1 }.Select(i => names[i] + " [10.50.1600.1]:MsiExec.exe /I" + listed[i]), components);
                // GetSqlGuids takes the GUID after /I back out of each entry, keeping their order.
                Assert.Equal(new[] { 2, 3, 0, 1 }.Select(i => listed[i]), Utilities.GetSqlGuids(components));
                // The recommendation drops Management Objects (index 3) and turns each /I install
                // switch into the /X removal switch.
                Assert.Equal(new[] { 2, 0, 1 }.Select(i => new KeyValuePair<string, string>(names[i] + " [10.50.1600.1]", "/X" + listed[i])),
                    Utilities.RecommendedSqlUninstallComponentsList(components));
            }
            finally
            {
                Clear();
            }
        }

        [Fact]
        public void ServiceCheckWithoutTheServiceReportsNotInstalled()
        {
            // With the instance's service key gone, the check must report NotInstalled.
            Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\CurrentControlSet\Services\MSSQL$QSRNVIVO10", false);
            var listener = new Listener();
            Assert.Equal(ServiceStatus.NotInstalled, ServiceHelper.CheckService(listener));
            // No percentage entry is expected, so this path never calls Progress.
            Assert.Equal(new[] { "started", "Checking whether the database service is installed...", "completed" }, listener.Told);
        }

        class Listener : ILoggingServiceListener
        {
            /// <summary>
            /// Records every callback as text in call order, so the whole sequence can be compared
            /// at once.
            /// </summary>
            public readonly List<string> Told = new List<string>();
            public void Started() => Told.Add("started");
            public void Progress(int aPercent) => Told.Add(aPercent + "%");
            public void Description(string aDescription) => Told.Add(aDescription);
            public void Completed() => Told.Add("completed");
        }
    }
}
