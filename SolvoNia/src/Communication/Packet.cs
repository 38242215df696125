/*
 * Models one command frame for the board: an address byte, a command byte, a data payload and a
 * one-byte additive checksum. Outgoing packets are built from their fields, turned into bytes by
 * UnescapedBuffer, and then framed and escaped by EscapedBuffer. Incoming frames arrive with the
 * framing and escapes already removed by the receiver and go through the list constructor, which
 * checks the checksum and splits out the fields. Instances never change after construction and
 * compare by value, including the validity flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolvoNia.Communication
{
    /// <summary>
    ///     Class representing a packet that is received from or send to the device
    /// </summary>
    public class Packet: IEquatable<Packet> {
        /// <summary>
        /// Two start bytes open a frame and one end byte closes it; any payload byte equal to one
        /// of these three markers is sent preceded by EscapeByte.
        /// </summary>
        public const byte StartByte = 0x55;
        public const byte EndByte = 0x3C;
        public const byte EscapeByte = 0xc3;
        private readonly byte _address;
        private readonly byte _command;
        private readonly byte[] _data;

        /// <summary>
        /// True for every packet built from fields; for a parsed packet it is true only when the
        /// buffer had at least three bytes, and a shorter buffer leaves it false and the data null.
        /// </summary>
        private readonly bool _isValid;

        /// <summary>
        ///     Constructor to use in order to construct a packet
        /// </summary>
        /// <param name="address">Address of the board this packet is sent to</param>
        /// <param name="command">Command in this packet</param>
        /// <param name="data">Data in this packet</param>
        public Packet(byte address, byte command, byte[] data) {
            _address = address;
            _command = command;
            _data = data != null ? (byte[]) data.Clone() : null;
            _isValid = true;
        }

        /// <summary>
        ///     Constructor to use in order to construct a packet without any data
        /// </summary>
        /// <param name="address">Address of the board this packet is sent to</param>
        /// <param name="command">Command in this packet</param>
        public Packet(byte address, byte command): this(address, command, new byte[0]) {}

        /// <summary>
        ///     Copy constructor
        /// </summary>
        /// <param name="packet">Packet to copy</param>
        public Packet(Packet packet) {
            _address = packet._address;
            _command = packet._command;
            if (packet._data != null) {
                _data = new byte[packet._data.Length];
                packet._data.CopyTo(_data, 0);
            }
            _isValid = packet._isValid;
        }

        /// <summary>
        /// Expects a frame without start, end or escape bytes: address, command, data, then the
        /// checksum as the last byte. Throws when the sum of all the bytes before it differs from
        /// that last byte.
        /// </summary>
        public Packet(IList<byte> unescapedBuffer) {
            if (unescapedBuffer.Count < 3) {
                return;
            }

            //verify checksum
            if(CheckSum(unescapedBuffer, unescapedBuffer.Count - 1) != unescapedBuffer.Last()) {
                throw new Exception();
            }

            //extract data      
            _data = new byte[unescapedBuffer.Count - 3];
            for (int i = 2; i < unescapedBuffer.Count - 1; i++) {
                _data[i - 2] = unescapedBuffer[i];
            }

            _address = unescapedBuffer[0];
            _command = unescapedBuffer[1];

            _isValid = true;
        }

        public byte Address => _address;

        public byte Command => _command;

        /// <summary>
        /// Returns a copy, so callers cannot change the packet's data through it.
        /// </summary>
        public byte[] Data => (byte[]) _data.Clone();

        public bool IsValid => _isValid;

        /// <summary>
        /// Wire form, for example: address 0x01, command 0x02 and data {0x55} give the unescaped
        /// bytes 01 02 55 58, which become 55 55 01 02 C3 55 58 3C. Only the data byte is escaped,
        /// and the leading start bytes and the trailing end byte are never escaped.
        /// </summary>
        public IList<byte> EscapedBuffer {
            get {
                IList<byte> unescapedBuffer = UnescapedBuffer;
                var buffer = new List<byte>(unescapedBuffer.Count) {StartByte, StartByte};
                foreach (byte dataByte in unescapedBuffer) {
                    if (dataByte == StartByte || dataByte == EscapeByte || dataByte == EndByte) {
                        buffer.Add(EscapeByte);
                    }
                    buffer.Add(dataByte);
                }
                buffer.Add(EndByte);
                return buffer.AsReadOnly();
            }
        }

        public IList<byte> UnescapedBuffer {
            get {
                // The checksum covers address, command and data. For address 0x01, command 0x02
                // and data {0x55}, the sum is 0x58.
                var buffer = new List<byte>(_data.Length + 3) {_address, _command};
                buffer.AddRange(_data);
                buffer.Add(CheckSum(buffer));
                return buffer.AsReadOnly();
            }
        }

        public bool Equals(Packet other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            return other._address == _address && other._command == _command && IsSameData(other._data) &&
                   other._isValid.Equals(_isValid);
        }

        /// <summary>
        /// Null arrays are equal only to each other; otherwise the lengths and every byte must
        /// match.
        /// </summary>
        private bool IsSameData(byte[] data) {
            if (data == null && _data == null) {
                return true;
            }
            if ((data != null && _data == null) || (data == null && _data != null)) {
                return false;
            }
            if (data.Length != _data.Length) {
                return false;
            }
            for (int i = 0; i < data.Length; i ++) {
                if (data[i] != _data[i]) {
                    return false;
                }
            }
            return true;
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            // Exact type check, so an instance of a derived type never equals a Packet.
            if (obj.GetType() != typeof (Packet)) {
                return false;
            }
            return Equals((Packet) obj);
        }

        public override int GetHashCode() {
            unchecked {
                int hashCode = _address.GetHashCode();
                hashCode = (hashCode*397) ^ _command.GetHashCode();
                hashCode = (hashCode*397) ^ (_data != null ? _data.Aggregate(17, (h, b) => h*31 + b) : 0);
                hashCode = (hashCode*397) ^ _isValid.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(Packet left, Packet right) {
            return Equals(left, right);
        }

        public static bool operator !=(Packet left, Packet right) {
            return !Equals(left, right);
        }

        /// <summary>
        /// Sums bytes modulo 256 through byte wrap-around; for 0xF0 and 0x20 the sum 0x110 wraps to
        /// 0x10. With a negative count it sums the whole sequence. Otherwise it sums only the first
        /// count bytes, which the parsing constructor uses to leave out the trailing checksum.
        /// </summary>
        private static byte CheckSum(IEnumerable<byte> data, int count = -1) {
            if (count < 0) {
                return data.Aggregate((byte) 0, (sum, b) => (byte) (sum + b));
            }
            byte result = 0;
            IEnumerator<byte> enumerator = data.GetEnumerator();
            for (int i = 0; i < count; i++) {
                enumerator.MoveNext();
                result += enumerator.Current;
            }
            return result;
        }
    }
}
