/*
 * Describes an incoming connection request in a read-only struct: the remote name, OS, endpoint id
 * and service id are bundled into one EndpointDetails, while the payload bytes are kept beside it.
 */
namespace GooglePlayGames.BasicApi.Nearby
{
    using GooglePlayGames.OurUtils;

    public struct ConnectionRequest
    {
        private readonly EndpointDetails mRemoteEndpoint;
        private readonly byte[] mPayload;

        public ConnectionRequest(string name, string os, string remoteEndpointId, string serviceId, byte[] payload)
        {
            // Each construction writes a debug log line.
            Logger.d("Constructing ConnectionRequest");
            this.mRemoteEndpoint = new EndpointDetails(name, os, remoteEndpointId, serviceId);
            // The payload is passed through Misc.CheckNotNull before it is stored.
            this.mPayload = Misc.CheckNotNull<byte[]>(payload);
        }

        public EndpointDetails RemoteEndpoint
        {
            get
            {
                return this.mRemoteEndpoint;
            }
        }

        public byte[] Payload
        {
            get
            {
                return this.mPayload;
            }
        }
    }
}
