/*
 * Template and schema settings kept in the node, with each folder resolved against AppDir on every
 * read.
 */
using System.IO;
using Nap;

namespace Peldazo.Preferences
{
	public class TemplatePreferences : AbstractPreferencesNode
	{
        /// <summary>
        /// Keeps the template and schema values under the given node, so they last from one start to
        /// the next.
        /// </summary>
        public TemplatePreferences(IPreferencesNode preferencesNode)
        {
            node = preferencesNode;
        }

		public string TemplateDir
		{
            get
            {
				// A relative dir, "templates" by default, is joined with a backslash, e.g. AppDir
				// C:\App gives C:\App\templates; the setter keeps the raw value.
				string dir = node.GetString("dir", "templates");
				if (!Path.IsPathRooted (dir))
				    dir = PeldazoPreferences.Default.AppPreferences.AppDir + "\\" + dir;
				return dir;
            }
            set { node.set_Value("dir", value); }
		}

        public string TemplateFile
        {
            // File names are returned without any folder, because the dir properties are separate
            // keys.
            get { return node.GetString("file", "Default.xml"); }
            set { node.set_Value("file", value); }
        }

		public bool RememberTemplate
		{
            get { return node.GetBoolean("remember", true); }
            set { node.set_Value("remember", value); }
		}

		public string SchemaDir
		{
            get
            {
                // Follows the same rule as TemplateDir under the schemaDir key, so the default
                // becomes AppDir + "\schemas".
                string dir = node.GetString("schemaDir", "schemas");
                if (!Path.IsPathRooted(dir))
                    dir = PeldazoPreferences.Default.AppPreferences.AppDir + "\\" + dir;
                return dir;
            }
            set { node.set_Value("schemaDir", value); }
		}

        public string SchemaFile
        {
            // Uses a separate key from the template file and defaults to mods.xsd.
            get { return node.GetString("schemaFile", "mods.xsd");}
			set { node.set_Value("schemaFile", value); }
		}
	}
}
