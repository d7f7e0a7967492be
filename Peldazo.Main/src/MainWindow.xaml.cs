/*
 * Code-behind for the main window. Routed command handlers call methods that act on the game from
 * preferences and on the MainWindowModel stored in the window's resources. Backup and restore wrap
 * the installed-mods collection in a PeldazoBackup. Sorting applies the selected template to the
 * installed, active and model mod lists, then exports the installed and active orders. Choosing a
 * template refills the model's mod list from the installed mods and lets the template populate it.
 * The template menu is rebuilt from the template directory, including each time the template
 * manager closes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;

using Peldazo.Backups;
using Peldazo.Preferences;
using Peldazo.Templates;
using GameLib;
using GameLib.Fallout3;
using Peldazo.Templates.Manager;
using SortDirection = System.ComponentModel.ListSortDirection;
using ViewBinding = System.Windows.Data.Binding;

namespace Peldazo.Main
{
    public partial class MainWindow
    {
        public MainWindow()
        {
            // InitializeComponent loads the XAML, including the "Model" resource that the Model
            // property and every handler read, so it must run before any handler can fire.
            this.InitializeComponent();
            this.RegisterHandlers();
        }

        public MainWindowModel Model
        {
            get
            {
                // The getter casts whatever is stored under the key "Model", and the setter writes
                // to that same entry, so both share one resource rather than a field.
                return (MainWindowModel)this.Resources["Model"];
            }
            set
            {
                this.Resources["Model"] = value;
            }
        }

        private void AutoBackup()
        {
            // Differs from Backup() only in where the file comes from: a fresh name from
            // PeldazoBackup.NewBackupFile instead of a SaveBackupSelector.
            Backup(new PeldazoBackup(PeldazoBackup.NewBackupFile(), (ModCollection<Fallout3Mod>)PeldazoPreferences.Default.AppPreferences.Game.InstalledMods));
        }

        private void Backup()
        {
            // The installed mods are cast to the concrete ModCollection type the backup
            // constructor takes; the cast throws if the game holds another collection type.
            Backup(new PeldazoBackup(new SaveBackupSelector(), (ModCollection<Fallout3Mod>)PeldazoPreferences.Default.AppPreferences.Game.InstalledMods));
        }

        public void Backup(PeldazoBackup backup)
        {
            // Both AutoBackup and Backup() end here, and the backup is written only when its File
            // is not an empty string.
            if (backup.File != "")
            {
                backup.Backup();
            }
        }

        private void ChangeTemplate(PeldazoTemplate newTemplate)
        {
            // The template is stored first, then the model's mod list is refilled from the
            // installed mods, so that Populate works on the installed set under the new template.
            Fallout3Game game = PeldazoPreferences.Default.AppPreferences.Game;
            this.Model.SelectedTemplate = newTemplate;
            this.Model.Mods.FromArray(game.InstalledMods.ToArray());
            this.Model.SelectedTemplate.Populate(this.Model.Mods, game.ModDir);
        }

        private static string GetDefaultBrowserPath()
        {
            string key = @"htmlfile\shell\open\command";
            // The command value starts with the quoted executable path. Splitting on the quote
            // character gives, for "C:\b\x.exe" -1, the parts "", C:\b\x.exe and " -1", so index 1
            // is the path.
            using (RegistryKey registryKey = Registry.ClassesRoot.OpenSubKey(key, false))
            {
                // get default browser path
                return ((string)registryKey.GetValue(null, null)).Split('"')[1];
            }
        }

        private void OpenDocumentation()
        {
            // Starts the registry browser directly with the page as its argument, rather than
            // handing the address to the shell.
            Process.Start(GetDefaultBrowserPath(), "http://project-site.example/documentation");
        }

        private void OpenWebsite()
        {
            Process.Start(GetDefaultBrowserPath(), "http://project-site.example");
        }

        private void RegisterHandlers()
        {
            Fallout3Game game = PeldazoPreferences.Default.AppPreferences.Game;
            // ActiveMods and InstalledMods are cast to IBindingList to reach ListChanged; each
            // cast throws if the collection does not implement that interface.
            game.GameChanged += this.game_GameChanged;
            ((IBindingList)game.ActiveMods).ListChanged += ActiveMods_ListChanged;
            ((IBindingList)game.InstalledMods).ListChanged += InstalledMods_ListChanged;
        }

        public void Reload()
        {
            // The game re-imports its installed mods before the model copies them, so the model
            // rebuilds from the refreshed list.
            PeldazoPreferences.Default.AppPreferences.Game.ImportInstalledMods();
            this.Model.Populate();
        }

        public void ReloadTemplate()
        {
            // The template reloads itself first, so that Populate rebuilds the mod list and
            // applies the reloaded template, not the old one.
            this.Model.SelectedTemplate.Reload();
            Model.Populate();
        }

        public void Restore()
        {
            Fallout3Game game = PeldazoPreferences.Default.AppPreferences.Game;
            // If a file is set, the restored Mods replace the game's installed list and the
            // model's list, and are then written out by ExportInstalledMods.
            PeldazoBackup backup = new PeldazoBackup(new OpenBackupSelector(), (ModCollection<Fallout3Mod>)game.InstalledMods);
            if (backup.File != "")
            {
                backup.Restore();
                game.SetInstalledMods(backup.Mods);
                Model.Mods.FromArray(backup.Mods.ToArray());
                game.ExportInstalledMods();
            }
        }

        public void SetupTemplateList()
        {
            // Only *.xml files directly inside the template directory are listed; subfolders are
            // not searched.
            string[] templates = Directory.GetFiles(
                PeldazoPreferences.Default.TemplatePreferences.TemplateDir, 
                "*.xml", 
                SearchOption.TopDirectoryOnly);

            // Clearing first lets repeated calls, such as the one after the template manager
            // closes, rebuild the list without duplicates.
            this.Model.AvailableTemplates.Clear();
            for (int i = 0; i < templates.Length; i++)
            {
                this.Model.AvailableTemplates.Add(new PeldazoTemplate(templates[i]));
            }
        }

        /// <summary> Shows the about box. </summary>
        public void ShowAboutBox()
        {
            PeldazoAboutBox aboutBox = new PeldazoAboutBox(this);
            aboutBox.ShowDialog();
        }

        public void ShowBackupManager()
        {
            System.Windows.MessageBox.Show(
                "The Backup Manager is not available for this Alpha release.\n\n"
                + "This functionality will be enabled in a future release.");
        }

        public void ShowTemplateManager()
        {
            PeldazoTemplateManager templateManager = new PeldazoTemplateManager();
            // A template made or deleted in the manager reaches Select Template once it closes.
            templateManager.FormClosed += (sender, e) => this.SetupTemplateList();
            // Show is non-modal, so this method returns at once and the list is refreshed only by
            // the FormClosed handler.
            templateManager.Show();
        }

        public void Sort()
        {
            Fallout3Game game = PeldazoPreferences.Default.AppPreferences.Game;
            // All three lists are sorted by the same template. Afterwards the installed and active
            // orders are written back through the game's export methods, while the model list is
            // not exported here.
            this.Model.SelectedTemplate.Sort(game.InstalledMods);
            this.Model.SelectedTemplate.Sort(game.ActiveMods);
            this.Model.SelectedTemplate.Sort(this.Model.Mods);
            game.ExportInstalledMods();
            game.ExportActiveMods();
        }

        /// <summary>
        /// command CanExecute handler.  Always sets the command to be executable.
        /// </summary>
        private void OnCanExecute(object target, CanExecuteRoutedEventArgs args)
        {
            args.CanExecute = true;
        }

        private void CanExecuteIfInstalled(object target, CanExecuteRoutedEventArgs args)
        {
            // WPF re-evaluates this when it requeries command state, so the commands bound to this
            // handler become available once the game reports it is installed.
            args.CanExecute = PeldazoPreferences.Default.AppPreferences.Game.IsInstalled();
        }

        private void CanExecuteFeatureDisabled(object target, CanExecuteRoutedEventArgs args)
        {
            // Commands bound to this handler stay disabled whatever the state.
            args.CanExecute = false;
        }

        private void SortCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.Sort();
        }

        private void RefreshCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.Reload();
        }

        private void BackupCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.Backup();
        }

        /// <summary>
        /// Takes plain EventArgs, so it can serve a non-routed event; it ends in the same Backup()
        /// as BackupCommand_Executed.
        /// </summary>
        private void BackupMenuItem_Executed(object sender, EventArgs e)
        {
            this.Backup();
        }

        private void AutoBackupMenuItem_Executed(object sender, EventArgs e)
        {
            this.AutoBackup();
        }

        private void RestoreCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.Restore();
        }

        private void ManageBackupsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.ShowBackupManager();
        }

        private void TemplateListItem_Click(object sender, RoutedEventArgs e)
        {
            // The clicked header is compared with each template's file name without extension,
            // ignoring case under the current culture. For example, a header "Default" matches
            // default.xml. The first match wins, and no match leaves the template unchanged.
            string menuItemHeader = ((MenuItem)e.Source).Header.ToString();
            foreach (PeldazoTemplate item in this.Model.AvailableTemplates)
            {
                if (menuItemHeader.Equals(item.FileNameNoExtension, StringComparison.CurrentCultureIgnoreCase))
                {
                    this.ChangeTemplate(item);
                    break;
                }
            }
        }

        private void ReloadTemplateCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.ReloadTemplate();
        }

        private void ManageTemplatesCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.ShowTemplateManager();
        }

        private void AboutCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.ShowAboutBox();
        }

        private void WebsiteCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.OpenWebsite();
        }

        private void DocumentationCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.OpenDocumentation();
        }

        private void DoubleClickMod(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Each selected mod gets its own non-modal ModView, so double-clicking a
            // multi-selection opens several windows.
            foreach (Fallout3Mod mod in this.modsListView.SelectedItems)
            {
                ModView view = new ModView(mod);
                view.ShowActivated = true;
                view.Show();
            }
        }

        private void ActiveMods_ListChanged(object sender, ListChangedEventArgs e)
        {
        }

        private void game_GameChanged(object sender, GameChangedEventArgs e)
        {
            // Both handled change types do the same thing: the mod in the event replaces the entry
            // at its IndexOf position in the model list. Other change types are ignored.
            switch (e.ChangeType)
            {
                case GameChangeType.ActiveModChanged:
                    this.Model.Mods[this.Model.Mods.IndexOf((Fallout3Mod)e.Value)] = (Fallout3Mod)e.Value;
                    break;
                case GameChangeType.InstalledModChanged:
                    this.Model.Mods[this.Model.Mods.IndexOf((Fallout3Mod)e.Value)] = (Fallout3Mod)e.Value;
                    break;
            }
        }

        private void InstalledMods_ListChanged(object sender, ListChangedEventArgs e)
        {
        }

        private void mods_ListChanged(object sender, ListChangedEventArgs e)
        {
        }
    }
}
