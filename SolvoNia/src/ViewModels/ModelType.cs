/*
 * Airframe layouts are numbered 0 to 13 by position, and an unset value reads as CcpmHeli120.
 */
namespace SolvoNia.ViewModels {
  
  public enum ModelType {
    CcpmHeli120, PureHeli, Quadcopter, Tricopter, Tandem, Vtail, Airplane,
    CcpmHeli135, CcpmHeli140, Heli4Servos, CcpmHeliR120, CcpmHeliR135, CcpmHeliR140, Bicopter
  }
}
