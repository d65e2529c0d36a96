/*
 * Integer codes for wireless authentication mode, encryption type and infrastructure mode, each
 * kept as a separate group of public constants.
 */
namespace WZC_Wrapper
{
    class WZCPublic
    {
        public WZCPublic()
        {            
        }
        /// <summary>
        /// In each group, -1 marks an unknown value and the known codes start at 0.
        /// </summary>
        public const int AuthModeUnknown = -1;
        public const int AuthModeOpen = 0;
        public const int AuthModeShared = 1;
        public const int AuthModeAutoSwitch = 2;
        public const int AuthModeWPA = 3;
        public const int AuthModeWPAPSK = 4;
        public const int AuthModeWPANone = 5;
        public const int AuthModeWPA2 = 6;
        public const int AuthModeWPA2PSK = 7;

        public const int EncryptionUnknown = -1;
        public const int EncryptionDisabled = 0;
        public const int EncryptionWEP = 1;
        public const int EncryptionAES = 2;
        public const int EncryptionTKIP = 3;

        public const int InfrastructureModeUnknown = -1;
        public const int InfrastructureModeIBSS = 0;
        public const int InfrastructureModeInfra = 1;
    }
}
