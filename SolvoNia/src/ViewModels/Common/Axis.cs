/*
 * The sensor axis that a gyro or accelerometer direction of the unit is mapped to, stored as a
 * number in the Orientation model.
 */
namespace SolvoNia.ViewModels.Common {
  
  public enum Axis {
    None, PositiveX, PositiveY, PositiveZ, NegativeX, NegativeY, NegativeZ
  }
}
