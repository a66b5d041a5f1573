/*
 * Main window that loads every weapon through XMLDAL, scores each one with RLScore and keeps them
 * in an ordered observable collection for binding. Selecting rows in the list fills at most two
 * WeaponControl panels for side-by-side display. The print command passes the ordered list to
 * Exporter, which writes an HTML file.
 */
using org.daldevel.games.JAguns.calc;
using org.daldevel.games.JAguns.data;
using org.daldevel.games.JAguns.export;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace org.daldevel.games.JAguns
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            List<WeaponEntity> weap = XMLDAL.ReadAll();
            InitializeComponent();
            // resource
            Weapons = new ObservableCollection<WeaponEntity>();
            foreach (WeaponEntity w in weap)
            {
                // Score is assigned before the weapon is compared, so the ordering sees the
                // computed value.
                w.Score = RLScore.CalcScore(w);
                // This is an insertion sort. Each weapon goes before the first existing entry it
                // compares lower than, so the list stays ascending by CompareTo and equal weapons
                // keep their read order. The cost grows quadratically with the weapon count.
                int index = 0;
                for (; index < Weapons.Count; index++)
                {
                    if (w.CompareTo(Weapons[index]) < 0)
                        break;
                }
                Weapons.Insert(index, w);
            }
        }

        public ObservableCollection<WeaponEntity> Weapons { get; private set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            XAMLUtils.ShrinkToWorkArea(this);
        }

        /// <summary>
        /// Removals run before additions, so a single event that swaps one weapon for another frees
        /// its panel first. For example, if panel 1 holds A and the user deselects A and selects C,
        /// panel 1 then shows C. Once both panels are filled, any further selections are ignored.
        /// </summary>
        private void Weapons_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count > 0)
            {
                foreach (object o in e.RemovedItems)
                {
                    WeaponEntity w = (WeaponEntity)o;

                    if (ctrlWeapon1.SelectedWeapon == w)
                    { ctrlWeapon1.SelectedWeapon = null; }
                    else if (ctrlWeapon2.SelectedWeapon == w)
                    { ctrlWeapon2.SelectedWeapon = null; }
                }
            }
            if (e.AddedItems.Count > 0)
            {
                foreach (var o in e.AddedItems)
                {
                    WeaponEntity w = (WeaponEntity)o;

                    if (ctrlWeapon1.SelectedWeapon == null)
                    { ctrlWeapon1.SelectedWeapon = w; }
                    else if (ctrlWeapon2.SelectedWeapon == null)
                    { ctrlWeapon2.SelectedWeapon = w; }
                }
            }
        }


        private void Print_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Rows are written in the collection's current sorted order.
            Exporter.Export(Weapons.ToList());
            XAMLUtils.PopMessage($"weapons.html export file generated", "ready", MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
