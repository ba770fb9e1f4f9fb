namespace ZENMEREX.Tools.SQLRepair.Business.Services
{
    /// <summary>
    /// An instance name with the server version it runs.
    /// </summary>
    public class SqlInstance
    {
        public SqlInstance(string anInstanceName, SQLVersion aSqlVersion)
        {
            InstanceName = anInstanceName;
            SQLVersion = aSqlVersion;
        }

        public string InstanceName { get; private set; }

        public SQLVersion SQLVersion { get; private set; }
    }
}
