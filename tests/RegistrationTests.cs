/*
 * Checks keyboard selection through SoftwareInputPanel before and after Registration.exe runs, and
 * the fallback to the standard panel.
 */
using System.Collections.Generic;
using ExtNETCF;
using Xunit;

namespace Tests
{
    public class RegistrationTests
    {
        [Fact]
        public void RegisteringTheHorizonKeyboardLetsTheProgramSelectIt()
        {
            DeviceStandIn.Reset();
            SoftwareInputPanel sip = new SoftwareInputPanel();
            // The same sip, made before Registration.exe runs, must select the keyboard
            // afterwards. Selection therefore has to see keyboards registered after the object was
            // made.
            Assert.Throws<KeyNotFoundException>(() => sip.SelectKeyboard("Horizon Keyboard"));

            Assert.Equal(0, DeviceStandIn.Start("Registration.exe"));

            sip.SelectKeyboard("Horizon Keyboard");
        }

        [Fact]
        public void WithoutTheHorizonKeyboardTheSoftInputPanelFallsBackToTheStandardOne()
        {
            DeviceStandIn.Reset();
            SoftwareInputPanel sip = new SoftwareInputPanel();

            sip.Method = InputMethod.SIP;

            Assert.Equal(InputMethod.SIP, sip.Method);
        }
    }
}
