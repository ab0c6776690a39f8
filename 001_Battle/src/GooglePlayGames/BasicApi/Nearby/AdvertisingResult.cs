/*
 * Holds the outcome of an advertising request, pairing a response status with the local endpoint
 * name in a read-only struct. Both values are fixed at construction and only read through
 * properties.
 */
namespace GooglePlayGames.BasicApi.Nearby
{
    using GooglePlayGames.OurUtils;

    public struct AdvertisingResult
    {
        private readonly ResponseStatus mStatus;
        private readonly string mLocalEndpointName;

        public AdvertisingResult(ResponseStatus status, string localEndpointName)
        {
            this.mStatus = status;
            // The name is passed through Misc.CheckNotNull before it is stored.
            this.mLocalEndpointName = Misc.CheckNotNull<string>(localEndpointName);
        }

        public bool Succeeded
        {
            get
            {
                // Every status other than Success counts as a failure here.
                return (this.mStatus == ResponseStatus.Success);
            }
        }

        public ResponseStatus Status
        {
            get
            {
                return this.mStatus;
            }
        }

        public string LocalEndpointName
        {
            get
            {
                return this.mLocalEndpointName;
            }
        }
    }
}
