/*
 * Codes 1 to 6 and 7 to 12 repeat one size list, so each B3 member equals its B2 twin plus six
 * (B2_S450 is 3, B3_S450 is 9). Flybarred is 255.
 */
namespace SolvoNia.ViewModels {

  public enum TypeBladeSizeIcon {
    
    None = 0, 
    B2_S250 = 1, B2_S300 = 2, B2_S450 = 3, B2_S500 = 4, B2_S600 = 5, B2_S700 = 6,
    B3_S250 = 7, B3_S300 = 8, B3_S450 = 9, B3_S500 = 10, B3_S600 = 11, B3_S700 = 12,
    Flybarred = 0xFF 
  }
}
