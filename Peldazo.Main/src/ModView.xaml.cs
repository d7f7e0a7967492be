/*
 * A window that shows details for one mod, with a view model that checks those details against the
 * active mods of the game from preferences. The constructor taking a mod builds a ModViewModel and
 * sets it as LayoutRoot's DataContext, so the XAML binds to it. The parameterless constructor
 * leaves Model null. Conflicts, Dependencies and Messages build a new list on every read from the
 * mod's own entries.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using GameLib.Fallout3;
using GameLib;
using System.ComponentModel;
using Peldazo.Preferences;

namespace Peldazo.Main {
    /// <summary>
    /// Interaction logic for ModView.xaml
    /// </summary>
    public partial class ModView : System.Windows.Window {

        public ModView()
        {
            InitializeComponent();
        }

        public ModView(Fallout3Mod mod) {
            InitializeComponent();
            Model = new ModViewModel(mod);
            LayoutRoot.DataContext = Model;
        }

        public ModViewModel Model {
            get;
            private set;
        }

    }

    public class ModViewModel : DependencyObject {
        /// <summary>
        /// Constructor
        /// </summary>
        public ModViewModel(Fallout3Mod mod) {
            this.Mod = mod;
        }

        public Fallout3Mod Mod {
            get;
            protected set;
        }

        public Fallout3Game Game {
            get {
                return PeldazoPreferences.Default.AppPreferences.Game;
            }
        }

        public ModCollection<Fallout3Mod> Conflicts {
            get {
                ModCollection<Fallout3Mod> conflictingMods = new ModCollection<Fallout3Mod>(Game);
                foreach (IModConflict<IMod> conflict in Mod.Conflicts) {
                    foreach (Fallout3Mod mod in Game.ActiveMods) {
                        if (conflict.Matches(mod)) {
                            // Adds the installed collection's entry at the active mod's index, not
                            // the active mod itself. A mod matched by two conflicts is added
                            // twice.
                            conflictingMods.Add(Game.InstalledMods[Game.InstalledMods.IndexOf(mod)]);
                        }
                    }
                }
                return conflictingMods;
            }
        }

        public BindingList<ModDependency<IMod>> Dependencies {
            get {
                BindingList<ModDependency<IMod>> dependencies = new BindingList<ModDependency<IMod>>();
                bool found = false;
                ModDependency<IMod> dependency;
                // Keeps only the dependencies that no active mod satisfies. The inner loop keeps
                // scanning after a match, but found can only turn true.
                foreach (IModDependency<IMod> modDependency in Mod.Dependencies) {
                    // The cast requires each dependency to be the concrete ModDependency type; any
                    // other implementation throws InvalidCastException.
                    dependency = (ModDependency<IMod>)modDependency;
                    found = false;
                    foreach (Fallout3Mod mod in Game.ActiveMods) {
                        if (dependency.Matches(mod)) {
                            found = true;
                        }
                    }
                    if (!found) {
                        dependencies.Add(dependency);
                    }
                }
                return dependencies;
            }
        }

        public BindingList<ModMessage<IMod>> Messages {
            get {
                BindingList<ModMessage<IMod>> messages = new BindingList<ModMessage<IMod>>();
                ModMessage<IMod> message;
                foreach (IModMessage<IMod> modMessage in Mod.Messages) {
                    message = (ModMessage<IMod>)modMessage;
                    // A message with no file pattern is always shown. A message with a pattern and
                    // IfMissing false is shown when some active mod matches, since true != false.
                    if (string.IsNullOrEmpty(message.FilePattern)) {
                        messages.Add(message);
                    }
                    // An IfMissing message is shown when no active mod matches its pattern. Each
                    // message is added once.
                    else if (message.IfMissing != Game.ActiveMods.Any(mod => message.Matches(mod))) {
                        messages.Add(message);
                    }
                }
                return messages;
            }
        }
    }
}
