/*
 * What the models and the main window ask of a unit: settings by tag, telemetry, commands, logs
 * and firmware upload. Unit talks to a real board, GetSetValueMock stands in for one in demo mode,
 * and GetSetValueMonitor logs the calls of another implementation. PropertyChanged carries
 * FirmwarePercent and VersionBootLoader during an upload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SolvoNia.Communication
{
    public interface IGetSetValue : INotifyPropertyChanged
    {
        double FirmwarePercent { get; }

        string Version { get; }

        string VersionBootLoader { get; }

        ushort GetCommonUnsignedValue(CommonTag tag);

        bool SetCommonUnsignedValue(CommonTag tag, ushort value);

        short GetCommonSignedValue(CommonTag tag);

        bool SetCommonSignedValue(CommonTag tag, short value);

        ushort GetBankUnsignedValue(byte bank, BankTag tag);

        bool SetBankUnsignedValue(byte bank, BankTag tag, ushort value);

        short GetBankSignedValue(byte bank, BankTag tag);

        bool SetBankSignedValue(byte bank, BankTag tag, short value);

        short GetInfo(InfoTag tag);

        IDictionary<InfoTag, short> GetInfos();

        void UploadFirmware(IList<byte[]> firmware);

        bool HiThere();

        ulong GetSerialFromUserCode();

        void ClearCache();

        bool JumpToUserCode();

        bool CopyBank(byte from, byte to);

        bool FactoryReset();

        void GenerateHardFault();

        void EnterTestBootloader();

        bool SetBluetooth(string name, string pin);

        bool SetDownloadFAT(UInt16 fileNumber);

        byte[] GetEvents(UInt16 Row);

        byte[] GetVibrations(UInt16 Row);

        bool ClearEvents();

        bool ClearFlash();

        bool ClearLogs();

        byte[] GetFAT();

        byte[] GetLogs(UInt32 Row);

        byte[] GetRealTimeLogs();

        void GenerateUnitHALT();

        void GenerateEnterBootloader();

        void GenerateJumpToUserCode();

        void GenerateFactoryReset();

        void GenerateJumpToMain();

        string GetGyroType();

        void SendRemoteCommand(string iCommand);

        void ForceBLupdate();

        void SystemReset();

        void WatchDogReset();
    }
}
