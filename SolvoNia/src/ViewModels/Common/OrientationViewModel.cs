/*
 * Exposes the seven sensor-axis assignments of an Orientation model for binding and links them to
 * sixteen named mounting positions. Each axis setter writes the model, recomputes the matching
 * position through SensorPosition and raises change notices. Setting PostionUnit works the other
 * way: SensorPositionSet writes all seven axes through Set. Both directions share _postionunit and
 * the sixteen fixed seven-axis patterns, and the patterns are identical in SensorPosition and
 * SensorPositionSet, so a position that is set is recognised again when read back. The name table
 * is shared as well, and once any pattern is recognised its None entry is removed for good.
 */
namespace SolvoNia.ViewModels.Common
{
    using SolvoNia.Models.Common;
    using SolvoNia.Resources;
    using System.Collections.Generic;

    public class OrientationViewModel : ViewModelBase<Orientation>
    {

        /// <summary>
        /// The numeric order of these members is both the byte key of _postionNames and the value
        /// of PostionUnit, so reordering or inserting members changes the stored and bound numbers;
        /// None is 0.
        /// </summary>
        public enum PositionName
        {
            None,
            TopUp_WiresFront,
            TopUp_WiresBack,
            TopUp_WiresLeft,
            TopUp_WiresRight,
            BottomLeft_WiresFront,
            BottomLeft_WiresBack,
            BottomLeft_WiresDown,
            BottomLeft_WiresUp,
            BottomUp_WiresFront,
            BottomUp_WiresBack,
            BottomUp_WiresLeft,
            BottomUp_WiresRight,
            TopLeft_WiresFront,
            TopLeft_WiresBack,
            TopLeft_WiresDown,
            TopLeft_WiresUp
        }

        /// <summary>
        /// Display text for each axis value, taken from the localized resources and handed out
        /// unchanged through AxisNames.
        /// </summary>
        private readonly IDictionary<Axis, string> _axisNames = new Dictionary<Axis, string>
            {
                { Axis.None, Resource.NoSensing },
                { Axis.PositiveX, Resource.XPositive },
                { Axis.PositiveY, Resource.YPositive },
                { Axis.PositiveZ, Resource.ZPositive },
                { Axis.NegativeX, Resource.XNegative },
                { Axis.NegativeY, Resource.YNegative },
                { Axis.NegativeZ, Resource.ZNegative }
            };

        /// <summary>
        /// Display names keyed by the byte value of PositionName, held per instance. The dictionary
        /// is handed out directly through PostionNames, so every consumer sees SensorPosition
        /// remove the None key.
        /// </summary>
        private readonly IDictionary<byte, string> _postionNames = new Dictionary<byte, string>
        {
            { (byte)PositionName.None, "None" },
            { (byte)PositionName.TopUp_WiresFront, "Top up, wires front" },
            { (byte)PositionName.TopUp_WiresBack, "Top up, wires back" },
            { (byte)PositionName.TopUp_WiresLeft, "Top up, wires left" },
            { (byte)PositionName.TopUp_WiresRight, "Top up, wires right" },
            { (byte)PositionName.BottomLeft_WiresFront, "Bottom left, wires front" },
            { (byte)PositionName.BottomLeft_WiresBack, "Bottom left, wires back" },
            { (byte)PositionName.BottomLeft_WiresDown, "Bottom left, wires down" },
            { (byte)PositionName.BottomLeft_WiresUp, "Bottom left, wires up" },
            { (byte)PositionName.BottomUp_WiresFront, "Bottom up, wires front" },
            { (byte)PositionName.BottomUp_WiresBack, "Bottom up, wires back" },
            { (byte)PositionName.BottomUp_WiresLeft, "Bottom up, wires left" },
            { (byte)PositionName.BottomUp_WiresRight, "Bottom up, wires right" },
            { (byte)PositionName.TopLeft_WiresFront, "Top left, wires front" },
            { (byte)PositionName.TopLeft_WiresBack, "Top left, wires back" },
            { (byte)PositionName.TopLeft_WiresDown, "Top left, wires down" },
            { (byte)PositionName.TopLeft_WiresUp, "Top left, wires up" }
        };

        /// <summary>
        /// Only wraps the model; the position is first worked out on a PostionUnit read or an axis
        /// write.
        /// </summary>
        public OrientationViewModel(Orientation instance)
            : base(instance) 
        {
        }

        /// <summary>
        /// Returns the live dictionary, not a copy. After a position has been recognised it holds
        /// sixteen entries instead of seventeen.
        /// </summary>
        public IDictionary<byte, string> PostionNames
        {
            get { return _postionNames; }
        }

        public IDictionary<Axis, string> AxisNames
        {
            get { return _axisNames; }
        }

        /// <summary>
        /// Every axis setter runs the same steps: write the raw ushort into the model, notify the
        /// axis, recompute _postionunit from all seven axes, then notify PostionUnit so a bound
        /// position selector follows. The getter casts the stored ushort back to Axis, so a value
        /// outside the named members still round-trips and simply matches no position.
        /// </summary>
        public Axis RollAxis
        {
            get { return (Axis)Instance.RollAxis; }
            set
            {
                Instance.RollAxis = (ushort)value;
                InvokePropertyChanged("RollAxis");
                // Must come after the write above, because Verify reads the axes back from the
                // model through these properties.
                SensorPosition();
                InvokePropertyChanged("PostionUnit");
            }
        }

        /// <summary>
        /// Same steps as RollAxis: write, notify, recompute the position, notify PostionUnit.
        /// </summary>
        public Axis NickAxis
        {
            get { return (Axis)Instance.NickAxis; }
            set
            {
                Instance.NickAxis = (ushort)value;
                InvokePropertyChanged("NickAxis");
                SensorPosition();
                InvokePropertyChanged("PostionUnit");
            }
        }

        public Axis TailAxis
        {
            get { return (Axis)Instance.TailAxis; }
            set
            {
                Instance.TailAxis = (ushort)value;
                InvokePropertyChanged("TailAxis");
                SensorPosition();
                InvokePropertyChanged("PostionUnit");
            }
        }

        /// <summary>
        /// In all sixteen patterns PiroAxis is the opposite of TailAxis and equals
        /// VerticalAccelAxis. Nothing here enforces that, so an inconsistent combination just
        /// yields None.
        /// </summary>
        public Axis PiroAxis
        {
            get { return (Axis)Instance.PiroAxis; }
            set
            {
                Instance.PiroAxis = (ushort)value;
                InvokePropertyChanged("PiroAxis");
                SensorPosition();
                InvokePropertyChanged("PostionUnit");
            }
        }

        /// <summary>
        /// In every pattern RollAccelAxis is the opposite of NickAxis, and NickAccelAxis equals
        /// RollAxis.
        /// </summary>
        public Axis RollAccelAxis
        {
            get { return (Axis)Instance.RollAccelAxis; }
            set
            {
                Instance.RollAccelAxis = (ushort)value;
                InvokePropertyChanged("RollAccelAxis");
                SensorPosition();
                InvokePropertyChanged("PostionUnit");
            }
        }

        public Axis NickAccelAxis
        {
            get { return (Axis)Instance.NickAccelAxis; }
            set
            {
                Instance.NickAccelAxis = (ushort)value;
                InvokePropertyChanged("NickAccelAxis");
                SensorPosition();
                InvokePropertyChanged("PostionUnit");
            }
        }

        public Axis VerticalAccelAxis
        {
            get { return (Axis)Instance.VerticalAccelAxis; }
            set
            {
                Instance.VerticalAccelAxis = (ushort)value;
                InvokePropertyChanged("VerticalAccelAxis");
                SensorPosition();
                InvokePropertyChanged("PostionUnit");
            }
        }

        public override void Dispose()
        {

        }

        /// <summary>
        /// Raises notices for all seven axes and PostionUnit without touching the model; Set calls
        /// it after writing a full pattern.
        /// </summary>
        public override void ForceRefresh()
        {
            InvokePropertyChanged("RollAxis");
            InvokePropertyChanged("NickAxis");
            InvokePropertyChanged("TailAxis");
            InvokePropertyChanged("PiroAxis");
            InvokePropertyChanged("RollAccelAxis");
            InvokePropertyChanged("NickAccelAxis");
            InvokePropertyChanged("VerticalAccelAxis");
            InvokePropertyChanged("PostionUnit");
        }

        /// <summary>
        /// Cached position code. SensorPosition recalculates it on every axis write and every
        /// PostionUnit read, and the PostionUnit setter writes it directly before the axes are
        /// applied.
        /// </summary>
        private byte _postionunit = (byte)PositionName.None;
        public byte PostionUnit
        {
            // Recomputes before returning, so the value reflects the model's current axes even if
            // the model was changed without these setters. A read can therefore also drop the None
            // key from _postionNames.
            get
            {
                SensorPosition();
                return _postionunit;
            }
            set
            {
                // A real position is stored first because SensorPositionSet switches on
                // _postionunit. For example, setting 5 (BottomLeft_WiresFront) writes NegativeY,
                // PositiveZ, PositiveX, NegativeX, NegativeZ, NegativeY, NegativeX, and the last
                // recalculation reads back 5. A value of None is refused. If a position is already
                // known, the setter assigns it to itself, which reapplies that pattern and
                // notifies, so a selector showing None snaps back. If no position is known,
                // nothing changes.
                if (value!=(byte)PositionName.None)
                {
                    _postionunit = value;
                    SensorPositionSet();
                    InvokePropertyChanged("PostionUnit");
                }
                else if (_postionunit != (byte)PositionName.None)
                    PostionUnit = _postionunit;
            }
        }

        /// <summary>
        /// Compares the current axes, read from the model through the properties, with one
        /// candidate pattern and returns false at the first difference. The arguments come in the
        /// order roll, nick, tail, piro, roll accel, nick accel, vertical, the same order Set uses.
        /// </summary>
        private bool Verify(Axis roll, Axis nick, Axis tail, Axis piro, Axis rollAccel, Axis nickAccel, Axis vertical)
        {
            if (RollAxis != roll) return false;
            if (NickAxis != nick) return false;
            if (TailAxis != tail) return false;
            if (PiroAxis != piro) return false;

            if (RollAccelAxis != rollAccel) return false;
            if (NickAccelAxis != nickAccel) return false;
            if (VerticalAccelAxis != vertical) return false;

            return true;
        }
        /// <summary>
        /// Writes a whole pattern through the public setters, so each assignment writes the model,
        /// raises its own notices and recalculates the position. Only after the seventh write do
        /// all the axes agree with the pattern, and ForceRefresh then raises every notice once
        /// more.
        /// </summary>
        private void Set(Axis roll, Axis nick, Axis tail, Axis piro, Axis rollAccel, Axis nickAccel, Axis vertical)
        {
            RollAxis = roll;
            NickAxis = nick;
            TailAxis = tail;
            PiroAxis = piro;
            RollAccelAxis = rollAccel;
            NickAccelAxis = nickAccel;
            VerticalAccelAxis = vertical;
            ForceRefresh();
        }
       
        /// <summary>
        /// Tries the sixteen patterns in turn and keeps the first match. The patterns are pairwise
        /// distinct: within each RollAxis value, NickAxis differs. So the order of the checks does
        /// not change the result, and a new pattern must not repeat an existing seven-axis
        /// combination.
        /// </summary>
        private void SensorPosition()
        {
            //Bottom up, wires front
            if (Verify(Axis.NegativeY, Axis.NegativeX, Axis.PositiveZ, Axis.NegativeZ, Axis.PositiveX, Axis.NegativeY, Axis.NegativeZ))
            {
                // Each branch repeats the removal. Dictionary.Remove returns false when the key is
                // already gone, so later matches have no further effect.
                _postionunit = (byte)PositionName.BottomUp_WiresFront; _postionNames.Remove((byte)PositionName.None);
                return;
            }
            //Top up, wires front
            if (Verify(Axis.NegativeY, Axis.PositiveX, Axis.NegativeZ, Axis.PositiveZ, Axis.NegativeX, Axis.NegativeY, Axis.PositiveZ))
            {
                _postionunit = (byte)PositionName.TopUp_WiresFront; _postionNames.Remove((byte)PositionName.None);
                return;
            }
            //Bottom left, wires front
            if (Verify(Axis.NegativeY, Axis.PositiveZ, Axis.PositiveX, Axis.NegativeX, Axis.NegativeZ, Axis.NegativeY, Axis.NegativeX))
            {
                _postionunit = (byte)PositionName.BottomLeft_WiresFront; _postionNames.Remove((byte)PositionName.None);
                return;
            }
            //Top left, wires front
            if (Verify(Axis.NegativeY, Axis.NegativeZ, Axis.NegativeX, Axis.PositiveX, Axis.PositiveZ, Axis.NegativeY, Axis.PositiveX))
            {
                _postionunit = (byte)PositionName.TopLeft_WiresFront; _postionNames.Remove((byte)PositionName.None);
                return;
            }
            //Bottom up, wires back
            if (Verify(Axis.PositiveY, Axis.PositiveX, Axis.PositiveZ, Axis.NegativeZ, Axis.NegativeX, Axis.PositiveY, Axis.NegativeZ))
            {
                _postionunit = (byte)PositionName.BottomUp_WiresBack; _postionNames.Remove((byte)PositionName.None);
                return;
            }
            //Top up, wires back
            if (Verify(Axis.PositiveY, Axis.NegativeX, Axis.NegativeZ, Axis.PositiveZ, Axis.PositiveX, Axis.PositiveY, Axis.PositiveZ))
            {
                _postionunit = (byte)PositionName.TopUp_WiresBack; _postionNames.Remove((byte)PositionName.None);
                return;
            }
            //Top left, wires back
            if (Verify(Axis.PositiveY, Axis.NegativeZ, Axis.PositiveX, Axis.NegativeX, Axis.PositiveZ, Axis.PositiveY, Axis.NegativeX))
            {
                _postionunit = (byte)PositionName.TopLeft_WiresBack; _postionNames.Remove((byte)PositionName.None);
                return;
            }
            //Bottom left, wires back
            if (Verify(Axis.PositiveY, Axis.PositiveZ, Axis.NegativeX, Axis.PositiveX, Axis.NegativeZ, Axis.PositiveY, Axis.PositiveX))
            {
                _postionunit = (byte)PositionName.BottomLeft_WiresBack; _postionNames.Remove((byte)PositionName.None);
                return;
            }
            //Top up, wires left
            if (Verify(Axis.NegativeX, Axis.NegativeY, Axis.NegativeZ, Axis.PositiveZ, Axis.PositiveY, Axis.NegativeX, Axis.PositiveZ))
            {
                _postionunit = (byte)PositionName.TopUp_WiresLeft; _postionNames.Remove((byte)PositionName.None);
                return;
            }
            //Bottom left, wires down
            if (Verify(Axis.PositiveX, Axis.PositiveZ, Axis.PositiveY, Axis.NegativeY, Axis.NegativeZ, Axis.PositiveX, Axis.NegativeY))
            {
                _postionunit = (byte)PositionName.BottomLeft_WiresDown; _postionNames.Remove((byte)PositionName.None);
                return;
            }
            //Bottom up, wires left
            if (Verify(Axis.PositiveX, Axis.NegativeY, Axis.PositiveZ, Axis.NegativeZ, Axis.PositiveY, Axis.PositiveX, Axis.NegativeZ))
            {
                _postionunit = (byte)PositionName.BottomUp_WiresLeft; _postionNames.Remove((byte)PositionName.None);
                return;
            }
            //Top left, wires down
            if (Verify(Axis.NegativeX, Axis.NegativeZ, Axis.PositiveY, Axis.NegativeY, Axis.PositiveZ, Axis.NegativeX, Axis.NegativeY))
            {
                _postionunit = (byte)PositionName.TopLeft_WiresDown; _postionNames.Remove((byte)PositionName.None);
                return;
            }
            //Top up, wires right
            if (Verify(Axis.PositiveX, Axis.PositiveY, Axis.NegativeZ, Axis.PositiveZ, Axis.NegativeY, Axis.PositiveX, Axis.PositiveZ))
            {
                _postionunit = (byte)PositionName.TopUp_WiresRight; _postionNames.Remove((byte)PositionName.None);
                return;
            }
            //Bottom left, wires up
            if (Verify(Axis.NegativeX, Axis.PositiveZ, Axis.NegativeY, Axis.PositiveY, Axis.NegativeZ, Axis.NegativeX, Axis.PositiveY))
            {
                _postionunit = (byte)PositionName.BottomLeft_WiresUp; _postionNames.Remove((byte)PositionName.None);
                return;
            }
            //Bottom up, wires right
            if (Verify(Axis.NegativeX, Axis.PositiveY, Axis.PositiveZ, Axis.NegativeZ, Axis.NegativeY, Axis.NegativeX, Axis.NegativeZ))
            {
                _postionunit = (byte)PositionName.BottomUp_WiresRight; _postionNames.Remove((byte)PositionName.None);
                return;
            }
            //Top left, wires up
            if (Verify(Axis.PositiveX, Axis.NegativeZ, Axis.NegativeY, Axis.PositiveY, Axis.PositiveZ, Axis.PositiveX, Axis.PositiveY))
            {
                _postionunit = (byte)PositionName.TopLeft_WiresUp; _postionNames.Remove((byte)PositionName.None);
                return;
            }

            // Reached when the seven axes match no pattern, for example after a single axis was
            // changed by hand. A None key removed earlier stays removed.
            _postionunit = (byte)PositionName.None;
        }
       
        /// <summary>
        /// Maps the stored position code to its seven-axis pattern and applies it with Set. Each
        /// pattern is the same one SensorPosition tests for that name, in the same argument order.
        /// A code outside the enum matches no case and changes nothing.
        /// </summary>
        private void SensorPositionSet()
        {
            switch ((PositionName)_postionunit)
            {
                case PositionName.None:
                    Set(Axis.PositiveX, Axis.PositiveX, Axis.PositiveX, Axis.PositiveX, Axis.PositiveX, Axis.PositiveX, Axis.PositiveX);
                    break;
                case PositionName.TopUp_WiresFront:
                    Set(Axis.NegativeY, Axis.PositiveX, Axis.NegativeZ, Axis.PositiveZ, Axis.NegativeX, Axis.NegativeY, Axis.PositiveZ);
                    break;
                case PositionName.TopUp_WiresBack:
                    Set(Axis.PositiveY, Axis.NegativeX, Axis.NegativeZ, Axis.PositiveZ, Axis.PositiveX, Axis.PositiveY, Axis.PositiveZ);
                    break;
                case PositionName.TopUp_WiresLeft:
                    Set(Axis.NegativeX, Axis.NegativeY, Axis.NegativeZ, Axis.PositiveZ, Axis.PositiveY, Axis.NegativeX, Axis.PositiveZ);
                    break;
                case PositionName.TopUp_WiresRight:
                    Set(Axis.PositiveX, Axis.PositiveY, Axis.NegativeZ, Axis.PositiveZ, Axis.NegativeY, Axis.PositiveX, Axis.PositiveZ);
                    break;
                case PositionName.BottomLeft_WiresFront:
                    Set(Axis.NegativeY, Axis.PositiveZ, Axis.PositiveX, Axis.NegativeX, Axis.NegativeZ, Axis.NegativeY, Axis.NegativeX);
                    break;
                case PositionName.BottomLeft_WiresBack:
                    Set(Axis.PositiveY, Axis.PositiveZ, Axis.NegativeX, Axis.PositiveX, Axis.NegativeZ, Axis.PositiveY, Axis.PositiveX);
                    break;
                case PositionName.BottomLeft_WiresDown:
                    Set(Axis.PositiveX, Axis.PositiveZ, Axis.PositiveY, Axis.NegativeY, Axis.NegativeZ, Axis.PositiveX, Axis.NegativeY);
                    break;
                case PositionName.BottomLeft_WiresUp:
                    Set(Axis.NegativeX, Axis.PositiveZ, Axis.NegativeY, Axis.PositiveY, Axis.NegativeZ, Axis.NegativeX, Axis.PositiveY);
                    break;
                case PositionName.BottomUp_WiresFront:
                    Set(Axis.NegativeY, Axis.NegativeX, Axis.PositiveZ, Axis.NegativeZ, Axis.PositiveX, Axis.NegativeY, Axis.NegativeZ);
                    break;
                case PositionName.BottomUp_WiresBack:
                    Set(Axis.PositiveY, Axis.PositiveX, Axis.PositiveZ, Axis.NegativeZ, Axis.NegativeX, Axis.PositiveY, Axis.NegativeZ);
                    break;
                case PositionName.BottomUp_WiresLeft:
                    Set(Axis.PositiveX, Axis.NegativeY, Axis.PositiveZ, Axis.NegativeZ, Axis.PositiveY, Axis.PositiveX, Axis.NegativeZ);
                    break;
                case PositionName.BottomUp_WiresRight:
                    Set(Axis.NegativeX, Axis.PositiveY, Axis.PositiveZ, Axis.NegativeZ, Axis.NegativeY, Axis.NegativeX, Axis.NegativeZ);
                    break;
                case PositionName.TopLeft_WiresFront:
                    Set(Axis.NegativeY, Axis.NegativeZ, Axis.NegativeX, Axis.PositiveX, Axis.PositiveZ, Axis.NegativeY, Axis.PositiveX);
                    break;
                case PositionName.TopLeft_WiresBack:
                    Set(Axis.PositiveY, Axis.NegativeZ, Axis.PositiveX, Axis.NegativeX, Axis.PositiveZ, Axis.PositiveY, Axis.NegativeX);
                    break;
                case PositionName.TopLeft_WiresDown:
                    Set(Axis.NegativeX, Axis.NegativeZ, Axis.PositiveY, Axis.NegativeY, Axis.PositiveZ, Axis.NegativeX, Axis.NegativeY);
                    break;
                case PositionName.TopLeft_WiresUp:
                    Set(Axis.PositiveX, Axis.NegativeZ, Axis.NegativeY, Axis.PositiveY, Axis.PositiveZ, Axis.PositiveX, Axis.PositiveY);
                    break;
            }
        }
    }
}
