/*
 * Where the unit reports the swashplate to be, read from Info.Output: it tells AddTrim whether a
 * trim moves the positive throws, the negative throws or the neutral points.
 */
namespace SolvoNia.ViewModels {
  
  public enum SwashplatePosition {
    Unknown, Positive, Negative, Neutral
  }
}
