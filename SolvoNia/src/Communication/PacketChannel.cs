/*
 * Wraps a byte channel in a request and reply protocol. Incoming bytes go through
 * ChannelDataReceived, which removes framing and escapes and hands each complete frame to Packet;
 * the send methods write an escaped packet and wait for the reply. Three auto-reset events
 * coordinate the threads. _notWaitingForAnswer lets one send run at a time, _messageReceivedEvent
 * signals a parsed reply, and _messageConsumedEvent stops the receiver from overwriting a reply
 * not yet copied. Failed attempts reset the channel through Clear, and two failures in a row mark
 * the board disconnected and raise Disconnection. While the unit streams logs, each received byte
 * is first offered to StreamReceived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace SolvoNia.Communication
{
    public class PacketChannel: IDisposable{
        private readonly IChannel _channel;
        private readonly object _lockObject = new object();
        /// <summary>
        /// Starts signalled, so the first reply can be stored without waiting.
        /// </summary>
        private readonly AutoResetEvent _messageConsumedEvent = new AutoResetEvent(true);
        private readonly AutoResetEvent _messageReceivedEvent = new AutoResetEvent(false);
        /// <summary>
        /// Works as a lock between send calls: each call waits on it and sets it again in its
        /// finally block.
        /// </summary>
        private readonly AutoResetEvent _notWaitingForAnswer = new AutoResetEvent(true);
        private readonly List<byte> _receiveBuffer = new List<byte>();
        private readonly TimeSpan _timeout;
        /// <summary>
        /// Set after a run of failed retries. While it is true, SendAsynchronous and the
        /// single-attempt methods return without sending, until Clear resets it.
        /// </summary>
        private bool _disconnected = false;

        /// <summary>
        /// True after an escape byte, so the next byte is stored as data whatever its value.
        /// </summary>
        private bool _escaped;
        private Packet _lastPacketReceived;
        /// <summary>
        /// Counts consecutive unescaped start bytes; two or more before a data byte mark the start
        /// of a new frame.
        /// </summary>
        private int _startBytes;
        private const int RetryNumber = 2;

        public PacketChannel(IChannel channel, TimeSpan? timeout = null) {
            // Defaults to one second.
            _timeout = timeout ?? new TimeSpan(0, 0, 1);
            _channel = channel;
            _channel.DataReceivedEvent += ChannelDataReceived;
        }


        public void Dispose() {
            var disposable = _channel as IDisposable;
            if (disposable != null) {
                disposable.Dispose();
            }
        }

        public event Action<object, EventArgs> Disconnection;

        private void InvokeDisconnection() {
            Action<object, EventArgs> handler = Disconnection;
            if (handler != null) {
                handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// The parser of the stream the unit is sending (its SerialUsage other than
        /// Configuration), set by the Logs view when the stream starts and cleared when it ends.
        /// It gets each raw byte first and returns whether it consumed it.
        /// </summary>
        public static Func<byte, bool> StreamReceived;

        private void ChannelDataReceived(object sender, IEnumerable<byte> data) {
            lock (_lockObject) {
            foreach (byte receivedByte in data) {
                // A byte the running stream does not consume goes on to the frame reader.
                Func<byte, bool> stream = StreamReceived;
                if (stream != null && stream(receivedByte)) {
                    continue;
                }
                if (_escaped) {
                    _receiveBuffer.Add(receivedByte);
                    _escaped = false;
                    continue;
                }
                switch (receivedByte) {
                    case Packet.EscapeByte:
                        _escaped = true;
                        break;
                    case Packet.StartByte:
                        _startBytes++;
                        break;
                    case Packet.EndByte:
                        // Blocks until the sender has copied the previous reply, and drops this
                        // frame if that takes longer than the timeout.
                        if (!_messageConsumedEvent.WaitOne(_timeout)) {
                            _receiveBuffer.Clear();
                            return;
                        }
                        try {
                            try {
                                // A checksum mismatch is caught and stored as null, which the
                                // sender treats as no reply while still releasing it.
                                _lastPacketReceived = new Packet(_receiveBuffer);
                            }
                            catch {
                                _lastPacketReceived = null;
                            }
                        }
                        finally {
                            _messageReceivedEvent.Set();
                            _receiveBuffer.Clear();
                        }
                        // Ends the call, so any bytes after the end byte in the same call are not
                        // processed.
                        return;
                    default:
                        // When a new frame starts, leftovers of an earlier incomplete frame are
                        // dropped.
                        if (_startBytes >= 2) {
                            _receiveBuffer.Clear();
                        }
                        _receiveBuffer.Add(receivedByte);
                        _startBytes = 0;
                        break;
                }
            }
            }
        }

        public void SendAsynchronous(Packet packet) {
            if (_disconnected) return;
            if (!_notWaitingForAnswer.WaitOne(5000)) return;
            try {
                _channel.SendPacket(packet.EscapedBuffer.ToArray());
            }
            finally {
                _notWaitingForAnswer.Set();
            }
        }

        public Packet SendSynchronous(Packet packet, bool notifyDisconnect = true, TimeSpan? timeoutoverride = null) {
            Packet result = null;
            // The wait allows three timeouts, 3000 ms with the default one second; after that the
            // call returns null without sending.
            if (!_notWaitingForAnswer.WaitOne(3*(int)(timeoutoverride == null ? _timeout.TotalMilliseconds : timeoutoverride.Value.TotalMilliseconds))) return null;
            try {
                int i;
                // Trace: a first attempt with no reply is followed by Clear, which reopens the
                // channel and clears _disconnected, then a second attempt. If that one also fails,
                // i reaches 2 and the board is reported as disconnected.
                for (i = 0; i < RetryNumber; i++) {
                    result = TrySendSynchronous(packet, notifyDisconnect, timeoutoverride);
                    if (result != null) {
                        break;
                    }
                    Clear();
                }
                if (i == RetryNumber) {
                    _disconnected = true;
                    if (notifyDisconnect) InvokeDisconnection();
                }
            }
            finally {
                _notWaitingForAnswer.Set();
            }
            return result;
        }

        /// <summary>
        /// The reply is copied before _messageConsumedEvent is set, because after that the receiver
        /// may overwrite _lastPacketReceived.
        /// </summary>
        public Packet TrySendSynchronous(Packet packet, bool notifyDisconnect, TimeSpan? timeoutoverride) {
            if (_disconnected) return null;
            _channel.SendPacket(packet.EscapedBuffer.ToArray());

            if (_messageReceivedEvent.WaitOne((timeoutoverride == null) ? _timeout : timeoutoverride.Value)) {
                if (_lastPacketReceived != null) {
                    var resultPacket = new Packet(_lastPacketReceived);
                    _messageConsumedEvent.Set();
                    return resultPacket;
                }
                _messageConsumedEvent.Set();
            }
            return null;
        }

        /// <summary>
        /// Same retry and disconnection logic as SendSynchronous, with each attempt made through
        /// TestSendSynchronous.
        /// </summary>
        public Packet CheckSendSynchronous(Packet packet, bool notifyDisconnect = true, TimeSpan? timeoutoverride = null) {
            Packet result = null;
            if (!_notWaitingForAnswer.WaitOne(3*(int)(timeoutoverride == null ? _timeout.TotalMilliseconds : timeoutoverride.Value.TotalMilliseconds))) return null;
            try {
                int i;
                for (i = 0; i < RetryNumber; i++) {
                    result = TestSendSynchronous(packet, notifyDisconnect, timeoutoverride);
                    if (result != null) {
                        break;
                    }
                    Clear();
                }
                if (i == RetryNumber) {
                    _disconnected = true;
                    if (notifyDisconnect) InvokeDisconnection();
                }
            }
            finally {
                _notWaitingForAnswer.Set();
            }
            return result;
        }

        public Packet TestSendSynchronous(Packet packet, bool notifyDisconnect, TimeSpan? timeoutoverride) {
            if (_disconnected) return null;
            _channel.SendPacket(packet.EscapedBuffer.ToArray());

			// Waits a fixed 100 ms, whatever timeout was passed in.
			bool timedOut = !_messageReceivedEvent.WaitOne(100, false);
			if (!timedOut) {
                if (_lastPacketReceived != null) {
                    var resultPacket = new Packet(_lastPacketReceived);
                    _messageConsumedEvent.Set();
                    return resultPacket;
                }
                _messageConsumedEvent.Set();
            }
            return null;
        }

        /// <summary>
        /// Resets the channel and the receive state so that a retry starts from an empty frame. The
        /// stale received signal is dropped, and the consumed signal is set so the receiver is not
        /// blocked.
        /// </summary>
        public void Clear() {
            _disconnected = false;
            _channel.Clear();
            lock (_lockObject) {
                _startBytes = 0;
                _receiveBuffer.Clear();
            }
            _messageReceivedEvent.Reset();
            _messageConsumedEvent.Set();
        }
    }
}
