/// <summary>
/// The server's answer to a purchase validation, by its numeric response code; 0, like any code
/// that doesn't parse, is a server error.
/// </summary>
public enum IAPValidationResult
{
    ServerError = 0,
    Validated = 1,
    NotValidated = 2
}
