using System.Windows;

namespace Diploma
{
    public partial class App : Application
    {
    }
}
