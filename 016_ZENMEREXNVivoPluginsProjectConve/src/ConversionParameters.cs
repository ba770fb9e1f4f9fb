namespace ZENMEREX.NVivo.Plugins.ProjectConverter.Interface
{
    /// <summary>
    /// Plain settings bag with no validation; the server direction is derived from three fields
    /// together rather than set directly.
    /// </summary>
    public class ConversionParameters
    {
        string myWinProject;

        /// <summary>
        /// Windows source project file location 
        /// </summary>
        public string WinProject
        {
            get { return myWinProject; }
            set { myWinProject = value; }
        }

        string myMacProject;

        /// <summary>
        /// Mac destination project file location 
        /// </summary>
        public string MacProject
        {
            get { return myMacProject; }
            set { myMacProject = value; }
        }

        bool myIsFromWinToMac;

        /// <summary>
        /// Whether this is a conversion from windows to mac
        /// </summary>
        public bool IsFromWinToMac
        {
            get { return myIsFromWinToMac; }
            set { myIsFromWinToMac = value; }
        }

        bool myAllowEmbedMedia;

        /// <summary>
        /// Whether convert should embed media
        /// </summary>
        public bool AllowEmbedMedia
        {
            get { return myAllowEmbedMedia; }
            set { myAllowEmbedMedia = value; }
        }

        string myResourceFolder;

        /// <summary>
        /// Resource folder that contains the project
        /// </summary>
        public string ResourceFolder
        {
            get { return myResourceFolder; }
            set { myResourceFolder = value; }
        }

        /// <summary>
        /// No unit or range is enforced here; zero and negative values are stored as given.
        /// </summary>
        int myEmbedMediaLimit;

        /// <summary>
        /// When conversion with embed media enabled, the size limit of media to embed
        /// </summary>
        public int EmbedMediaLimit
        {
            get { return myEmbedMediaLimit; }
            set { myEmbedMediaLimit = value; }
        }

        /// <summary>
        /// Defaults to empty rather than null so callers can test it with string.IsNullOrEmpty or
        /// use it without a null check.
        /// </summary>
        string myLinkMediaDirectory = string.Empty;

        /// <summary>
        /// When convert with linked media enabled, the directory containing the media files. (Optional)
        /// </summary>
        public string LinkMediaDirectory
        {
            get { return myLinkMediaDirectory; }
            set { myLinkMediaDirectory = value; }
        }

        string myServerProjectConnectionString;

        /// <summary>
        /// Full Connection string to the server project. (Only valid for server project conversion)
        /// </summary>
        public string ServerProjectConnectionString
        {
            get { return myServerProjectConnectionString; }
            set { myServerProjectConnectionString = value; }
        }

        /// <summary>
        /// Whether this is ProjectToServerProject conversion
        /// </summary>
        public bool IsConvertToServerProject
        {
            // Server upload needs a connection string, IsFromWinToMac false and no WinProject; a
            // non-empty WinProject makes both server properties false.
            get { return !string.IsNullOrEmpty(myServerProjectConnectionString) && !myIsFromWinToMac && string.IsNullOrEmpty(myWinProject); }
        }

        /// <summary>
        /// Whether this is ServerProjectToProject conversion
        /// </summary>
        public bool IsConvertFromServerProject
        {
            // Same as upload but with IsFromWinToMac true, so IsFromWinToMac alone decides the
            // server direction and the two server properties are never both true.
            get { return !string.IsNullOrEmpty(myServerProjectConnectionString) && myIsFromWinToMac && string.IsNullOrEmpty(myWinProject); }
        }

        /// <summary>
        /// Account name and password default to empty, not null, when no server login is given.
        /// </summary>
        string myServerAccountName = string.Empty;

        /// <summary>
        /// Server account name. (Only valid for server project conversion)
        /// </summary>
        public string ServerAccountName
        {
            get { return myServerAccountName; }
            set { myServerAccountName = value; }
        }

        string myServerAccountPassword = string.Empty;

        /// <summary>
        /// Server account password.(Only valid for server project conversion)
        /// </summary>
        public string ServerAccountPassword
        {
            get { return myServerAccountPassword; }
            set { myServerAccountPassword = value; }
        }

        bool myEnableInstrumentation;

        /// <summary>
        /// Whether to enable instrumentation for performance debug
        /// </summary>
        public bool EnableInstrumentation
        {
            get { return myEnableInstrumentation; }
            set { myEnableInstrumentation = value; }
        }
    }
}
