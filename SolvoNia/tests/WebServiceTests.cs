using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using FirmwareStandIn;
using SolvoNia.BrainService;
using SolvoNia.BrainService2;
using SolvoNia.Communication;
using UpdateStandIn;
using Xunit;

namespace SolvoNia.Tests
{
    /// <summary>
    /// Runs the program's web-service clients, with the endpoints of the test host's App.config,
    /// against the stand-ins of the two services.
    /// </summary>
    public class WebServiceTests : IDisposable
    {
        private const ulong Serial = 0x0016000000001234;
        private const string FirmwareName = "BRAIN2 3.4.094";

        private readonly string _folder = Path.Combine(Path.GetTempPath(), "FirmwareStandIn-" + Guid.NewGuid().ToString("N"));
        private readonly byte[] _image = new byte[1000];

        /// <summary>
        /// A folder of two categories; the image is not a whole number of blocks, so the last
        /// block is shorter, and it holds the frame markers, which travel escaped.
        /// </summary>
        public WebServiceTests()
        {
            new Random(7).NextBytes(_image);
            _image[0] = Packet.StartByte;
            _image[1] = Packet.EscapeByte;
            _image[2] = Packet.EndByte;
            Directory.CreateDirectory(Path.Combine(_folder, "BRAIN2"));
            Directory.CreateDirectory(Path.Combine(_folder, "BL"));
            File.WriteAllBytes(Path.Combine(_folder, "BRAIN2", FirmwareName), _image);
            File.WriteAllBytes(Path.Combine(_folder, "BRAIN2", "BRAIN2 3.4.093"), new byte[10]);
            File.WriteAllBytes(Path.Combine(_folder, "BL", "BL 1.06"), new byte[10]);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// The binding and address of the configured client endpoint of a contract. The program
        /// builds its clients with their parameterless constructors, which read the same
        /// configuration; under Mono that constructor looks for the contract's type in every
        /// loaded assembly, and the program's assembly, with its WPF types, can't be listed there.
        /// </summary>
        private static T Client<T>(string contract, Func<BasicHttpBinding, EndpointAddress, T> create)
        {
            var section = (ClientSection) ConfigurationManager.GetSection("system.serviceModel/client");
            ChannelEndpointElement endpoint = section.Endpoints.Cast<ChannelEndpointElement>().Single(e => e.Contract == contract);
            var binding = string.IsNullOrEmpty(endpoint.BindingConfiguration)
                ? new BasicHttpBinding()
                : new BasicHttpBinding(endpoint.BindingConfiguration);
            return create(binding, new EndpointAddress(endpoint.Address));
        }

        private static BrainCustomerClient FirmwareClient()
        {
            return Client("BrainService.IBrainCustomer", (binding, address) => new BrainCustomerClient(binding, address));
        }

        private static BrainUpdateSoapClient UpdateClient()
        {
            return Client("BrainService2.BrainUpdateSoap", (binding, address) => new BrainUpdateSoapClient(binding, address));
        }

        [Fact]
        public void FirmwareServiceGivesTheTreeAndTheImageOfItsFolder()
        {
            using (var server = new FirmwareServer(_folder, 47124))
            {
                server.Start();
                using (var client = FirmwareClient())
                {
                    var tree = client.GetFirmwareTree(Serial).ToList();
                    Assert.Equal(new[] {"BL", "BRAIN2"}, tree.Select(category => category.Name));
                    Assert.Equal(new[] {"BRAIN2 3.4.093", FirmwareName}, tree[1].FirmwareNames);

                    var chunks = client.GetFirmware(Serial, FirmwareName).ToList();
                    Assert.Equal(36, chunks.Count);
                    Assert.All(chunks.Take(35), chunk => Assert.Equal(FirmwareServer.ChunkSize, chunk.Length));
                    Assert.Equal(_image, chunks.SelectMany(chunk => chunk));

                    Assert.NotNull(client.GetCalibration(Serial));
                    Assert.Throws<FaultException>(() => client.GetFirmware(Serial, "BRAIN2 9.9.999"));
                }
            }
        }

        [Fact]
        public void UpdateServiceHandsOutACommandUntilItIsSetDone()
        {
            using (var server = new UpdateServer(47125))
            {
                server.AddCommand(Serial, 7, "200");
                server.Start();
                using (var client = UpdateClient())
                {
                    Assert.Empty(client.GetCommand(Serial + 1));
                    Assert.Equal(new[] {"7", "200"}, client.GetCommand(Serial));
                    Assert.Equal(new[] {"7", "200"}, client.GetCommand(Serial));

                    client.SetCommand(Serial, 7);
                    Assert.Empty(client.GetCommand(Serial));

                    Assert.True(client.SetStatistics7(Serial, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, "en-US", 1, "020", true, 100, 0));
                    Assert.True(client.SetFirmwareUpdate(Serial, "BRAIN2 3.4.094"));
                    string firstActivation = client.GetFirstActivation(Serial);
                    Assert.False(string.IsNullOrEmpty(firstActivation));
                    Assert.Equal(firstActivation, client.GetFirstActivation(Serial));
                    Assert.Equal("127.0.0.1", client.GetIPAddress());
                }
            }
        }
    }
}
