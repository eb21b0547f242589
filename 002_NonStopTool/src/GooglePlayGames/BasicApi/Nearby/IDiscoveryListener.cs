/*
 * Listener interfaces for nearby connections: one for messages and disconnects from remote
 * endpoints, one for endpoints found or lost, plus an initialization status.
 */
namespace GooglePlayGames.BasicApi.Nearby
{
    public interface IMessageListener
    {
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);
    }

    public interface IDiscoveryListener
    {
        void OnEndpointFound(EndpointDetails discoveredEndpoint);
        void OnEndpointLost(string lostEndpointId);
    }

    public enum InitializationStatus
    {
        Success = 0,
        VersionUpdateRequired = 1,
        InternalError = 2
    };
}
