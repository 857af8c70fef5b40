using System.Windows;

namespace QuaviRex
{
    public partial class App : Application
    {
    }
}
