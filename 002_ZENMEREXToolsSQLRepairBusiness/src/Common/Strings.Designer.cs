namespace ZENMEREX.Tools.SQLRepair.Common
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the texts in Strings.resx.
    /// </summary>
    internal class Strings
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("ZENMEREX.Tools.SQLRepair.Common.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        /// <summary>Checking whether the database service is installed...</summary>
        internal static string ServicePage_CheckingServiceMessage => ResourceManager.GetString("ServicePage_CheckingServiceMessage", Culture);

        /// <summary>Starting the database service...</summary>
        internal static string ServicePage_StartingServiceMessage => ResourceManager.GetString("ServicePage_StartingServiceMessage", Culture);

        /// <summary>Opening the database user instance...</summary>
        internal static string ServicePage_StartingUserInstanceMessage => ResourceManager.GetString("ServicePage_StartingUserInstanceMessage", Culture);
    }
}
