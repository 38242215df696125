/*
 * Runs Unit, Brain and Common against UnitStandIn's server over TCP, with one UnitFixture shared
 * by every test in the class. The tests write values and read them back after ClearCache, copy
 * banks, download and clear logs and events, and switch the unit between modes, so they share the
 * unit's state; the assembly attribute stops xUnit from running tests in parallel.
 */
using System;
using System.Linq;
using SolvoNia.Communication;
using SolvoNia.Models;
using SolvoNia.Models.Common;
using UnitStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolvoNia.Tests
{
    /// <summary>
    /// Starts the unit's stand-in on the port of the test configuration and connects to it the way
    /// MainWindow does in TCP mode.
    /// </summary>
    public sealed class UnitFixture : IDisposable
    {
        public UnitFixture()
        {
            // The server is started before RefreshConnections so it is listening when the manager
            // connects.
            Server = new UnitServer(47123);
            Server.Start();
            Manager = new UnitManager(new TcpChannel());
            Manager.RefreshConnections();
        }

        public UnitServer Server { get; }

        public UnitManager Manager { get; }

        public Unit Unit => Manager[0];

        public void Dispose()
        {
            Manager.Dispose();
            Server.Dispose();
        }
    }

    public class UnitTests : IClassFixture<UnitFixture>
    {
        private readonly Unit _unit;

        public UnitTests(UnitFixture fixture)
        {
            _unit = fixture.Unit;
        }

        [Fact]
        public void ReadsSerialAndVersion()
        {
            Assert.Equal(0x0016000000001234UL, _unit.GetSerialFromUserCode());
            Assert.Equal("BRAIN2 3.4.093", _unit.Version);
        }

        [Fact]
        public void WritesSettingsThatTheUnitEchoes()
        {
            Assert.True(_unit.SetCommonSignedValue(CommonTag.GovP, -1234));
            // Without ClearCache the read could come from the cache the write filled, and would
            // not show that the unit stored the value.
            _unit.ClearCache();
            Assert.Equal(-1234, _unit.GetCommonSignedValue(CommonTag.GovP));

            // Bank 7 does not exist, so the unit echoes what it holds and the write is refused.
            Assert.False(_unit.SetBankUnsignedValue(7, BankTag.RollP, 99));
            // The refused value is not cached, so the read gives what the unit holds.
            Assert.Equal(0, _unit.GetBankUnsignedValue(7, BankTag.RollP));
        }

        [Fact]
        public void CopiesABankAndServesCachedValuesUntilTheCacheIsCleared()
        {
            // Bank 1 starts at 5, so the read straight after CopyBank, still 5, shows the copy
            // does not update the cache; 77 comes only once the cache is cleared.
            _unit.SetBankUnsignedValue(1, BankTag.NickP, 5);
            Assert.True(_unit.SetBankUnsignedValue(0, BankTag.NickP, 77));

            Assert.True(_unit.CopyBank(0, 1));
            Assert.Equal(5, _unit.GetBankUnsignedValue(1, BankTag.NickP));
            _unit.ClearCache();
            Assert.Equal(77, _unit.GetBankUnsignedValue(1, BankTag.NickP));

            // Bank 9 doesn't exist either, so the copy is refused.
            Assert.False(_unit.CopyBank(0, 9));
        }

        [Fact]
        public void DownloadsAndClearsLogsAndEvents()
        {
            byte[] fat = _unit.GetFAT();
            // Big-endian: fat[0] is the high byte, so {0x01, 0x02} gives 0x0102 = 258.
            ushort first = (ushort) ((fat[0] << 8) + fat[1]);
            Assert.NotEqual(0, first);
            Assert.True(_unit.SetDownloadFAT(first));
            Assert.NotEmpty(_unit.GetLogs(0xFFFFFFFF));
            Assert.Equal(8 * 30, _unit.GetLogs(0).Length);

            byte[] events = _unit.GetEvents(0);
            Assert.NotEmpty(events);
            // Any whole number of 8-byte events passes; 12 bytes would fail.
            Assert.Equal(0, events.Length % 8);

            Assert.True(_unit.ClearEvents());
            Assert.Empty(_unit.GetEvents(0));
            Assert.True(_unit.ClearLogs());
            // After ClearLogs the FAT is all zeros, the value the check on first rules out above.
            Assert.All(_unit.GetFAT(), b => Assert.Equal(0, b));
            Assert.True(_unit.ClearFlash());
        }

        [Fact]
        public void ReadsRealTimeLogsAndVibrations()
        {
            Assert.Equal(24, _unit.GetRealTimeLogs().Length);
            Assert.Equal(194, _unit.GetVibrations(0).Length);
        }

        [Fact]
        public void SetsTheBluetoothNameAndPin()
        {
            // A name longer than sixteen characters and an empty name are both accepted.
            Assert.True(_unit.SetBluetooth("A name longer than sixteen", "1234"));
            Assert.True(_unit.SetBluetooth("", "0000"));
        }

        [Fact]
        public void DeveloperCommandsSwitchAndResetTheUnit()
        {
            // Returning to user code lets later tests on the shared fixture see the normal version
            // again.
            _unit.GenerateEnterBootloader();
            Assert.StartsWith("BL", _unit.Version);
            _unit.GenerateJumpToUserCode();
            Assert.Equal("BRAIN2 3.4.093", _unit.Version);

            _unit.SetCommonUnsignedValue(CommonTag.GovI, 42);
            // Both reset paths are checked, each after writing 42 and clearing the cache, so 0
            // comes from the unit.
            _unit.GenerateFactoryReset();
            _unit.ClearCache();
            Assert.Equal(0, _unit.GetCommonUnsignedValue(CommonTag.GovI));

            _unit.SetCommonUnsignedValue(CommonTag.GovI, 42);
            Assert.True(_unit.FactoryReset());
            _unit.ClearCache();
            Assert.Equal(0, _unit.GetCommonUnsignedValue(CommonTag.GovI));
        }

        [Fact]
        public void CommonModelPropertiesReachTheirTags()
        {
            // The setters write through to the unit, as the reads after ClearCache show.
            var common = new Common(_unit, null);
            common.Governor.Ratio = 321;
            common.Servos.Servo0.Neutral = 1500;
            common.Logs.LogChannel3 = 9;
            _unit.ClearCache();

            Assert.Equal(321, _unit.GetCommonUnsignedValue(CommonTag.GovRatio));
            Assert.Equal(1500, _unit.GetCommonUnsignedValue(CommonTag.Servo0Neutral));
            Assert.Equal(9, _unit.GetCommonUnsignedValue(CommonTag.Log3));
        }

        [Fact]
        public void BrainCopiesBanksAndMarksAFactoryReset()
        {
            var brain = new Brain(_unit);
            brain.Banks.ElementAt(0).Input.PitchAcceleration = 11;
            brain.CopyBank(0, 2);
            _unit.ClearCache();
            Assert.Equal(11, brain.Banks.ElementAt(2).Input.PitchAcceleration);

            // The Version tag goes to 2 after the reset, while the demo defaults hold 1.
            brain.FactoryReset();
            _unit.ClearCache();
            Assert.Equal(2, _unit.GetCommonUnsignedValue(CommonTag.Version));
        }
    }
}
