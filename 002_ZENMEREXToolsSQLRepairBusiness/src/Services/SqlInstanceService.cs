namespace ZENMEREX.Tools.SQLRepair.Business.Services
{
    /// <summary>
    /// <para>Declared various Enums that help with Service Status determination.</para>
    /// </summary>
    public enum SQLVersion
    {
        /// <summary>
        /// NotFound also covers versions other than 9 and 10.
        /// </summary>
        NotFound,
        Sql2005,
        Sql2008,
        Sql2008R2
    }

    /// <summary>
    /// Running state of the instance, including a user instance.
    /// </summary>
    public enum ServiceStatus
    {
        NotInstalled,
        NotStarted,
        Started,
        UserInstanceStarted
    }
}
