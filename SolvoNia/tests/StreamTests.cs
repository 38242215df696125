using System;
using System.Collections.Generic;
using System.Linq;
using SolvoNia.Communication;
using Xunit;

namespace SolvoNia.Tests
{
    public class StreamTests
    {
        /// <summary>
        /// A byte link that raises its bytes one at a time, as the serial and TCP channels do. The
        /// far end answers each sent frame with the reply the test gives it.
        /// </summary>
        private class StreamingChannel : IChannel
        {
            private readonly byte[] _reply;

            public StreamingChannel(byte[] reply)
            {
                _reply = reply;
            }

            public event Action<object, IEnumerable<byte>> DataReceivedEvent;

            public void Stream(params byte[] bytes)
            {
                foreach (byte b in bytes) DataReceivedEvent?.Invoke(this, new List<byte> {b});
            }

            public void SendPacket(byte[] buffer)
            {
                Stream(_reply);
            }

            public void Clear()
            {
            }
        }

        [Fact]
        public void StreamedBytesReachTheHandlerAndFramesReachThePacketChannelWhenNoStreamRuns()
        {
            var reply = new Packet(255, (byte) Command.GetValue, new byte[] {0x14, 0x00});
            var channel = new StreamingChannel(reply.EscapedBuffer.ToArray());
            var packetChannel = new PacketChannel(channel, TimeSpan.FromMilliseconds(200));
            var streamed = new List<byte>();
            // Raw stream bytes, frame markers included.
            var bytes = new byte[] {Packet.StartByte, Packet.StartByte, 0x01, Packet.EndByte, 0xFF};
            try
            {
                // What the Logs view sets when a stream starts: the parser takes the bytes it consumes.
                PacketChannel.StreamReceived = b => { streamed.Add(b); return true; };
                channel.Stream(bytes);
                Assert.Equal(bytes, streamed);

                // The stream ends. The reply is read as before, which also shows that the frame
                // reader never saw the consumed bytes (their end byte would have left a stale reply).
                PacketChannel.StreamReceived = null;
                Assert.Equal(reply, packetChannel.SendSynchronous(new Packet(0, (byte) Command.GetValue)));
                Assert.Equal(bytes.Length, streamed.Count);
            }
            finally
            {
                PacketChannel.StreamReceived = null;
            }
        }
    }
}
