/*
 * Exercises the data and instrument-link classes directly, without the window. It covers power
 * readings scaled into display text and units for both channels, the reading ring, model and mode
 * selection, and the link's refusal of bad addresses and of traffic while disconnected. Rejected
 * channels, models and link calls are expected to return -1, and accepted calls 0.
 */
using System;
using Xunit;

namespace PMWinApp.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Readings are in watts and are shown with three decimals in the unit that fits them. For
        /// example, 0.00234 W becomes 2.340 mW, 5E-10 W becomes 0.500 nW, and 2E11 is shown as No
        /// Det. with no unit.
        /// </summary>
        [Theory]
        [InlineData("2.5", "2.500", "W")]
        [InlineData("0.00234", "2.340", "mW")]
        [InlineData("1", "1000.000", "mW")]
        [InlineData("3.2E-6", "3.200", "uW")]
        [InlineData("5E-10", "0.500", "nW")]
        [InlineData("2E11", "No Det.", "")]
        public void AddPowerReadingScalesToItsUnits(string reading, string power, string units)
        {
            CDataInstance data = new CDataInstance();

            Assert.Equal(0, data.AddPowerReading(1, reading));
            Assert.Equal(0, data.AddPowerReading(2, reading));

            Assert.Equal(power, data.m_strCh1Power);
            Assert.Equal(units, data.m_strCh1Units);
            Assert.Equal(power, data.m_strCh2Power);
            Assert.Equal(units, data.m_strCh2Units);
        }

        [Fact]
        public void AddPowerReadingKeepsItsRingAndRefusesWhatItCannotUse()
        {
            CDataInstance data = new CDataInstance();
            // Readings 1 to 101 go in. The asserts expect a 100-slot ring where reading n lands in
            // slot (n-1) mod 100, so 101 overwrites slot 0 and 100 stays in slot 99.
            for (int i = 0; i < 101; i++)
                data.AddPowerReading(1, (i + 1).ToString());

            Assert.Equal(101, data.m_dCh1Power[0]);
            Assert.Equal(100, data.m_dCh1Power[99]);

            // An unparsable reading still returns 0 but leaves the last shown power unchanged,
            // while channel 3 is refused with -1.
            Assert.Equal(0, data.AddPowerReading(1, "garbage"));
            Assert.Equal("101.000", data.m_strCh1Power);
            Assert.Equal(-1, data.AddPowerReading(3, "1"));
        }

        [Theory]
        [InlineData(EnumModels.NEW1830C, "DC SINGLE", "dBm")]
        [InlineData(EnumModels.NEW1931C, "CW SINGLE", "W")]
        [InlineData(EnumModels.NEW1811, "CW SINGLE", "W")]
        public void SetModelPicksTheModelsModesAndUnits(EnumModels model, string mode, string units)
        {
            CDataInstance data = new CDataInstance();

            // Mode index 2 is set after the model, and the expected mode text and unit at that
            // index differ by model.
            Assert.Equal(0, data.SetModel(2, (int)model));
            Assert.Equal(0, data.SetMode(2, 2));

            Assert.Equal(mode, data.m_strCh2Mode);
            Assert.Equal(units, data.m_Ch2Units[2]);
        }

        [Fact]
        public void SetModelAndSetModeRefuseAnUnknownChannelOrModel()
        {
            CDataInstance data = new CDataInstance();

            // Model 5 and channel 3 are both expected to be refused.
            Assert.Equal(-1, data.SetModel(1, 5));
            Assert.Equal(-1, data.SetModel(3, 0));
            Assert.Equal(-1, data.SetMode(3, 0));
        }

        [Fact]
        public void InstrumentLinkRefusesAnAddressOutsideOneTo31AndSendsNothingWhileDown()
        {
            CInstrumentCommInstance comm = new CInstrumentCommInstance();
            string reply = "";

            // Addresses 0 and 32 fall outside 1 to 31 and must fail. With no link, sending and
            // reading return -1, while IsQuery is expected to tell a command ending in a question
            // mark from one without it.
            Assert.False(comm.Connect(0));
            Assert.False(comm.Connect(32));
            Assert.Equal(-1, comm.SendCmd("BEEP 1"));
            Assert.Equal(-1, comm.ReadResp(ref reply));
            Assert.True(comm.IsQuery("PM:CHAN 1;P?"));
            Assert.False(comm.IsQuery("PM:RUN 1"));
            Assert.True(App.FreeForOtherThreads(comm));
        }
    }
}
