/*
 * Applies the setting changes that the unit's version update calls for. BeforeUpdate parses the
 * version that brain.Interface reports and keeps it; AfterUpdate parses the new one and runs the
 * Milestones action of each version the update crossed, editing the brain's banks and common
 * settings. The private Version class strips a model prefix and orders versions by major, minor
 * and revision. BeforeUpdate must run before AfterUpdate, or AfterUpdate throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolvoNia.ViewModels;

namespace SolvoNia
{
    public static class VersionUpdate
    {
        #region Version
        /// <summary>
        /// Overrides neither Equals nor GetHashCode, so two objects with the same numbers are
        /// different Milestones keys; AfterUpdate's lookups succeed because it indexes with the
        /// very objects that Keys yields.
        /// </summary>
        private class Version : IComparable<Version>
        {
            private readonly int _major;
            private readonly int _minor;
            private readonly int _revision;

            public Version(string version)
            {
                // Demo Mode parses as 1.0.0, below every milestone, so an update from it runs each
                // milestone up to the new version.
                if (version == "Demo Mode")
                {
                    _major = 1;
                    _minor = 0;
                    _revision = 0;
                    return;
                }

                // The prefixes are tried in this order: "BRAIN2 3.4.93" does not start with "BRAIN
                // " because its sixth character is 2, so only the second check strips it, leaving
                // "3.4.93".
                if (version.StartsWith("BRAIN "))
                    version = version.Remove(0, "BRAIN ".Length);

                if (version.StartsWith("BRAIN2 "))
                    version = version.Remove(0, "BRAIN2 ".Length);

                if (version.StartsWith("QUAD "))
                    version = version.Remove(0, "QUAD ".Length);

                string[] token = version.Split('.');
                // Anything not in three dot-separated parts, such as "3.4", falls back to 1.0.0;
                // three parts that are not whole numbers make int.Parse throw FormatException.
                if (token.Length != 3)
                {
                    _major = 1;
                    _minor = 0;
                    _revision = 0;
                    return;
                }

                // Leading zeros vanish, so "3.4.093" gives revision 93 and compares equal to
                // milestone 3.4.93.
                _major = int.Parse(token[0]);
                _minor = int.Parse(token[1]);
                _revision = int.Parse(token[2]);
            }

            public Version(int major, int minor, int revision)
            {
                _major = major;
                _minor = minor;
                _revision = revision;
            }

            public int Major { get { return _major; } }
            public int Minor { get { return _minor; } }
            public int Revision { get { return _revision; } }

            /// <summary>
            /// Major decides first, then minor, then revision: 3.3.41 against 3.4.18 comes out
            /// below, since minor 3 &lt; 4 settles it before the revisions are looked at.
            /// </summary>
            public int CompareTo(Version other)
            {
                int result = Major.CompareTo(other.Major);
                if (result != 0)
                    return result;

                result = Minor.CompareTo(other.Minor);
                if (result != 0)
                    return result;

                return Revision.CompareTo(other.Revision);
            }
        }
        #endregion

        #region Data Members
        /// <summary>
        /// Static, so one value is shared by all brains; it is null until BeforeUpdate first runs.
        /// </summary>
        private static Version _previousVersion;

        private static readonly Dictionary<Version, Action<BrainViewModel>> Milestones = new Dictionary<Version, Action<BrainViewModel>>
            {
                { new Version(1, 0, 17), Version_1_0_017 },
                { new Version(1, 0, 32), Version_1_0_032 },
                { new Version(1, 0, 35), Version_1_0_035 },
                { new Version(3, 0, 22), Version_3_0_022 },
                { new Version(3, 1, 26), Version_3_1_026 },
                { new Version(3, 2, 62), Version_3_2_062 },
                { new Version(3, 3, 39), Version_3_3_039 },
                { new Version(3, 3, 41), Version_3_3_041 },
                { new Version(3, 4, 18), Version_3_4_018 },
                { new Version(3, 4, 20), Version_3_4_020 },
                { new Version(3, 4, 93), Version_3_4_093 },
        };
        #endregion

        #region Methods
        private static void Version_1_0_017(BrainViewModel brain)
        {
            foreach (var bank in brain.Banks)
            {
                bank.Input.TailDynamic = 50;
                bank.Tail.Asymmetry = 50;
                bank.Tail.DerivativeGain = 50;
            }
        }

        private static void Version_1_0_032(BrainViewModel brain)
        {
            foreach (var bank in brain.Banks)
            {
                bank.Cyclic.NickDerivativeGain /= 2.0;
                bank.Cyclic.RollDerivativeGain /= 2.0;
            }
        }

        private static void Version_1_0_035(BrainViewModel brain)
        {
            foreach (var bank in brain.Banks)
                bank.Input.TailDynamic = 5;
        }

        private static void Version_3_0_022(BrainViewModel brain)
        {
            if (brain.Common.Receiver.Calibration1Channel == Channel.Channel0)
                brain.Common.Receiver.Calibration1Channel = Channel.NoChannel;

            if (brain.Common.Receiver.Calibration2Channel == Channel.Channel0)
                brain.Common.Receiver.Calibration2Channel = Channel.NoChannel;

            if (brain.Common.Receiver.Calibration3Channel == Channel.Channel0)
                brain.Common.Receiver.Calibration3Channel = Channel.NoChannel;
        }

        private static void Version_3_1_026(BrainViewModel brain)
        {
            if (brain.Common.Governor.BailoutSpoolup > 70)
                brain.Common.Governor.BailoutSpoolup = 70;

            if (brain.Common.Governor.HottConsumedAlarm < 1)
                brain.Common.Governor.HottConsumedAlarm = 1;
        }

        private static void Version_3_2_062(BrainViewModel brain)
        {
            brain.Common.Receiver.Aux2Channel = brain.Common.Receiver.AuxChannel;
        }

        private static void Version_3_3_039(BrainViewModel brain)
        {
            brain.Common.Receiver.Aux3Channel = Channel.NoChannel;
        }

        private static void Version_3_3_041(BrainViewModel brain)
        {
            // A jump across both this and 3.4.20 ends at 1 whichever runs first, because the
            // 3.4.20 check raises anything below 1.
            if (brain.Common.Governor.MinV2Start < 0)
                brain.Common.Governor.MinV2Start = 0;
        }

        private static void Version_3_4_018(BrainViewModel brain)
        {
            foreach (var bank in brain.Banks)
                bank.Input.Antigravity = 0;
        }

        private static void Version_3_4_020(BrainViewModel brain)
        {
            if (brain.Common.Governor.MinV2Start < 1)
                brain.Common.Governor.MinV2Start = 1;
        }

        private static void Version_3_4_093(BrainViewModel brain)
        {
            // 10000 is cast to the enum even though no member has that value; a stored 10000
            // becomes NoESCTelemetry.
            if (brain.Common.Governor.ESCTelemetry == (ViewModels.Common.GovernorViewModel.ESCTelemetryType)10000)
                brain.Common.Governor.ESCTelemetry = ViewModels.Common.GovernorViewModel.ESCTelemetryType.NoESCTelemetry;
        }

        public static void BeforeUpdate(BrainViewModel brain)
        {
            _previousVersion = new Version(brain.Interface.Version);
        }

        public static void AfterUpdate(BrainViewModel brain)
        {
            // Without BeforeUpdate there is no old version to compare with, so it fails instead of
            // guessing.
            if (_previousVersion == null)
                throw new Exception();

            var currentVersion = new Version(brain.Interface.Version);
            // Runs a milestone when previous < milestone <= current: going from 3.3.39 to 3.4.20
            // runs 3.3.41, 3.4.18 and 3.4.20, and skips 3.3.39 as already reached and 3.4.93 as
            // not yet reached; a downgrade or an unchanged version runs none.
            foreach (Version milestone in Milestones.Keys.Where(version => _previousVersion.CompareTo(version) == -1 && currentVersion.CompareTo(version) != -1))
                Milestones[milestone](brain);
        }
        #endregion
    }
}
