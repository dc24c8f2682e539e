using System.Windows;

namespace MapMaker_StrategicAdvantage
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
