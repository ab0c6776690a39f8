/// <summary>
/// Keys for request fields: account, plus three version keys matching those in REM_DATA_Type.
/// </summary>
public static class RQM_DATA_Type
{
    public const string SERVER_ACCOUNT_KEY      = "account";
    public const string APPLICATION_VERSION_KEY = "application_version";
    public const string RESOURCE_VERSION_KEY    = "resource_version";
    public const string SERVER_VERSION_KEY      = "server_version";
}
