/// <summary>
/// Declares two contracts: one for setting up a login session, querying its state and requesting
/// the profile, the other for reporting new and paying users with their market and purchase
/// details.
/// </summary>
public interface IGLinkNaverId
{
    void init(string clientId, string clientSecret);
    void login();
    void logout();
    bool isLogin();
    void getProfile();
}

public interface IGLinkStatistics
{
    void sendNewUser(string gameUserId, string market);
    void sendPayUser(string gameUserId, double pay, string productCode, string currency, string market);
}
