using ExtNETCF;
using ConnectionManager;
using WZC_Wrapper;

namespace ConnectionManager
{
    interface IEventListener
    {
        void OnConnectionEvent(Wifi_ConnectionManager.WZC_Event e);
    }

    enum Wifi_SignalLevels
    {
        wifis_NoSignal = 0,
        wifis_VeryLow = 1,
        wifis_Low = 2,
        wifis_Good = 3,
        wifis_VeryGood = 4,
        wifis_Excellent = 5,
    }
}
