/*
 * Brings a named local SQL Server Express service and its per-user user instance into a usable
 * state, and reports progress through a listener. CheckService drives the sequence: it looks up
 * the service in the registry, starts or resumes it through ServiceController, then opens a
 * user-instance connection with up to three tries. Between tries, CleanupUserInstance reacts to
 * specific SQL error numbers, either by clearing the connection pool or by stopping the service,
 * deleting the per-user instance folder and starting the service again. After each successful
 * open, tempdb's status bits are polled until they clear. IsProcessUserLoginUser separately
 * compares the process account with the owner of explorer.exe found through WMI.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Management;
using System.ServiceProcess;
using System.Threading;
using Microsoft.Win32;
using NLog;
using ZENMEREX.Tools.SQLRepair.Business.Services;
using ZENMEREX.Tools.SQLRepair.Common;

namespace ZENMEREX.Tools.SQLRepair.Business.Helpers
{
    public class ServiceHelper
    {
        /// <summary>
        /// Milliseconds; the service waits divide it by MILLISECONDS_PER_SECOND, so 60000 becomes a
        /// 60-second TimeSpan.
        /// </summary>
        private const int DEFAULT_DATABASE_RESPONSE_TIMEOUT_VALUE = 60000;
        /// <summary>
        /// Seconds; used both as the Connect Timeout placed into the connection string and as the
        /// tempdb query's CommandTimeout.
        /// </summary>
        private const int DEFAULT_SQL_COMMAND_TIMEOUT = 60;
        /// <summary>
        /// The {0} placeholder receives the connect timeout in StartUserInstance, giving Connect
        /// Timeout=60 with the defaults.
        /// </summary>
        private const string SQL_EXPRESS_CONNECTION_STRING = "Integrated Security=true;" + "MultipleActiveResultSets=true;server=.\\QSRNVivo10;User Instance=true;Connect Timeout={0}";
        private const string SQL_SERVICE_NAME = "MSSQL$QSRNVIVO10";
        private const int MILLISECONDS_PER_SECOND = 1000;
        /// <summary>
        /// Milliseconds slept between tempdb status polls.
        /// </summary>
        private const int WAIT_FOR_TEMPDB_RECOVERY_INTERVAL = 30;
        /// <summary>
        /// Serves as the tempdb poll limit and, in WaitForDeletion, as both the sleep in
        /// milliseconds and the counter step.
        /// </summary>
        private const int MAX_LOOP_COUNT = 100;
        /// <summary>
        /// Milliseconds slept after each failed open before the next try.
        /// </summary>
        private const int OPEN_USER_INSTANCE_TRY_INTERVAL = 5000;
        private const int SQL_SERVER_FORCE_CLOSE_CONNECTION_ERROR = 10054;
        /// <summary>
        /// Appended to the LocalApplicationData folder to locate the per-user instance directory
        /// that cleanup deletes.
        /// </summary>
        private const string SQL_USER_INSTANCE_PATH = "\\Microsoft\\Microsoft SQL Server Data\\QSRNVIVO10";

        private const int SQL_ERROR_LOGIN_FAILED = 18456;
        private const int SQL_ERROR_PERMISSION_DENIED = 15247;
        private const int SQL_ERROR_USER_INSTANCE_DISABLED = 15383;
        private const int SQL_ERROR_CLR_DISABLED = 5874;
        private const int SQL_ERROR_USER_INSTANCES_NOT_SUPPORTED = 18493;

        /// <summary>
        /// Error numbers that make CleanupUserInstance treat the user instance as broken and
        /// rebuild it; SQL_ERROR_USER_INSTANCE_DISABLED is checked beside them.
        /// </summary>
        private static readonly int[] SQL_USER_INSTANCE_FAILURE_ERROR_CODES =
        {
            15364,
            15365,
            15366,
            15367,
            15368,
            15369,
            15370,
            15371,
            15372,
            15373,
            15374,
            15375,
            15376,
            15381,
            15382,
            33021
        };

        private static readonly Logger myLogger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Set by each CheckService call and read by the rest of the class.
        /// </summary>
        private static ILoggingServiceListener myLoggingService;

        /// <summary>
        /// Returns the furthest stage reached: NotInstalled, NotStarted, Started (service running
        /// but user instance not opened) or UserInstanceStarted. Every return path calls Completed
        /// after the Started call at the top.
        /// </summary>
        public static ServiceStatus CheckService(ILoggingServiceListener aLoggingService)
        {
            myLoggingService = aLoggingService;
            myLoggingService.Started();

            myLogger.Info("SQL Service validation started");

            myLoggingService.Description(Strings.ServicePage_CheckingServiceMessage);

            if (IsSqlServiceInstalled)
            {
                myLogger.Info("Service installed");
                myLoggingService.Description(Strings.ServicePage_StartingServiceMessage);

                if (StartSqlService(DEFAULT_DATABASE_RESPONSE_TIMEOUT_VALUE))
                {
                    myLogger.Info("Service started");
                    myLoggingService.Description(Strings.ServicePage_StartingUserInstanceMessage);

                    if (StartUserInstance(SQL_EXPRESS_CONNECTION_STRING, DEFAULT_SQL_COMMAND_TIMEOUT, DEFAULT_DATABASE_RESPONSE_TIMEOUT_VALUE))
                    {
                        myLogger.Info("User instance started");
                        myLoggingService.Completed();
                        return ServiceStatus.UserInstanceStarted;
                    }

                    myLogger.Info("User instance did not start");
                    myLoggingService.Completed();
                    return ServiceStatus.Started;
                }

                myLogger.Info("Service did not start");
                myLoggingService.Completed();
                return ServiceStatus.NotStarted;

            }

            myLogger.Info("Service not installed");
            myLoggingService.Completed();
            return ServiceStatus.NotInstalled;
        }

        /// <summary>
        /// Returns true when there is no current identity; otherwise compares it with the owner of
        /// the first explorer.exe process WMI lists. If WMI fails or no explorer.exe is found, the
        /// login name stays empty, so the result is false.
        /// </summary>
        public static bool IsProcessUserLoginUser()
        {
            System.Security.Principal.WindowsIdentity windowsIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();
            if (windowsIdentity != null)
            {
                string strUserName = string.Empty;

                try
                {
                    ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Process");
                    foreach (ManagementObject oReturn in searcher.Get())
                    {
                        if (null != oReturn["ExecutablePath"] && Path.GetFileName(oReturn["ExecutablePath"].ToString()).ToLower() == "explorer.exe")
                        {
                            string[] ownerInfo = new string[2];
                            oReturn.InvokeMethod("GetOwner", ownerInfo);
                            strUserName = string.IsNullOrEmpty(ownerInfo[1]) ? ownerInfo[0] : ownerInfo[1] + "\\" + ownerInfo[0];
                            break;
                        }

                    }
                }
                catch (Exception ex)
                {
                    myLogger.Error(String.Format("WMI Failure: {0}", ex.StackTrace));
                }

                myLogger.Info("Process user name: {0}", windowsIdentity.Name);
                myLogger.Info("Login user name: {0}", strUserName);

                // String.Equals without a comparer is ordinal and case-sensitive, so names
                // differing only in case compare unequal.
                return windowsIdentity.Name.Equals(strUserName);
            }

            return true;
        }

        #region Service methods

        /// <summary>
        /// Treats the presence of the service's key under the registry Services tree as
        /// installation; the service itself is not queried.
        /// </summary>
        private static bool IsSqlServiceInstalled
        {
            get 
            {
                myLogger.Info("Checking service installed");
                string key = String.Format(@"SYSTEM\CurrentControlSet\Services\{0}", SQL_SERVICE_NAME);
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(key);
                return (null != registryKey);
            }
        }

        /// <summary>
        /// Brings the service to Running and returns true at once if it already runs. Pending
        /// states first wait for the settled state before starting or continuing, while
        /// StartPending and ContinuePending fall through to the final wait. Any exception,
        /// including a wait that times out, is logged and yields false.
        /// </summary>
        private static bool StartSqlService(int aTimeout)
        {
            myLogger.Info("Starting service");
            try
            {
                ServiceController serviceController = null;
                serviceController = new ServiceController(SQL_SERVICE_NAME);

                switch (serviceController.Status)
                {
                    case ServiceControllerStatus.Running:
                        return true;

                    case ServiceControllerStatus.Stopped:
                        serviceController.Start();
                        break;

                    case ServiceControllerStatus.Paused:
                        serviceController.Continue();
                        break;

                    case ServiceControllerStatus.PausePending:
                        serviceController.WaitForStatus(ServiceControllerStatus.Paused, new TimeSpan(0, 0, aTimeout/MILLISECONDS_PER_SECOND));
                        serviceController.Continue();
                        break;

                    case ServiceControllerStatus.StopPending:
                        serviceController.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, aTimeout/MILLISECONDS_PER_SECOND));
                        serviceController.Start();
                        break;
                }

                serviceController.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, aTimeout / MILLISECONDS_PER_SECOND));
            }
            catch (Exception ex)
            {
                myLogger.Error(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called only from cleanup; returns true when the service was already stopped or stopped
        /// within the timeout, and false on any exception.
        /// </summary>
        private static bool StopSqlService(int aTimeout)
        {
            myLogger.Info("Stopping service");
            try
            {
                ServiceController serviceController = new ServiceController(SQL_SERVICE_NAME);

                if (serviceController.Status != ServiceControllerStatus.Stopped)
                {
                    serviceController.Stop();
                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, aTimeout/MILLISECONDS_PER_SECOND));
                }
            }
            catch (Exception ex)
            {
                myLogger.Error(ex);
                return false;
            }

            return true;
        }

        #endregion

        #region User instance methods

        /// <summary>
        /// Tries the open and the tempdb check at most three times on the same SqlConnection. Each
        /// failure closes the connection, runs cleanup for the exception and sleeps five seconds
        /// before the next try; a pass with no exception ends the loop. Returns false if all three
        /// tries fail.
        /// </summary>
        private static bool StartUserInstance(string aConnectionString, int aConnectionTimeout, int aServiceTimeout)
        {
            myLogger.Info("Starting user instance");
            bool succeded = false;

            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = String.Format(aConnectionString, aConnectionTimeout);

            int tryCounter = 0;
            bool loopCondition = true;

            while (loopCondition && tryCounter < 3)
            {
                bool cleanupCalled = false;
                try
                {
                    tryCounter++;

                    connection.Open();

                    // An ApplicationException from a tempdb that never recovers lands in the catch
                    // below like an open failure, so it also leads to a retry.
                    CheckTempdbRecovery(connection, aConnectionTimeout);

                    succeded = true;
                }
                catch (Exception exception)
                {
                    connection.Close();
                    CleanupUserInstance(exception, connection, aServiceTimeout);
                    cleanupCalled = true;

                    Thread.Sleep(OPEN_USER_INSTANCE_TRY_INTERVAL);
                }

                if (!cleanupCalled)
                {
                    loopCondition = false;
                }
            }

            return succeded;
        }


        /// <summary>
        /// Error 10054 only clears the pool, so the next open gets a fresh physical connection. A
        /// user instance failure stops the service, deletes the per-user instance folder, waits for
        /// it to vanish and restarts the service. Non-SQL exceptions and other error numbers do
        /// nothing, and errors raised here are logged rather than passed on.
        /// </summary>
        private static void CleanupUserInstance(Exception anException, SqlConnection aConnection, int aTimeout)
        {
            myLogger.Info("Cleaning user instance");
            try
            {
                SqlException sqlException = anException as SqlException;
                if (null != sqlException)
                {
                    if (sqlException.Number == SQL_SERVER_FORCE_CLOSE_CONNECTION_ERROR && null != aConnection)
                    {
                        SqlConnection.ClearPool(aConnection);
                    }
                    else if (TestUserInstanceFailure(sqlException) && null != aConnection)
                    {
                        StopSqlService(aTimeout);

                        string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                        // Deleted recursively; if the folder is missing, Directory.Delete throws,
                        // the catch logs it, and the service is not restarted here.
                        Directory.Delete(folder + SQL_USER_INSTANCE_PATH, true);

                        WaitForDeletion(folder + SQL_USER_INSTANCE_PATH);

                        StartSqlService(aTimeout);
                    }
                }
            }
            catch (Exception exception)
            {
                myLogger.Error(exception);
            }
        }

        /// <summary>
        /// True when the error number is in the failure list or equals the user-instance-disabled
        /// code.
        /// </summary>
        private static bool TestUserInstanceFailure(SqlException sqlException)
        {
            return SQL_USER_INSTANCE_FAILURE_ERROR_CODES.Where(err => err == sqlException.Number).Any() ||
                sqlException.Number == SQL_ERROR_USER_INSTANCE_DISABLED;
        }

        /// <summary>
        /// Polls every 100 ms with a counter that starts at 100 and grows by 100 until it reaches
        /// 2000, so there are at most 19 checks, about 1.9 seconds. Cleanup ignores the result and
        /// restarts the service either way.
        /// </summary>
        private static bool WaitForDeletion(string directoryName)
        {
            bool directoryDeleted = false;
            int totalTimeCounter = MAX_LOOP_COUNT;

            do
            {
                directoryDeleted = !Directory.Exists(directoryName);

                Thread.Sleep(MAX_LOOP_COUNT);

                totalTimeCounter += MAX_LOOP_COUNT;
            }
            while (!directoryDeleted && totalTimeCounter < 2000);

            return directoryDeleted;
        }

        /// <summary>
        /// Check if TempDb is recovered from error, which might've occurred due to transaction log was shut down improperly.
        /// If tempdb is not recovered then simple query will take long time or even raise error.
        /// </summary>
        /// <param name="aConnection">SQL server connection</param>
        /// <param name="aCommandTimeout">Timeout value to consider tempdb is not recovered.</param>
        private static void CheckTempdbRecovery(SqlConnection aConnection, int aCommandTimeout)
        {
            bool isRecovered = false;

            // we loop till finding that tempdb has recovered
            int tryCounter = 0;

            using (SqlCommand command = aConnection.CreateCommand())
            {
                command.CommandText = "select status from sys.sysdatabases where name = 'tempdb'";
                command.CommandTimeout = aCommandTimeout;

                while (!isRecovered && (tryCounter < MAX_LOOP_COUNT))
                {
                    // Try to execute simple operation on tempdb database.
                    // If something is wrong with it then error will raise and
                    // we will catch this error and definitly now that "tempdb" is corrupted (at least attached)
                    tryCounter++;
                    // A null result from a missing row makes the cast throw, and a query exceeding
                    // CommandTimeout raises SqlException; either one propagates to
                    // StartUserInstance.
                    int state = (int)command.ExecuteScalar();

                    // If something is still wrong with "tempdb" so we will wait for a while
                    int status = state & 0x40; // COMATOSE is turned on we wait for recovery
                    int recovery = state & 0x80; // RECOVERY is turned on wait for recovery

                    // Example: status 0x48 keeps the 0x40 bit, so the poll sleeps and repeats;
                    // 0x08 clears both bits and ends the loop.
                    isRecovered = (status == 0) && (recovery == 0);

                    // We give to tempdb a litle time to its recovery
                    if (!isRecovered)
                    {
                        Thread.Sleep(WAIT_FOR_TEMPDB_RECOVERY_INTERVAL);
                    }
                }

                // If tempdb is not recovered this exception will be thrown.
                // This is of course typical case but in future things may change and to properly handle this case another actions might be necessary
                if (!isRecovered)
                {
                    // Reached after 100 polls, roughly three seconds of sleeps plus query time.
                    throw new ApplicationException("TempDb is not recovered within a certain period.");
                }
            }
        }

        #endregion
    }
}
