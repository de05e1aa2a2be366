using System;

namespace calsaTra
{
    /// <summary>
    /// Entry point of calsaTra.exe. App() already runs the whole program through its own Run()
    /// (InitializeComponent, then RunApp), so this Main only creates it; the Main that App.xaml
    /// would generate calls InitializeComponent and Run() a second time.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            new App();
        }
    }
}
