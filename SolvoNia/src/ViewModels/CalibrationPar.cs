/*
 * Maps named settings to fixed integer codes, so a setting can be referred to by name and turned
 * into its number with a cast. Most codes lie between 65285 and 65535, and a smaller group sits at
 * or below 202. Declaration order follows neither group nor numeric order. Several names share one
 * code, so a number cast back to the enum cannot tell those names apart.
 */
namespace SolvoNia.ViewModels {
  
  /// <summary>
  /// The underlying type is int, but every member fits in 0 to 65535. Casting a number that no
  /// member carries still succeeds and yields a value that matches no name, so Enum.IsDefined is
  /// the way to check incoming codes.
  /// </summary>
  public enum CalibrationPar {
    
    /// <summary>
    /// TestA to TestH take the eight consecutive codes 65528 to 65535, which run up to the top of
    /// the 16-bit range.
    /// </summary>
    TestA = 65528,
    
    TestB = 65529,
    
    TestC = 65530,
    
    TestD = 65531,
    
    TestE = 65532,
    
    TestF = 65533,
    
    TestG = 65534,
    
    TestH = 65535,
    
    /// <summary>
    /// NewEvents shares 65535 with TestH. ToString or Enum.GetName on that value may return either
    /// name, and a switch cannot list both as separate cases.
    /// </summary>
    NewEvents = 65535,
    
    Vario = 65519,
    
    SetupUseAutoLevel = 201,
    
    FlightTime5Name = 65375,
    
    FlightTime4Name = 65372,
    
    FlightTime3Name = 65369,
    
    FlightTime2Name = 65366,
    
    IsTailSetInSoftware = 65512,
    
    ESCTelemetry = 65336,
    
    HeadingLock = 200,
    
    /// <summary>
    /// GovCyclicPrecomp, GovPitchPrecomp and GovTailPrecomp repeat the codes of GovCyclic, GovPitch
    /// and GovTail below (65331, 65330, 65332), so each pair is one value at runtime.
    /// </summary>
    GovCyclicPrecomp = 65331,
    
    GovPitchPrecomp = 65330,
    
    GovTailPrecomp = 65332,
    
    GovBailoutRamp = 65345,
    
    GovBailoutTimeout = 65344,
    
    GovDeadZone = 65350,
    
    GovPitch = 65330,
    
    GovCyclic = 65331,
    
    GovTail = 65332,
    
    GovTRatio = 65381,
    
    mahCFactor = 65382,
    
    GovDiv = 65324,
    
    GovRatio = 65323,
    
    GovMinThrottle = 65325,
    
    GovMaxThrottle = 65326,
    
    GovRampUp = 65327,
    
    GovP = 65328,
    
    GovI = 65329,
    
    GovD = 65334,
    
    GovRampDown = 65333,
    
    GovSpeed1 = 65341,
    
    GovSpeed2 = 65342,
    
    GovSpeed3 = 65343,
    
    GovElectric = 65346,
    
    StabMaxAngle = 40,
    
    StabGain = 41,
    
    Agility = 11,
    
    Aileron_P = 12,
    
    Aileron_I = 13,
    
    Aileron_D = 14,
    
    Aileron_F = 15,
    
    Elev_P = 16,
    
    Elev_I = 17,
    
    Elev_D = 18,
    
    Elev_F = 19,
    
    Tail_I = 2,
    
    Tail_P = 51,
    
    Tail_D = 3,
    
    TailPitchPrecomp = 4,
    
    TailDragPrecomp = 46,
    
    TailCyclicPrecomp = 7,
    
    ModelType = 65285,
    
    TailServoPeriod = 65295,
    
    CyclicServoPeriod = 65296,
    
    AUXUseAutoLevel = 65494,
    
    Orientation = 65495,
    
    ReversedPitch = 65490,
    
    EscMin = 65308,
    
    BladeSize = 65496,
    
    CcpmS0Angle = 65412,
    
    CcpmS1Angle = 65310,
    
    CcpmS2Angle = 65311,
    
    CcpmS3Angle = 65312,
    
    CcpmCyclicRing = 65313,
    
    CcpmPitchMixer = 65314,
    
    CcpmAileronMixer = 65315,
    
    CcpmElevatorMixer = 65316,
    
    CheckMode = 65317,
    
    CcpmRotation = 65318,
    
    /// <summary>
    /// Neutral and positive throw for servos 1 to 4 pair up upward from 65297, so Servo2Neutral is
    /// 65299. Servo 0 sits apart at 65407 to 65409, so no single stride covers all five servos.
    /// </summary>
    Servo0Neutral = 65407,
    
    Servo0ThrowPos = 65408,
    
    Servo1Neutral = 65297,
    
    Servo1ThrowPos = 65298,
    
    Servo2Neutral = 65299,
    
    Servo2ThrowPos = 65300,
    
    Servo3Neutral = 65301,
    
    Servo3ThrowPos = 65302,
    
    Servo4Neutral = 65303,
    
    Servo4ThrowPos = 65304,
    
    Servo0ThrowNeg = 65409,
    
    Servo1ThrowNeg = 65319,
    
    Servo2ThrowNeg = 65320,
    
    Servo3ThrowNeg = 65321,
    
    Servo4ThrowNeg = 65322,
    
    /// <summary>
    /// Type and reverse codes do run in order for servos 0 to 4, so Servo2Type is 65485 + 2 = 65487
    /// and Servo2Reverse is 65480 + 2 = 65482.
    /// </summary>
    Servo0Type = 65485,
    
    Servo1Type = 65486,
    
    Servo2Type = 65487,
    
    Servo3Type = 65488,
    
    Servo4Type = 65489,
    
    Servo0Reverse = 65480,
    
    Servo1Reverse = 65481,
    
    Servo2Reverse = 65482,
    
    Servo3Reverse = 65483,
    
    Servo4Reverse = 65484,
    
    /// <summary>
    /// Calibration slot n takes 65381 + 2n for its channel and the next code for its parameter, so
    /// slot 2 gets 65385 and 65386.
    /// </summary>
    Calibration1Channel = 65383,
    
    Calibration1Par = 65384,
    
    Calibration2Channel = 65385,
    
    Calibration2Par = 65386,
    
    Calibration3Channel = 65387,
    
    Calibration3Par = 65388,
    
    Aux4Channel = 65413,
    
    PitchPump = 23,
    
    MinV2Start = 65414,
    
    CyclicDeadband = 28,
    
    TailDeadband = 47,
    
    AileronExpo = 25,
    
    ElevatorExpo = 24,
    
    TailExpo = 26,
    
    PitchExpo = 27,
    
    TailDynamic = 30,
    
    TailRotationalSpeed = 1,
    
    TailAsymmetry = 48,
    
    CyclicAileronRotSpeed = 53,
    
    CyclicElevRotSpeed = 54,
    
    GovSwitch = 39,
    
    GovUseBailout = 52,
    
    RescueTime = 57,
    
    RescueSwitch = 56,
    
    PitchIncrement = 55,
    
    PitchIncrementChannel = 65378,
    
    RescueSwitchChannel = 65379,
    
    RescueTimeChannel = 65380,
    
    SampleRate = 65352,
    
    LogTrigger = 65353,
    
    /// <summary>
    /// Log1 to Log10 take consecutive codes, so LogN is 65353 + N. 65353 itself is LogTrigger.
    /// </summary>
    Log1 = 65354,
    
    Log2 = 65355,
    
    Log3 = 65356,
    
    Log4 = 65357,
    
    Log5 = 65358,
    
    Log6 = 65359,
    
    Log7 = 65360,
    
    Log8 = 65361,
    
    Log9 = 65362,
    
    Log10 = 65363,
    
    GovSplupRamp = 65335,
    
    ResetCounter1 = 65514,
    
    ResetCounter2 = 65515,
    
    ResetCounter3 = 65516,
    
    ResetCounter4 = 65517,
    
    StabMaxAngleChannel = 65376,
    
    StabGainChannel = 65377,
    
    CyclicGains = 202,
    
    HottConsumedAlarm = 65404,
    
    /// <summary>
    /// Zero is the value of any unset CalibrationPar field or array element, so such a value reads
    /// as NoCalibrationPar.
    /// </summary>
    NoCalibrationPar = 0,
  }
}
