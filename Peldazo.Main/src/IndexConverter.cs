/*
 * Turns a mod into its one-based position in the installed-mods list of the game held in
 * preferences, for use in a data binding. Converting back returns the value unchanged.
 */
using System;
using System.Windows.Data;
using GameLib.Fallout3;
using GameLib;
using Peldazo.Preferences;

namespace Peldazo.Main
{
    public class IndexConverter : IValueConverter
    {
        private Fallout3Game game = PeldazoPreferences.Default.AppPreferences.Game;

        public object Convert(object value, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            // IndexOf gives 0 for the first mod, which shows as 1. A mod that is not in the list
            // gives -1, which shows as 0.
            return this.game.InstalledMods.IndexOf((Fallout3Mod)value) + 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
