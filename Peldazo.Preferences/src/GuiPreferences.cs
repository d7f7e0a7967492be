/*
 * Colouring switches and six colours for conflicts, dependencies and messages, all kept in the
 * node. Each colour is split into three integer keys, one per red, green and blue component, named
 * by a prefix plus R, G or B. Getters rebuild the colour from the three stored values or their
 * defaults, and setters write the three components back.
 */
using System.Drawing;
using Nap;

namespace Peldazo.Preferences
{
    public class GuiPreferences : AbstractPreferencesNode
    {
        /// <summary>
        /// Keeps the colour settings under the given node, so they last from one start to the next.
        /// </summary>
        public GuiPreferences(IPreferencesNode preferencesNode)
        {
            // Keeps whatever the node already holds; unlike AppPreferences and SortPreferences, it
            // does not clear it.
            node = preferencesNode;
        }

        public bool ColorConflicts
        {
            // These three switches decide whether each category is coloured, and all of them
            // default to true.
            get { return this.node.GetBoolean("colorConflicts", true); }
            set { this.node.set_Value("colorConflicts", value); }
        }

        public bool ColorDependencies
        {
            get { return this.node.GetBoolean("colorDependencies", true); }
            set { this.node.set_Value("colorDependencies", value); }
        }

        public bool ColorMessages
        {
            get { return this.node.GetBoolean("colorMessages", true); }
            set { this.node.set_Value("colorMessages", value); }
        }

        public Color ConflictBackColor
        {
            get
            {
                // The defaults give 248, 131, 121 for the background. Color.FromArgb with three
                // arguments sets alpha to 255 and throws ArgumentException if any stored component
                // lies outside 0 to 255.
                int red = this.node.GetInt32("conflictColor1R", 248);
                int green = this.node.GetInt32("conflictColor1G", 131);
                int blue = this.node.GetInt32("conflictColor1B", 121);
                return Color.FromArgb(red, green, blue);
            }
            set
            {
                // Only R, G and B are stored, so any alpha in the assigned colour is lost, and
                // reading back yields an opaque colour.
                this.node.set_Value("conflictColor1R", value.R);
                this.node.set_Value("conflictColor1G", value.G);
                this.node.set_Value("conflictColor1B", value.B);
            }
        }

        public Color ConflictForeColor
        {
            get
            {
                // The foreground defaults to black (0, 0, 0). The key suffix 2 marks foreground
                // and 1 marks background, across all three pairs.
                int red = this.node.GetInt32("conflictColor2R", 0);
                int green = this.node.GetInt32("conflictColor2G", 0);
                int blue = this.node.GetInt32("conflictColor2B", 0);
                return Color.FromArgb(red, green, blue);
            }
            set
            {
                this.node.set_Value("conflictColor2R", value.R);
                this.node.set_Value("conflictColor2G", value.G);
                this.node.set_Value("conflictColor2B", value.B);
            }
        }

        public Color DependencyBackColor
        {
            get
            {
                // The default dependency background is 0, 183, 235.
                int red = this.node.GetInt32("dependencyColor1R", 0);
                int green = this.node.GetInt32("dependencyColor1G", 183);
                int blue = this.node.GetInt32("dependencyColor1B", 235);
                return Color.FromArgb(red, green, blue);
            }
            set
            {
                // Uses the same three-key layout as the conflict colours, under the
                // dependencyColor prefix.
                this.node.set_Value("dependencyColor1R", value.R);
                this.node.set_Value("dependencyColor1G", value.G);
                this.node.set_Value("dependencyColor1B", value.B);
            }
        }

        public Color DependencyForeColor
        {
            get
            {
                int red = this.node.GetInt32("dependencyColor2R", 0);
                int green = this.node.GetInt32("dependencyColor2G", 0);
                int blue = this.node.GetInt32("dependencyColor2B", 0);
                return Color.FromArgb(red, green, blue);
            }
            set
            {
                this.node.set_Value("dependencyColor2R", value.R);
                this.node.set_Value("dependencyColor2G", value.G);
                this.node.set_Value("dependencyColor2B", value.B);
            }
        }

        public Color MessageBackColor
        {
            get
            {
                // The default message background is 173, 255, 47.
                int red = this.node.GetInt32("messageColor1R", 173);
                int green = this.node.GetInt32("messageColor1G", 255);
                int blue = this.node.GetInt32("messageColor1B", 47);
                return Color.FromArgb(red, green, blue);
            }
            set
            {
                this.node.set_Value("messageColor1R", value.R);
                this.node.set_Value("messageColor1G", value.G);
                this.node.set_Value("messageColor1B", value.B);
            }
        }

        public Color MessageForeColor
        {
            get
            {
                // The default message foreground is black, like the other two foregrounds.
                int red = this.node.GetInt32("messageColor2R", 0);
                int green = this.node.GetInt32("messageColor2G", 0);
                int blue = this.node.GetInt32("messageColor2B", 0);
                return Color.FromArgb(red, green, blue);
            }
            set
            {
                this.node.set_Value("messageColor2R", value.R);
                this.node.set_Value("messageColor2G", value.G);
                this.node.set_Value("messageColor2B", value.B);
            }
        }
    }
}
