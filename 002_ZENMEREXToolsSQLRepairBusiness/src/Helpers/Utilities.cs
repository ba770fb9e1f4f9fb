using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.VisualBasic.Devices;
using Microsoft.Win32;
using ZENMEREX.Tools.SQLRepair.Business.Services;
using IO = System.IO;

namespace ZENMEREX.Tools.SQLRepair.Business.Helpers
{
    public static class Utilities
    {
        #region Variables
        /// <summary>
        /// Instance lookups append INSTANCE_REG_KEY to this path, and GetWow64Key only rewrites
        /// paths that start with "SOFTWARE".
        /// </summary>
        private const string SQL_REG_KEY = @"SOFTWARE\Microsoft\Microsoft SQL Server";
        private const string INSTANCE_REG_KEY = @"\Instance Names\SQL";
        private const string UNINSTALL_REG_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products";
        /// <summary>
        /// These are matched as lowercase substrings of service names, so "MSSQL$" matches every
        /// named instance service, such as "MSSQL$NAME".
        /// </summary>
        private static readonly string[] myKnownServices = new[] { "SQLBrowser", "SQLAgent", "SQLWriter", "MSSQL$", "MSSQLServer" };
        /// <summary>
        /// Set as a side effect of GetSql2008Components. IsServiceSql2008OrShared reads these
        /// flags, so components must be scanned before services are classified.
        /// </summary>
        public static bool myIsWriterDetected = false;
        public static bool myIsBrowserDetected = false;
        #endregion Variables

        #region Public Accessors
        /// <summary>
        /// Gets just the value of the registry key value
        /// </summary>
        /// <param name="aKey">The registry key</param>
        /// <param name="aValue">The value to get from the registry key</param>
        /// <returns>All the data from specified key</returns>
        public static string GetValueFromKey(string aKey, string aValue)
        {
            // Any failure here falls through to the Wow6432Node copy of the key: a missing key, a
            // missing value, or a null ToString target.
            try
            {
                return Registry.LocalMachine.OpenSubKey(aKey).GetValue(aValue).ToString();
            }

            catch (Exception)
            {
                try
                {
                    return Registry.LocalMachine.OpenSubKey(GetWow64Key(aKey)).GetValue(aValue).ToString();
                }

                catch (Exception)
                { 
                    // Null means the value was found in neither registry view.
                    return null; 
                }
            }
        }

        /// <summary>
        /// Get a list of SQL instances that are 2008 or 2008 R2
        /// </summary>
        /// <returns>A list of SQL instances that are 2008 or 2008 R2</returns>
        public static List<SqlInstance> Get2008SqlInstances()
        {
            var sql2008Instances = new List<SqlInstance>();

            foreach (var sqlInstance in GetSqlInstances())
            {
                if ((sqlInstance.SQLVersion == SQLVersion.Sql2008) || sqlInstance.SQLVersion == SQLVersion.Sql2008R2)
                {
                    sql2008Instances.Add(sqlInstance);
                }
            }

            return sql2008Instances;
        }

        /// <summary>
        /// Gets a list of SQL instances as strings
        /// </summary>
        /// <returns>SQL instance names</returns>
        public static List<string> GetSqlInstancesAsStrings()
        {
            // Each value name under "Instance Names\SQL" is one instance name. On 64-bit systems
            // the 32-bit view is added, so a name present in both views appears twice.
            var sqlInstances = GetInstancesFromKey(SQL_REG_KEY + INSTANCE_REG_KEY);

            if (NativeHelper.IsNative64)
            {
                sqlInstances.AddRange(GetInstancesFromKey(GetWow64Key(SQL_REG_KEY + INSTANCE_REG_KEY)));
            }

            return sqlInstances;
        }

        /// <summary>
        /// Gets a list of 2008 SQL instance names
        /// </summary>
        /// <returns>A list of 2008 SQL instance names</returns>
        public static List<string> Get2008SqlInstancesAsStrings()
        {
            var sql2008InstanceStrings = new List<string>();

            foreach (var sqlInstance in Get2008SqlInstances())
            {
                sql2008InstanceStrings.Add(sqlInstance.InstanceName);
            }

            return sql2008InstanceStrings;
        }

        /// <summary>
        /// Gets just the names of the components
        /// </summary>
        /// <param name="a2008SqlComponentList">All of the SQL components</param>
        /// <returns></returns>
        public static List<string> Get2008SqlComponentNames(List<string> a2008SqlComponentList)
        {
            // Entries have the form "DisplayName [DisplayVersion]:UninstallString", so the text
            // before the first ':' is the name plus the bracketed version.
            var componentNames = new List<string>(a2008SqlComponentList);

            for (int i = 0; i < componentNames.Count; i++)
            {
                componentNames[i] = componentNames[i].Split(':')[0];
            }

            return componentNames;
        }

        /// <summary>
        /// Gets all the SQL 2008 components that are currently installed
        /// </summary>
        /// <returns>A list of 2008 components that are currently installed</returns>
        public static List<string> Get2008SqlComponents()
        {
            var components = GetSql2008Components(UNINSTALL_REG_KEY);
            // Moves an entry to the end of the list, so setup entries come after the other
            // components in the returned order. The entry that takes the moved one's place is
            // checked next, and moved entries are not checked again.
            Action<int> moveToEnd = delegate(int i)
                                      {
                                          var temp = components[i];
                                          components.RemoveAt(i);
                                          components.Add(temp);
                                      };

            for (int i = 0, end = components.Count; i < end; i++)
            {
                // "setup support" is tested first, but both branches do the same thing.
                if (components[i].ToLowerInvariant().Contains("setup support"))
                {
                    moveToEnd(i--);
                    end--;
                }

                else if (components[i].ToLowerInvariant().Contains("setup"))
                {
                    moveToEnd(i--);
                    end--;
                }
            }

            return components;
        }

        /// <summary>
        /// Gets a list of all 2008 and shared SQL services that are currently running
        /// </summary>
        /// <returns></returns>
        public static List<ServiceController> GetRunning2008AndSharedSqlServices()
        {
            var runningSqlServices = new List<ServiceController>();

            foreach (var service in Get2008AndSharedSqlServices())
            {
                if (service.Status == ServiceControllerStatus.Running)
                {
                    runningSqlServices.Add(service);
                }
            }

            return runningSqlServices;
        }

        /// <summary>
        /// Parses the uninstall strings from the SQL 2008 components list
        /// </summary>
        /// <param name="a2008SqlComponentList">A list of 2008 SQL components including their uninstall string</param>
        /// <returns>A formatted list of SQL uninstall strings</returns>
        public static List<string> GetSqlUninstallStrings(List<string> a2008SqlComponentList)
        {
            // Works on a copy, so the caller's component list is left unchanged.
            var uninstallStrings = new List<string>(a2008SqlComponentList);

            for (int i = 0; i < uninstallStrings.Count; i++)
            {
                // The part after the first ':' is the uninstall command, for example "MsiExec.exe
                // /I{GUID}".
                uninstallStrings[i] = uninstallStrings[i].Split(':')[1];

                // The second whitespace-separated token is the switch with the product code, for
                // example "/I{GUID}". Replacing its second character turns it into "/X{GUID}", the
                // uninstall switch.
                var firstSlash = uninstallStrings[i].Split()[1].ToCharArray();
                firstSlash[1] = 'X';
                uninstallStrings[i] = new string(firstSlash);
            }

            return uninstallStrings;
        }

        /// <summary>
        /// Gets the SQL version based off of the passed in instance name
        /// </summary>
        /// <param name="anInstanceName">The instance name to get the version number from</param>
        /// <returns>The SQL version</returns>
        public static SQLVersion GetSqlVersionFromInstance(string anInstanceName)
        {
            // The native registry view is tried first, and on 64-bit systems the Wow6432Node view
            // is tried only when no version was found.
            var version = GetVersionNumber(anInstanceName, SQL_REG_KEY);

            if (NativeHelper.IsNative64 && string.IsNullOrEmpty(version))
            {
                version = GetVersionNumber(anInstanceName, GetWow64Key(SQL_REG_KEY));
            }

            // For example, "10.50.1600.1" splits into major "10" and minor "50", which gives
            // Sql2008R2. "10.00.x" gives Sql2008, and "9.x" gives Sql2005.
            var versionNum = version.Split('.');

            if (versionNum[0] == "9")
            {
                return SQLVersion.Sql2005;
            }

            if (versionNum[0] == "10")
            {
                return versionNum[1] == "00" ? SQLVersion.Sql2008 : SQLVersion.Sql2008R2;
            }

            return SQLVersion.NotFound;
        }

        /// <summary>
        /// Checks to see if the given path is a valid file or directory path
        /// </summary>
        /// <param name="aPath">File or directory path</param>
        /// <returns>True if the file or directory exists</returns>
        public static bool IsValidPath(string aPath)
        {
            return IO.Directory.Exists(aPath) || IO.File.Exists(aPath);
        }

        /// <summary>
        /// Converts the given registry key into the 64-bit version
        /// </summary>
        /// <param name="aRegKey">The registry key to convert</param>
        /// <returns>The converted registry key</returns>
        public static string GetWow64Key(string aRegKey)
        {
            // For example, "SOFTWARE\A\B" becomes "SOFTWARE\Wow6432Node\A\B". Any key not rooted
            // at "SOFTWARE" yields an empty string.
            var regComponents = aRegKey.Split('\\');
            var wow64Key = string.Empty;

            if (regComponents[0] == "SOFTWARE")
            {
                wow64Key = regComponents[0] + @"\Wow6432Node";

                for (int i = 1; i < regComponents.Length; i++)
                {
                    wow64Key += @"\" + regComponents[i];
                }
            }

            return wow64Key;
        }

        /// <summary>
        /// Gets a list of SQL components that are recommended to be removed before installing/repairing NVivo
        /// </summary>
        /// <param name="a2008SqlComponentList">A list of all 2008 SQL components</param>
        /// <returns>A list of SQL components that are recommended to be removed before installing/repairing NVivo</returns>
        public static List<KeyValuePair<string, string>> RecommendedSqlUninstallComponentsList(List<string> a2008SqlComponentList)
        {
            // Both lists come from the same input in the same order, so index i in one matches
            // index i in the other.
            var componentNames = Get2008SqlComponentNames(a2008SqlComponentList);
            var uninstallStrings = GetSqlUninstallStrings(a2008SqlComponentList);

            if (!componentNames.Any())
            {
                return new List<KeyValuePair<string, string>>();
            }

            var sortedComponentList = new List<KeyValuePair<string, string>>();

            for (int i = 0; i < componentNames.Count; i++)
            {
                // The break keeps a component from being added once for each known name it
                // contains.
                foreach (var knownComponent in KnownComponents)
                {
                    if (componentNames[i].Contains(knownComponent))
                    {
                        sortedComponentList.Add(new KeyValuePair<string, string>(componentNames[i], uninstallStrings[i]));
                        break;
                    }
                }
            }

            return sortedComponentList;
        }

        /// <summary>
        /// Copies one directory to another including sub folders and files
        /// </summary>
        /// <param name="aSource">The source directory to copy</param>
        /// <param name="aDestination">The destination directory for the source to be copied</param>
        public static void CopyDir(string aSource, string aDestination)
        {
            var myComputer = new Computer();

            myComputer.FileSystem.CopyDirectory(aSource, aDestination);
        }

        /// <summary>
        /// Renames a directory
        /// </summary>
        /// <param name="aDirectoryName">The directory to rename</param>
        /// <param name="aNewName">The new name for the directory</param>
        public static void RenameDir(string aDirectoryName, string aNewName)
        {
            var myComputer = new Computer();

            myComputer.FileSystem.RenameDirectory(aDirectoryName, aNewName);
        }

        /// <summary>
        /// A service is kept only if its name contains a known SQL service name and
        /// IsServiceSql2008OrShared accepts it.
        /// </summary>
        public static IEnumerable<ServiceController> Get2008AndSharedSqlServices()
        {
            var sqlServiceList = new List<ServiceController>();

            foreach (var possibleSqlService in ServiceController.GetServices())
            {
                foreach (var knownSqlService in myKnownServices)
                {
                    if (possibleSqlService.ServiceName.ToLowerInvariant().Contains(knownSqlService.ToLowerInvariant()) &&
                        IsServiceSql2008OrShared(possibleSqlService))
                    {
                        sqlServiceList.Add(possibleSqlService);
                    }
                }
            }

            return sqlServiceList;
        }

        /// <summary>
        /// Compresses the given guid from Wix standards to Microsoft standards
        /// </summary>
        /// <param name="aGuid">The guid to compress</param>
        /// <returns>The Microsoft guid version</returns>
        public static string GetCompressedGuid(string aGuid)
        {
            var compressedGuid = new StringBuilder();
            // Expects a braced 38-character GUID. For example,
            // "{12345678-ABCD-EF01-2345-6789ABCDEF01}" becomes "87654321DCBA10FE32547698BADCFE10".
            var guidSplit = aGuid.Substring(1, 36).ToUpperInvariant().Split('-');

            for (int i = 0; i < guidSplit.Length; i++)
            {
                var guidChars = guidSplit[i].ToCharArray();

                // The first three groups are fully reversed, and the last two have each pair of
                // characters swapped.
                if (i <= 2)
                {
                    Array.Reverse(guidChars);

                    guidSplit[i] = new string(guidChars);
                }

                else
                {
                    for (int j = 0; j < guidSplit[i].Length; j += 2)
                    {
                        guidChars[j] = guidSplit[i][j + 1];
                        guidChars[j + 1] = guidSplit[i][j];
                    }
                }

                compressedGuid.Append(guidChars);
            }

            return compressedGuid.ToString();
        }

        /// <summary>
        /// Searches the registry key recursively for all items in the search term list.
        /// </summary>
        /// <param name="aRegKey">Starting registry key.</param>
        /// <param name="aSearchTermList">List of terms to search the registry for.</param>
        /// <returns>All registry sub keys that contain the keywords (not all values need to be there)</returns>
        public static List<string> SearchRegistryKey(RegistryKey aRegKey, ICollection<string> aSearchTermList)
        {
            // Used as a set, so each matching key path is reported only once.
            var matchList = new Dictionary<string, string>();

            SearchRegistryKeyRecursive(aRegKey, aSearchTermList, matchList);

            var simpleMatchList = new List<string>();

            foreach (var match in matchList)
            {
                simpleMatchList.Add(match.Key);
            }

            return simpleMatchList;
        }

        /// <summary>
        /// Parses the guid from the SQL 2008 component list
        /// </summary>
        /// <param name="a2008SqlComponentList">A list of 2008 SQL components including their guid</param>
        /// <returns>A formatted list of SQL guids</returns>
        public static List<string> GetSqlGuids(List<string> a2008SqlComponentList)
        {
            var sqlGuids = new List<string>(a2008SqlComponentList);

            for (int i = 0; i < sqlGuids.Count; i++)
            {
                var guidSplit = sqlGuids[i].Split(':');

                // Keeps everything from the first '{' of the uninstall command, which is the
                // product code.
                guidSplit[1] = guidSplit[1].Substring(guidSplit[1].IndexOf('{'));

                sqlGuids[i] = string.Format(@"{0}", guidSplit[1]);
            }

            return sqlGuids;
        }
        #endregion Public Accessors

        #region Private Accessors
        /// <summary>
        /// Gets a list of all SQL instances as objects with their name and version number
        /// </summary>
        /// <returns>All SQL instances</returns>
        private static List<SqlInstance> GetSqlInstances()
        {
            var sqlInstances = new List<SqlInstance>();

            foreach (var instanceName in GetSqlInstancesAsStrings())
            {
                sqlInstances.Add(new SqlInstance(instanceName, GetSqlVersionFromInstance(instanceName)));
            }           

            return sqlInstances;
        }

        /// <summary>
        /// Parses through the uninstall registry key to get a list of all 2008 SQL keys
        /// </summary>
        /// <param name="aRegKey">The registry key to search through</param>
        /// <returns>A list of 2008 SQL components</returns>
        private static List<string> GetSql2008Components(string aRegKey)
        {
            // Reads the installer's per-product data for the SYSTEM account. Each subkey with
            // InstallProperties describes one installed product.
            var uninstallRegKey = Registry.LocalMachine.OpenSubKey(aRegKey);
            var registrySubKeys = uninstallRegKey.GetSubKeyNames();
            var componentsList = new List<string>();

            foreach (var subKeyName in registrySubKeys)
            {
                var installPropertiesSubKey = uninstallRegKey.OpenSubKey(subKeyName + @"\InstallProperties");

                if (installPropertiesSubKey != null)
                {
                    var displayName = (string)installPropertiesSubKey.GetValue("DisplayName");
                    var displayVersion = (string)installPropertiesSubKey.GetValue("DisplayVersion");

                    // Only products whose display name contains "sql server" are considered. A
                    // product counts as 2008 if its name says 2008, or if its name has no " 20xx"
                    // year and its version starts with "10.".
                    if (displayName != null && displayName.ToLowerInvariant().Contains("sql server"))
                    {
                        //catches any special cases where the version doesn't contain 2008 or release year
                        if (displayName.ToLowerInvariant().Contains("2008") ||
                            (string.IsNullOrEmpty(Regex.Match(displayName, @"\s(20\d\d)").Value) && 
                            !string.IsNullOrEmpty(displayVersion) && displayVersion.StartsWith("10.")))
                        {
                            if (displayName.ToLowerInvariant().Contains("browser"))
                            {
                                myIsBrowserDetected = true;
                            }

                            if (displayName.ToLowerInvariant().Contains("writer"))
                            {
                                myIsWriterDetected = true;
                            }

                            var uninstallString = (string) installPropertiesSubKey.GetValue("UninstallString");
                            
                            // Products without an uninstall command are left out, because the
                            // command is needed later to remove them.
                            if (!string.IsNullOrEmpty(uninstallString))
                            {
                                componentsList.Add(string.Format(@"{0} [{1}]:{2}", displayName, displayVersion, uninstallString));
                            }
                        }
                    }
                }
            }

            return componentsList;
        }

        /// <summary>
        /// Retrieves all of the SQL instances from the given registry key
        /// </summary>
        /// <param name="aRegKey">The registry key to search through</param>
        /// <returns>A list of SQL instance name strings</returns>
        private static List<string> GetInstancesFromKey(string aRegKey)
        {
            List<string> instanceList;
            //Keep main code logic in the try, failures will be accepted
            try
            {
                // A missing key throws here and results in an empty list rather than an error.
                var sqlReg = Registry.LocalMachine.OpenSubKey(aRegKey).GetValueNames();
                instanceList = new List<string>();
                instanceList.AddRange(sqlReg);
            }
            catch
            {
                Console.WriteLine("Unable to open SQL registry subkey");
                instanceList = new List<string>();
            }

            return instanceList;
        }

        /// <summary>
        /// Returns true for 2008 or 2008 R2 instance services, for services run from a 2008
        /// instance or the "100" shared folder, and for the browser or writer when a matching 2008
        /// component was found.
        /// </summary>
        private static bool IsServiceSql2008OrShared(ServiceController aService)
        {
            var serviceVersion = IsInstanceServiceSql2008(aService);

            if (serviceVersion == SQLVersion.Sql2008 || serviceVersion == SQLVersion.Sql2008R2)
            {
                return true;
            }

            if (serviceVersion == SQLVersion.Sql2005)
            {
                return false;
            }

            var serviceExePath = GetServiceExePath(aService);

            // Takes the first folder after "Microsoft SQL Server\". For example, "...\Microsoft
            // SQL Server\MSSQL10_50.X\MSSQL\Binn\sqlservr.exe" gives "MSSQL10_50.X". A path
            // outside that folder, or an empty one, gives an empty folder name.
            var sqlServerFolderIndex = serviceExePath.IndexOf(@"Microsoft SQL Server\", StringComparison.Ordinal);
            var possibleMssqlPath = sqlServerFolderIndex < 0 ? string.Empty : serviceExePath.Substring(sqlServerFolderIndex + @"Microsoft SQL Server\".Length);

            var folderEndIndex = possibleMssqlPath.IndexOf(@"\", StringComparison.Ordinal);
            possibleMssqlPath = folderEndIndex < 0 ? possibleMssqlPath : possibleMssqlPath.Substring(0, folderEndIndex);

            // Instance folders are named like their registry subkeys, so the folder name can be
            // passed straight to the version lookup.
            if (possibleMssqlPath.ToLowerInvariant().StartsWith("mssql"))
            {
                var foundVersion = GetSqlVersionFromInstance(possibleMssqlPath);

                if (foundVersion == SQLVersion.Sql2008 || foundVersion == SQLVersion.Sql2008R2)
                {
                    return true;
                }

                return false;
            }

            if (possibleMssqlPath == "100")
            {
                return true;
            }

            // The browser and writer have no version in their path, so they count only when the
            // component scan flagged them.
            if (myIsBrowserDetected && aService.ServiceName.ToLowerInvariant().Contains("browser"))
            {
                return true;
            }

            if (myIsWriterDetected && aService.ServiceName.ToLowerInvariant().Contains("writer"))
            {
                return true;
            }

            return false;
        }

        private static string GetServiceExePath(ServiceController aService)
        {
            var imagePath = string.Empty;

            // The executable path of a service is stored in the ImagePath value of its key under
            // Services.
            var serviceRegKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + aService.ServiceName);

            if (serviceRegKey == null)
            {
                return imagePath;
            }

            imagePath = Convert.ToString(serviceRegKey.GetValue("ImagePath"));

            serviceRegKey.Close();

            return imagePath;
        }

        private static SQLVersion IsInstanceServiceSql2008(ServiceController aService)
        {
            // Turns "MSSQL$NAME" into "MSSQL10.NAME", the subkey name a 2008 instance uses.
            // "MSSQL10_50.NAME", the 2008 R2 form, is tried next.
            var sqlService = GetSqlVersionFromInstance(aService.ServiceName.Replace("$", @"10."));

            if (sqlService == SQLVersion.NotFound)
            {
                sqlService = GetSqlVersionFromInstance(aService.ServiceName.Replace("$", @"10_50."));
            }

            if (sqlService == SQLVersion.Sql2008)
            {
                return SQLVersion.Sql2008;
            }

            if (sqlService == SQLVersion.Sql2008R2)
            {
                return SQLVersion.Sql2008R2;
            }

            //Not super safe, a lot of other installs use version 9
            if (sqlService == SQLVersion.Sql2005)
            {
                return SQLVersion.Sql2005;
            }

            return SQLVersion.NotFound;
        }

        /// <summary>
        /// Parses the uninstall registry key to get the SQL instance version number
        /// </summary>
        /// <param name="anInstanceName">
        /// The instance name to look up; the version number will differ based off of which instance.
        /// </param>
        /// <param name="aRegKey">The registry key to Parses</param>
        /// <returns></returns>
        private static string GetVersionNumber(string anInstanceName, string aRegKey)
        {
            // An empty string means no match, or that any registry read failed.
            var versionNumber = string.Empty;

            try
            {
                var instanceList = Registry.LocalMachine.OpenSubKey(aRegKey).GetSubKeyNames();

                foreach (var instance in instanceList)
                {
                    // Instance subkeys are matched without regard to case.
                    if (instance.Equals(anInstanceName, StringComparison.OrdinalIgnoreCase))
                    {
                        string regSubKey = aRegKey + @"\" + instance + @"\MSSQLServer\CurrentVersion\";

                        versionNumber = Registry.LocalMachine.OpenSubKey(regSubKey).GetValue("CurrentVersion").ToString();

                        break;
                    }
                }
            }
            catch { }

            return versionNumber;
        }

        private static void SearchRegistryKeyRecursive(RegistryKey aRegKey, ICollection<string> aSearchTermList, Dictionary<string, string> aMatchList)
        {
            // The first value whose name or data contains a search term records this key and
            // returns, so its subkeys are then not searched.
            foreach (string val in aRegKey.GetValueNames())
            {
                try
                {
                    var valStr = aRegKey.GetValue(val, "").ToString();

                    foreach (var searchTerm in aSearchTermList)
                    {
                        if (val.IgnoreCaseContains(searchTerm) || valStr.IgnoreCaseContains(searchTerm))
                        {
                            var fullPathKey = aRegKey.Name;

                            if (!aMatchList.ContainsKey(fullPathKey))
                            {
                                aMatchList.Add(fullPathKey, null);
                                return;
                            }
                        }
                    }
                }
                catch { /* do nothing */ }
            }

            foreach (string subKey in aRegKey.GetSubKeyNames())
            {
                var matched = false;

                foreach (var searchTerm in aSearchTermList)
                {
                    // A subkey whose name matches is recorded, but it is not searched further.
                    if (subKey.IgnoreCaseContains(searchTerm))
                    {
                        matched = true;
                        var fullPathKey = aRegKey.Name + @"\" + subKey;

                        if (!aMatchList.ContainsKey(fullPathKey))
                        {
                            aMatchList.Add(fullPathKey, null);
                        }
                    }
                }

                if (!matched)
                {
                    try
                    {
                        // Subkeys that cannot be opened or read are skipped.
                        SearchRegistryKeyRecursive(aRegKey.OpenSubKey(subKey), aSearchTermList, aMatchList);
                    }

                    catch { /* do nothing */ }
                }
            }
        }

        private static bool IgnoreCaseContains(this string source, string isContained)
        {
            return source.IndexOf(isContained, StringComparison.OrdinalIgnoreCase) >= 0;
        }
        #endregion Private Accessors

        #region Properties
        public static string[] KnownComponents
        {
            get
            {
                // Components are matched by substring against their display names, and only the
                // matching ones are recommended for removal.
                return new[]
                {
                    "Setup Support Files",
                    "VSS Writer",
                    "Native Client",
                    "Database Engine Shared",
                    "Database Engine Services",
                    "RsFx Driver",
                    "SQL Server Browser",
                    "Common Files",
                    "2008 R2 Setup",
                    "2008 Setup",
                    "Customer Experience Improvement Program"
                };
            }
        }
        #endregion Properties
    }
}
