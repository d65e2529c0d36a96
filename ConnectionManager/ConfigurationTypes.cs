/*
 * Enumerations naming configuration presets, the master or slave family, and the Ethernet or WiFi
 * channel.
 */
namespace ConnectionManager
{
    enum ConfType
    {
        Master,
        Slave,
        IPDetection,
        Custom
    };

    enum ConfFamily
    {
        Master,
        Slave
    };

    enum CommChannelConfig
    {
        Ethernet,
        WiFi
    };
}
