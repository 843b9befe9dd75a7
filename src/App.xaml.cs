/*
 * WPF application class; it adds nothing to the base Application behaviour.
 */
using System.Windows;

namespace FenriTec
{
    public partial class App : Application
    {
        public App()
        {
        }
    }
}
