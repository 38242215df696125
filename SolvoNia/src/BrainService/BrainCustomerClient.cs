using System.ServiceModel;

namespace SolvoNia.BrainService
{
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	public partial class BrainCustomerClient : System.ServiceModel.ClientBase<IBrainCustomer>, IBrainCustomer
	{
        public BrainCustomerClient()
        {
        }

        public BrainCustomerClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }

        public BrainCustomerClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public BrainCustomerClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public BrainCustomerClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        public byte[][] GetFirmware(ulong serial, string firmwareName)
        {
            return Channel.GetFirmware(serial, firmwareName);
        }

        public CategoryOfFirmware[] GetFirmwareTree(ulong serial)
        {
            return Channel.GetFirmwareTree(serial);
        }

        public CalibrationData  GetCalibration(ulong serial)
        {
            return Channel.GetCalibration(serial);
        }
	}
}
