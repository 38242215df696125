/*
 * Client of the update web service: commands queued on the server for a unit, the statistics sent
 * on closing, the firmware update record, the first activation date and the caller's IP address.
 */
namespace SolvoNia.BrainService2
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(ConfigurationName="BrainService2.BrainUpdateSoap")]
	public interface BrainUpdateSoap
	{
		/// <summary>
		/// The next command queued for the unit: [0] its id, [1] its code; empty when none is left.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute()]
		ArrayOfString GetCommand(ulong serial);

		/// <summary>
		/// Marks the command with this id as done.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute()]
		void SetCommand(ulong serial, int commandId);

		[System.ServiceModel.OperationContractAttribute()]
		bool SetStatistics7(ulong serial, int rxType, ushort flightCount, ushort bladeSizeIcon, ushort modelDescription,
			ushort cyclicServoType, ushort tailServoType, ushort batteryType, ushort motorType, ushort escType,
			ushort bladesType, ushort tailBladeType, ushort transmitterType, int modelType, string culture,
			ushort transmitterModeType, string gyroType, bool isElectric, ushort flightTimeLow, ushort flightTimeHigh);

		[System.ServiceModel.OperationContractAttribute()]
		bool SetFirmwareUpdate(ulong serial, string fwVersion);

		[System.ServiceModel.OperationContractAttribute()]
		string GetFirstActivation(ulong serial);

		[System.ServiceModel.OperationContractAttribute()]
		string GetIPAddress();
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfString", ItemName="string")]
	public class ArrayOfString : System.Collections.Generic.List<string>
	{
	}

	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	public partial class BrainUpdateSoapClient : System.ServiceModel.ClientBase<BrainUpdateSoap>, BrainUpdateSoap
	{
        public BrainUpdateSoapClient()
        {
        }

        public BrainUpdateSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }

        public BrainUpdateSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public BrainUpdateSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public BrainUpdateSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        public ArrayOfString GetCommand(ulong serial)
        {
            return Channel.GetCommand(serial);
        }

        public void SetCommand(ulong serial, int commandId)
        {
            Channel.SetCommand(serial, commandId);
        }

        public bool SetStatistics7(ulong serial, int rxType, ushort flightCount, ushort bladeSizeIcon, ushort modelDescription,
                ushort cyclicServoType, ushort tailServoType, ushort batteryType, ushort motorType, ushort escType,
                ushort bladesType, ushort tailBladeType, ushort transmitterType, int modelType, string culture,
                ushort transmitterModeType, string gyroType, bool isElectric, ushort flightTimeLow, ushort flightTimeHigh)
        {
            return Channel.SetStatistics7(serial, rxType, flightCount, bladeSizeIcon, modelDescription,
                cyclicServoType, tailServoType, batteryType, motorType, escType,
                bladesType, tailBladeType, transmitterType, modelType, culture,
                transmitterModeType, gyroType, isElectric, flightTimeLow, flightTimeHigh);
        }

        public bool SetFirmwareUpdate(ulong serial, string fwVersion)
        {
            return Channel.SetFirmwareUpdate(serial, fwVersion);
        }

        public string GetFirstActivation(ulong serial)
        {
            return Channel.GetFirstActivation(serial);
        }

        public string GetIPAddress()
        {
            return Channel.GetIPAddress();
        }
	}
}
