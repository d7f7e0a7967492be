/*
 * Holds the process-wide Prefs instance created by its static initializer.
 */
namespace Peldazo.Preferences
{
    public static class PeldazoPreferences
    {
        public static Prefs Default = new Prefs();
    }
}
