/*
 * Places the splash window when it loads and fades it out when it closes. If the shared static
 * WindowPos is set, the window is centred on that point after converting it from device pixels to
 * WPF units using the display scale. Otherwise the window is centred on the screen. The first
 * close request is cancelled so that opacity can animate to zero over _fadeTime milliseconds, and
 * the window closes when the animation completes. CloseWindow queues that close on the window's
 * dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace garviNix.cysaRel.LicenseManager.Views
{
    public partial class SplashScreenView : Window
    {
        private int _fadeTime = 2000;

        /// <summary>
        /// Static, so one value is shared by every instance. It must be set before the window's
        /// Loaded event fires to have any effect.
        /// </summary>
        private static Point _windowPos;
        public static Point WindowPos
        {
            get { return _windowPos; }
            set { _windowPos = value; }
        }

        public SplashScreenView()
        {
            this.InitializeComponent();
            this.Closing += SplashScreenView_Closing;
            this.Loaded += StartupScreenView_Loaded;
        }

        private void StartupScreenView_Loaded(object sender, RoutedEventArgs e)
        {
            var source = PresentationSource.FromVisual(this);
            double factorX = 1;
            double factorY = 1;
            if (source != null)
            {
                // M11 and M22 are device pixels per WPF unit. At 150% scaling the factor is 1.5,
                // so X = 1500 becomes 1000, and half the window width is then subtracted.
                factorX = source.CompositionTarget.TransformToDevice.M11;
                factorY = source.CompositionTarget.TransformToDevice.M22;
            }
            // If either coordinate is zero, the point counts as unset.
            if (WindowPos.X != 0 && WindowPos.Y != 0)
            {
                Left = (WindowPos.X / factorX) - (Width / 2);
                Top = (WindowPos.Y / factorY) - (Height / 2);
                return;
            }
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        /// <summary>
        /// Basically postpone the close of the splash screen to apply some animation (opacity) before actually closing
        /// </summary>
        private void SplashScreenView_Closing(object sender, CancelEventArgs e)
        {
            // Unhooking the handler first lets the Close call in anim_Completed go through instead
            // of being cancelled again.
            this.Closing -= this.SplashScreenView_Closing;
            e.Cancel = true;

            var anim = new DoubleAnimation(0, (Duration)TimeSpan.FromMilliseconds(this._fadeTime));
            anim.Completed += this.anim_Completed;
            this.BeginAnimation(UIElement.OpacityProperty, anim);
        }

        private void anim_Completed(object sender, System.EventArgs e)
        {
            this.Close();
        }

        public void CloseWindow()
        {
            // Returns without waiting for the queued close or its fade.
            this.Dispatcher.BeginInvoke((System.Action)(() => this.Close()));
        }
    }
}
