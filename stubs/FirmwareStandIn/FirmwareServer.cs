/*
 * Stand-in for the maker's firmware web service, which can't be had. It hosts the program's own
 * IBrainCustomer contract (BrainService/IBrainCustomer.cs) with WCF and basicHttpBinding at
 * http://127.0.0.1:<port>/BrainCustomer. The firmware comes from a folder: each subfolder is a
 * category and each file in it one firmware, named by its file name (e.g. "BRAIN2 3.4.094", the
 * name MainWindow preselects). The folder is read again on every call, and every serial gets the
 * same tree. GetFirmware cuts the named file into the blocks that Unit.UploadFirmware sends one
 * FirmwareNext frame each; GetCalibration answers an empty CalibrationData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using SolvoNia.BrainService;

namespace FirmwareStandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, MaxItemsInObjectGraph = int.MaxValue)]
    public class FirmwareServer : IBrainCustomer, IDisposable
    {
        /// <summary>
        /// HidChannel sends a frame in 64-byte reports. A FirmwareNext frame is two start bytes,
        /// the address and command bytes, the data, the checksum and the end byte, and any data
        /// or checksum byte equal to a marker is sent escaped, i.e. doubled. With 28 data bytes
        /// the frame takes at most 2 + 1 + 1 + 2 * 28 + 2 + 1 = 63 bytes, so each block goes to
        /// the unit in one report whatever its content.
        /// </summary>
        public const int ChunkSize = 28;

        private readonly string _folder;
        private readonly ServiceHost _host;

        public FirmwareServer(string folder, int port)
        {
            _folder = folder;
            Address = new Uri("http://127.0.0.1:" + port + "/BrainCustomer");
            _host = new ServiceHost(this, Address);
            var binding = new BasicHttpBinding {HostNameComparisonMode = HostNameComparisonMode.Exact};
            _host.AddServiceEndpoint(typeof(IBrainCustomer), binding, "");
        }

        public Uri Address { get; }

        public void Start()
        {
            _host.Open();
        }

        public void Dispose()
        {
            if (_host.State == CommunicationState.Opened)
            {
                _host.Close();
            }
            else
            {
                _host.Abort();
            }
        }

        /// <summary>
        /// One category per subfolder and one name per file, both sorted by name; a missing folder
        /// gives an empty tree, which MainWindow reports as "no firmware".
        /// </summary>
        public CategoryOfFirmware[] GetFirmwareTree(ulong serial)
        {
            Console.WriteLine("GetFirmwareTree " + serial.ToString("X16"));
            if (!Directory.Exists(_folder))
            {
                return new CategoryOfFirmware[0];
            }
            return Directory.GetDirectories(_folder)
                .OrderBy(path => path, StringComparer.OrdinalIgnoreCase)
                .Select(path => new CategoryOfFirmware
                {
                    Name = Path.GetFileName(path),
                    FirmwareNames = Directory.GetFiles(path)
                        .Select(Path.GetFileName)
                        .OrderBy(name => name, StringComparer.OrdinalIgnoreCase)
                        .ToArray()
                })
                .ToArray();
        }

        /// <summary>
        /// The file of that name in any category, in blocks of ChunkSize bytes, the last one
        /// shorter. A name found nowhere is a fault, so the program never loads an empty image.
        /// </summary>
        public byte[][] GetFirmware(ulong serial, string firmwareName)
        {
            Console.WriteLine("GetFirmware " + serial.ToString("X16") + " " + firmwareName);
            string file = Directory.Exists(_folder)
                ? Directory.GetDirectories(_folder)
                    .Select(path => Path.Combine(path, firmwareName))
                    .FirstOrDefault(File.Exists)
                : null;
            if (file == null)
            {
                throw new FaultException("No firmware named " + firmwareName);
            }

            byte[] image = File.ReadAllBytes(file);
            var chunks = new List<byte[]>();
            for (int offset = 0; offset < image.Length; offset += ChunkSize)
            {
                var chunk = new byte[Math.Min(ChunkSize, image.Length - offset)];
                Array.Copy(image, offset, chunk, 0, chunk.Length);
                chunks.Add(chunk);
            }
            return chunks.ToArray();
        }

        public CalibrationData GetCalibration(ulong serial)
        {
            Console.WriteLine("GetCalibration " + serial.ToString("X16"));
            return new CalibrationData();
        }
    }
}
