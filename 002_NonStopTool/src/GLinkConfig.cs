/// <summary>
/// Compile-time constants for the login client id and secret and a numeric cafe id.
/// </summary>
internal static class GLinkConfig
{
    public const string NaverLoginClientId      = "YOUR_NAVER_CLIENT_ID";
    public const string NaverLoginClientSecret  = "YOUR_NAVER_CLIENT_SECRET";
    public const int    CafeId                  = 0;
}
