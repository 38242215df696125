/*
 * Holds process-wide state for BrainView's log views: mode flags, multiplier, adder and type
 * values for real-time and flash logs, fixed-length value arrays, event arrays, vibration buffers
 * and the LogsArrayDefinition table. Every field is static, so all BrainView instances and all
 * threads share one copy of each value. The arrays and the list are built once during static
 * initialization, no later than the first access to one of BrainView's static fields, and keep
 * their memory for the life of the process.
 */
using System;
using System.Windows.Controls;
using MindFusion.RealTimeCharting.Wpf;
using SolvoNia;
using System.Timers;
using System.Collections.Generic;




namespace SolvoNia.Views.Logs
{
    public partial class BrainView : UserControl
    {
        /// <summary>
        /// Shared counter that starts at 0. Because it is static, creating a new BrainView does not
        /// reset it; only an explicit assignment brings it back to 0.
        /// </summary>
        internal static int currCountRead = 0;
        /// <summary>
        /// Starts at 0. As a double, dividing by it while it is still 0 gives Infinity or NaN
        /// rather than an exception.
        /// </summary>
        internal static double PPS = 0;
        /// <summary>
        /// Mode flags, all false when the type loads. They are separate booleans, so nothing here
        /// stops two of them from being true at once; any exclusivity between modes rests on the
        /// code that sets and clears them.
        /// </summary>
        internal static bool IsRealTime = false;
        internal static bool IsFlashLogs = false;
        internal static bool IsFlashFATLogs = false;
        internal static bool IsFlashEventsLogs = false;
        internal static bool IsDownloadFlash = false;
        internal static bool IsRealTimeVib = false;
        internal static bool IsRealTimeVib2 = false;
        /// <summary>
        /// This is the only public field here; the rest are internal. Code outside the assembly can
        /// therefore read and change this one as well.
        /// </summary>
        public static bool IsMarkerDefault = false;
        /// <summary>
        /// Starts false like the other flags, and keeps its value across BrainView instances until
        /// code assigns it.
        /// </summary>
        internal static bool IsStartPacket = false;
        /// <summary>
        /// Real-time multipliers start at 1 and the adders below start at 0, the neutral values for
        /// multiplying and adding. If a value is passed through value * Mul + Add with a slot left
        /// at its defaults, it comes out unchanged: 1234 * 1 + 0 = 1234.
        /// </summary>
        internal static double RealTimeMul1 = 1;
        internal static double RealTimeMul2 = 1;
        internal static double RealTimeMul3 = 1;
        internal static double RealTimeMul4 = 1;
        internal static double RealTimeMul5 = 1;
        internal static double RealTimeMul6 = 1;
        internal static double RealTimeMul7 = 1;
        internal static double RealTimeMul8 = 1;
        internal static double RealTimeMul9 = 1;
        internal static double RealTimeMul10 = 1;
        internal static double RealTimeMul12 = 1;
        /// <summary>
        /// Adders start at 0, so until one is set it contributes nothing to a sum.
        /// </summary>
        internal static double RealTimeAdd1 = 0;
        internal static double RealTimeAdd2 = 0;
        internal static double RealTimeAdd3 = 0;
        internal static double RealTimeAdd4 = 0;
        internal static double RealTimeAdd5 = 0;
        internal static double RealTimeAdd6 = 0;
        internal static double RealTimeAdd7 = 0;
        internal static double RealTimeAdd8 = 0;
        internal static double RealTimeAdd9 = 0;
        internal static double RealTimeAdd10 = 0;
        internal static double RealTimeAdd12 = 0;

        /// <summary>
        /// The type code is held as a double. Every whole number up to 2^53 is exact in a double,
        /// so comparing these codes with == against whole values such as 0 is exact.
        /// </summary>
        internal static double RealTimeType1 = 0; // 0 --> ushort --> UInt16; 
        internal static double RealTimeType2 = 0;
        internal static double RealTimeType3 = 0;
        internal static double RealTimeType4 = 0;
        internal static double RealTimeType5 = 0;
        internal static double RealTimeType6 = 0;
        internal static double RealTimeType7 = 0;
        internal static double RealTimeType8 = 0;
        internal static double RealTimeType9 = 0;
        internal static double RealTimeType10 = 0;
        internal static double RealTimeType12 = 0;

        /// <summary>
        /// The flash arrays are all MAX_BUFFER long and are allocated once at type initialization.
        /// Their length stays fixed unless a field is reassigned, and any access at index
        /// MAX_BUFFER or above throws IndexOutOfRangeException. Because the lengths are equal, one
        /// index addresses a position in the count array and in each value array.
        /// </summary>
        internal static double[] FlashLogsCount = new double[MAX_BUFFER];
        /// <summary>
        /// There are twelve value arrays, numbered 1 to 12 like the FlashMul, FlashType and
        /// FlashAdd sets. Their count also matches the 12 entries of FlashLogVariable.
        /// </summary>
        internal static double[] FlashLogsVal1 = new double[MAX_BUFFER];
        internal static double[] FlashLogsVal2 = new double[MAX_BUFFER];
        internal static double[] FlashLogsVal3 = new double[MAX_BUFFER];
        internal static double[] FlashLogsVal4 = new double[MAX_BUFFER];
        internal static double[] FlashLogsVal5 = new double[MAX_BUFFER];
        internal static double[] FlashLogsVal6 = new double[MAX_BUFFER];
        internal static double[] FlashLogsVal7 = new double[MAX_BUFFER];
        internal static double[] FlashLogsVal8 = new double[MAX_BUFFER];
        internal static double[] FlashLogsVal9 = new double[MAX_BUFFER];
        internal static double[] FlashLogsVal10 = new double[MAX_BUFFER];
        internal static double[] FlashLogsVal11 = new double[MAX_BUFFER];
        internal static double[] FlashLogsVal12 = new double[MAX_BUFFER];

        /// <summary>
        /// The real-time arrays mirror the flash ones: a count array plus twelve value arrays, each
        /// MAX_BUFFER long. They are separate objects from the flash arrays, so filling one set
        /// leaves the other untouched.
        /// </summary>
        internal static double[] RealTimeLogsCount = new double[MAX_BUFFER];
        internal static double[] RealTimeLogsVal1 = new double[MAX_BUFFER];
        internal static double[] RealTimeLogsVal2 = new double[MAX_BUFFER];
        internal static double[] RealTimeLogsVal3 = new double[MAX_BUFFER];
        internal static double[] RealTimeLogsVal4 = new double[MAX_BUFFER];
        internal static double[] RealTimeLogsVal5 = new double[MAX_BUFFER];
        internal static double[] RealTimeLogsVal6 = new double[MAX_BUFFER];
        internal static double[] RealTimeLogsVal7 = new double[MAX_BUFFER];
        internal static double[] RealTimeLogsVal8 = new double[MAX_BUFFER];
        internal static double[] RealTimeLogsVal9 = new double[MAX_BUFFER];
        internal static double[] RealTimeLogsVal10 = new double[MAX_BUFFER];
        internal static double[] RealTimeLogsVal11 = new double[MAX_BUFFER];
        internal static double[] RealTimeLogsVal12 = new double[MAX_BUFFER];

        /// <summary>
        /// Flash multipliers default to 1, the same neutral starting value as the real-time
        /// multipliers.
        /// </summary>
        internal static double FlashMul1 = 1;
        internal static double FlashMul2 = 1;
        internal static double FlashMul3 = 1;
        internal static double FlashMul4 = 1;
        internal static double FlashMul5 = 1;
        internal static double FlashMul6 = 1;
        internal static double FlashMul7 = 1;
        internal static double FlashMul8 = 1;
        internal static double FlashMul9 = 1;
        internal static double FlashMul10 = 1;
        internal static double FlashMul11 = 1;
        internal static double FlashMul12 = 1;

        /// <summary>
        /// Flash type codes start at 0, the same default as the real-time type codes, and are held
        /// as doubles in the same way.
        /// </summary>
        internal static double FlashType1 = 0;
        internal static double FlashType2 = 0;
        internal static double FlashType3 = 0;
        internal static double FlashType4 = 0;
        internal static double FlashType5 = 0;
        internal static double FlashType6 = 0;
        internal static double FlashType7 = 0;
        internal static double FlashType8 = 0;
        internal static double FlashType9 = 0;
        internal static double FlashType10 = 0;
        internal static double FlashType11 = 0;
        internal static double FlashType12 = 0;

        /// <summary>
        /// Flash adders start at 0, so until set they add nothing.
        /// </summary>
        internal static double FlashAdd1 = 0;
        internal static double FlashAdd2 = 0;
        internal static double FlashAdd3 = 0;
        internal static double FlashAdd4 = 0;
        internal static double FlashAdd5 = 0;
        internal static double FlashAdd6 = 0;
        internal static double FlashAdd7 = 0;
        internal static double FlashAdd8 = 0;
        internal static double FlashAdd9 = 0;
        internal static double FlashAdd10 = 0;
        internal static double FlashAdd11 = 0;
        internal static double FlashAdd12 = 0;

        /// <summary>
        /// This is an int, while FlashLastReadIndex and FlashLogLenghtPacket are Int64. Copying
        /// either of those into an int needs an explicit cast, which in an unchecked context keeps
        /// only the low 32 bits; for example, 4,294,967,297 becomes 1.
        /// </summary>
        internal static int FlashLogsLenght = 0;
        /// <summary>
        /// As an Int64, this field falls outside C#'s atomicity guarantee, which covers only types
        /// of 32 bits or fewer and references. Reading and writing it from more than one thread
        /// needs a lock or Interlocked to be sure of seeing whole values.
        /// </summary>
        internal static Int64 FlashLastReadIndex = 0;
        internal static int EndFF = 0;

        /// <summary>
        /// Twelve ints, matching the twelve FlashLogsVal arrays in count. The length is fixed at
        /// 12, so an index outside 0 to 11 throws.
        /// </summary>
        internal static int[] FlashLogVariable = new int[12];
        internal static Int64 FlashLogLenghtPacket = 0;
        /// <summary>
        /// An int that starts at 0. Integer division by it while it is still 0 throws
        /// DivideByZeroException, unlike the double fields, which yield Infinity or NaN.
        /// </summary>
        internal static int FlashLogSampleRate = 0;
        /// <summary>
        /// Fourteen ints, a different length from the 12-entry FlashLogVariable; valid indexes here
        /// run from 0 to 13.
        /// </summary>
        internal static int[] FlashLogsFATFile = new int[14];
        /// <summary>
        /// Starts false and, being static, stays set across BrainView instances until code clears
        /// it.
        /// </summary>
        internal static bool AlreadyShowingLogFAT = false;

        /// <summary>
        /// The four event arrays share the length MAX_NUMERO_EVENTI, so one index addresses the
        /// same position in each. EventsTime is the only Int64 among them; the other three are int.
        /// </summary>
        internal static int[] EventsNumber = new int[MAX_NUMERO_EVENTI];
        internal static Int64[] EventsTime = new Int64[MAX_NUMERO_EVENTI];
        internal static int[] EventsType = new int[MAX_NUMERO_EVENTI];
        internal static int[] EventsNumberFlight = new int[MAX_NUMERO_EVENTI];
        /// <summary>
        /// Starts false. Because it is static, one flag covers every BrainView instance at once.
        /// </summary>
        internal static bool AlReadyDrawing = false;
        /// <summary>
        /// TitleGraph and TitleGraphVib are separate static strings, so setting one leaves the
        /// other as it was for every instance.
        /// </summary>
        internal static string TitleGraph = "";
        internal static string TitleGraphVib = "";


        /// <summary>
        /// The list is internal and not readonly, so any code in the assembly can add, remove, edit
        /// or replace entries for the whole process. List position does not follow index: past the
        /// 42nd entry, index no longer equals position plus one, entry 79 sits after 91, and no
        /// entry has index 43 to 50 or 100. Entries 17 and 51 to 54 set no RndVal or RndValOffSet,
        /// so they keep LogDefinition's defaults. Entries 37 and 38 reproduce the range of 34 and
        /// 35 through their Multiplier and Adder: -20 × 1.8 + 32 = -4 and 180 × 1.8 + 32 = 356.
        /// </summary>
        internal static List<LogDefinition> LogsArrayDefinition = new List<LogDefinition>
        {
           new LogDefinition
           {
               // This entry's Adder is fixed once, during static initialization. Batch_Produzione
               // is parsed as hexadecimal and compared with decimal 20, so "14" (20) or "1A" (26)
               // selects diode_dejection, while "13" (19) selects 0. A later change to
               // Batch_Produzione does not update this Adder. A string that is not valid
               // hexadecimal makes Convert.ToInt32 throw. That exception surfaces as
               // TypeInitializationException, and BrainView's statics then stay unusable for the
               // rest of the process.
               index = 1, 
               Name = SolvoNia.Resources.Resource.LogsNameServoVoltage,
               TypeVariable = 0,
               Multiplier = 0.00410888671875,
               MinVal = 0,
               MaxVal = 13,
               Scale = 1,
               Adder = Convert.ToInt32(SolvoNia.MainWindow.Batch_Produzione, 16) >= 20 ? diode_dejection : 0,
               Discard = 0.01,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 1043,
               RndValOffSet = 25
           },
           new LogDefinition
           {
               index = 2, 
               Name = SolvoNia.Resources.Resource.LogsNameRxRoll,
               TypeVariable = 1,
               Multiplier = 0.003513572579517451,
               MinVal = -120,
               MaxVal = 120,
               Scale = 20,
               Adder = 0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 0,
               RndValOffSet = 1000 
           },
           new LogDefinition
           {
               index = 3, 
               Name = SolvoNia.Resources.Resource.LogsNameRxNick,
               TypeVariable = 1,
               Multiplier = 0.003513572579517451,
               MinVal = -120,
               MaxVal = 120,
               Scale = 20,
               Adder = 0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 0,
               RndValOffSet = 1000 
           },
           new LogDefinition
           {
               index = 4, 
               Name = SolvoNia.Resources.Resource.LogsNameRxTail,
               TypeVariable = 1,
               Multiplier = 0.003513572579517451,
               MinVal = -120,
               MaxVal = 120,
               Scale = 20,
               Adder = 0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 0,
               RndValOffSet = 1000 
           },
           new LogDefinition
           {
               index = 5, 
               Name = SolvoNia.Resources.Resource.LogsNameRxPitch,
               TypeVariable = 1,
               Multiplier = 0.003513572579517451,
               MinVal = -120,
               MaxVal = 120,
               Scale = 20,
               Adder = 0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
           new LogDefinition
           {
               index = 6, 
               Name = SolvoNia.Resources.Resource.LogsNameRxThrottle,
               TypeVariable = 1,
               Multiplier = 0.0017439794051164,
               MinVal = -10,
               MaxVal = 110,
               Scale = 10,
               Adder = 48.84,
               Discard = 0.6,
               nDiscardPeak = 2,
               DiscardGradient = 1000000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
          new LogDefinition
           {
               index = 7, 
               Name = "RxB-Aux1 %",
               TypeVariable = 1,
               Multiplier = 0.003513572579517451,
               MinVal = -120,
               MaxVal = 120,
               Scale = 20,
               Adder = 0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 0,
               RndValOffSet = 1000 
           },
           new LogDefinition
           {
               index = 8, 
               Name = SolvoNia.Resources.Resource.LogsNameSetupN,
               TypeVariable = 0,
               Multiplier = 1.0,
               MinVal = 0,
               MaxVal = 4.0,
               Scale = 1,
               Adder = 0.0,
               Discard = 0.0,
               nDiscardPeak = 2,
               DiscardGradient = 1000,
               RndVal = 1,
               RndValOffSet = 0 
           },
           new LogDefinition
           {
               index = 9, 
               Name = SolvoNia.Resources.Resource.LogsNameSwashRoll,
               TypeVariable = 1,
               Multiplier = 0.0030631145565023932,
               MinVal = -120,
               MaxVal = 120,
               Scale = 20,
               Adder = 0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 0,
               RndValOffSet = 1000 
           },
           new LogDefinition
           {
               index = 10, 
               Name = SolvoNia.Resources.Resource.LogsNameSwashNick,
               TypeVariable = 1,
               Multiplier = 0.0030631145565023932,
               MinVal = -120,
               MaxVal = 120,
               Scale = 20,
               Adder = 0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 0,
               RndValOffSet = 1000 
           },
           new LogDefinition
           {
               index = 11, 
               Name = "PitchOut %", 
               TypeVariable = 1,
               Multiplier = 0.0030631145565023932,
               MinVal = -120,
               MaxVal = 120,
               Scale = 20,
               Adder = 0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
           new LogDefinition
           {
               index = 12, 
               Name = SolvoNia.Resources.Resource.LogsNameThrottleOut,
               TypeVariable = 1,
               Multiplier = 0.0015488267637265,
               MinVal = -10,
               MaxVal = 110,
               Scale = 10,
               Adder = 50.65,
               Discard = 0.6,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
           new LogDefinition
           {
               index = 13, 
               Name = SolvoNia.Resources.Resource.LogsNameGovEngagedStatus,
               TypeVariable = 0,
               Multiplier = 1.0,
               MinVal = -1,
               MaxVal = 2.0,
               Scale = 1,
               Adder = 0.0,
               Discard = 0.0,
               nDiscardPeak = 2,
               DiscardGradient = 1000,
               RndVal = 1,
               RndValOffSet = 0 
           },
           new LogDefinition
           {
               index = 14, 
               Name = SolvoNia.Resources.Resource.LogsNameMainRotorRPM3000,
               TypeVariable = 0,
               Multiplier = 0.1,
               MinVal = -250,
               MaxVal = 3000.0,
               Scale = 250,
               Adder = 0.0,
               Discard = 30,
               nDiscardPeak = 2,
               DiscardGradient = 20000,
               RndVal = 22000,
               RndValOffSet = 500 
           },
           new LogDefinition
           {
               index = 15, 
               Name = SolvoNia.Resources.Resource.LogsNameMainRotorRPM6000,
               TypeVariable = 0,
               Multiplier = 0.1,
               MinVal = -500,
               MaxVal = 6000.0,
               Scale = 500,
               Adder = 0.0,
               Discard = 30,
               nDiscardPeak = 2,
               DiscardGradient = 20000,
               RndVal = 22000,
               RndValOffSet = 500 
           },
           new LogDefinition
           {
               index = 16, 
               Name = SolvoNia.Resources.Resource.LogsNameFramerateTX,
               TypeVariable = 1,
               Multiplier = 1.0,
               MinVal = 0,
               MaxVal = 50,
               Scale = 10,
               Adder = 0.0,
               Discard = 0.5,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 10,
               RndValOffSet = 0 
           },
           new LogDefinition
           {
               index = 17, 
               Name = "Vibration",
               TypeVariable = 0,
               Multiplier = 1.0,
               MinVal = 0 ,
               MaxVal = 65000 ,
               Scale = 5000,
               Adder = 0.0,
               Discard = 1500,
               nDiscardPeak = 2,
               DiscardGradient = 300000 
           },
           new LogDefinition
           {
               index = 18, 
               Name = "AileronRotationRate Deg./Sec",
               TypeVariable = 1,
               Multiplier = 0.0610370189519944,
               MinVal = -1000,
               MaxVal = 1000,
               Scale = 200,
               Adder = 0.0,
               Discard = 20,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 0,
               RndValOffSet = 1000 
           },
           new LogDefinition
           {
               index = 19, 
               Name = "ElevatorRotationRate Deg./Sec",
               TypeVariable = 1,
               Multiplier = 0.0610370189519944,
               MinVal = -1000,
               MaxVal = 1000,
               Scale = 200,
               Adder = 0.0,
               Discard = 20,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 0,
               RndValOffSet = 1000 
           },
           new LogDefinition
           {
               index = 20, 
               Name = "TailRotationRate Deg./Sec",
               TypeVariable = 1,
               Multiplier = 0.0610370189519944,
               MinVal = -1000,
               MaxVal = 1000,
               Scale = 200,
               Adder = 0.0,
               Discard = 20,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 0,
               RndValOffSet = 1000 
           },
           new LogDefinition
           {
               index = 21, 
               Name = "SAT1 FADES n°",
               TypeVariable = 0,
               Multiplier = 1,
               MinVal = -200,
               MaxVal = 1000,
               Scale = 200,
               Adder = 0.0,
               Discard = 20,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 40,
               RndValOffSet = 0 
           },
           new LogDefinition
           {
               index = 22, 
               Name = "SAT2 FADES n°",
               TypeVariable = 0,
               Multiplier = 1,
               MinVal = -200,
               MaxVal = 1000,
               Scale = 200,
               Adder = 0.0,
               Discard = 20,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 60,
               RndValOffSet = 0 
           },
           new LogDefinition
           {
               index = 23, 
               Name = "RX FADES n°",
               TypeVariable = 0,
               Multiplier = 1,
               MinVal = -200,
               MaxVal = 1000,
               Scale = 200,
               Adder = 0.0,
               Discard = 20,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 20,
               RndValOffSet = 0 
           },
            new LogDefinition
           {
               index = 24, 
               Name = "Holds n°",
               TypeVariable = 0,
               Multiplier = 1,
               MinVal = -10,
               MaxVal = 50,
               Scale = 10,
               Adder = 0.0,
               Discard = 0.8,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 0,
               RndValOffSet = 0 
           },
            new LogDefinition
           {
               index = 25, 
               Name = "Frame Losses n°",
               TypeVariable = 0,
               Multiplier = 1,
               MinVal = -10,
               MaxVal = 50,
               Scale = 10,
               Adder = 0.0,
               Discard = 0.8,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 10,
               RndValOffSet = 0 
           },
           new LogDefinition
           {
               index = 26, 
               Name = "RSSI dB",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -130,
               MaxVal = 0,
               Scale = 10,
               Adder = 0.0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = -50,
               RndValOffSet = 10
           },
           new LogDefinition
           {
               index = 27, 
               Name = "Rx/SwTailGain %",
               TypeVariable = 1,
               Multiplier = 0.0035838440311078,
               MinVal = -120,
               MaxVal = 120,
               Scale = 20,
               Adder = 0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 0,
           },
            new LogDefinition
           {
               index = 28, 
               Name = "TailOut %",
               TypeVariable = 1,
               Multiplier = 0.0030631145565023932,
               MinVal = -120,
               MaxVal = 120,
               Scale = 20,
               Adder = 0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 0,
               RndValOffSet = 1000 
           },
           new LogDefinition
           {
               index = 29, 
               Name = "Bailout Timer Sec.",
               TypeVariable = 0,
               Multiplier = 0.001,
               MinVal = -10,
               MaxVal = 70,
               Scale = 10,
               Adder = 0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 25000,
               RndValOffSet = 0,
           },
           new LogDefinition
           {
               index = 30, 
               Name = "ESC Battery Voltage V",
               TypeVariable = 0,
               Multiplier = 0.01,
               MinVal = 0,
               MaxVal = 60,
               Scale = 10,
               Adder = 0,
               Discard = 1.1,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 2400,
               RndValOffSet = 30,
           },
            new LogDefinition
           {
               index = 31, 
               Name = "ESC Battery Current A",
               TypeVariable = 0,
               Multiplier = 0.01,
               MinVal = 0,
               MaxVal = 220,
               Scale = 20,
               Adder = 0,
               Discard = 2.4,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 12000,
               RndValOffSet = 300,
           },
           new LogDefinition
           {
               index = 32, 
               Name = "ESC Battery Used mAh",
               TypeVariable = 0,
               Multiplier = 1,
               MinVal = 0,
               MaxVal = 8000,
               Scale = 1000,
               Adder = 0,
               Discard = 67,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 4000,
               RndValOffSet = MAX_NUMERO_EVENTI,
           },
           new LogDefinition
           {
               index = 33,
               Name = "ESC Power Output PWM %",
               TypeVariable = 0,
               Multiplier = 0.1,
               MinVal = -20,
               MaxVal = 120,
               Scale = 20,
               Adder = 0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 500,
               RndValOffSet = 30,
           },
           new LogDefinition
           {
               index = 34,
               Name = "Temperature 1 °C",
               TypeVariable = 0,
               Multiplier = 1.00,
               MinVal = -20,
               MaxVal = 180,
               Scale = 20,
               Adder = 0,
               Discard = 1.8,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 90,
               RndValOffSet = 5,
           },
           new LogDefinition
           {
               index = 35,
               Name = "Temperature 2 °C",
               TypeVariable = 0,
               Multiplier = 1.00,
               MinVal = -20,
               MaxVal = 180,
               Scale = 20,
               Adder = 0,
               Discard = 1.8,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 90,
               RndValOffSet = 5,
           },
           new LogDefinition
           {
               index = 36,
               Name = "ESC Battery Ripple(No HW) V",
               TypeVariable = 1,
               Multiplier = 0.01,
               MinVal = -10,
               MaxVal = 10,
               Scale = 2,
               Adder = 0,
               Discard = 0.6,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 90,
               RndValOffSet = 5,
           },
           new LogDefinition
           {
               index = 37,
               Name = "Temperature 1 °F",
               TypeVariable = 0,
               Multiplier = 1.80,
               MinVal = -4,
               MaxVal = 356,
               Scale = 40,
               Adder = 32.00,
               Discard = 1.8,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 90,
               RndValOffSet = 5,
           },
           new LogDefinition
           {
               index = 38,
               Name = "Temperature 2 °F",
               TypeVariable = 0,
               Multiplier = 1.80,
               MinVal = -4,
               MaxVal = 356,
               Scale = 40,
               Adder = 32,
               Discard = 1.8,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 90,
               RndValOffSet = 5,
           },
           new LogDefinition
           {
               index = 39,
               Name = "RSSI %",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -10,
               MaxVal = 110,
               Scale = 10,
               Adder = 0.0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 80,
               RndValOffSet = 10
           },
            new LogDefinition
           {
               index = 40, 
               Name = "RxB-Aux2 %",
               TypeVariable = 1,
               Multiplier = 0.0035838440311078,
               MinVal = -120,
               MaxVal = 120,
               Scale = 20,
               Adder = 0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 0,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 41, 
               Name = "RxB-Aux3 %",
               TypeVariable = 1,
               Multiplier = 0.0035838440311078,
               MinVal = -120,
               MaxVal = 120,
               Scale = 20,
               Adder = 0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 0,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 42, 
               Name = "RxB-Aux4 %",
               TypeVariable = 1,
               Multiplier = 0.0035838440311078,
               MinVal = -120,
               MaxVal = 120,
               Scale = 20,
               Adder = 0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 0,
               RndValOffSet = 1000 
           },          
           new LogDefinition
           {
               index = 51, 
               Name = "SatID",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 470,
               nDiscardPeak = 2,
               DiscardGradient = 300000
           },            
            new LogDefinition
           {
               index = 52, 
               Name = "RollIntegral",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 470,
               nDiscardPeak = 2,
               DiscardGradient = 300000
           },  
            new LogDefinition
           {
               index = 53, 
               Name = "Elev.Integral",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 470,
               nDiscardPeak = 2,
               DiscardGradient = 300000
           },
            new LogDefinition
           {
               index = 54, 
               Name = "Tail Integral",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 470,
               nDiscardPeak = 2,
               DiscardGradient = 300000
           },
            new LogDefinition
           {
               index = 55, 
               Name = "RollD",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 470,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 56, 
               Name = "Elev.D",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 470,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 57, 
               Name = "TailD",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 1500,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 58, 
               Name = "RawGyroX",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 650,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 59, 
               Name = "RawGyroY",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 650,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 60, 
               Name = "RawGyroZ",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 650,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 61, 
               Name = "X-Acceleration G",
               TypeVariable = 1,
               Multiplier = 0.0004885197850512946,
               MinVal = -18,
               MaxVal = 18,
               Scale = 3,
               Adder = 0.0,
               Discard = 0.01,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 62, 
               Name = "Y-Acceleration G",
               TypeVariable = 1,
               Multiplier = 0.0004885197850512946,
               MinVal = -18,
               MaxVal = 18,
               Scale = 3,
               Adder = 0.0,
               Discard = 0.01,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 63, 
               Name = "Z-Acceleration G",
               TypeVariable = 1,
               Multiplier = 0.0004885197850512946,
               MinVal = -18,
               MaxVal = 18,
               Scale = 3,
               Adder = 0.0,
               Discard = 0.01,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
           new LogDefinition
           {
               index = 64, 
               Name = "RollPi",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 1500,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 65, 
               Name = "ElevPi",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 1500,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 66, 
               Name = "OffsetRoll",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 470,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 67, 
               Name = "OffsetElev.",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 470,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 68, 
               Name = "GyroRoll",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 470,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 69, 
               Name = "GyroElev.",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 470,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 70, 
               Name = "AccelZ filtered",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 470,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 71, 
               Name = "AccelZfir",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 1500,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 72, 
               Name = "Governor Integral",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 1500,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 73, 
               Name = "Governor D",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 1500,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 74, 
               Name = "Vertical Position",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 1500,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 75, 
               Name = "Governor Error",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 1500,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 76, 
               Name = "Global Vibrations %",
               TypeVariable = 0,
               Multiplier = 1,
               MinVal = -200,
               MaxVal = 1200,
               Scale = 200,
               Adder = 0.0,
               Discard = 20,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 400,
               RndValOffSet = MaxLenFlash
           },
            new LogDefinition
           {
               index = 77, 
               Name = "Tail Motor RPM2",
               TypeVariable = 0,
               Multiplier = 1,
               MinVal = -1000,
               MaxVal = 15000,
               Scale = 1000,
               Adder = 0.0,
               Discard = 30,
               nDiscardPeak = 2,
               DiscardGradient = 20000,
               RndVal = 22000,
               RndValOffSet = 500 
           },
            new LogDefinition
           {
               index = 78, 
               Name = "Ext. std. PWM Input %",
               TypeVariable = 1,
               Multiplier = 0.003513572579517451,
               MinVal = -120,
               MaxVal = 120,
               Scale = 20,
               Adder = 0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 0,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 80, 
               Name = "CPU Temperature °C",
               TypeVariable = 0,
               Multiplier = 1.00,
               MinVal = -20,
               MaxVal = 180,
               Scale = 20,
               Adder = 0,
               Discard = 1.8,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 90,
               RndValOffSet = 5,
           },
            new LogDefinition
           {
               index = 81, 
               Name = "ESC Motor Current A(only KK) V",
               TypeVariable = 0,
               Multiplier = 0.01,
               MinVal = 0,
               MaxVal = 200,
               Scale = 20,
               Adder = 0,
               Discard = 0.01,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 82, 
               Name = "ESC BEC Current A",
               TypeVariable = 0,
               Multiplier = 0.01,
               MinVal = 0,
               MaxVal = 20,
               Scale = 5,
               Adder = 0,
               Discard = 0.01,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 500,
               RndValOffSet = 150,
           },
           new LogDefinition
           {
               index = 83, 
               Name = "ESC BEC Volt(no HW)",
               TypeVariable = 0,
               Multiplier = 0.01,
               MinVal = 0,
               MaxVal = 9,
               Scale = 1,
               Adder = 0,
               Discard = 0.01,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 84, 
               Name = "ESC LS RPM (CC max 2500)",
               TypeVariable = 0,
               Multiplier = 0.1,
               MinVal = -500,
               MaxVal = 6000,
               Scale = 500,
               Adder = 0.0,
               Discard = 30,
               nDiscardPeak = 2,
               DiscardGradient = 20000,
               RndVal = 23000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 85, 
               Name = "ESC Throttle In %",
               TypeVariable = 1,
               Multiplier = 0.0015488267637265,
               MinVal = -20,
               MaxVal = 120,
               Scale = 20,
               Adder = 50.00,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 86, 
               Name = "ESC Frame Num",
               TypeVariable = 0,
               Multiplier = 1,
               MinVal = 0,
               MaxVal = 65535,
               Scale = 10000,
               Adder = 0.0,
               Discard = 30,
               nDiscardPeak = 2,
               DiscardGradient = 20000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 87, 
               Name = "ExtRxVoltage V",
               TypeVariable = 0,
               Multiplier = 0.1,
               MinVal = -5,
               MaxVal = 30,
               Scale = 5,
               Adder = 0.0,
               Discard = 1500,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 120,
               RndValOffSet = 20
           },
            new LogDefinition
           {
               index = 88, 
               Name = "Gyro Sensor Temperature °C",
               TypeVariable = 0,
               Multiplier = 1.00,
               MinVal = -20,
               MaxVal = 180,
               Scale = 20,
               Adder = 0,
               Discard = 1.8,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 90,
               RndValOffSet = 5,
           },
            new LogDefinition
           {
               index = 89, 
               Name = "Abs Altitude m",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -20,
               MaxVal = 220,
               Scale = 20,
               Adder = 0,
               Discard = 2.4,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 40,
               RndValOffSet = 20,
           },
            new LogDefinition
           {
               index = 90, 
               Name = "Rel.Altitude m",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -20,
               MaxVal = 220,
               Scale = 20,
               Adder = 0,
               Discard = 2.4,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 40,
               RndValOffSet = 20,
           },
            new LogDefinition
           {
               index = 91, 
               Name = "Vertical Speed m/s",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -120,
               MaxVal = 120,
               Scale = 20,
               Adder = 0,
               Discard = 1.2,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 10,
               RndValOffSet = 20,
           },
          new LogDefinition
           {
               index = 79, 
               Name = "VSAT",
               TypeVariable = 0,
               Multiplier = 1,
               MinVal = 0,
               MaxVal = 4.0,
               Scale = 1,
               Adder = 0.0,
               Discard = 0.0,
               nDiscardPeak = 2,
               DiscardGradient = 1000,
               RndVal = 2,
               RndValOffSet = 2 
           },
            new LogDefinition
           {
               index = 92, 
               Name = "Test A",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 1500,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 93, 
               Name = "Test B",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 1500,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 94, 
               Name = "Test C",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 1500,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 95, 
               Name = "Test D",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 1500,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 96, 
               Name = "Test E",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 1500,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 97, 
               Name = "Test F",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 1500,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 98, 
               Name = "Test G",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 1500,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
            new LogDefinition
           {
               index = 99, 
               Name = "Test H",
               TypeVariable = 1,
               Multiplier = 1,
               MinVal = -35000,
               MaxVal = 35000,
               Scale = 5000,
               Adder = 0.0,
               Discard = 1500,
               nDiscardPeak = 2,
               DiscardGradient = 300000,
               RndVal = 15000,
               RndValOffSet = 1000 
           },
           new LogDefinition
           {
               index = 101,
               Name = "Test I",
               TypeVariable = 0,
               Multiplier = 1,
               MinVal = 0,
               MaxVal = 65535,
               Scale = 10000,
               Adder = 0,
               Discard = 30,
               nDiscardPeak = 2,
               DiscardGradient = 20000,
               RndVal = 15000,
               RndValOffSet = 1000
           },
           new LogDefinition
           {
               index = 102,
               Name = "Test L",
               TypeVariable = 0,
               Multiplier = 1,
               MinVal = 0,
               MaxVal = 65535,
               Scale = 10000,
               Adder = 0,
               Discard = 30,
               nDiscardPeak = 2,
               DiscardGradient = 20000,
               RndVal = 15000,
               RndValOffSet = 1000
           },
        };


        /// <summary>
        /// VibsXData, VibsYData and VibsZData share the length 64, so any index from 0 to 63
        /// addresses the same position in all three.
        /// </summary>
        internal static double[] VibsXData = new double[64];
        internal static double[] VibsYData = new double[64];
        internal static double[] VibsZData = new double[64];
        internal static double VibsRPM = 0;
        /// <summary>
        /// VibsRPMultiplier and VibsRPMultiplierTail start at 1, the neutral factor, so multiplying
        /// by either leaves a value unchanged until it is set: 1500 × 1 = 1500.
        /// </summary>
        internal static double VibsRPMultiplier = 1;
        internal static double VibsRPMultiplierTail = 1;

        /// <summary>
        /// Starts at 1.0. Its leading underscore does not make it private; like the other fields
        /// here, it is internal static.
        /// </summary>
        internal static double _frameratemultipler = 1.0;

        /// <summary>
        /// A fixed buffer of 296,448 doubles, which is 296,448 × 8 = 2,371,584 bytes. It is
        /// allocated at type initialization whether or not it is ever filled, and at over 85,000
        /// bytes it goes on the large object heap. Valid indexes run from 0 to 296,447.
        /// </summary>
        internal static double[] VibrationsData = new double[296448];
        /// <summary>
        /// Int counter starting at 0. If it is used to index VibrationsData, it stays in range only
        /// while it is below 296,448.
        /// </summary>
        internal static int VibrationsDrawingCounter = 0;
        /// <summary>
        /// Starts false and is shared by all BrainView instances, like the other flags.
        /// </summary>
        internal static bool IsVibrationGraph = false;
        /// <summary>
        /// Both of these doubles start at 0. As with PPS, dividing by either while it is 0 gives
        /// Infinity or NaN, not an exception.
        /// </summary>
        internal static double VibrationsFlashTimeSpan = 0;
        internal static double VibrationsRealtimeTime = 0;
    }
}
