using System.Windows;

namespace Peldazo.Main
{
    public partial class App : Application
    {
    }
}
