/*
 * TCP implementation of the byte channel, connecting to the address and port of the tcpAddress and
 * tcpPort settings (192.168.4.1 and 1234 when they are absent). Connect, which
 * Clear also uses, stops the reader thread, replaces the client, and connects
 * again. It then starts a new reader thread, which reads the stream one byte at a time and raises
 * DataReceivedEvent for each byte on that thread.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace SolvoNia.Communication
{
    public class TcpChannel : IChannel,IDisposable {

        private TcpClient _tcpClient = new TcpClient();
        private Thread _thread = null;
        static readonly string IpAddress = ConfigurationManager.AppSettings["tcpAddress"] ?? "192.168.4.1";
        static readonly int Port = int.Parse(ConfigurationManager.AppSettings["tcpPort"] ?? "1234");

        public void SendPacket(byte[] buffer) {
            // Goes straight to the client's stream with no error handling, so write errors reach
            // the caller.
            _tcpClient.GetStream().Write(buffer, 0, buffer.Length);
        }

        public event Action<object, IEnumerable<byte>> DataReceivedEvent;

        public void Clear()
        {
            Connect();
        }

        public void Connect() {
            if (_thread != null) _thread.Abort();
            // The previous client is closed and a new one is used for the connection attempt.
            if (_tcpClient != null) {
                _tcpClient.Close();
                _tcpClient = null;
            }

            if(_tcpClient == null) _tcpClient = new TcpClient();
            // Connection errors propagate to the caller.
            _tcpClient.Connect(IpAddress, Port);
			_thread = new Thread(ThreadMethod);
            _thread.Start();
        }

        /// <summary>
        /// Probes with a separate, short-lived connection, so the current client is not touched.
        /// </summary>
        public bool IsAvailable {
            get {
                TcpClient tcpClient = null;
                try {
                    tcpClient = new TcpClient();
                    tcpClient.Connect(IpAddress, Port);
                }
                catch (Exception){
                    return false;
                }
                finally {
                    if(tcpClient != null)
                        tcpClient.Close();
                }
                return true;

            }
        }

        public void Dispose() {
            if (_tcpClient == null) return;
            _tcpClient.Close();
            if (_thread != null && _thread.IsAlive) {
                _thread.Abort();
                _thread.Join(); 
                
            }

        }

        private void ThreadMethod() {
            // ReadByte blocks until data arrives, and a thread abort from Connect or Dispose ends
            // the loop.
            while (true) {
                try {
                    var stream = _tcpClient.GetStream();
                    var c = stream.ReadByte();
                    // ReadByte returns -1 at the end of the stream, so only real byte values are
                    // forwarded.
                    if (c < 0) return;
                    if (c >= 0 &&(c < 256))
                        InvokeDataReceivedEvent(new List<byte> {(byte) c});

                }
                catch (TimeoutException) {
                    continue;
                }
                catch (IOException) {
                    return;
                }
                catch (ObjectDisposedException) {
                    return;
                }
				catch (ThreadAbortException) {
					return;
				}
            }
        }

        private void InvokeDataReceivedEvent(IEnumerable<byte> list) {
            Action<object, IEnumerable<byte>> handler = DataReceivedEvent;
            if (handler != null) handler(this, list);
        }
    }
}
