/*
 * Servo kinds are numbered 0 to 3 in order, and an unset value is NoServo.
 */
namespace SolvoNia.ViewModels.Common {
  
  public enum ServoType {
    NoServo, Standard, Gyro, TailMotorDriven
  }
}
