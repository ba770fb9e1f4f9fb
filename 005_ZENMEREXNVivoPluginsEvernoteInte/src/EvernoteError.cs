namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core
{
    /// <summary>
    /// Error codes carried by INotificationToken.Error. Ok is the default value, so a new token
    /// reports no error.
    /// </summary>
    public enum EvernoteError
    {
        Ok                          =    0,

        /// <summary>
        /// indicates an unexpected error or 
        /// a condition not handled by any other code.
        /// </summary>
        Unknown                     =    1,

        BadDataFormat               =    2,
        PermissionDenied            =    3,
        
        /// <summary>
        /// indicates an unexpected error or 
        /// a condition not handled by any other code.
        /// </summary>
        InternalError               =    4,
        
        DataRequired                =    5,
        LimitReached                =    6,
        QuotaReached                =    7,
        InvalidAuth                 =    8,
        AuthExpired                 =    9,
        DataConflict                =    10,
        EnmlValidation              =    11,
        ShardUnavailable            =    12,

        /// <summary>
        /// Values 13 to 16 report length and count violations of submitted data.
        /// </summary>
        LenTooShort                 = 	 13,
        LenTooLong                  = 	 14,
        TooFew                      = 	 15,
        TooMany                     = 	 16,

        UnsupportedOperation        = 	 17,
        TakenDown                   =    18,
        RateLimitReached            =    19,


        /// <summary>
        /// returned by operations that return an 
        /// entity that has a GUID. Such as NoteStore.getNote().
        /// This indicates that no such GUID exists, 
        /// either because it was not created or 
        /// because it is not accessible.
        /// </summary>
        IdNotFound                  =    100,

        /// <summary>
        /// indicates a failure of the underlying
        /// network or communications infrastructure.
        /// Indicates request should be retried.
        /// </summary>
        TransportFailure            =    101,
    }
}
