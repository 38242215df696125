/*
 * Numbers log slots so that each LogN equals N, with NoLog as zero and as the default.
 */
namespace SolvoNia.ViewModels {
  
  public enum LogType {
    NoLog = 0, Log1 = 1, Log2 = 2, Log3 = 3, Log4 = 4, Log5 = 5, 
    Log6 = 6, Log7 = 7, Log8 = 8, Log9 = 9, Log10 = 10, Log11 = 11,
    /// <summary>
    /// From Log12 on the values are implicit, each one more than the last, so Log102 ends at 102.
    /// Inserting a member earlier in the list renumbers every later one.
    /// </summary>
    Log12, Log13, Log14, Log15, Log16, Log17, Log18, Log19, Log20,
    Log21, Log22, Log23, Log24, Log25, Log26, Log27, Log28, Log29,
    Log30, Log31, Log32, Log33, Log34, Log35, Log36, Log37, Log38,
    Log39, Log40, Log41, Log42, Log43, Log44, Log45, Log46, Log47,
    Log48, Log49, Log50, Log51, Log52, Log53, Log54, Log55, Log56,
    Log57, Log58, Log59, Log60, Log61, Log62, Log63, Log64, Log65,
    Log66, Log67, Log68, Log69, Log70, Log71, Log72, Log73, Log74,
    Log75, Log76, Log77, Log78, Log79, Log80, Log81, Log82, Log83,
    Log84, Log85, Log86, Log87, Log88, Log89, Log90, Log91, Log92,
    Log93, Log94, Log95, Log96, Log97, Log98, Log99, Log100, Log101,
    Log102
  }
}
