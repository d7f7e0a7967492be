/*
 * Empty sorting group whose construction erases every preference stored under its node.
 */
using Nap;

namespace Peldazo.Preferences
{
    public class SortPreferences : AbstractPreferencesNode
    {
        public SortPreferences(IPreferencesNode preferencesNode)
        {
            node = preferencesNode;
            node.RemoveAllPreferences();
        }
    }
}
