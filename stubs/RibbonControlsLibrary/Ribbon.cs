// Stand-in for RibbonControlsLibrary (Microsoft.Windows.Controls.Ribbon), which no package registry
// serves: only what the main window's XAML uses, each on the nearest WPF control. A RibbonCommand
// is a routed command whose CanExecute and Executed events are reached through a command binding
// on every RibbonWindow; the controls show its LabelTitle and tool tip.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace Microsoft.Windows.Controls.Ribbon
{
    public class RibbonWindow : Window
    {
    }

    public class RibbonCommand : RoutedUICommand
    {
        public RibbonCommand()
        {
            CommandManager.RegisterClassCommandBinding(typeof(RibbonWindow), new CommandBinding(this,
                (sender, e) => { if (Executed != null) Executed(sender, e); },
                (sender, e) => { if (CanExecute != null) CanExecute(sender, e); }));
        }

        public new event CanExecuteRoutedEventHandler CanExecute;
        public event ExecutedRoutedEventHandler Executed;

        public string LabelTitle { get; set; }
        public string ToolTipTitle { get; set; }
        public string ToolTipDescription { get; set; }

        internal object ToolTip
        {
            get { return ToolTipTitle == null ? null : (ToolTipTitle + "\n" + ToolTipDescription).Trim(); }
        }
    }

    [ContentProperty("Tabs")]
    public class Ribbon : DockPanel
    {
        private readonly TabControl tabs = new TabControl();
        private RibbonQuickAccessToolBar quickAccessToolBar;

        public Ribbon()
        {
            Children.Add(tabs);
        }

        public ItemCollection Tabs
        {
            get { return tabs.Items; }
        }

        public RibbonQuickAccessToolBar QuickAccessToolBar
        {
            get { return quickAccessToolBar; }
            set
            {
                Children.Remove(quickAccessToolBar);
                quickAccessToolBar = value;
                SetDock(value, Dock.Top);
                Children.Insert(0, value);
            }
        }
    }

    public class RibbonQuickAccessToolBar : ToolBar
    {
    }

    [ContentProperty("Groups")]
    public class RibbonTab : TabItem
    {
        private readonly StackPanel groups = new StackPanel { Orientation = Orientation.Horizontal };

        public RibbonTab()
        {
            Content = groups;
        }

        public string Label
        {
            get { return (string)Header; }
            set { Header = value; }
        }

        public UIElementCollection Groups
        {
            get { return groups.Children; }
        }
    }

    /// <summary>A group box titled by its command, enabled while the command can execute.</summary>
    [ContentProperty("Controls")]
    public class RibbonGroup : GroupBox
    {
        private readonly StackPanel controls = new StackPanel { Orientation = Orientation.Horizontal };
        private readonly System.EventHandler requery;
        private RibbonCommand command;

        public RibbonGroup()
        {
            Content = controls;
            requery = (sender, e) => IsEnabled = command == null || ((RoutedCommand)command).CanExecute(null, this);
            CommandManager.RequerySuggested += requery;
        }

        public UIElementCollection Controls
        {
            get { return controls.Children; }
        }

        public RibbonCommand Command
        {
            get { return command; }
            set
            {
                command = value;
                Header = value.LabelTitle;
                ToolTip = value.ToolTip;
            }
        }
    }

    public class RibbonButton : Button
    {
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            RibbonCommand command = e.NewValue as RibbonCommand;
            if (e.Property == CommandProperty && command != null)
            {
                Content = command.LabelTitle;
                ToolTip = command.ToolTip;
            }
        }
    }

    /// <summary>A menu item whose header opens its menu of items.</summary>
    public class RibbonDropDownButton : MenuItem
    {
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            RibbonCommand command = e.NewValue as RibbonCommand;
            if (e.Property == CommandProperty && command != null)
            {
                Header = command.LabelTitle;
                ToolTip = command.ToolTip;
            }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            if (e.Source == this && IsEnabled)
            {
                IsSubmenuOpen = !IsSubmenuOpen;
                e.Handled = true;
            }
        }
    }

    public class RibbonSplitButton : RibbonDropDownButton
    {
    }
}
