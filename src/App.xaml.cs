using System.Windows;

namespace ServiceWpf
{
    public partial class App : Application
    {
    }
}
