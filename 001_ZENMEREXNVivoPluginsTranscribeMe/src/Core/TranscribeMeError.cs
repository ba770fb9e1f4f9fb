/*
 * Lists the codes stored in a notification token's ErrorCode. Session, account, upload and
 * recording failures are grouped by hundreds, promo-code errors use 50043–50052, and service-call
 * failures start at 500.
 */
namespace ZENMEREX.NVivo.Plugins.TranscribeMe.Interface.Core
{
    public enum TranscribeMeError
    {
        TranscribeMeScrewingUp = -1,

        /// <summary>
        /// Ok is zero, which is also the value of an ErrorCode property that was never set.
        /// </summary>
        Ok = 0,

        //Session
        SessionNotFound = 100,
        NotAuthorized = 101,

        //Account
        AccountInfoInvalid = 200,
        UserNameAlreadyTaken = 201,
        PasswordInvalid = 202,
        UserNameInvalid = 203,
        CredentialsAreInvalid = 204,
        IdentityIsInvalid = 205,
        IdentityAlreadyAssociated = 206,
        UserNotFound = 207,

        //Upload
        UploadNotInitialized = 300,

        //Recording
        RecordingNotFound = 400,
        TranscriptionFormatNotSupported = 401,
        DurationInvalid = 402,
        TranscriptionRequested = 403,

        //UpdateRecording
        RecordingInProgress = 404,
        RecordingCannotBeCompleted = 405,
        RecordingCancelled = 406,

        //Promocode
        PromoCodeNotFound = 50043,
        IncorrectOrderParameter = 50044,
        RecordingAlreadyOrdered = 50045,
        PromoCodeLocked = 50046,
        PromoCodeNotApplicable = 50047,
        PromoCodeExpired = 50048,
        PromoCodeMaxDurationExceeded = 50049,
        PromoCodeMaxUsesExceeded = 50050,
        IncompatibleCustomer = 50051,
        OrderCannotBeAdded = 50052,

        /// <summary>
        /// These are declared after the promo-code block but take the 500 range; declaration order
        /// does not affect an enum's values.
        /// </summary>
        FailedToCreatedSession = 500,
        ServiceCallTimeout = 501,
        ServiceCallFault = 502,
        ServiceCallCommunicationError = 503,

        InvalidPromoCode = 600
    }
}
