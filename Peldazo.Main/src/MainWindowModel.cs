using System.Windows;

using Peldazo.Backups;
using Peldazo.Preferences;
using Peldazo.Templates;
using GameLib;
using GameLib.Fallout3;


namespace Peldazo.Main
{
    /// <summary>
    /// A DependencyObject declared as a XAML resource, so the ribbon and list can bind to it by
    /// StaticResource.
    /// </summary>
    public class MainWindowModel : DependencyObject
    {
        /// <summary> The game PELDAZO is using.  Used for quick access by UI. </summary>
        private Fallout3Game game = PeldazoPreferences.Default.AppPreferences.Game;
        /// <summary> An object to access template preferences. </summary>
        private TemplatePreferences templatePrefs = PeldazoPreferences.Default.TemplatePreferences;
        /// <summary> Backing for the Mods object. </summary>
        private ModCollection<Fallout3Mod> mods = new ModCollection<Fallout3Mod>(PeldazoPreferences.Default.AppPreferences.Game);

        /// <summary>
        /// Field initializers run first, so game and mods are ready. SelectedTemplate must be set
        /// before Populate, which calls into it.
        /// </summary>
        public MainWindowModel()
        {
            this.AvailableTemplates = new TemplateList();
            // Joins the folder and the file with a backslash, so "C:\T" and "a.xml" give
            // "C:\T\a.xml".
            this.SelectedTemplate = new PeldazoTemplate(this.templatePrefs.TemplateDir + "\\" + this.templatePrefs.TemplateFile);
            this.Populate();
        }

        /// <summary> A collection of template options to show in the UI. </summary>
        public TemplateList AvailableTemplates { get; set; }

        /// <summary>
        /// Gets full collection of mods for current game.  Does not represent order of usable/installed
        /// mods, it is useful for sorting.
        /// </summary>
        public ModCollection<Fallout3Mod> Mods
        {
            get
            {
                return this.mods;
            }
            protected set
            {
                this.mods = value;
            }
        }

        /// <summary> Gets or sets the template sorting method to be used on the mod collection. </summary>
        public PeldazoTemplate SelectedTemplate { get; set; }

        /// <summary>
        /// Copies the game's installed order into Mods, then lets the selected template fill it in
        /// using the mod directory.
        /// </summary>
        public void Populate()
        {
            this.Mods.FromArray(this.game.InstalledMods.ToArray());
            this.SelectedTemplate.Populate(this.Mods, game.ModDir);
        }
    }
}
