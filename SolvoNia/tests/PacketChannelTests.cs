/*
 * Drives PacketChannel over an in-memory IChannel whose far end answers each sent frame from a
 * queue. The tests cover Packet's escaping and checksum, reading an escaped reply, dropping a
 * frame that arrives while an earlier reply is unread, one retry after a missed reply, and the
 * Disconnection event when the retry fails too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolvoNia.Communication;
using Xunit;

namespace SolvoNia.Tests
{
    public class PacketChannelTests
    {
        /// <summary>
        /// A byte link whose far end answers each sent frame with what the test gives it, or
        /// not at all for null.
        /// </summary>
        private class ScriptedChannel : IChannel
        {
            /// <summary>
            /// Replies are used in send order; a null entry, or an empty queue, leaves that send
            /// unanswered.
            /// </summary>
            private readonly Queue<byte[]> _replies;

            public ScriptedChannel(params byte[][] replies)
            {
                _replies = new Queue<byte[]>(replies);
            }

            public int Sent { get; private set; }

            public int Clears { get; private set; }

            public event Action<object, IEnumerable<byte>> DataReceivedEvent;

            public void SendPacket(byte[] buffer)
            {
                Sent++;
                byte[] reply = _replies.Count > 0 ? _replies.Dequeue() : null;
                // The reply is raised synchronously, before SendPacket returns.
                if (reply != null) DataReceivedEvent?.Invoke(this, reply);
            }

            public void Clear()
            {
                Clears++;
            }
        }

        private static readonly TimeSpan Timeout = TimeSpan.FromMilliseconds(200);

        /// <summary>
        /// Adds no escaping, so the caller's last byte stands as the checksum. The tests fit a
        /// checksum equal to the byte sum modulo 256: 0x01 + 0x02 + 0x55 = 0x58 below, and 255 + 1
        /// + 0 wraps to 0, so Frame(255, 1, 0) is a valid empty reply and Frame(255, 1, 7) is not.
        /// </summary>
        private static byte[] Frame(params byte[] unescaped)
        {
            var buffer = new List<byte> {Packet.StartByte, Packet.StartByte};
            buffer.AddRange(unescaped);
            buffer.Add(Packet.EndByte);
            return buffer.ToArray();
        }

        [Fact]
        public void FramesEscapeMarkerBytesAndEndWithTheChecksum()
        {
            var packet = new Packet(0x01, 0x02, new byte[] {0x55});

            // The data byte 0x55 equals the start marker, so it travels as two bytes; the checksum
            // 0x58 and the end byte follow.
            Assert.Equal(new byte[] {0x55, 0x55, 0x01, 0x02, 0xC3, 0x55, 0x58, 0x3C}, packet.EscapedBuffer.ToArray());
            Assert.Equal(packet, new Packet(packet.UnescapedBuffer));
            Assert.ThrowsAny<Exception>(() => new Packet(new List<byte> {0x01, 0x02, 0x55, 0x59}));
        }

        [Fact]
        public void ReadsAnEscapedReplyAfterTheFrameMarkers()
        {
            var reply = new Packet(255, 2, new byte[] {0x3C, 0xC3});
            var channel = new ScriptedChannel(reply.EscapedBuffer.ToArray());
            var packetChannel = new PacketChannel(channel, Timeout);

            // 0x3C and 0xC3 are framing bytes in the first test, so they travel escaped and must
            // be unescaped for the reply to compare equal.
            Assert.Equal(reply, packetChannel.SendSynchronous(new Packet(0, 2)));

            // A frame that comes while an earlier reply is still unread is dropped on the
            // receiving thread, and the earlier reply is still read.
            var unread = new Packet(255, 1, new byte[] {0x01});
            var late = new ScriptedChannel(unread.EscapedBuffer.ToArray(), Frame(255, 1, 0));
            var lateChannel = new PacketChannel(late, Timeout);
            lateChannel.SendAsynchronous(new Packet(0, 1));
            lateChannel.SendAsynchronous(new Packet(0, 1));
            Assert.Equal(unread, lateChannel.SendSynchronous(new Packet(0, 1)));
        }

        [Fact]
        public void RetriesOnceAfterAMissedReply()
        {
            var channel = new ScriptedChannel(null, Frame(255, 1, 0));
            var packetChannel = new PacketChannel(channel, Timeout);
            var disconnections = 0;
            packetChannel.Disconnection += (sender, args) => disconnections++;

            Assert.NotNull(packetChannel.SendSynchronous(new Packet(0, 1)));
            // The first send goes unanswered; after the timeout the channel is cleared once and
            // the packet sent again, and that reply is returned.
            Assert.Equal(2, channel.Sent);
            Assert.Equal(1, channel.Clears);
            Assert.Equal(0, disconnections);
        }

        [Fact]
        public void ReportsADisconnectionWhenNoValidReplyComes()
        {
            // The second reply has a wrong checksum, so it counts as no reply.
            var channel = new ScriptedChannel(null, Frame(255, 1, 7));
            var packetChannel = new PacketChannel(channel, Timeout);
            var disconnections = 0;
            packetChannel.Disconnection += (sender, args) => disconnections++;

            Assert.Null(packetChannel.SendSynchronous(new Packet(0, 1)));
            Assert.Equal(1, disconnections);

            // Sent stays at the two tries above, so after a disconnection an asynchronous send
            // doesn't reach the channel.
            packetChannel.SendAsynchronous(new Packet(0, 1));
            Assert.Equal(2, channel.Sent);

            // Discovery of a silent unit gets no reply either, not the last one received.
            var answered = new PacketChannel(new ScriptedChannel(Frame(255, 1, 0)), Timeout);
            Assert.NotNull(answered.SendSynchronous(new Packet(0, 1)));
            Assert.Null(answered.CheckSendSynchronous(new Packet(0, 1), false, null));
        }
    }
}
