/*
 * Lists failure kinds that DidReceiveErrorCode delivers to a WebSocketProtocol implementer, each
 * pinned to a fixed integer.
 */
namespace lordaLio.altaNo
{
    public enum ErrorCode
    {
        /// <summary>
        /// Zero is the default of any unassigned ErrorCode, so an unset value reads as Unknown.
        /// </summary>
        Unknown = 0,
        InvalidLogInCredentials = 1,
        UserNotAuthenticated = 2,
        SessionExpired = 3,
        MapNotFound = 4,
        CreateUserInvalidEmail = 5,
        SendForgotPasswordEmailNotSent = 6,
        EmailNotSentUserNotFound = 7,
        CouldNotCreateNewUser = 8,
        UserAlreadyExistsErrorCreatingNewUser = 9,
        RequestTimeout = 10,
    }
}
