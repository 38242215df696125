/*
 * Trim directions are numbered 0 to 5 in order, and unset values read as Up.
 */
namespace SolvoNia.ViewModels {
  
  public enum TrimDirection {
    Up, Down, Left, Right, PitchUp, PitchDown
  }
}
