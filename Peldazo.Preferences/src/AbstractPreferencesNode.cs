/*
 * Base for preference groups, holding one node and exposing subscription to that node's change
 * event.
 */
using Nap;
using Nap.Event;

namespace Peldazo.Preferences
{
    public abstract class AbstractPreferencesNode
    {
        protected IPreferencesNode node;

        public void AddPreferenceHandler(PreferenceChangeEventHandler handler)
        {
            node.PreferenceChanged += handler;
        }
    }
}
