/*
 * Serial session modes are numbered 0 to 9 in order, and Configuration is the default.
 */
namespace SolvoNia.ViewModels {

  public enum SerialUsage {
    Configuration, RealTimeLogs, FlashTotalReset, ClearAllLogs, DownloadFAT,
    DownloadLogs, DownloadEvents, ClearAllEvents, DownloadVibs,
    GPS
  }
}
