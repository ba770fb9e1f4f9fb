/*
 * Seeds the local machine registry with database instance names, their version values and
 * installer product entries. It then runs the repair tool's inventory queries against them:
 * instances, versions, components, uninstall switches, product codes and removal recommendations.
 * After that it runs the service check. The seeded entries are removed in a finally block, so a
 * query that throws still leaves the registry cleaned up.
 */
using System;
using Microsoft.Win32;
using ZENMEREX.Tools.SQLRepair.Business.Helpers;
using ZENMEREX.Tools.SQLRepair.Business.Services;

namespace Examples
{
    // 002: the database-server inventory as the repair tool reads it from the registry, then the service check.
    // Mono's registry stands in for Windows': the example seeds it with three instances and five installed
    // products as a database-server setup leaves them, and removes them again at the end.
    static class Example002
    {
        /// <summary>
        /// Instances are placed under both this key and the Wow6432Node view below, so the queries
        /// see entries in both locations.
        /// </summary>
        const string SqlKey = @"SOFTWARE\Microsoft\Microsoft SQL Server";
        const string Wow64SqlKey = @"SOFTWARE\Wow6432Node\Microsoft\Microsoft SQL Server";
        /// <summary>
        /// Seed fills this installer subtree and Unseed clears it. Each product's subkey is named
        /// by its packed product code.
        /// </summary>
        const string ProductsKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products";

        /// <summary>
        /// Each row holds the registry root, the instance name and the version string written to
        /// CurrentVersion.
        /// </summary>
        static readonly string[][] Instances =
        {
            new[] { SqlKey, "QSRNVIVO10", "10.50.1600.1" },
            new[] { SqlKey, "SQLEXPRESS", "9.00.5000.00" },
            new[] { Wow64SqlKey, "NVIVO32", "10.00.5500.00" },
        };

        /// <summary>
        /// Each row holds the product code, display name and display version; only the last row has
        /// a different version string.
        /// </summary>
        static readonly string[][] Products =
        {
            new[] { "{A1B2C3D4-0001-4A5B-8C9D-0E1F2A3B4C5D}", "Microsoft SQL Server 2008 R2 Setup Support Files", "10.50.1600.1" },
            new[] { "{A1B2C3D4-0002-4A5B-8C9D-0E1F2A3B4C5D}", "Microsoft SQL Server 2008 R2 Setup (English)", "10.50.1600.1" },
            new[] { "{A1B2C3D4-0003-4A5B-8C9D-0E1F2A3B4C5D}", "SQL Server 2008 R2 Database Engine Services", "10.50.1600.1" },
            new[] { "{A1B2C3D4-0004-4A5B-8C9D-0E1F2A3B4C5D}", "Microsoft SQL Server VSS Writer", "10.50.1600.1" },
            new[] { "{A1B2C3D4-0005-4A5B-8C9D-0E1F2A3B4C5D}", "Microsoft SQL Server 2008 R2 Management Objects", "10.50.1600.1" },
            new[] { "{A1B2C3D4-0006-4A5B-8C9D-0E1F2A3B4C5D}", "Microsoft SQL Server 2012 Native Client", "11.0.2100.60" },
        };

        public static int Run(string[] args)
        {
            // Seeding runs outside the try, so Unseed runs only once Seed has returned.
            Seed();
            try
            {
                Console.WriteLine("instances:");
                foreach (var name in Utilities.GetSqlInstancesAsStrings())
                    Console.WriteLine("  {0}: {1}", name, Utilities.GetSqlVersionFromInstance(name));
                Console.WriteLine("2008 instances: {0}", string.Join(", ", Utilities.Get2008SqlInstancesAsStrings()));

                // The component list is read once and passed to the four queries below, so all of
                // them work on the same entries.
                var components = Utilities.Get2008SqlComponents();
                Console.WriteLine("2008 components, setup entries last:");
                foreach (var component in components)
                    Console.WriteLine("  " + component);
                Console.WriteLine("uninstall switches: {0}", string.Join(" ", Utilities.GetSqlUninstallStrings(components)));
                Console.WriteLine("product codes: {0}", string.Join(" ", Utilities.GetSqlGuids(components)));
                Console.WriteLine("recommended for removal:");
                foreach (var pair in Utilities.RecommendedSqlUninstallComponentsList(components))
                    Console.WriteLine("  {0} -> msiexec {1}", pair.Key, pair.Value);
                // Prints the packed form of the first product code, which is the same key name
                // Seed used for that product.
                Console.WriteLine("packed product code of {0}: {1}", Products[0][0], Utilities.GetCompressedGuid(Products[0][0]));

                Console.WriteLine("service check:");
                // CheckService writes through the listener while it runs; its return value prints
                // after the listener's lines.
                Console.WriteLine("status: {0}", ServiceHelper.CheckService(new PrintingListener()));
            }
            finally
            {
                Unseed();
            }
            return 0;
        }

        static void Seed()
        {
            foreach (var instance in Instances)
            {
                // Under Instance Names\SQL, the instance name maps to MSSQL. plus the name, for
                // example QSRNVIVO10 to MSSQL.QSRNVIVO10. The version goes under that instance's
                // own MSSQLServer\CurrentVersion key.
                using (var names = Registry.LocalMachine.CreateSubKey(instance[0] + @"\Instance Names\SQL"))
                    names.SetValue(instance[1], "MSSQL." + instance[1]);
                using (var version = Registry.LocalMachine.CreateSubKey(instance[0] + @"\" + instance[1] + @"\MSSQLServer\CurrentVersion"))
                    version.SetValue("CurrentVersion", instance[2]);
            }
            // Windows Installer keeps each product under its packed product code.
            foreach (var product in Products)
            {
                using (var properties = Registry.LocalMachine.CreateSubKey(ProductsKey + @"\" + Utilities.GetCompressedGuid(product[0]) + @"\InstallProperties"))
                {
                    properties.SetValue("DisplayName", product[1]);
                    properties.SetValue("DisplayVersion", product[2]);
                    // The uninstall string puts the braced product code directly after /I.
                    properties.SetValue("UninstallString", "MsiExec.exe /I" + product[0]);
                }
            }
        }

        static void Unseed()
        {
            foreach (var instance in Instances)
            {
                // Deletes only the seeded values and leaves the Instance Names\SQL key and its
                // other values; names is null when the key is absent.
                using (var names = Registry.LocalMachine.OpenSubKey(instance[0] + @"\Instance Names\SQL", true))
                    names?.DeleteValue(instance[1], false);
                // With false, a missing key is not an error, so Unseed also works after a partial
                // Seed.
                Registry.LocalMachine.DeleteSubKeyTree(instance[0] + @"\" + instance[1], false);
            }
            // Products are found by the same packed code Seed used, so each one's whole subtree,
            // InstallProperties included, is removed.
            foreach (var product in Products)
                Registry.LocalMachine.DeleteSubKeyTree(ProductsKey + @"\" + Utilities.GetCompressedGuid(product[0]), false);
        }

        // Prints what the service check tells its listener.
        class PrintingListener : ILoggingServiceListener
        {
            public void Started() => Console.WriteLine("  started");
            public void Progress(int aPercent) => Console.WriteLine("  {0}%", aPercent);
            public void Description(string aDescription) => Console.WriteLine("  " + aDescription);
            public void Completed() => Console.WriteLine("  completed");
        }
    }
}
