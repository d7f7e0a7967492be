/*
 * Application-wide settings that, unlike the other groups, live in fields rather than in the node,
 * and the constructor erases whatever that node already stores.
 */
using System;
using System.IO;
using GameLib.Fallout3;
using Nap;

namespace Peldazo.Preferences
{
    public class AppPreferences : AbstractPreferencesNode
    {
        private Fallout3Game game = new Fallout3Game();
        private string appDir = Environment.CurrentDirectory;
        private string templateFormat = "1";

        public AppPreferences(IPreferencesNode preferencesNode)
        {
            this.node = preferencesNode;
            // Clears every preference under the given node, so values written there before
            // construction do not survive.
            node.RemoveAllPreferences();
        }

        public Fallout3Game Game
        {
            // A null field is replaced with a fresh instance, and the setter ignores null.
            get { if (game == null) game = new Fallout3Game(); return this.game; }
            set { if (value != null) this.game = value; }
        }

        public string AppDir
        {
            get 
            {
                // A relative value is prefixed with the current directory, e.g. "data" becomes
                // CurrentDirectory + "\data".
                if (Path.IsPathRooted(appDir))
                    return appDir;
                else
                    return Environment.CurrentDirectory + "\\" + appDir;
            }
            set
            {
                if (Path.IsPathRooted(value))
                    this.appDir = value;
                else
                    this.appDir = Environment.CurrentDirectory + "\\" + value;
            }
        }

        public string TemplateFormat
        {
            get { if (templateFormat == null) templateFormat = "1"; return templateFormat; }
            set { if (value != null) this.templateFormat = value; }
        }
    }
}
