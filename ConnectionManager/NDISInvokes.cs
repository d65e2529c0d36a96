namespace ConnectionManager {
    /// <summary>
    /// Wraps native device identifiers and control codes.
    /// </summary>
    internal class NDISPInvokes {
        /// <summary>
        /// Open this device with CreateFile, then send the bind, rebind or unbind codes below
        /// through DeviceIoControl.
        /// </summary>
        public const string NDIS_DEVICE_NAME = "NDS0:";

        /// <summary>
        /// Specifies a request to an NDIS driver to bind to a miniport adapter.
        /// </summary>
        public const uint IOCTL_NDIS_BIND_ADAPTER = 0x170032;

        /// <summary>
        /// Specifies a request to an NDIS driver to rebind to a miniport adapter.
        /// </summary>
        public const uint IOCTL_NDIS_REBIND_ADAPTER = 0x17002E;

        /// <summary>
        /// Specifies a request to an NDIS driver to unbind from a miniport adapter.
        /// </summary>
        public const uint IOCTL_NDIS_UNBIND_ADAPTER = 0x170036;
    }
}
