/*
 * A user control that displays one weapon. It exposes SelectedWeapon with change notification so
 * its XAML bindings refresh when MainWindow assigns or clears the weapon. WeaponTypeColorConverter
 * maps a weapon's alternative type to a background brush, splitting the WeaponAltType members into
 * a light-yellow group and a white group.
 */
using org.daldevel.games.JAguns.data;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace org.daldevel.games.JAguns
{
    /// <summary>
    /// Interaction logic for WeaponControl.xaml
    /// </summary>
    public partial class WeaponControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// This is null when no weapon is assigned, which MainWindow treats as a free panel.
        /// </summary>
        private WeaponEntity? selectedWeapon;

        public event PropertyChangedEventHandler? PropertyChanged;

        public WeaponControl()
        {
            InitializeComponent();
        }

        public WeaponEntity? SelectedWeapon
        {
            get { return selectedWeapon; }
            // Notification is raised on every assignment, even when the same weapon is set again.
            set { selectedWeapon = value; OnPropertyChanged("SelectedWeapon"); }
        }

        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                // The event is only raised when at least one handler is attached.
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }

    /// <summary>
    /// Converts a WeaponAltType value into a Brush for display; only source-to-target conversion is
    /// supported.
    /// </summary>
    public class WeaponTypeColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value is rejected, while DependencyProperty.UnsetValue yields white instead
            // of an exception.
            if (value == null)
                throw new InvalidOperationException("Value must not be null");

            if (value == DependencyProperty.UnsetValue)
                return Brushes.White;

            if (!(value is WeaponAltType))
                throw new InvalidOperationException($"Illegal value type: {value.GetType()}");

            // The target type must be exactly Brush. A binding to a property typed as a Brush
            // subclass, or as object, would throw here.
            if (!targetType.Equals(typeof(Brush)))
                throw new InvalidOperationException($"Illegal target type: {targetType}");

            // Every member is listed explicitly. A value outside both groups, such as a member not
            // listed here, reaches default and throws.
            switch ((WeaponAltType)value)
            {
                case WeaponAltType.None:
                case WeaponAltType.HandWeapon:
                case WeaponAltType.ThrowingWeapon:
                case WeaponAltType.HeavyPistol:
                case WeaponAltType.Submachinegun:
                case WeaponAltType.LightAssaultRifle:
                case WeaponAltType.CarbineRifle:
                case WeaponAltType.SniperRifle:
                case WeaponAltType.Shotgun:
                case WeaponAltType.GrenadeLauncher:
                    return Brushes.LightYellow;
                case WeaponAltType.CloseWeapon:
                case WeaponAltType.LightPistol:
                case WeaponAltType.MachinePistol:
                case WeaponAltType.AssaultCarbine:
                case WeaponAltType.HeavyAssaultRifle:
                case WeaponAltType.Rifle:
                case WeaponAltType.Machinegun:
                case WeaponAltType.RPG:
                case WeaponAltType.Mortar:
                    return Brushes.White;
                default:
                    throw new ArgumentOutOfRangeException("value", $"Unknown weapon alt type: {value}");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Only one way conversion is supported");
        }
    }
}
