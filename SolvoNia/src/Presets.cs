/*
 * Applies fixed preset values to the servo, swashplate, model-type and receiver-channel settings
 * of the view models, all through static extension methods that store nothing themselves. Private
 * helpers write a neutral value and two throw values onto one ServoViewModel; the cyclic and tail
 * presets on ServosViewModel pick an icon number and a frequency and then run one of those helpers
 * on each affected servo. The helicopter presets on BrainViewModel set the Ccpm servo angles,
 * ModelType and cyclic throws, and the receiver presets on ReceiverViewModel set RxType and map
 * every control function to a Channel or to NoChannel. The cyclic presets read the brain's
 * ModelType, so a helicopter preset that sets Heli4Servos must run first for servo 0 to be
 * included. The "Advanced" variants write the same angles or channels but leave ModelType and
 * RxType as they are.
 */
using SolvoNia.ViewModels;
using SolvoNia.ViewModels.Common;

namespace SolvoNia
{
    #region Presets

    /// <summary>
    /// Holds only extension methods, so a preset is applied as, for example, servos.CyclicDigital()
    /// or receiver.Sbus(). Every value a preset produces is written into the view model passed as
    /// "instance"; the class keeps no fields and no state between calls.
    /// </summary>
    public static class Presets
    {
        /// <summary>
        /// The numeric value of each member comes from its position: None is 0, Cyc_Ana 1, Cyc_Dig
        /// 2, Cyc_HEDig 3 and Cyc_HESpe 4. The cyclic presets cast these to int and store them in
        /// CyclicServoIcon, so reordering or inserting members changes the stored icon numbers.
        /// </summary>
        public enum CyclicServos
        {
            /// <summary>
            /// Value 0; none of the cyclic presets here assigns it, so an icon of 0 only appears if
            /// it is set elsewhere.
            /// </summary>
            None,
            Cyc_Ana,
            Cyc_Dig,
            Cyc_HEDig,
            Cyc_HESpe
        }

        /// <summary>
        /// Numbered by position like CyclicServos: None 0, Tail_Dig 1, Tail_Spe 2, Tail_HESpe 3,
        /// Tail_Motor 4. The tail presets cast these to int for TailServoIcon, so the order of
        /// members is part of the stored value.
        /// </summary>
        public enum TailServos
        {
            /// <summary>
            /// Value 0; none of the tail presets here assigns it.
            /// </summary>
            None,
            Tail_Dig,
            Tail_Spe,
            Tail_HESpe,
            Tail_Motor
        }

        #region Helpers

        /// <summary>
        /// Resets a servo to neutral 1520 with symmetric throws of 700. The cyclic presets call it
        /// only when the servo's current neutral is below 1000; Tandem and TandemAdvanced write the
        /// same three values to the tail servo directly instead of calling it.
        /// </summary>
        private static void Standard(this ServoViewModel instance)
        {
            instance.Neutral = 1520;
            instance.ThrowNeg = 700;
            instance.ThrowPos = 700;
        }

        /// <summary>
        /// Writes the same 700 throws as Standard but leaves Neutral untouched, so a neutral that
        /// is already 1000 or above survives a cyclic preset unchanged. Example: a servo at neutral
        /// 1500 keeps 1500 and gets throws of 700 and 700.
        /// </summary>
        private static void StandardNoNeutral(this ServoViewModel instance)
        {
            instance.ThrowNeg = 700;
            instance.ThrowPos = 700;
        }

        /// <summary>
        /// Tail setting used by TailDigital: neutral 1520 like Standard, but throws of only 300 on
        /// each side instead of 700.
        /// </summary>
        private static void GyroStandard(this ServoViewModel instance)
        {
            instance.Neutral = 1520;
            instance.ThrowNeg = 300;
            instance.ThrowPos = 300;
        }

        /// <summary>
        /// Used by TailSpecific and TailHighEndSpecific. Its neutral and throws are exactly half of
        /// GyroStandard's: 1520 / 2 = 760 and 300 / 2 = 150.
        /// </summary>
        private static void Gyro(this ServoViewModel instance)
        {
            instance.Neutral = 760;
            instance.ThrowNeg = 150;
            instance.ThrowPos = 150;
        }

        /// <summary>
        /// The only helper with unequal throws: ThrowNeg is 200 and ThrowPos is 600, around a
        /// neutral of 1300. Used by TailMotor.
        /// </summary>
        private static void Motor(this ServoViewModel instance)
        {
            instance.Neutral = 1300;
            instance.ThrowNeg = 200;
            instance.ThrowPos = 600;
        }

        /// <summary>
        /// Sets throws of 350 on both sides and leaves Neutral as it is, in the same way
        /// StandardNoNeutral does for the 700 throws.
        /// </summary>
        private static void GyroHighSpeedNoNeutral(this ServoViewModel instance)
        {
            instance.ThrowNeg = 350;
            instance.ThrowPos = 350;
        }

        /// <summary>
        /// Used by CyclicHighSpeedDigital on every cyclic servo it touches. Its neutral of 760 is
        /// below the 1000 threshold that the other cyclic presets test, so a later CyclicAnalog,
        /// CyclicDigital or CyclicHighEndDigital call resets such a servo to 1520 through Standard.
        /// </summary>
        private static void GyroHighSpeed(this ServoViewModel instance)
        {
            instance.Neutral = 760;
            instance.ThrowNeg = 350;
            instance.ThrowPos = 350;
        }

        #endregion

        #region Common Presets

        #region Cyclic Servo Presets

        /// <summary>
        /// Marks the cyclic servos as Cyc_Ana (icon 1) with frequency 50 and resets their throws.
        /// For each servo it chooses between Standard and StandardNoNeutral by its current neutral.
        /// Example: after CyclicHighSpeedDigital left neutral at 760, this call sees 760 &lt; 1000
        /// and sets neutral 1520, throws 700 and 700; a servo at 1480 keeps 1480 and only gets the
        /// 700 throws.
        /// </summary>
        public static void CyclicAnalog(this ServosViewModel instance)
        {
            instance.CyclicServoIcon = (int)CyclicServos.Cyc_Ana;
            instance.CyclicServosFrequency = 50;

            // ModelType is read through getBrain at the moment of the call, so Cyclic0Servo is
            // only updated if a preset such as H4 has already set Heli4Servos. For any other model
            // type servo 0 keeps whatever neutral and throws it had.
            if (instance.getBrain.ModelType == ModelType.Heli4Servos)
            {
                // The threshold 1000 decides the case: below it the whole servo is reset to
                // 1520/700/700, at 1000 or above only the throws are rewritten.
                if (instance.Cyclic0Servo.Neutral < 1000) instance.Cyclic0Servo.Standard(); else instance.Cyclic0Servo.StandardNoNeutral();
            }

            // Servos 1 to 3 are processed for every model type, including PureHeli set by H1,
            // whose 350 throws are replaced here by 700.
            if (instance.Cyclic1Servo.Neutral < 1000) instance.Cyclic1Servo.Standard(); else instance.Cyclic1Servo.StandardNoNeutral();
            if (instance.Cyclic2Servo.Neutral < 1000) instance.Cyclic2Servo.Standard(); else instance.Cyclic2Servo.StandardNoNeutral();
            if (instance.Cyclic3Servo.Neutral < 1000) instance.Cyclic3Servo.Standard(); else instance.Cyclic3Servo.StandardNoNeutral();
        }

        /// <summary>
        /// Same steps and threshold as CyclicAnalog; only the icon (Cyc_Dig, value 2) and the
        /// frequency (165) differ.
        /// </summary>
        public static void CyclicDigital(this ServosViewModel instance)
        {
            instance.CyclicServoIcon = (int)CyclicServos.Cyc_Dig;
            instance.CyclicServosFrequency = 165;

            // As in CyclicAnalog, servo 0 depends on the model type already stored on the brain
            // view model.
            if (instance.getBrain.ModelType == ModelType.Heli4Servos)
            {
                if (instance.Cyclic0Servo.Neutral < 1000) instance.Cyclic0Servo.Standard(); else instance.Cyclic0Servo.StandardNoNeutral();
            }

            // Each of servos 1 to 3 is tested separately, so one servo can get a full reset while
            // another keeps its neutral.
            if (instance.Cyclic1Servo.Neutral < 1000) instance.Cyclic1Servo.Standard(); else instance.Cyclic1Servo.StandardNoNeutral();
            if (instance.Cyclic2Servo.Neutral < 1000) instance.Cyclic2Servo.Standard(); else instance.Cyclic2Servo.StandardNoNeutral();
            if (instance.Cyclic3Servo.Neutral < 1000) instance.Cyclic3Servo.Standard(); else instance.Cyclic3Servo.StandardNoNeutral();
        }

        /// <summary>
        /// Same steps as CyclicAnalog with icon Cyc_HEDig (value 3) and frequency 333, the same
        /// frequency TailDigital, TailSpecific and TailMotor give the tail servo.
        /// </summary>
        public static void CyclicHighEndDigital(this ServosViewModel instance)
        {
            instance.CyclicServoIcon = (int)CyclicServos.Cyc_HEDig;
            instance.CyclicServosFrequency = 333;

            // Servo 0 is only touched for Heli4Servos, matching the other cyclic presets.
            if (instance.getBrain.ModelType == ModelType.Heli4Servos)
            {
                if (instance.Cyclic0Servo.Neutral < 1000) instance.Cyclic0Servo.Standard(); else instance.Cyclic0Servo.StandardNoNeutral();
            }

            // Servos 1 to 3 go through the same below-1000 test as in CyclicAnalog.
            if (instance.Cyclic1Servo.Neutral < 1000) instance.Cyclic1Servo.Standard(); else instance.Cyclic1Servo.StandardNoNeutral();
            if (instance.Cyclic2Servo.Neutral < 1000) instance.Cyclic2Servo.Standard(); else instance.Cyclic2Servo.StandardNoNeutral();
            if (instance.Cyclic3Servo.Neutral < 1000) instance.Cyclic3Servo.Standard(); else instance.Cyclic3Servo.StandardNoNeutral();
        }

        /// <summary>
        /// Unlike the other three cyclic presets there is no neutral test here: every affected
        /// servo gets neutral 760 and throws 350 through GyroHighSpeed, overwriting any neutral it
        /// had. The icon becomes Cyc_HESpe (value 4) and the frequency 560.
        /// </summary>
        public static void CyclicHighSpeedDigital(this ServosViewModel instance)
        {
            instance.CyclicServoIcon = (int)CyclicServos.Cyc_HESpe;
            instance.CyclicServosFrequency = 560;

            // Servo 0 is still skipped unless the brain's ModelType is already Heli4Servos.
            if (instance.getBrain.ModelType == ModelType.Heli4Servos)
            {
                instance.Cyclic0Servo.GyroHighSpeed();
            }

            // Because neutral 760 is below 1000, switching to another cyclic preset afterwards
            // restores neutral 1520 on these servos.
            instance.Cyclic1Servo.GyroHighSpeed();
            instance.Cyclic2Servo.GyroHighSpeed();
            instance.Cyclic3Servo.GyroHighSpeed();

            instance.CyclicServosFrequency = 560;
        }

        #endregion

        #region Tail Servo Presets

        /// <summary>
        /// Tail preset with icon Tail_Dig (value 1) and frequency 333; the tail servo gets neutral
        /// 1520 and throws 300 through GyroStandard. Tail presets do not check the model type and
        /// always overwrite the neutral.
        /// </summary>
        public static void TailDigital(this ServosViewModel instance)
        {
            instance.TailServoIcon = (int)TailServos.Tail_Dig;
            instance.TailServoFrequency = 333;

            instance.TailServo.GyroStandard();
        }

        /// <summary>
        /// Icon Tail_Spe (value 2), frequency 333, and the half-size Gyro values: neutral 760,
        /// throws 150.
        /// </summary>
        public static void TailSpecific(this ServosViewModel instance)
        {
            instance.TailServoIcon = (int)TailServos.Tail_Spe;
            instance.TailServoFrequency = 333;

            instance.TailServo.Gyro();
        }

        /// <summary>
        /// Writes the same servo values as TailSpecific; the icon (Tail_HESpe, value 3) and the
        /// higher frequency 560 are the only differences.
        /// </summary>
        public static void TailHighEndSpecific(this ServosViewModel instance)
        {
            instance.TailServoIcon = (int)TailServos.Tail_HESpe;
            instance.TailServoFrequency = 560;

            instance.TailServo.Gyro();
        }

        /// <summary>
        /// Icon Tail_Motor (value 4), frequency 333, and the asymmetric Motor values: neutral 1300,
        /// ThrowNeg 200, ThrowPos 600.
        /// </summary>
        public static void TailMotor(this ServosViewModel instance)
        {
            instance.TailServoIcon = (int)TailServos.Tail_Motor;
            instance.TailServoFrequency = 333;

            instance.TailServo.Motor();
        }

        #endregion

        #region Presets - Standard Helicopters

        /// <summary>
        /// Switches the brain to ModelType.Tandem, clears three tail settings in every bank and
        /// gives the tail servo the same 1520/700/700 values the cyclic Standard helper uses.
        /// TandemAdvanced repeats all of this except the model type.
        /// </summary>
        public static void Tandem(this BrainViewModel instance)
        {
            // Setting ModelType first means a cyclic preset applied afterwards sees Tandem, not
            // Heli4Servos, and so skips Cyclic0Servo.
            instance.ModelType = ModelType.Tandem;

            // Visits every bank from index 0 to Count - 1; with an empty Banks collection the body
            // never runs and only the servo values below are written.
            for (int i = 0; i <= instance.Banks.Count - 1; i++)
            {
                // Asymmetry, CyclicPrecomp and PitchOffset are all zeroed for each bank, so no
                // bank keeps a tail offset from an earlier setup.
                instance.Banks[i].Tail.Asymmetry = 0;
                instance.Banks[i].Tail.CyclicPrecomp = 0;
                instance.Banks[i].Tail.PitchOffset = 0;
            }

            // The tail servo neutral is set unconditionally, with no below-1000 test as in the
            // cyclic presets.
            instance.Common.Servos.TailServo.Neutral = 1520;
            instance.Common.Servos.TailServo.ThrowPos = 700;
            instance.Common.Servos.TailServo.ThrowNeg = 700;

            // The tail frequency takes whatever cyclic frequency is stored when this line runs.
            // Example: after CyclicHighEndDigital it becomes 333, after CyclicAnalog 50, after
            // CyclicHighSpeedDigital 560, so the cyclic preset should run before this one if the
            // two are to match.
            instance.Common.Servos.TailServoFrequency = instance.Common.Servos.CyclicServosFrequency;
        }

        #endregion

        #region Presets - Receivers

        /// <summary>
        /// Standard receiver without mixers
        /// </summary>
        public static void StandardReceiver(this ReceiverViewModel instance)
        {
            // Maps six functions to the first six channels in the order roll 0, nick 1, tail 2,
            // pitch 3, gain 4, bank 5, and leaves throttle, all aux and all calibration slots at
            // NoChannel.
            instance.RxType = RxType.SeparateRx;
            instance.RollChannel = Channel.Channel0;
            instance.NickChannel = Channel.Channel1;
            instance.TailChannel = Channel.Channel2;
            instance.PitchChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.BankChannel = Channel.Channel5;
            // Throttle stays unmapped in this preset, unlike every receiver preset below except
            // NoReceiver, which map it to one of the channels 0, 2 or 5.
            instance.ThrottleChannel = Channel.NoChannel;
            instance.AuxChannel = Channel.NoChannel;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.NoChannel;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;

            // Turns the governor off in banks 0, 1 and 2; this needs Banks to hold at least three
            // entries. The other receiver presets here never set IsGovEnable, so switching from
            // this receiver to another one leaves the governor off.
            instance.getBrain.Banks[0].GovAndStab.IsGovEnable = false;
            instance.getBrain.Banks[1].GovAndStab.IsGovEnable = false;
            instance.getBrain.Banks[2].GovAndStab.IsGovEnable = false;
        }

        /// <summary>
        /// Uses seven channels: throttle 0, roll 1, nick 2, tail 3, gain 4, pitch 5, bank 6. Unlike
        /// DsmxSats and Dsm2Satsms11, which share this mapping, it leaves Aux and Aux2 at
        /// NoChannel.
        /// </summary>
        public static void Dsm2Sats(this ReceiverViewModel instance)
        {
            //within the EX1 RX we must wire DSM IN to B7 and PPM OUT from B7.

            instance.RxType = RxType.Dsm2Sats;
            instance.ThrottleChannel = Channel.Channel0;
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            // No channel 7 is assigned, so every aux slot is unmapped in this preset.
            instance.AuxChannel = Channel.NoChannel;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.NoChannel;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// SPM Wireless bind DSM-X Sats on 8 channels
        /// </summary>
        public static void DsmxSats(this ReceiverViewModel instance)
        {
            //within the EX1 RX we must wire DSM IN to B7 and PPM OUT from B7.

            instance.RxType = RxType.DsmxSats;
            // Same seven mappings as Dsm2Sats (throttle 0, roll 1, nick 2, tail 3, gain 4, pitch
            // 5, bank 6) plus channel 7 for both aux slots. SpektrumSRXL, Dsm2Satsms11 and Xbus_a
            // end with the same mapping.
            instance.ThrottleChannel = Channel.Channel0;
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            // Aux uses the eighth channel, the highest one any preset here assigns.
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            // Aux2 is given the same Channel7 as Aux, so both read one input; this pairing recurs
            // in every eight-channel preset in the class.
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Maps roll 0, nick 1, throttle 2, tail 3, gain 4, pitch 5, bank 6, aux 7. PpmSum, OpenTX,
        /// FrSky, Mikado and FBus produce exactly the same channel layout; only RxType tells them
        /// apart.
        /// </summary>
        public static void Sbus(this ReceiverViewModel instance)
        {
            instance.RxType = RxType.FutabaSbus;
            instance.RollChannel = Channel.Channel0;
            instance.NickChannel = Channel.Channel1;
            instance.ThrottleChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            // Aux2 again shares Channel7 with Aux; Aux3, Aux4 and all three calibration slots stay
            // unmapped as in every receiver preset here.
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Sets RxType NoRx and clears all fourteen channel slots to NoChannel. It does not change
        /// the governor flags, so whatever StandardReceiver or another caller left in the banks
        /// remains.
        /// </summary>
        public static void NoReceiver(this ReceiverViewModel instance)
        {
            instance.RxType = RxType.NoRx;
            instance.RollChannel = Channel.NoChannel;
            instance.NickChannel = Channel.NoChannel;
            instance.TailChannel = Channel.NoChannel;
            instance.PitchChannel = Channel.NoChannel;
            instance.GainChannel = Channel.NoChannel;
            instance.BankChannel = Channel.NoChannel;
            instance.ThrottleChannel = Channel.NoChannel;
            instance.AuxChannel = Channel.NoChannel;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.NoChannel;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// The RxType written is Sumd, not a value named after the method. The layout puts pitch
        /// first: pitch 0, roll 1, nick 2, tail 3, bank 4, throttle 5, gain 6, aux 7; SumdNEW,
        /// HottTelem and P2Bus use the same layout.
        /// </summary>
        public static void Hott(this ReceiverViewModel instance)
        {
            instance.RxType = RxType.Sumd;
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.PitchChannel = Channel.Channel0;
            // Gain sits on channel 6 and bank on channel 4 in this layout, the reverse of the Sbus
            // group, where gain is 4 and bank 6.
            instance.GainChannel = Channel.Channel6;
            instance.BankChannel = Channel.Channel4;
            instance.ThrottleChannel = Channel.Channel5;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Although the assignments are written in a different order, the result equals the Sbus
        /// layout: roll 0, nick 1, throttle 2, tail 3, gain 4, pitch 5, bank 6, aux 7.
        /// </summary>
        public static void PpmSum(this ReceiverViewModel instance)
        {
            //within the EX1 RX we must wire PPM IN to B7 and PPM OUT from B7.

            instance.RxType = RxType.PpmSum;
            instance.RollChannel = Channel.Channel0;
            instance.NickChannel = Channel.Channel1;
            instance.TailChannel = Channel.Channel3;
            instance.PitchChannel = Channel.Channel5;
            instance.GainChannel = Channel.Channel4;
            instance.BankChannel = Channel.Channel6;
            instance.ThrottleChannel = Channel.Channel2;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// The only layout here with pitch on 3 and tail on 4: throttle 0, roll 1, nick 2, pitch 3,
        /// tail 4, gain 5, bank 6, aux 7. Everywhere else except StandardReceiver the tail is on
        /// channel 3.
        /// </summary>
        public static void JetiEXbus(this ReceiverViewModel instance)
        {
            //within the EX1 RX we must wire PPM IN to B7 and PPM OUT from B7.

            instance.RxType = RxType.JetiEXbus;
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.ThrottleChannel = Channel.Channel0;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Ends with the same layout as DsmxSats: throttle 0, roll 1, nick 2, tail 3, gain 4, pitch
        /// 5, bank 6, aux 7; RxType SpektrumSRXL is the difference.
        /// </summary>
        public static void SpektrumSRXL(this ReceiverViewModel instance)
        {
            instance.RxType = RxType.SpektrumSRXL;
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.PitchChannel = Channel.Channel5;
            instance.GainChannel = Channel.Channel4;
            instance.BankChannel = Channel.Channel6;
            instance.ThrottleChannel = Channel.Channel0;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Writes RxType SumdNEW with the same channel layout as Hott: pitch 0, roll 1, nick 2,
        /// tail 3, bank 4, throttle 5, gain 6, aux 7.
        /// </summary>
        public static void SumdNEW(this ReceiverViewModel instance)
        {
            //Variations of Futaba Smart-bus wiring - 2 options available

            instance.RxType = RxType.SumdNEW;
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.PitchChannel = Channel.Channel0;
            instance.GainChannel = Channel.Channel6;
            instance.BankChannel = Channel.Channel4;
            instance.ThrottleChannel = Channel.Channel5;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Same layout as DsmxSats, including channel 7 for Aux and Aux2, which Dsm2Sats leaves
        /// unmapped; RxType is Dsm2ms11.
        /// </summary>
        public static void Dsm2Satsms11(this ReceiverViewModel instance)
        {
            //within the EX1 RX we must wire DSM IN to B7 and PPM OUT from B7.

            instance.RxType = RxType.Dsm2ms11;
            instance.ThrottleChannel = Channel.Channel0;
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Uses the Hott layout (pitch 0, roll 1, nick 2, tail 3, bank 4, throttle 5, gain 6, aux
        /// 7) with RxType HottTelem.
        /// </summary>
        public static void HottTelem(this ReceiverViewModel instance)
        {
            instance.RxType = RxType.HottTelem;
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.PitchChannel = Channel.Channel0;
            instance.GainChannel = Channel.Channel6;
            instance.BankChannel = Channel.Channel4;
            instance.ThrottleChannel = Channel.Channel5;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Same layout as Sbus, with RxType OpenTX.
        /// </summary>
        public static void OpenTX(this ReceiverViewModel instance)
        {
            instance.RxType = RxType.OpenTX;
            instance.RollChannel = Channel.Channel0;
            instance.NickChannel = Channel.Channel1;
            instance.ThrottleChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Same layout as Sbus, with RxType FrSky.
        /// </summary>
        public static void FrSky(this ReceiverViewModel instance)
        {
            instance.RxType = RxType.FrSky;
            instance.RollChannel = Channel.Channel0;
            instance.NickChannel = Channel.Channel1;
            instance.ThrottleChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Same layout as Sbus, with RxType Mikado.
        /// </summary>
        public static void Mikado(this ReceiverViewModel instance)
        {
            instance.RxType = RxType.Mikado;
            instance.RollChannel = Channel.Channel0;
            instance.NickChannel = Channel.Channel1;
            instance.ThrottleChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Same layout as Sbus, with RxType FBus.
        /// </summary>
        public static void FBus(this ReceiverViewModel instance)
        {
            instance.RxType = RxType.FBus;
            instance.RollChannel = Channel.Channel0;
            instance.NickChannel = Channel.Channel1;
            instance.ThrottleChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// A layout of its own: roll 0, nick 1, pitch 2, tail 3, bank 4, throttle 5, gain 6, aux 7.
        /// It is the only preset with pitch on channel 2.
        /// </summary>
        public static void TBSCrossfire(this ReceiverViewModel instance)
        {
            instance.RxType = RxType.TBSCrossfire;
            instance.RollChannel = Channel.Channel0;
            instance.NickChannel = Channel.Channel1;
            instance.ThrottleChannel = Channel.Channel5;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel6;
            instance.PitchChannel = Channel.Channel2;
            instance.BankChannel = Channel.Channel4;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Writes the assignments in a different order but ends with the DsmxSats layout: throttle
        /// 0, roll 1, nick 2, tail 3, gain 4, pitch 5, bank 6, aux 7.
        /// </summary>
        public static void Xbus_a(this ReceiverViewModel instance)
        {
            instance.RxType = RxType.Xbus_a;
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.ThrottleChannel = Channel.Channel0;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Uses the Hott layout with RxType P2Bus.
        /// </summary>
        public static void P2Bus(this ReceiverViewModel instance)
        {
            instance.RxType = RxType.P2Bus;
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.PitchChannel = Channel.Channel0;
            instance.GainChannel = Channel.Channel6;
            instance.BankChannel = Channel.Channel4;
            instance.ThrottleChannel = Channel.Channel5;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }
        #endregion

        #endregion

        #region Presets - Standard Helicopters

        /// <summary>
        /// Single-servo swash layout: servo 1 at angle 90, servos 2 and 3 at 0, ModelType PureHeli,
        /// and throws of 350 on the three cyclic servos, half the 700 used by every other
        /// helicopter preset. Neutral values are not touched.
        /// </summary>
        public static void H1(this BrainViewModel instance)
        {
            // Servo0Angle is left as it was; only H4 and H4Advanced write it.
            instance.Common.Ccpm.Servo1Angle = 90;
            instance.Common.Ccpm.Servo2Angle = 0;
            instance.Common.Ccpm.Servo3Angle = 0;

            instance.ModelType = ModelType.PureHeli;

            // Cyclic0Servo is not reset here, so any throws H4 gave it earlier remain.
            instance.Common.Servos.Cyclic1Servo.ThrowPos = 350;
            instance.Common.Servos.Cyclic1Servo.ThrowNeg = 350;
            instance.Common.Servos.Cyclic2Servo.ThrowPos = 350;
            instance.Common.Servos.Cyclic2Servo.ThrowNeg = 350;
            instance.Common.Servos.Cyclic3Servo.ThrowPos = 350;
            instance.Common.Servos.Cyclic3Servo.ThrowNeg = 350;

            // ForceRefresh is called as the last step, after angles and model type are stored; H1
            // is the only preset in the class that calls it.
            instance.Common.Ccpm.ForceRefresh();
        }

        /// <summary>
        /// Three servos 120 apart: 60, 180, -60. Adding 180 to the H3_120 angles and wrapping into
        /// -180..180 gives the same set with roles cycled: servo 1 0 becomes 180, servo 2 120
        /// becomes -60, servo 3 -120 becomes 60. ModelType is CcpmHeliR120 and throws are 700.
        /// </summary>
        public static void HR3_120(this BrainViewModel instance)
        {
            instance.Common.Ccpm.Servo1Angle = 60;
            instance.Common.Ccpm.Servo2Angle = 180;
            instance.Common.Ccpm.Servo3Angle = -60;

            instance.ModelType = ModelType.CcpmHeliR120;

            instance.Common.Servos.Cyclic1Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic1Servo.ThrowNeg = 700;
            instance.Common.Servos.Cyclic2Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic2Servo.ThrowNeg = 700;
            instance.Common.Servos.Cyclic3Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic3Servo.ThrowNeg = 700;

        }

        /// <summary>
        /// Three servos spaced 120 apart around servo 1 at 0: angles 0, 120 and -120. ModelType
        /// CcpmHeli120, cyclic throws 700 on servos 1 to 3.
        /// </summary>
        public static void H3_120(this BrainViewModel instance)
        {
            instance.Common.Ccpm.Servo1Angle = 0;
            instance.Common.Ccpm.Servo2Angle = 120;
            instance.Common.Ccpm.Servo3Angle = -120;

            instance.ModelType = ModelType.CcpmHeli120;

            instance.Common.Servos.Cyclic1Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic1Servo.ThrowNeg = 700;
            instance.Common.Servos.Cyclic2Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic2Servo.ThrowNeg = 700;
            instance.Common.Servos.Cyclic3Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic3Servo.ThrowNeg = 700;
        }

        /// <summary>
        /// Same pattern as H3_120 with the side servos at 135 and -135, leaving 90 between them
        /// across the back (-135 to 135 through 180). ModelType CcpmHeli135.
        /// </summary>
        public static void H3_135(this BrainViewModel instance)
        {
            instance.Common.Ccpm.Servo1Angle = 0;
            instance.Common.Ccpm.Servo2Angle = 135;
            instance.Common.Ccpm.Servo3Angle = -135;

            instance.ModelType = ModelType.CcpmHeli135;

            instance.Common.Servos.Cyclic1Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic1Servo.ThrowNeg = 700;
            instance.Common.Servos.Cyclic2Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic2Servo.ThrowNeg = 700;
            instance.Common.Servos.Cyclic3Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic3Servo.ThrowNeg = 700;
        }

        /// <summary>
        /// The H3_135 angles shifted by 180: 0 to 180, 135 to -45, -135 to 45, giving servo angles
        /// 45, 180 and -45. ModelType CcpmHeliR135.
        /// </summary>
        public static void HR3_135(this BrainViewModel instance)
        {
            instance.Common.Ccpm.Servo1Angle = 45;
            instance.Common.Ccpm.Servo2Angle = 180;
            instance.Common.Ccpm.Servo3Angle = -45;

            instance.ModelType = ModelType.CcpmHeliR135;

            instance.Common.Servos.Cyclic1Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic1Servo.ThrowNeg = 700;
            instance.Common.Servos.Cyclic2Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic2Servo.ThrowNeg = 700;
            instance.Common.Servos.Cyclic3Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic3Servo.ThrowNeg = 700;
        }

        /// <summary>
        /// Side servos at 140 and -140 around servo 1 at 0, leaving 80 between them across the
        /// back. ModelType CcpmHeli140 with throws 700.
        /// </summary>
        public static void H3_140(this BrainViewModel instance)
        {
            instance.Common.Ccpm.Servo1Angle = 0;
            instance.Common.Ccpm.Servo2Angle = 140;
            instance.Common.Ccpm.Servo3Angle = -140;

            instance.ModelType = ModelType.CcpmHeli140;

            instance.Common.Servos.Cyclic1Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic1Servo.ThrowNeg = 700;
            instance.Common.Servos.Cyclic2Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic2Servo.ThrowNeg = 700;
            instance.Common.Servos.Cyclic3Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic3Servo.ThrowNeg = 700;
        }

        /// <summary>
        /// The H3_140 angles shifted by 180: 0 to 180, 140 to -40, -140 to 40, giving 40, 180 and
        /// -40. ModelType CcpmHeliR140.
        /// </summary>
        public static void HR3_140(this BrainViewModel instance)
        {
            instance.Common.Ccpm.Servo1Angle = 40;
            instance.Common.Ccpm.Servo2Angle = 180;
            instance.Common.Ccpm.Servo3Angle = -40;

            instance.ModelType = ModelType.CcpmHeliR140;

            instance.Common.Servos.Cyclic1Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic1Servo.ThrowNeg = 700;
            instance.Common.Servos.Cyclic2Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic2Servo.ThrowNeg = 700;
            instance.Common.Servos.Cyclic3Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic3Servo.ThrowNeg = 700;
        }

        /// <summary>
        /// Four servos spaced 90 apart at -45, 45, 135 and -135, and ModelType Heli4Servos, which
        /// is the value the cyclic presets test before touching Cyclic0Servo. Running this before a
        /// cyclic preset makes that preset include servo 0.
        /// </summary>
        public static void H4(this BrainViewModel instance)
        {
            instance.Common.Ccpm.Servo0Angle = -45;
            instance.Common.Ccpm.Servo1Angle = 45;
            instance.Common.Ccpm.Servo2Angle = 135;
            instance.Common.Ccpm.Servo3Angle = -135;

            instance.ModelType = ModelType.Heli4Servos;

            // Only this preset and H4Advanced set throws on Cyclic0Servo; its neutral is left for
            // the cyclic presets to handle.
            instance.Common.Servos.Cyclic0Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic0Servo.ThrowNeg = 700;
            instance.Common.Servos.Cyclic1Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic1Servo.ThrowNeg = 700;
            instance.Common.Servos.Cyclic2Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic2Servo.ThrowNeg = 700;
            instance.Common.Servos.Cyclic3Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic3Servo.ThrowNeg = 700;
        }
        #endregion

        #region Sync presets

        #region Helis presets

        /// <summary>
        /// Writes only the H1 angles; ModelType, the 350 throws and the ForceRefresh call of H1 are
        /// all left out.
        /// </summary>
        public static void H1Advanced(this BrainViewModel instance)
        {
            instance.Common.Ccpm.Servo1Angle = 90;
            instance.Common.Ccpm.Servo2Angle = 0;
            instance.Common.Ccpm.Servo3Angle = 0;
        }
        /// <summary>
        /// Writes only the HR3_120 angles (60, 180, -60); model type and throws keep their current
        /// values.
        /// </summary>
        public static void HR3_120Advanced(this BrainViewModel instance)
        {
            instance.Common.Ccpm.Servo1Angle = 60;
            instance.Common.Ccpm.Servo2Angle = 180;
            instance.Common.Ccpm.Servo3Angle = -60;
        }

        /// <summary>
        /// Writes only the H3_120 angles (0, 120, -120).
        /// </summary>
        public static void H3_120Advanced(this BrainViewModel instance)
        {
            instance.Common.Ccpm.Servo1Angle = 0;
            instance.Common.Ccpm.Servo2Angle = 120;
            instance.Common.Ccpm.Servo3Angle = -120;
        }

        /// <summary>
        /// Writes only the H3_135 angles (0, 135, -135).
        /// </summary>
        public static void H3_135Advanced(this BrainViewModel instance)
        {
            instance.Common.Ccpm.Servo1Angle = 0;
            instance.Common.Ccpm.Servo2Angle = 135;
            instance.Common.Ccpm.Servo3Angle = -135;
        }

        /// <summary>
        /// Writes only the HR3_135 angles (45, 180, -45).
        /// </summary>
        public static void HR3_135Advanced(this BrainViewModel instance)
        {
            instance.Common.Ccpm.Servo1Angle = 45;
            instance.Common.Ccpm.Servo2Angle = 180;
            instance.Common.Ccpm.Servo3Angle = -45;
        }

        /// <summary>
        /// Writes only the H3_140 angles (0, 140, -140).
        /// </summary>
        public static void H3_140Advanced(this BrainViewModel instance)
        {
            instance.Common.Ccpm.Servo1Angle = 0;
            instance.Common.Ccpm.Servo2Angle = 140;
            instance.Common.Ccpm.Servo3Angle = -140;
        }

        /// <summary>
        /// Writes only the HR3_140 angles (40, 180, -40).
        /// </summary>
        public static void HR3_140Advanced(this BrainViewModel instance)
        {
            instance.Common.Ccpm.Servo1Angle = 40;
            instance.Common.Ccpm.Servo2Angle = 180;
            instance.Common.Ccpm.Servo3Angle = -40;
        }

        /// <summary>
        /// Writes the four H4 angles and the 700 throws for Cyclic0Servo, but neither sets
        /// ModelType nor the throws of servos 1 to 3 as H4 does.
        /// </summary>
        public static void H4Advanced(this BrainViewModel instance)
        {
            instance.Common.Ccpm.Servo0Angle = -45;
            instance.Common.Ccpm.Servo1Angle = 45;
            instance.Common.Ccpm.Servo2Angle = 135;
            instance.Common.Ccpm.Servo3Angle = -135;
            instance.Common.Servos.Cyclic0Servo.ThrowPos = 700;
            instance.Common.Servos.Cyclic0Servo.ThrowNeg = 700;
        }

        /// <summary>
        /// Same bank and tail-servo changes as Tandem without setting ModelType, so a cyclic preset
        /// run afterwards still acts on whatever model type the brain already has.
        /// </summary>
        public static void TandemAdvanced(this BrainViewModel instance)
        {
            for (int i = 0; i <= instance.Banks.Count - 1; i++)
            {
                instance.Banks[i].Tail.Asymmetry = 0;
                instance.Banks[i].Tail.CyclicPrecomp = 0;
                instance.Banks[i].Tail.PitchOffset = 0;
            }
            instance.Common.Servos.TailServo.Neutral = 1520;
            instance.Common.Servos.TailServo.ThrowPos = 700;
            instance.Common.Servos.TailServo.ThrowNeg = 700;
            // As in Tandem, the tail frequency takes the cyclic frequency stored at this moment.
            instance.Common.Servos.TailServoFrequency = instance.Common.Servos.CyclicServosFrequency;
        }
        #endregion

        #region Receiver presets

        /// <summary>
        /// Same channel layout and governor switch-off as StandardReceiver, but RxType is not
        /// written; banks 0 to 2 must still exist.
        /// </summary>
        public static void StandardReceiver4Advanced(this ReceiverViewModel instance)
        {
            instance.RollChannel = Channel.Channel0;
            instance.NickChannel = Channel.Channel1;
            instance.TailChannel = Channel.Channel2;
            instance.PitchChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.BankChannel = Channel.Channel5;
            instance.ThrottleChannel = Channel.NoChannel;
            instance.AuxChannel = Channel.NoChannel;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.NoChannel;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;

            instance.getBrain.Banks[0].GovAndStab.IsGovEnable = false;
            instance.getBrain.Banks[1].GovAndStab.IsGovEnable = false;
            instance.getBrain.Banks[2].GovAndStab.IsGovEnable = false;
        }

        /// <summary>
        /// Dsm2Sats layout without setting RxType; Aux and Aux2 stay at NoChannel.
        /// </summary>
        public static void Dsm2Sats4Advanced(this ReceiverViewModel instance)
        {
            instance.ThrottleChannel = Channel.Channel0;
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.NoChannel;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.NoChannel;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// DsmxSats layout without setting RxType, with channel 7 shared by Aux and Aux2.
        /// </summary>
        public static void DsmxSats4Advanced(this ReceiverViewModel instance)
        {
            instance.ThrottleChannel = Channel.Channel0;
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Sbus layout without setting RxType.
        /// </summary>
        public static void Sbus4Advanced(this ReceiverViewModel instance)
        {
            instance.RollChannel = Channel.Channel0;
            instance.NickChannel = Channel.Channel1;
            instance.ThrottleChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Clears every channel slot like NoReceiver, but RxType keeps its current value.
        /// </summary>
        public static void NoReceiver4Advanced(this ReceiverViewModel instance)
        {
            instance.RollChannel = Channel.NoChannel;
            instance.NickChannel = Channel.NoChannel;
            instance.TailChannel = Channel.NoChannel;
            instance.PitchChannel = Channel.NoChannel;
            instance.GainChannel = Channel.NoChannel;
            instance.BankChannel = Channel.NoChannel;
            instance.ThrottleChannel = Channel.NoChannel;
            instance.AuxChannel = Channel.NoChannel;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.NoChannel;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Hott layout without setting RxType.
        /// </summary>
        public static void Hott4Advanced(this ReceiverViewModel instance)
        {
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.PitchChannel = Channel.Channel0;
            instance.GainChannel = Channel.Channel6;
            instance.BankChannel = Channel.Channel4;
            instance.ThrottleChannel = Channel.Channel5;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// PpmSum layout, which equals the Sbus layout, without setting RxType.
        /// </summary>
        public static void PpmSum4Advanced(this ReceiverViewModel instance)
        {
            instance.RollChannel = Channel.Channel0;
            instance.NickChannel = Channel.Channel1;
            instance.TailChannel = Channel.Channel3;
            instance.PitchChannel = Channel.Channel5;
            instance.GainChannel = Channel.Channel4;
            instance.BankChannel = Channel.Channel6;
            instance.ThrottleChannel = Channel.Channel2;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// JetiEXbus layout with pitch on 3 and tail on 4, without setting RxType.
        /// </summary>
        public static void JetiEXbus4Advanced(this ReceiverViewModel instance)
        {
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.ThrottleChannel = Channel.Channel0;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// SpektrumSRXL layout without setting RxType.
        /// </summary>
        public static void SpektrumSRXL4Advanced(this ReceiverViewModel instance)
        {
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.PitchChannel = Channel.Channel5;
            instance.GainChannel = Channel.Channel4;
            instance.BankChannel = Channel.Channel6;
            instance.ThrottleChannel = Channel.Channel0;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// SumdNEW layout, the same as Hott, without setting RxType.
        /// </summary>
        public static void SumdNEW4Advanced(this ReceiverViewModel instance)
        {
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.PitchChannel = Channel.Channel0;
            instance.GainChannel = Channel.Channel6;
            instance.BankChannel = Channel.Channel4;
            instance.ThrottleChannel = Channel.Channel5;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Mirrors Dsm2Satsms11's layout without setting RxType.
        /// </summary>
        public static void Dsm2ms11Sats4Advanced(this ReceiverViewModel instance)
        {
            instance.ThrottleChannel = Channel.Channel0;
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// HottTelem layout without setting RxType.
        /// </summary>
        public static void HottTelem4Advanced(this ReceiverViewModel instance)
        {
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.PitchChannel = Channel.Channel0;
            instance.GainChannel = Channel.Channel6;
            instance.BankChannel = Channel.Channel4;
            instance.ThrottleChannel = Channel.Channel5;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// OpenTX layout, the same as Sbus, without setting RxType.
        /// </summary>
        public static void OpenTx4Advanced(this ReceiverViewModel instance)
        {
            instance.RollChannel = Channel.Channel0;
            instance.NickChannel = Channel.Channel1;
            instance.ThrottleChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// FrSky layout, the same as Sbus, without setting RxType.
        /// </summary>
        public static void FrSky4Advanced(this ReceiverViewModel instance)
        {
            instance.RollChannel = Channel.Channel0;
            instance.NickChannel = Channel.Channel1;
            instance.ThrottleChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// FBus layout, the same as Sbus, without setting RxType.
        /// </summary>
        public static void FBus4Advanced(this ReceiverViewModel instance)
        {
            instance.RollChannel = Channel.Channel0;
            instance.NickChannel = Channel.Channel1;
            instance.ThrottleChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Mikado layout, the same as Sbus, without setting RxType.
        /// </summary>
        public static void Mikado4Advanced(this ReceiverViewModel instance)
        {
            instance.RollChannel = Channel.Channel0;
            instance.NickChannel = Channel.Channel1;
            instance.ThrottleChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// TBSCrossfire layout, with pitch on 2 and throttle on 5, without setting RxType.
        /// </summary>
        public static void TBSCrossfire4Advanced(this ReceiverViewModel instance)
        {
            instance.RollChannel = Channel.Channel0;
            instance.NickChannel = Channel.Channel1;
            instance.ThrottleChannel = Channel.Channel5;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel6;
            instance.PitchChannel = Channel.Channel2;
            instance.BankChannel = Channel.Channel4;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// Xbus_a layout, the same as DsmxSats, without setting RxType.
        /// </summary>
        public static void Xbus_a4Advanced(this ReceiverViewModel instance)
        {
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.ThrottleChannel = Channel.Channel0;
            instance.TailChannel = Channel.Channel3;
            instance.GainChannel = Channel.Channel4;
            instance.PitchChannel = Channel.Channel5;
            instance.BankChannel = Channel.Channel6;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        /// <summary>
        /// P2Bus layout, the same as Hott, without setting RxType.
        /// </summary>
        public static void P2Bus4Advanced(this ReceiverViewModel instance)
        {
            instance.RollChannel = Channel.Channel1;
            instance.NickChannel = Channel.Channel2;
            instance.TailChannel = Channel.Channel3;
            instance.PitchChannel = Channel.Channel0;
            instance.GainChannel = Channel.Channel6;
            instance.BankChannel = Channel.Channel4;
            instance.ThrottleChannel = Channel.Channel5;
            instance.AuxChannel = Channel.Channel7;
            instance.Calibration1Channel = Channel.NoChannel;
            instance.Calibration2Channel = Channel.NoChannel;
            instance.Calibration3Channel = Channel.NoChannel;
            instance.Aux2Channel = Channel.Channel7;
            instance.Aux3Channel = Channel.NoChannel;
            instance.Aux4Channel = Channel.NoChannel;
        }

        #endregion
        #endregion
    }

    #endregion
}
