/*
 * Serial-port implementation of the byte channel used by PacketChannel. Clear, and Connect, which
 * calls it, replaces the port under a writer lock. Sending and receiving take reader locks, so the
 * port is not swapped during either one. Received bytes are raised to DataReceivedEvent one at a
 * time from the serial port's event thread.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace SolvoNia.Communication
{
    public class SerialChannel : IChannel,IDisposable {
        private readonly string _comPort;
        private readonly ReaderWriterLock _lock = new ReaderWriterLock();
        /// <summary>
        /// Null while no port is open; sends and reads are then skipped.
        /// </summary>
        private volatile SerialPort _serialPort;

        public SerialChannel(String comPort) {
            _comPort = comPort;
        }

        /// <summary>
        /// Write errors are swallowed, so a failed send shows up only as a missing reply.
        /// </summary>
        public void SendPacket(byte[] buffer) {
            _lock.AcquireReaderLock(100000);
            try {
                try {
                    _serialPort.WriteTimeout = 500;
                    if (_serialPort != null && _serialPort.IsOpen) {
                        _serialPort.Write(buffer, 0, buffer.Length);
                    }
                }
                catch (Exception) {
                    
                }
            }
            finally {
                _lock.ReleaseLock();
            }
        }

        public event Action<object, IEnumerable<byte>> DataReceivedEvent;

        public void Clear() {
            _lock.AcquireWriterLock(100000);
            try {
                try {
                    if (_serialPort != null) {
                        SerialPort port = _serialPort;
                        _serialPort = null;
                        if (port.IsOpen) {
                            port.Close();
                            port.Dispose();
                        }
                        else port.Dispose();
                        // Short pause after closing, before the same port name is opened again.
                        Thread.Sleep(60);
                    }
                    // Leaves _serialPort null when the port name is not currently listed.
                    if (!IsAvailable) return;

                    // The baud rate depends on the application's IsUSB4X setting: 460800 when it
                    // is set, otherwise 115200.
                    if (((App)App.Current).IsUSB4X) _serialPort = new SerialPort(_comPort, 460800);
                    else _serialPort = new SerialPort(_comPort, 115200);

                    _serialPort.Open();
                    // Drops bytes that were buffered before the handler is attached.
                    _serialPort.DiscardInBuffer();
                    _serialPort.ReceivedBytesThreshold = 1;
                    _serialPort.DataReceived += SerialPortDataReceived;
                }
                catch(Exception) {
                    // Any failure while opening leaves no port, so later sends do nothing.
                    _serialPort = null;
                }
            }
            finally {
                _lock.ReleaseLock();
            }
        }

        public void Connect() {
            Clear();
        }

        /// <summary>
        /// Compares the exact name against the ports the system lists at the time of the call.
        /// </summary>
        public bool IsAvailable => SerialPort.GetPortNames().Any(name => (name == _comPort));
        

        public void Dispose() {
            if(_serialPort == null) return;
            if (_serialPort.IsOpen) _serialPort.Close();
            else _serialPort.Dispose();
            
        }

        private void SerialPortDataReceived(object sender, SerialDataReceivedEventArgs e) {
            try
            {
                _lock.AcquireReaderLock(100000);
                if (_serialPort != null && _serialPort.IsOpen) {
                    var buffer = new byte[_serialPort.BytesToRead];
                    _serialPort.Read(buffer, 0, buffer.Length);
                    // Each byte is raised as its own event, so the packet receiver sees one byte
                    // per call.
                    foreach (byte b in buffer) InvokeDataReceivedEvent(new List<byte> { b }); 
                }

            }
            finally
            {
                _lock.ReleaseLock();
            }
        }

        private void InvokeDataReceivedEvent(IEnumerable<byte> list) {
            Action<object, IEnumerable<byte>> handler = DataReceivedEvent;
            if (handler != null) handler(this, list);
        }
    }
}
