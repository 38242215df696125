/*
 * Command byte of a frame sent to the unit. Byte 0 is left to the discovery frame that
 * UnitManager sends to address 254. The unit answers from address 255 with the same command byte.
 */
namespace SolvoNia.Communication
{
    public enum Command
    {
        GetValue = 1,
        SetValue = 2,
        GetInfo = 3,
        GetInfos = 4,
        GetVersion = 5,
        GetSerial = 6,
        HiThere = 7,
        CopyBank = 8,
        FactoryReset = 9,
        EnterBootloader = 10,
        EnterTestBootloader = 11,
        FirmwareBegin = 12,
        FirmwareNext = 13,
        FirmwareEnd = 14,
        JumpToUserCode = 15,
        JumpToMain = 16,
        GenerateHardFault = 17,
        GenerateUnitHALT = 18,
        ForceBLupdate = 19,
        SystemReset = 20,
        WatchDogReset = 21,
        GyroType = 22,
        SendBTCommands = 23,
        SendLogFileName = 24,
        SendEvents = 25,
        GetFAT = 26,
        GetLogs = 27,
        RTLogs = 28,
        RTVibs = 29,
        ClearEvents = 30,
        ClearFlash = 31,
        ClearLogs = 32
    }
}
