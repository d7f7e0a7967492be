using System.Windows;
using GameLib;
using GameLib.Fallout3;

namespace Peldazo.Main
{
    /// <summary>
    /// Interaction logic for ModView.xaml
    /// </summary>
    public partial class ModView : ModDockWindow
    {
        /// <summary>
        /// Builds the XAML content; used by the designer and by XAML instantiation.
        /// </summary>
        public ModView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Used by the main list's double-click, which opens one window per selected mod.
        /// </summary>
        public ModView(Fallout3Mod mod) : base(mod) 
        {
            
        }
    }
}
