/*
 * A byte link to the unit: serial port, USB HID or TCP. PacketChannel writes escaped frames with
 * SendPacket, reads the bytes raised by DataReceivedEvent, and calls Clear to reset the link
 * before a retry.
 */
using System;
using System.Collections.Generic;

namespace SolvoNia.Communication
{
    public interface IChannel
    {
        event Action<object, IEnumerable<byte>> DataReceivedEvent;

        void SendPacket(byte[] buffer);

        void Clear();
    }
}
