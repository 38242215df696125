/*
 * Contract and data types of the customer web service that BrainCustomerClient calls: the tree of
 * firmware a unit may load, one firmware image, and the unit's calibration data.
 */
namespace SolvoNia.BrainService
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(ConfigurationName="BrainService.IBrainCustomer")]
	public interface IBrainCustomer
	{
		/// <summary>
		/// The image of the named firmware, as the blocks UploadFirmware sends one after the other.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute()]
		byte[][] GetFirmware(ulong serial, string firmwareName);

		/// <summary>
		/// The firmware the unit with this serial may load, grouped by category.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute()]
		CategoryOfFirmware[] GetFirmwareTree(ulong serial);

		[System.ServiceModel.OperationContractAttribute()]
		CalibrationData GetCalibration(ulong serial);
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute()]
	public partial class CategoryOfFirmware
	{
		/// <summary>
		/// The category's name, shown as the parent node in FirmwareTreeSelect.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Name { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string[] FirmwareNames { get; set; }
	}

	/// <summary>
	/// Carried along with the firmware to the upload thread.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute()]
	public partial class CalibrationData
	{
	}
}
