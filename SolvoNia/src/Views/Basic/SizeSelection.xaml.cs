/*
 * Applies and recognises preset stabilizer settings chosen from a rotor size row and a blade row.
 * Each size or blade click writes six fixed roll and nick PID gains into the Cyclic settings of
 * every bank, stores a numeric preset code in BladeSizeIcon and sets three governor speeds. Every
 * method reaches the data through two steps: from the BrainView held in this control's DataContext
 * to that view's BrainViewModel. If either step fails, the method does nothing. On load the
 * control marks the stored code's buttons orange and, separately, marks as active the first preset
 * whose gains match every bank. Size clicks use the active blade button and blade clicks use the
 * active size button, so the two rows always combine into one preset.
 */
namespace SolvoNia.Views.Basic {
  using System;
  using System.ComponentModel;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Data;
  using System.Windows.Media;

  using SolvoNia.ViewModels;
  using SolvoNia.ViewModels.Bank;
  using System.Windows.Media.Effects;

  public partial class SizeSelection : UserControl {
    public SizeSelection() {
      this.InitializeComponent();
      this.StandardColor = this.Background;
      // The DataContext chain is read in the Loaded handler, not here. WPF can raise Loaded again
      // when the control re-enters the visual tree, and the handler resets every mark each time it
      // runs.
      Loaded += new RoutedEventHandler(SizeSelectionLoaded);
    }

    /// <summary>
    /// Tolerance used by Verify. A stored gain matches a preset value when the two differ by at
    /// most 1.0, inclusive, because only a difference strictly greater rejects the preset.
    /// </summary>
    private const double EPSILON = 1.0;

    /// <summary>
    /// Set from Background right after InitializeComponent, before any code can change it. Every
    /// path that clears the warning assigns Background back to this brush.
    /// </summary>
    private System.Windows.Media.Brush StandardColor;
    /// <summary>
    /// Background used when the stored preset code is not one the Loaded switch knows, or when a
    /// blade change finds no active size button.
    /// </summary>
    private System.Windows.Media.Brush WarningColor = System.Windows.Media.Brushes.Orange;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
    public event PropertyChangedEventHandler PropertyChanged;
    protected virtual void OnPropertyChanged(string propertyName) {
      // Copying the delegate to a local first means the null test and the call use the same
      // handler list, even if a subscriber is removed in between.
      PropertyChangedEventHandler eh = this.PropertyChanged;
      if (eh != null)
        eh(this, new PropertyChangedEventArgs(propertyName));
    }
    
    /// <summary>
    /// Returns true only when all six cyclic gains of every bank lie within EPSILON of the given
    /// values. The first bank with any gain further off returns false at once. With no banks the
    /// loop never runs and the result is true, so on load the first preset tested would match.
    /// Example: a roll proportional gain of 20.8 passes against 20 (difference 0.8), while 21.5
    /// fails (difference 1.5).
    /// </summary>
    private bool Verify(BrainViewModel brain, 
                        double rollP, double rollI, double rollD,
                        double nickP, double nickI, double nickD) {

      // Only each bank's Cyclic part is compared. Governor speeds and the stored BladeSizeIcon
      // code play no part in the match.
      foreach (var cyclic in from bank in brain.Banks
                             select bank.Cyclic) {

        // The absolute difference makes the test symmetric, so values 1.0 above or 1.0 below the
        // preset both pass.
        if (Math.Abs(cyclic.RollProportionalGain - rollP) > EPSILON)
          return false;

        if (Math.Abs(cyclic.RollIntegralGain - rollI) > EPSILON)
          return false;

        if (Math.Abs(cyclic.RollDerivativeGain - rollD) > EPSILON)
          return false;

        if (Math.Abs(cyclic.NickProportionalGain - nickP) > EPSILON)
          return false;

        if (Math.Abs(cyclic.NickIntegralGain - nickI) > EPSILON)
          return false;

        if (Math.Abs(cyclic.NickDerivativeGain - nickD) > EPSILON)
          return false;
      }
      return true;

    }

    /// <summary>
    /// Order matters here: button visibility and the flybarred lock are set first, then the orange
    /// marks come from the stored code, then the active marks come from the live gains. The
    /// visibility steps run even when the DataContext chain is missing.
    /// </summary>
    void SizeSelectionLoaded(object sender, RoutedEventArgs e){

        // -- Micro units have no 500, 600 and 700 sizes
        if( (MainWindow.unitType == "BrainMicro") ||
            (MainWindow.unitType == "BrainMicro2") ) {

            // On BrainMicro and BrainMicro2 units the 500, 600 and 700 buttons are collapsed, so
            // they take no space. SetSizeIsEnable changes only IsEnabled, so it never brings them
            // back.
            S500.Visibility = Visibility.Collapsed;
            S600.Visibility = Visibility.Collapsed;
            S700.Visibility = Visibility.Collapsed;
        }else{
            S500.Visibility = Visibility.Visible;
            S600.Visibility = Visibility.Visible;
            S700.Visibility = Visibility.Visible;
        }
        
        // Outside developer mode the flybarred button is disabled for BrainMicro and BrainStd
        // units and enabled for all others. In developer mode its enabled state is left as it was.
        if(! ((App)App.Current).IsDevelopers){

            if( (MainWindow.unitType == "BrainMicro") ||
                (MainWindow.unitType == "BrainStd") ) {

                Flybarred.IsEnabled = false;
            }
            else {
                Flybarred.IsEnabled = true;
            }
        }

      // If the DataContext is not a BrainView, or that view's DataContext is not a BrainViewModel,
      // the handler stops here and no button is marked.
      var view = this.DataContext as BrainView;
      if (view == null) 
        return;

      var brain = view.DataContext as BrainViewModel;
      if (brain == null) 
        return;
      // Both groups lose their orange marks first, so only the stored preset's buttons end up
      // orange below.
      ImgButtonOrange.RemoveOrangeForThisGroup("SizeSelection");
      ImgButtonOrange.RemoveOrangeForThisGroup("BladeSelection");
      // BladeSizeIcon holds the code that Set stores. Codes 1 to 6 are the two-blade presets for
      // sizes 250 to 700 in order, 7 to 12 are the same sizes with three blades, and 255 is
      // flybarred. For example, code 9 lights Blade3 and S450, matching Size450Blade3, which
      // passes 9 to Set.
      switch (brain.BladeSizeIcon) {
        case (ushort)TypeBladeSizeIcon.B2_S250:
          this.Blade2.IsOrange = true;
          this.S250.IsOrange = true;
          this.Background = this.StandardColor;
          break;
        case (ushort)TypeBladeSizeIcon.B2_S300:
          this.Blade2.IsOrange = true;
          this.S300.IsOrange = true;
          this.Background = this.StandardColor;
          break;
        case (ushort)TypeBladeSizeIcon.B2_S450:
          this.Blade2.IsOrange = true;
          this.S450.IsOrange = true;
          this.Background = this.StandardColor;
          break;
        case (ushort)TypeBladeSizeIcon.B2_S500:
          this.Blade2.IsOrange = true;
          this.S500.IsOrange = true;
          this.Background = this.StandardColor;
          break;
        case (ushort)TypeBladeSizeIcon.B2_S600:
          this.Blade2.IsOrange = true;
          this.S600.IsOrange = true;
          this.Background = this.StandardColor;
          break;
        case (ushort)TypeBladeSizeIcon.B2_S700:
          this.Blade2.IsOrange = true;
          this.S700.IsOrange = true;
          this.Background = this.StandardColor;
          break;
        case (ushort)TypeBladeSizeIcon.B3_S250:
          this.Blade3.IsOrange = true;
          this.S250.IsOrange = true;
          this.Background = this.StandardColor;
          break;
        case (ushort)TypeBladeSizeIcon.B3_S300:
          this.Blade3.IsOrange = true;
          this.S300.IsOrange = true;
          this.Background = this.StandardColor;
          break;
        case (ushort)TypeBladeSizeIcon.B3_S450:
          this.Blade3.IsOrange = true;
          this.S450.IsOrange = true;
          this.Background = this.StandardColor;
          break;
        case (ushort)TypeBladeSizeIcon.B3_S500:
          this.Blade3.IsOrange = true;
          this.S500.IsOrange = true;
          this.Background = this.StandardColor;
          break;
        case (ushort)TypeBladeSizeIcon.B3_S600:
          this.Blade3.IsOrange = true;
          this.S600.IsOrange = true;
          this.Background = this.StandardColor;
          break;
        case (ushort)TypeBladeSizeIcon.B3_S700:
          this.Blade3.IsOrange = true;
          this.S700.IsOrange = true;
          this.Background = this.StandardColor;
          break;
        // A flybarred setup has no size, so no size button is marked orange.
        case (ushort)TypeBladeSizeIcon.Flybarred:
          this.Flybarred.IsOrange = true;
          this.Background = this.StandardColor;
          break;
        // Any other code, including 0, leaves every button unmarked and turns the background to
        // WarningColor.
        default:
          this.Background = this.WarningColor;
          break;
      }
          // Both groups lose their active state before the gain comparison picks new ones. If no
          // preset matches, neither group has an active button and the size buttons keep whatever
          // enabled state they had.
          ImgButtonOrange.RemoveActiveForThisGroup("SizeSelection");
          ImgButtonOrange.RemoveActiveForThisGroup("BladeSelection");
      

      // Presets are tested in a fixed order and the first match wins. Tandem models use the same
      // two-blade values but a higher three-blade nick proportional gain, so they take the second
      // chain of tests.
      if( brain.ModelType != ModelType.Tandem ) {
        // Example: if every bank holds roll 20/50/5 and nick 35/50/30, each gain within 1.0, this
        // marks S250 and Blade2 as active and enables the size row.
        if (Verify(brain, 20, 50, 5, 35, 50, 30)) {
          ImgButtonOrange.SetLastActiveForItsGroup(this.S250);
          ImgButtonOrange.SetLastActiveForItsGroup(this.Blade2);
          // A sized preset matched, so the size buttons are enabled and the user can switch size
          // from here.
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 21, 55, 5, 37, 55, 40)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S300);
          ImgButtonOrange.SetLastActiveForItsGroup(this.Blade2);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 22, 60, 5, 40, 60, 50)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S450);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade2);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 24, 60, 5, 45, 60, 55)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S500);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade2);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 28, 60, 5, 50, 60, 60)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S600);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade2);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 32, 60, 5, 55, 60, 65)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S700);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade2);
          SetSizeIsEnable(true);
        }

        else if (Verify(brain, 7, 50, 5, 9, 50, 28)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S250);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade3);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 7, 55, 5, 9, 55, 36)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S300);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade3);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 7, 60, 5, 10, 60, 48)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S450);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade3);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 8, 60, 5, 12, 60, 52)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S500);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade3);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 9, 60, 5, 13, 60, 56)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S600);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade3);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 11, 60, 5, 14, 60, 60)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S700);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade3);
          SetSizeIsEnable(true);
        }

        else if (Verify(brain, 7, 100, 0, 7, 100, 0)) {
          // Two gain sets count as flybarred: 7/100/0 for both axes, and all zeros. All zeros is
          // what SizeFlybarred writes. The size row is disabled because a flybarred setup takes no
          // size.
          ImgButtonOrange.SetLastActiveForItsGroup(Flybarred);
          SetSizeIsEnable(false);
        }
        else if (Verify(brain, 0, 0, 0, 0, 0, 0)) {
          ImgButtonOrange.SetLastActiveForItsGroup(Flybarred);
          SetSizeIsEnable(false);
        }
      } else {
        // Same order as the chain above. The two-blade entries are identical, and the three-blade
        // entries differ only in nick proportional gain: 45, 45, 50, 60, 65 and 70 for sizes 250
        // to 700.
        if (Verify(brain, 20, 50, 5, 35, 50, 30)) {
          ImgButtonOrange.SetLastActiveForItsGroup(this.S250);
          ImgButtonOrange.SetLastActiveForItsGroup(this.Blade2);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 21, 55, 5, 37, 55, 40)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S300);
          ImgButtonOrange.SetLastActiveForItsGroup(this.Blade2);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 22, 60, 5, 40, 60, 50)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S450);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade2);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 24, 60, 5, 45, 60, 55)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S500);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade2);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 28, 60, 5, 50, 60, 60)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S600);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade2);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 32, 60, 5, 55, 60, 65)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S700);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade2);
          SetSizeIsEnable(true);
        }

        else if (Verify(brain, 7, 50, 5, 45, 50, 28)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S250);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade3);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 7, 55, 5, 45, 55, 36)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S300);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade3);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 7, 60, 5, 50, 60, 48)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S450);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade3);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 8, 60, 5, 60, 60, 52)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S500);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade3);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 9, 60, 5, 65, 60, 56)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S600);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade3);
          SetSizeIsEnable(true);
        }
        else if (Verify(brain, 11, 60, 5, 70, 60, 60)) {
          ImgButtonOrange.SetLastActiveForItsGroup(S700);
          ImgButtonOrange.SetLastActiveForItsGroup(Blade3);
          SetSizeIsEnable(true);
        }

        else if (Verify(brain, 7, 100, 0, 7, 100, 0)) {
          ImgButtonOrange.SetLastActiveForItsGroup(Flybarred);
          SetSizeIsEnable(false);
        }
        else if (Verify(brain, 0, 0, 0, 0, 0, 0)) {
          ImgButtonOrange.SetLastActiveForItsGroup(Flybarred);
          SetSizeIsEnable(false);
        }
      }
    }

    /// <summary>
    /// Shared writer for every preset. For each bank it clears IsRatio on the Cyclic settings, runs
    /// the given action to set the gains, and then stores the preset code. If the DataContext chain
    /// fails, nothing is written, not even the code.
    /// </summary>
    void Set(Action<CyclicRegulationViewModel> action, ushort BladeSizeIcon){

      var view = this.DataContext as BrainView;
      if (view == null)
        return;

      var brain = view.DataContext as BrainViewModel;
      if (brain == null)
        return;

      foreach (var bank in brain.Banks) {
        // IsRatio is cleared before the action runs, on every bank, so each preset always leaves
        // it false.
        bank.Cyclic.IsRatio = false;
        action(bank.Cyclic);
      }

      // The code is stored only after all banks are updated. If the action throws, the exception
      // skips this line and the old code stays in BladeSizeIcon while earlier banks already hold
      // new gains.
      brain.BladeSizeIcon = BladeSizeIcon;
    }

    /// <summary>
    /// Writes the three-blade 250 preset when Blade3 is active and the two-blade one otherwise, so
    /// with no blade chosen the two-blade values are written. The size group's orange mark is
    /// cleared afterwards.
    /// </summary>
    void Size250(object sender, RoutedEventArgs e) {
      if (this.Blade3.IsActive)
        Size250Blade3();
      else
        Size250Blade2();
      ImgButtonOrange.RemoveOrangeForThisGroup("SizeSelection");
    }

    /// <summary>
    /// Same choice as Size250 using the 300 presets, which store code 8 for three blades or 2 for
    /// two.
    /// </summary>
    void Size300(object sender, RoutedEventArgs e) {
      if (this.Blade3.IsActive)
        Size300Blade3();
      else
        Size300Blade2();
      ImgButtonOrange.RemoveOrangeForThisGroup("SizeSelection");
    }

    /// <summary>
    /// Same choice using the 450 presets, which store code 9 or 3.
    /// </summary>
    void Size450(object sender, RoutedEventArgs e) {
      if (this.Blade3.IsActive)
        Size450Blade3();
      else
        Size450Blade2();
      ImgButtonOrange.RemoveOrangeForThisGroup("SizeSelection");
    }

    /// <summary>
    /// Same choice using the 500 presets, which store code 10 or 4. These buttons can be collapsed
    /// on micro units.
    /// </summary>
    void Size500(object sender, RoutedEventArgs e) {
      if (this.Blade3.IsActive)
        Size500Blade3();
      else
        Size500Blade2();
      ImgButtonOrange.RemoveOrangeForThisGroup("SizeSelection");
    }

    /// <summary>
    /// Same choice using the 600 presets, which store code 11 or 5.
    /// </summary>
    void Size600(object sender, RoutedEventArgs e) {
      if (this.Blade3.IsActive)
        Size600Blade3();
      else
        Size600Blade2();
      ImgButtonOrange.RemoveOrangeForThisGroup("SizeSelection");
    }

    /// <summary>
    /// Same choice using the 700 presets, which store code 12 or 6.
    /// </summary>
    void Size700(object sender, RoutedEventArgs e) {
      if (this.Blade3.IsActive)
        Size700Blade3();
      else
        Size700Blade2();
      ImgButtonOrange.RemoveOrangeForThisGroup("SizeSelection");
    }

    /// <summary>
    /// Rewrites the two-blade preset for the active size button, tested from 250 upward with the
    /// first active one used. With no active size, nothing is written and the background turns to
    /// WarningColor. The size row is enabled either way, so the user can pick a size next.
    /// </summary>
    void Change2Blade(object sender, RoutedEventArgs e) {
      if (this.S250.IsActive) {
        this.Size250Blade2();
        this.Background = this.StandardColor;
      }
      else if (this.S300.IsActive) {
        this.Size300Blade2();
        this.Background = this.StandardColor;
      }
      else if (this.S450.IsActive) {
        this.Size450Blade2();
        this.Background = this.StandardColor;
      }
      else if (this.S500.IsActive) {
        this.Size500Blade2();
        this.Background = this.StandardColor;
      }
      else if (this.S600.IsActive) {
        this.Size600Blade2();
        this.Background = this.StandardColor;
      }
      else if (this.S700.IsActive) {
        this.Size700Blade2();
        this.Background = this.StandardColor;
      }
      else
        this.Background = this.WarningColor;
      // This enables the size row even after a flybarred choice had disabled it.
      SetSizeIsEnable(true);
      // The blade group's orange mark is cleared once the new choice has been applied.
      ImgButtonOrange.RemoveOrangeForThisGroup("BladeSelection");
    }

    /// <summary>
    /// Mirrors Change2Blade with the three-blade presets, codes 7 to 12. With no active size it
    /// also only shows the warning background.
    /// </summary>
    void Change3Blade(object sender, RoutedEventArgs e) {
      if (this.S250.IsActive) {
        this.Size250Blade3();
        this.Background = this.StandardColor;
      }
      else if (this.S300.IsActive) {
        this.Size300Blade3();
        this.Background = this.StandardColor;
      }
      else if (this.S450.IsActive) {
        this.Size450Blade3();
        this.Background = this.StandardColor;
      }
      else if (this.S500.IsActive) {
        this.Size500Blade3();
        this.Background = this.StandardColor;
      }
      else if (this.S600.IsActive) {
        this.Size600Blade3();
        this.Background = this.StandardColor;
      }
      else if (this.S700.IsActive) {
        this.Size700Blade3();
        this.Background = this.StandardColor;
      }
      else
        this.Background = this.WarningColor;
      SetSizeIsEnable(true);
      ImgButtonOrange.RemoveOrangeForThisGroup("BladeSelection");
    }

    /// <summary>
    /// Zeroes the settings, disables the size row and removes the active size. A later switch to
    /// two or three blades then finds no active size and shows the warning until a size is picked.
    /// Orange marks of both groups are cleared last.
    /// </summary>
    void ChangeFlybarred(object sender, RoutedEventArgs e) {
      SizeFlybarred();
      SetSizeIsEnable(false);
      ImgButtonOrange.RemoveActiveForThisGroup("SizeSelection");
      ImgButtonOrange.RemoveOrangeForThisGroup("BladeSelection");
      ImgButtonOrange.RemoveOrangeForThisGroup("SizeSelection");
    }

    /// <summary>
    /// Two-blade 250 preset, code 1: roll gains 20/50/5, nick gains 35/50/30 and governor speeds
    /// 3900, 4200 and 4500. Both model-type branches write the same values.
    /// </summary>
    void Size250Blade2() {
      var view = this.DataContext as BrainView;
      if (view == null)
        return;

      var brain = view.DataContext as BrainViewModel;
      if (brain == null)
        return;

      if( brain.ModelType != ModelType.Tandem ) {
        Set(cyclic => {
          cyclic.RollProportionalGain = 20;
          cyclic.RollIntegralGain = 50;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 35;
          cyclic.NickIntegralGain = 50;
          cyclic.NickDerivativeGain = 30;
        },
        (ushort)TypeBladeSizeIcon.B2_S250
        );

        // Governor speeds are written once on brain.Common after Set returns, not per bank, so
        // every bank sees the same three values.
        brain.Common.Governor.Speed1 = 3900;
        brain.Common.Governor.Speed2 = 4200;
        brain.Common.Governor.Speed3 = 4500;
      }
      else {
        Set(cyclic => {
          cyclic.RollProportionalGain = 20;
          cyclic.RollIntegralGain = 50;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 35;
          cyclic.NickIntegralGain = 50;
          cyclic.NickDerivativeGain = 30;
        },
        (ushort)TypeBladeSizeIcon.B2_S250
        );

        brain.Common.Governor.Speed1 = 3900;
        brain.Common.Governor.Speed2 = 4200;
        brain.Common.Governor.Speed3 = 4500;
      }
      
      // The background returns to StandardColor only when a blade button is active. Otherwise any
      // warning colour already shown stays.
      if (this.Blade2.IsActive || this.Blade3.IsActive)
        this.Background = this.StandardColor;
    }

    /// <summary>
    /// Three-blade 250 preset, code 7: roll 7/50/5, nick 9/50/28, and tandem nick proportional gain
    /// 45 instead of 9. Speeds are 2600, 2800 and 3000 for both model types.
    /// </summary>
    void Size250Blade3() {
      var view = this.DataContext as BrainView;
      if (view == null)
        return;

      var brain = view.DataContext as BrainViewModel;
      if (brain == null)
        return;

      if( brain.ModelType != ModelType.Tandem ) {
        Set(cyclic => {
          cyclic.RollProportionalGain = 7;
          cyclic.RollIntegralGain = 50;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 9;
          cyclic.NickIntegralGain = 50;
          cyclic.NickDerivativeGain = 28;
        },
        (ushort)TypeBladeSizeIcon.B3_S250
        );
        brain.Common.Governor.Speed1 = 2600;
        brain.Common.Governor.Speed2 = 2800;
        brain.Common.Governor.Speed3 = 3000;
      }
      else {
        Set(cyclic => {
          cyclic.RollProportionalGain = 7;
          cyclic.RollIntegralGain = 50;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 45;
          cyclic.NickIntegralGain = 50;
          cyclic.NickDerivativeGain = 28;
        },
        (ushort)TypeBladeSizeIcon.B3_S250
        );
        brain.Common.Governor.Speed1 = 2600;
        brain.Common.Governor.Speed2 = 2800;
        brain.Common.Governor.Speed3 = 3000;
      }

      if(this.Blade2.IsActive || this.Blade3.IsActive)
        this.Background = this.StandardColor;
    }

    /// <summary>
    /// Two-blade 300 preset, code 2: roll 21/55/5, nick 37/55/40 and speeds 2400, 2800 and 3200.
    /// Both branches are identical.
    /// </summary>
    void Size300Blade2() {
      var view = this.DataContext as BrainView;
      if (view == null)
        return;

      var brain = view.DataContext as BrainViewModel;
      if (brain == null)
        return;

      if( brain.ModelType != ModelType.Tandem ) {
        Set(cyclic => {
          cyclic.RollProportionalGain = 21;
          cyclic.RollIntegralGain = 55;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 37;
          cyclic.NickIntegralGain = 55;
          cyclic.NickDerivativeGain = 40;
        },
        (ushort)TypeBladeSizeIcon.B2_S300
        );
        brain.Common.Governor.Speed1 = 2400;
        brain.Common.Governor.Speed2 = 2800;
        brain.Common.Governor.Speed3 = 3200;
      }
      else {
        Set(cyclic => {
          cyclic.RollProportionalGain = 21;
          cyclic.RollIntegralGain = 55;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 37;
          cyclic.NickIntegralGain = 55;
          cyclic.NickDerivativeGain = 40;
        },
        (ushort)TypeBladeSizeIcon.B2_S300
        );
        brain.Common.Governor.Speed1 = 2400;
        brain.Common.Governor.Speed2 = 2800;
        brain.Common.Governor.Speed3 = 3200;
      }

      if(this.Blade2.IsActive || this.Blade3.IsActive)
        this.Background = this.StandardColor;
    }

    /// <summary>
    /// Three-blade 300 preset, code 8: roll 7/55/5, nick 9/55/36, and tandem nick proportional gain
    /// 45. Speeds are 1600, 1866 and 2133.
    /// </summary>
    void Size300Blade3() {
      var view = this.DataContext as BrainView;
      if (view == null)
        return;

      var brain = view.DataContext as BrainViewModel;
      if (brain == null)
        return;

      if( brain.ModelType != ModelType.Tandem ) {
        Set(cyclic => {
          cyclic.RollProportionalGain = 7;
          cyclic.RollIntegralGain = 55;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 9;
          cyclic.NickIntegralGain = 55;
          cyclic.NickDerivativeGain = 36;
        },
        (ushort)TypeBladeSizeIcon.B3_S300
        );
        brain.Common.Governor.Speed1 = 1600;
        brain.Common.Governor.Speed2 = 1866;
        brain.Common.Governor.Speed3 = 2133;
      }
      else {
        Set(cyclic => {
          cyclic.RollProportionalGain = 7;
          cyclic.RollIntegralGain = 55;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 45;
          cyclic.NickIntegralGain = 55;
          cyclic.NickDerivativeGain = 36;
        },
        (ushort)TypeBladeSizeIcon.B3_S300
        );
        brain.Common.Governor.Speed1 = 1600;
        brain.Common.Governor.Speed2 = 1866;
        brain.Common.Governor.Speed3 = 2133;
      }

      if(this.Blade2.IsActive || this.Blade3.IsActive)
        this.Background = this.StandardColor;
    }

    /// <summary>
    /// Two-blade 450 preset, code 3: roll 22/60/5, nick 40/60/50 and speeds 2400, 2700 and 3000.
    /// Both branches are identical.
    /// </summary>
    void Size450Blade2() {
      var view = this.DataContext as BrainView;
      if (view == null)
        return;

      var brain = view.DataContext as BrainViewModel;
      if (brain == null)
        return;

      if( brain.ModelType != ModelType.Tandem ) {
        Set(cyclic => {
          cyclic.RollProportionalGain = 22;
          cyclic.RollIntegralGain = 60;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 40;
          cyclic.NickIntegralGain = 60;
          cyclic.NickDerivativeGain = 50;
        },
        (ushort)TypeBladeSizeIcon.B2_S450
        );
        brain.Common.Governor.Speed1 = 2400;
        brain.Common.Governor.Speed2 = 2700;
        brain.Common.Governor.Speed3 = 3000;
      }
      else {
        Set(cyclic => {
          cyclic.RollProportionalGain = 22;
          cyclic.RollIntegralGain = 60;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 40;
          cyclic.NickIntegralGain = 60;
          cyclic.NickDerivativeGain = 50;
        },
        (ushort)TypeBladeSizeIcon.B2_S450
        );
        brain.Common.Governor.Speed1 = 2400;
        brain.Common.Governor.Speed2 = 2700;
        brain.Common.Governor.Speed3 = 3000;
      }

      if(this.Blade2.IsActive || this.Blade3.IsActive)
        this.Background = this.StandardColor;
    }

    /// <summary>
    /// Three-blade 450 preset, code 9: roll 7/60/5, nick 10/60/48, and tandem nick proportional
    /// gain 50. Speed1 to Speed3 get 2000, 1800 and 1600 in that order.
    /// </summary>
    void Size450Blade3() {
      var view = this.DataContext as BrainView;
      if (view == null)
        return;

      var brain = view.DataContext as BrainViewModel;
      if (brain == null)
        return;

      if( brain.ModelType != ModelType.Tandem ) {
        Set(cyclic => {
          cyclic.RollProportionalGain = 7;
          cyclic.RollIntegralGain = 60;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 10;
          cyclic.NickIntegralGain = 60;
          cyclic.NickDerivativeGain = 48;
        },
        (ushort)TypeBladeSizeIcon.B3_S450
        );
        brain.Common.Governor.Speed1 = 2000;
        brain.Common.Governor.Speed2 = 1800;
        brain.Common.Governor.Speed3 = 1600;
      }
      else {
        Set(cyclic => {
          cyclic.RollProportionalGain = 7;
          cyclic.RollIntegralGain = 60;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 50;
          cyclic.NickIntegralGain = 60;
          cyclic.NickDerivativeGain = 48;
        },
        (ushort)TypeBladeSizeIcon.B3_S450
        );
        brain.Common.Governor.Speed1 = 2000;
        brain.Common.Governor.Speed2 = 1800;
        brain.Common.Governor.Speed3 = 1600;
      }

      if(this.Blade2.IsActive || this.Blade3.IsActive)
        this.Background = this.StandardColor;
    }

    /// <summary>
    /// Two-blade 500 preset, code 4: roll 24/60/5, nick 45/60/55, and Speed1 to Speed3 get 2800,
    /// 2500 and 2200. Both branches are identical.
    /// </summary>
    void Size500Blade2() {
      var view = this.DataContext as BrainView;
      if (view == null)
        return;

      var brain = view.DataContext as BrainViewModel;
      if (brain == null)
        return;

      if( brain.ModelType != ModelType.Tandem ) {
        Set(cyclic => {
          cyclic.RollProportionalGain = 24;
          cyclic.RollIntegralGain = 60;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 45;
          cyclic.NickIntegralGain = 60;
          cyclic.NickDerivativeGain = 55;
        },
        (ushort)TypeBladeSizeIcon.B2_S500
        );
        brain.Common.Governor.Speed1 = 2800;
        brain.Common.Governor.Speed2 = 2500;
        brain.Common.Governor.Speed3 = 2200;
      }
      else {
        Set(cyclic => {
          cyclic.RollProportionalGain = 24;
          cyclic.RollIntegralGain = 60;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 45;
          cyclic.NickIntegralGain = 60;
          cyclic.NickDerivativeGain = 55;
        },
        (ushort)TypeBladeSizeIcon.B2_S500
        );
        brain.Common.Governor.Speed1 = 2800;
        brain.Common.Governor.Speed2 = 2500;
        brain.Common.Governor.Speed3 = 2200;
      }

      if(this.Blade2.IsActive || this.Blade3.IsActive)
        this.Background = this.StandardColor;
    }

    /// <summary>
    /// Three-blade 500 preset, code 10: roll 8/60/5, nick 12/60/52, and tandem nick proportional
    /// gain 60. Speeds are 1466, 1666 and 1866.
    /// </summary>
    void Size500Blade3() {
      var view = this.DataContext as BrainView;
      if (view == null)
        return;

      var brain = view.DataContext as BrainViewModel;
      if (brain == null)
        return;

      if( brain.ModelType != ModelType.Tandem ) {
        Set(cyclic => {
          cyclic.RollProportionalGain = 8;
          cyclic.RollIntegralGain = 60;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 12;
          cyclic.NickIntegralGain = 60;
          cyclic.NickDerivativeGain = 52;
        },
        (ushort)TypeBladeSizeIcon.B3_S500
        );
        brain.Common.Governor.Speed1 = 1466;
        brain.Common.Governor.Speed2 = 1666;
        brain.Common.Governor.Speed3 = 1866;
      }
      else {
        Set(cyclic => {
          cyclic.RollProportionalGain = 8;
          cyclic.RollIntegralGain = 60;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 60;
          cyclic.NickIntegralGain = 60;
          cyclic.NickDerivativeGain = 52;
        },
        (ushort)TypeBladeSizeIcon.B3_S500
        );
        brain.Common.Governor.Speed1 = 1466;
        brain.Common.Governor.Speed2 = 1666;
        brain.Common.Governor.Speed3 = 1866;
      }

      if(this.Blade2.IsActive || this.Blade3.IsActive)
        this.Background = this.StandardColor;
    }

    /// <summary>
    /// Two-blade 600 preset, code 5: roll 28/60/5, nick 50/60/60 and speeds 1900, 2100 and 2300.
    /// Both branches are identical.
    /// </summary>
    void Size600Blade2() {
      var view = this.DataContext as BrainView;
      if (view == null)
        return;

      var brain = view.DataContext as BrainViewModel;
      if (brain == null)
        return;

      if( brain.ModelType != ModelType.Tandem ) {
        Set(cyclic => {
          cyclic.RollProportionalGain = 28;
          cyclic.RollIntegralGain = 60;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 50;
          cyclic.NickIntegralGain = 60;
          cyclic.NickDerivativeGain = 60;
        },
        (ushort)TypeBladeSizeIcon.B2_S600
        );
        brain.Common.Governor.Speed1 = 1900;
        brain.Common.Governor.Speed2 = 2100;
        brain.Common.Governor.Speed3 = 2300;
      }
      else {
        Set(cyclic => {
          cyclic.RollProportionalGain = 28;
          cyclic.RollIntegralGain = 60;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 50;
          cyclic.NickIntegralGain = 60;
          cyclic.NickDerivativeGain = 60;
        },
        (ushort)TypeBladeSizeIcon.B2_S600
        );
        brain.Common.Governor.Speed1 = 1900;
        brain.Common.Governor.Speed2 = 2100;
        brain.Common.Governor.Speed3 = 2300;
      }

      if(this.Blade2.IsActive || this.Blade3.IsActive)
        this.Background = this.StandardColor;
    }

    /// <summary>
    /// Three-blade 600 preset, code 11: roll 9/60/5, nick 13/60/56, and tandem nick proportional
    /// gain 65. Speeds are 1266, 1400 and 1533.
    /// </summary>
    void Size600Blade3() {
      var view = this.DataContext as BrainView;
      if (view == null)
        return;

      var brain = view.DataContext as BrainViewModel;
      if (brain == null)
        return;

      if( brain.ModelType != ModelType.Tandem ) {
        Set(cyclic => {
          cyclic.RollProportionalGain = 9;
          cyclic.RollIntegralGain = 60;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 13;
          cyclic.NickIntegralGain = 60;
          cyclic.NickDerivativeGain = 56;
        },
        (ushort)TypeBladeSizeIcon.B3_S600
        );
        brain.Common.Governor.Speed1 = 1266;
        brain.Common.Governor.Speed2 = 1400;
        brain.Common.Governor.Speed3 = 1533;
      }
      else {
        Set(cyclic => {
          cyclic.RollProportionalGain = 9;
          cyclic.RollIntegralGain = 60;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 65;
          cyclic.NickIntegralGain = 60;
          cyclic.NickDerivativeGain = 56;
        },
        (ushort)TypeBladeSizeIcon.B3_S600
        );
        brain.Common.Governor.Speed1 = 1266;
        brain.Common.Governor.Speed2 = 1400;
        brain.Common.Governor.Speed3 = 1533;
      }

      if(this.Blade2.IsActive || this.Blade3.IsActive)
        this.Background = this.StandardColor;
    }

    /// <summary>
    /// Two-blade 700 preset, code 6: roll 32/60/5, nick 55/60/65 and speeds 1700, 1800 and 1900.
    /// Both branches are identical.
    /// </summary>
    void Size700Blade2() {
      var view = this.DataContext as BrainView;
      if (view == null)
        return;

      var brain = view.DataContext as BrainViewModel;
      if (brain == null)
        return;

      if( brain.ModelType != ModelType.Tandem ) {
        Set(cyclic => {
          cyclic.RollProportionalGain = 32;
          cyclic.RollIntegralGain = 60;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 55;
          cyclic.NickIntegralGain = 60;
          cyclic.NickDerivativeGain = 65;
        },
        (ushort)TypeBladeSizeIcon.B2_S700
        );
        brain.Common.Governor.Speed1 = 1700;
        brain.Common.Governor.Speed2 = 1800;
        brain.Common.Governor.Speed3 = 1900;
      }
      else {
        Set(cyclic => {
          cyclic.RollProportionalGain = 32;
          cyclic.RollIntegralGain = 60;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 55;
          cyclic.NickIntegralGain = 60;
          cyclic.NickDerivativeGain = 65;
        },
        (ushort)TypeBladeSizeIcon.B2_S700
        );
        brain.Common.Governor.Speed1 = 1700;
        brain.Common.Governor.Speed2 = 1800;
        brain.Common.Governor.Speed3 = 1900;
      }

      if(this.Blade2.IsActive || this.Blade3.IsActive)
        this.Background = this.StandardColor;
    }

    /// <summary>
    /// Three-blade 700 preset, code 12: roll 11/60/5, nick 14/60/60, and tandem nick proportional
    /// gain 70. Speeds are 1133, 1200 and 1266.
    /// </summary>
    void Size700Blade3() {
      var view = this.DataContext as BrainView;
      if (view == null)
        return;

      var brain = view.DataContext as BrainViewModel;
      if (brain == null)
        return;

      if( brain.ModelType != ModelType.Tandem ) {
        Set(cyclic => {
          cyclic.RollProportionalGain = 11;
          cyclic.RollIntegralGain = 60;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 14;
          cyclic.NickIntegralGain = 60;
          cyclic.NickDerivativeGain = 60;
        },
        (ushort)TypeBladeSizeIcon.B3_S700
        );
        brain.Common.Governor.Speed1 = 1133;
        brain.Common.Governor.Speed2 = 1200;
        brain.Common.Governor.Speed3 = 1266;
      }
      else {
        Set(cyclic => {
          cyclic.RollProportionalGain = 11;
          cyclic.RollIntegralGain = 60;
          cyclic.RollDerivativeGain = 5;
          cyclic.NickProportionalGain = 70;
          cyclic.NickIntegralGain = 60;
          cyclic.NickDerivativeGain = 60;
        },
        (ushort)TypeBladeSizeIcon.B3_S700
        );
        brain.Common.Governor.Speed1 = 1133;
        brain.Common.Governor.Speed2 = 1200;
        brain.Common.Governor.Speed3 = 1266;
      }

      if(this.Blade2.IsActive || this.Blade3.IsActive)
        this.Background = this.StandardColor;
    }

    /// <summary>
    /// Flybarred setup, code 255. Governor speeds are left unchanged, unlike every size preset. The
    /// all-zero PID gains written here are one of the two gain sets the Loaded handler treats as
    /// flybarred.
    /// </summary>
    void SizeFlybarred() {
      var view = this.DataContext as BrainView;
      if (view == null)
        return;

      var brain = view.DataContext as BrainViewModel;
      if (brain == null)
        return;

      // This loop zeroes fields outside the six PID gains: cyclic gain, feed-forward, the tail and
      // cyclic ranges, agility, all four expo values and the flight style icon. Set only touches
      // the PID gains, IsRatio and the code.
      foreach (var bank in brain.Banks) {
        bank.Cyclic.CyclicGain = 0;
        bank.Cyclic.RollFeedForwardGain = 0;
        bank.Cyclic.NickFeedForwardGain = 0;
        bank.Tail.Range = 0;
        bank.Cyclic.RRange = 0;
        bank.Cyclic.NRange = 0;
        bank.Cyclic.Agility = 0;
        bank.Input.PitchExpo = 0;
        bank.Input.RollExpo = 0;
        bank.Input.NickExpo = 0;
        bank.Input.TailExpo = 0;
        bank.GovAndStab.FlightStyleIcon = 0;
      }

      // All six PID gains go to zero through Set, which also clears IsRatio and stores code 255.
      Set(cyclic => {
        cyclic.RollProportionalGain = 0;
        cyclic.RollIntegralGain = 0;
        cyclic.RollDerivativeGain = 0;
        cyclic.NickProportionalGain = 0;
        cyclic.NickIntegralGain = 0;
        cyclic.NickDerivativeGain = 0;
      },
      (ushort)TypeBladeSizeIcon.Flybarred
      );

      // Unlike the size presets, this always restores StandardColor, whatever blade button is
      // active.
      this.Background = this.StandardColor;
    }
    /// <summary>
    /// Enables or disables all six size buttons together. Visibility is untouched, so buttons
    /// collapsed for micro units stay hidden even when enabled.
    /// </summary>
    void SetSizeIsEnable(bool IsEnable)
    {
        S250.IsEnabled = IsEnable;
        S300.IsEnabled = IsEnable;
        S450.IsEnabled = IsEnable;
        S500.IsEnabled = IsEnable;
        S600.IsEnabled = IsEnable;
        S700.IsEnabled = IsEnable;
    }

    /// <summary>
    /// Maps true to Visible and false to Collapsed. Any non-Boolean value, including null, is
    /// returned unchanged.
    /// </summary>
    public class BooleanToVisibilityConverter : IValueConverter {
      public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
        if (value is Boolean) {
          return ((Boolean)value) ? Visibility.Visible : Visibility.Collapsed;
        }
        return value;
      }
      /// <summary>
      /// Conversion back always throws, so a binding that uses this converter must be one-way.
      /// </summary>
      public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
        throw new NotSupportedException();
      }
    }
  }
}
