/*
 * Telemetry values of the unit. Each value is the word index of that reading in the GetInfos
 * reply, so tag n stands at bytes 2n and 2n+1; GetInfo sends the same number as its one data byte.
 */
namespace SolvoNia.Communication
{
    public enum InfoTag
    {
        RxRoll = 0,
        RxNick = 1,
        RxTail = 2,
        RxPitch = 3,
        RxGain = 4,
        RxThrottle = 5,
        RxAux = 6,
        RxAux2 = 7,
        RxAux3 = 8,
        RxAux4 = 9,
        CurrentBank = 10,
        ReceiverConnected = 11,
        ReceiverWorking = 12,
        Sat1Connected = 13,
        Sat1Working = 14,
        Sat2Connected = 15,
        Sat2Working = 16,
        ServoVoltage = 17,
        CPUtemperature = 18,
        CPUVoltage = 19,
        GyroX = 20,
        GyroY = 21,
        GyroZ = 22,
        RawGyroX = 23,
        RawGyroY = 24,
        RawGyroZ = 25,
        AccelX = 26,
        AccelY = 27,
        AccelZ = 28,
        Temp = 29,
        CalibTemp = 30,
        XPi = 31,
        YPi = 32,
        RollIntegral = 33,
        NickIntegal = 34,
        TailIntegral = 35,
        InfoServo0 = 36,
        InfoServo1 = 37,
        InfoServo2 = 38,
        InfoServo3 = 39,
        InfoServo4 = 40,
        InfoThrottle = 41,
        SwashPosition = 42,
        GovCurSpeed = 43,
        TargetRoll = 44,
        TargetNick = 45,
        UpdatedValue = 46
    }
}
