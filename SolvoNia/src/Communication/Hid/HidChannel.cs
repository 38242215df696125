/*
 * Talks to a single HID device through Win32 calls. The constructor reads hex vendor and product
 * IDs from app settings; the optional secondary pair defaults to the primary one. Connect lists
 * the HID interfaces that are present, keeps the path of the one device matching either pair, and
 * starts a background thread that reads 64-byte input reports and raises DataReceivedEvent with
 * each non-empty one. SendPacket flushes pending input, then cuts the payload into 64-byte reports
 * behind report ID 0 and writes each through a fresh handle. Every read and write opens
 * _devicePath, so Connect must come first, and Dispose stops the thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Configuration;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace SolvoNia.Communication.Hid
{
    public class HidChannel : IChannel, IDisposable
    {
        /// <summary>
        /// Payload bytes per report; the native buffers hold one byte more because byte 0 is the
        /// report ID.
        /// </summary>
        private const Int32 ReportSize = 64;
        private const Byte ReportId = 0x00;
        private const Byte FillByte = 0x00;

        private readonly Thread _thread;
        private readonly UInt16 _vid;
        private readonly UInt16 _pid;
        private readonly UInt16 _svid;
        private readonly UInt16 _spid;

        private String _devicePath;
        /// <summary>
        /// Volatile so the loop in ThreadMethod sees the false written by Dispose on another
        /// thread.
        /// </summary>
        private volatile Boolean _isRunning = true;

        public HidChannel()
        {
            var vidStr = ConfigurationManager.AppSettings["VID"];
            var pidStr = ConfigurationManager.AppSettings["PID"];
            // The primary IDs are required and parsed as hex, so "04D8" becomes 0x04D8; a
            // malformed value makes UInt16.Parse throw.
            if (String.IsNullOrWhiteSpace(vidStr) || String.IsNullOrWhiteSpace(pidStr)) throw new Exception("Vid and Pid not configured !");

            var svidStr = ConfigurationManager.AppSettings["sVID"];
            var spidStr = ConfigurationManager.AppSettings["sPID"];
            _vid = UInt16.Parse(vidStr, NumberStyles.HexNumber);
            _pid = UInt16.Parse(pidStr, NumberStyles.HexNumber);
            // Without secondary settings the secondary pair equals the primary one, so the
            // fallback lookup in Connect repeats the first.
            _svid = !String.IsNullOrWhiteSpace(svidStr) ? UInt16.Parse(svidStr, System.Globalization.NumberStyles.HexNumber) : _vid;
            _spid = !String.IsNullOrWhiteSpace(spidStr) ? UInt16.Parse(spidStr, System.Globalization.NumberStyles.HexNumber) : _pid;
            _thread = new Thread(ThreadMethod);
        }

        /// <summary>
        /// Yields bytes 1 to 64 of one report, dropping the report ID byte, or nothing if the
        /// device cannot be opened or no report arrives within one second. The cleanup at the end
        /// runs only when the enumeration is read to its end, as AddRange in ThreadMethod does.
        /// </summary>
        private IEnumerable<byte> ReadReport
        {
            get
            {
                var handle = HidPInvokes.CreateFile(_devicePath, HidPInvokes.GenericRead, HidPInvokes.FileShareReadWrite, IntPtr.Zero, HidPInvokes.OpenExisting, HidPInvokes.FileFlagOverlapped, 0);
                if (handle.IsInvalid) yield break;

                var ol = new NativeOverlapped();
                var evtObject = HidPInvokes.CreateEvent(IntPtr.Zero, false, false, "");
                ol.OffsetLow = 0;
                ol.OffsetHigh = 0;
                ol.EventHandle = evtObject;
                var lpBuffer = Marshal.AllocHGlobal(ReportSize + 1);
                var ptrNol = Marshal.AllocHGlobal(Marshal.SizeOf(ol));
                // The OVERLAPPED is kept in unmanaged memory so its address stays fixed while the
                // asynchronous read is pending.
                Marshal.StructureToPtr(ol, ptrNol, false);

                var bytesRead = 0;
                var res = HidPInvokes.ReadFile(handle, lpBuffer, ReportSize + 1, ref bytesRead, ptrNol);

                // True means the report was already queued and the read finished at once.
                if (res)
                {
                    var byteArray = new byte[ReportSize + 1];
                    Marshal.Copy(lpBuffer, byteArray, 0, ReportSize + 1);

                    for (int i = 1; i < ReportSize + 1; i++)
                    {
                        yield return byteArray[i];
                    }
                }
                else
                {
                    var waitSig = HidPInvokes.WaitForSingleObject(evtObject, 1000);

                    // 0 is WAIT_OBJECT_0, meaning the event fired because the pending read
                    // completed.
                    if (waitSig == 0)
                    {
                        HidPInvokes.GetOverlappedResult(handle, ptrNol, ref bytesRead, false);
                        var byteArray = new byte[ReportSize + 1];
                        Marshal.Copy(lpBuffer, byteArray, 0, ReportSize + 1);
                        for (int i = 1; i < ReportSize + 1; i++)
                        {
                            yield return byteArray[i];
                        }
                    }
                    else
                    {
                        // On timeout the read is cancelled, and the blocking GetOverlappedResult
                        // waits until it has really stopped before the buffer and OVERLAPPED are
                        // freed below.
                        HidPInvokes.CancelIo(handle);
                        HidPInvokes.GetOverlappedResult(handle, ptrNol, ref bytesRead, true);
                    }
                }

                HidPInvokes.CloseHandle(evtObject);
                Marshal.FreeHGlobal(lpBuffer);
                Marshal.FreeHGlobal(ptrNol);
                handle.Close();
            }
        }

        /// <summary>
        /// Lists the device paths of the HID interfaces that are present. For each interface the
        /// first detail call only returns the needed size, and the second call fills a buffer of
        /// that size.
        /// </summary>
        private IEnumerable<String> HidDevices
        {
            get {
                var guid = Guid.Empty;
				HidPInvokes.HidD_GetHidGuid (ref guid);
                var hidHandle = HidPInvokes.SetupDiGetClassDevs(ref guid, IntPtr.Zero, IntPtr.Zero,
                                                                          HidPInvokes.DigcfDeviceinterface |
                                                                          HidPInvokes.DigcfPresent);
                var devInfoData = new HidPInvokes.SP_DEVICE_INTERFACE_DATA();
                devInfoData.cbSize = Marshal.SizeOf(devInfoData);
                var iFace = 0;
                while (HidPInvokes.SetupDiEnumDeviceInterfaces(hidHandle, IntPtr.Zero, ref guid, iFace, ref devInfoData))
                {
                    var arraySize = 0;
                    HidPInvokes.SetupDiGetDeviceInterfaceDetail(hidHandle, ref devInfoData, IntPtr.Zero, 0, ref arraySize,
                                                                IntPtr.Zero);
                    var detailDataBuffer = Marshal.AllocHGlobal(arraySize);

                    // The detail structure's cbSize must be set before the call: 4 plus the
                    // character size on 32-bit, 8 on 64-bit because of padding.
                    Marshal.WriteInt32(detailDataBuffer,
                                       IntPtr.Size == 4
                                           ? (4 + Marshal.SystemDefaultCharSize)
                                           : 8);

                    HidPInvokes.SetupDiGetDeviceInterfaceDetail(hidHandle, ref devInfoData, detailDataBuffer, arraySize,
                                                                ref arraySize, IntPtr.Zero);
                    // The path string starts right after the 4-byte cbSize field.
                    var pDevicePathName = new IntPtr(detailDataBuffer.ToInt64() + 4);
                    yield return Marshal.PtrToStringAuto(pDevicePathName);

                    Marshal.FreeHGlobal(detailDataBuffer);
                    iFace++;
                }
				// Win32Exception picks up the last Win32 error, normally the one from the
				// enumeration call that ended the loop, and prints its text.
				var error = new Win32Exception ();
				Console.WriteLine (error.Message);
                HidPInvokes.SetupDiDestroyDeviceInfoList(hidHandle);
                yield break;
            }
        }

        public void SendPacket(Byte[] buffer)
        {
            Clear();
            // At least one report is sent. A 10-byte payload gives 10/64+1 = 1 report padded with
            // 54 fill bytes, and a 64-byte payload gives 2 reports, the second made only of fill
            // bytes.
            var packetCount = buffer.Length / ReportSize + 1;
            var outBuffer = new Byte[ReportSize + 1];
            outBuffer[0] = ReportId;
            var bytesWritten = 0;

            for (var count = 0; count < packetCount; count++)
            {
                for (var i = 1; i < ReportSize + 1; i++)
                {
                    // Output position i maps to payload index 64*count+i-1; for example, count 1
                    // and i 1 gives payload byte 64.
                    outBuffer[i] = ReportSize * count + i - 1 < buffer.Length ?
                                        buffer[ReportSize * count + i - 1] : FillByte;
                }
                // A new write handle is opened for each report, and bytesWritten is not checked.
                var handle = HidPInvokes.CreateFile(_devicePath, HidPInvokes.GenericWrite, HidPInvokes.FileShareReadWrite, IntPtr.Zero,
                                                                 HidPInvokes.OpenExisting, 0, 0);
                HidPInvokes.WriteFile(handle, outBuffer, ReportSize + 1, ref bytesWritten, IntPtr.Zero);
                handle.Close();
            }
        }

        public event Action<Object, IEnumerable<byte>> DataReceivedEvent;

        /// <summary>
        /// Discards input reports already queued by the driver. If the device cannot be opened,
        /// nothing is flushed.
        /// </summary>
        public void Clear()
        {
            var readHandle = HidPInvokes.CreateFile(_devicePath, HidPInvokes.GenericRead, HidPInvokes.FileShareReadWrite, IntPtr.Zero,
                                            HidPInvokes.OpenExisting, HidPInvokes.FileFlagOverlapped, 0);
            if (!readHandle.IsInvalid) HidPInvokes.HidD_FlushQueue(readHandle);
            readHandle.Close();
        }

        /// <summary>
        /// Tries the primary ID pair, then the secondary one, and needs exactly one match. A second
        /// call makes Thread.Start throw, because a started thread cannot be started again.
        /// </summary>
        public void Connect()
        {
            var devices = new List<string>(Units(_vid, _pid));
            if (devices.Count != 1) {
                devices = new List<string>(Units(_svid, _spid));
                if (devices.Count != 1) throw new Exception("No unit or more than one unit connected !");
            }

            _devicePath = devices[0];
            _thread.Start();
        }

        public Boolean IsAvailable
        {
            // Enumerates and opens the devices again each time it is read.
            get { return Units(_vid, _pid).Count() == 1 || Units(_svid, _spid).Count() == 1; }
        }

        /// <summary>
        /// Clears the run flag and waits up to 10 s for the thread, whose reads time out after one
        /// second, then aborts it and waits another 10 s before giving up.
        /// </summary>
        public void Dispose()
        {
            _isRunning = false;
            if (_thread != null)
            {
                if (_thread.IsAlive)
                {
                    // Wait to end, ...
                    if (_thread.Join(10000) == false)
                    {
                        // ... kill if necessary.
                        _thread.Abort();
                        if (_thread.Join(10000) == false)
                            throw new Exception("Cannot stop underlying thread !");
                    }
                }
            }
        }

        /// <summary>
        /// Handlers get readBuffer itself, which is cleared on the next pass, so they must copy any
        /// data they keep.
        /// </summary>
        private void ThreadMethod()
        {
            var readBuffer = new List<Byte>();
            while (_isRunning)
            {
                readBuffer.Clear();
                readBuffer.AddRange(ReadReport);
                if (readBuffer.Count != 0) OnDataReceivedEvent(readBuffer); 
            }
        }

        private void OnDataReceivedEvent(IEnumerable<byte> data)
        {
            // Copying the delegate first means a handler removed after the null check is still
            // called safely instead of throwing.
            var handler = DataReceivedEvent;
            if (handler != null) handler(this, data);
        }

        /// <summary>
        /// Each path is opened with access 0, which is enough to query attributes, and a path is
        /// yielded when both its vendor and product IDs match.
        /// </summary>
        private IEnumerable<String> Units(UInt16 vid, UInt16 pid)
        {
            foreach (var devicePath in HidDevices)
            {
                var handle = HidPInvokes.CreateFile(devicePath, 0,
                    HidPInvokes.FileShareReadWrite, IntPtr.Zero,
                    HidPInvokes.OpenExisting, 0, 0);
                if (handle.IsInvalid) continue;
                var attributes = new HidPInvokes.HIDD_ATTRIBUTES();
                attributes.Size = Marshal.SizeOf(attributes);
                if (HidPInvokes.HidD_GetAttributes(handle, ref attributes))
                    if ((attributes.VendorID == vid)
                        && (attributes.ProductID == pid)) yield return devicePath;
                handle.Close();
            }
        }
    }
}
