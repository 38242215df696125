/*
 * Receiver input types are numbered 0 to 20 in order. NoRx is 3, so the zero default is
 * SeparateRx.
 */
namespace SolvoNia.ViewModels {
  
  public enum RxType {
    SeparateRx, Dsm2Sats, FutabaSbus, NoRx, DsmxSats, PpmSum, Sumd, JetiEXbus,
    SpektrumSRXL, SumdNEW, Dsm2ms11, DsmXms22, HottTelem, OpenTX, SpektrumSRXL22ms,
    FrSky, FBus, Xbus_a, TBSCrossfire, P2Bus, Mikado
  }
}
