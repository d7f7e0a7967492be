/*
 * Root of all preferences: opens the user root node of the store given as RegistryStore.Instance
 * and builds one group object per child path.
 */
using Nap;
using Nap.Store;

namespace Peldazo.Preferences
{
    public class Prefs : AbstractPreferencesNode
    {
        public AppPreferences AppPreferences { get; private set; }
        public GuiPreferences GuiPreferences { get; private set; }
        public TemplatePreferences TemplatePreferences { get; private set; }
        public BackupPreferences BackupPreferences { get; private set; }
        public LogPreferences LogPreferences { get; private set; }
        public SortPreferences SortPreferences { get; private set; }

        /// <summary>
        /// Constructing Prefs clears the app and sorting nodes, because those two group
        /// constructors call RemoveAllPreferences.
        /// </summary>
        public Prefs()
        {
            node = PreferencesFactory.GetUserRootNode(RegistryStore.Instance);
            // AppPreferences is created first. The other groups resolve their relative folders
            // through it, by way of PeldazoPreferences.Default.
            this.AppPreferences = new AppPreferences(node.GetNodeForPath("app"));
            this.GuiPreferences = new GuiPreferences(node.GetNodeForPath("gui"));
            this.TemplatePreferences = new TemplatePreferences(node.GetNodeForPath("templates"));
            // These paths fix where each group's keys live, so renaming one leaves values stored
            // under the old path unread.
            this.BackupPreferences = new BackupPreferences(node.GetNodeForPath("backups"));
            this.LogPreferences = new LogPreferences(node.GetNodeForPath("logs"));
            this.SortPreferences = new SortPreferences(node.GetNodeForPath("sorting"));
        }
    }
}
