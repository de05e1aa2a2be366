// Stands in for WpfAnimatedGif.ImageBehavior (package not served): the two calls 048 WndProcessRunning makes.
// The image shows the source's first frame; repeat behaviour is kept on the image but nothing animates.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace WpfAnimatedGif
{
    public static class ImageBehavior
    {
        public static readonly DependencyProperty RepeatBehaviorProperty =
            DependencyProperty.RegisterAttached("RepeatBehavior", typeof(RepeatBehavior), typeof(ImageBehavior), new PropertyMetadata(default(RepeatBehavior)));

        public static void SetAnimatedSource(Image obj, ImageSource value)
        {
            obj.Source = value;
        }

        public static void SetRepeatBehavior(Image obj, RepeatBehavior value)
        {
            obj.SetValue(RepeatBehaviorProperty, value);
        }
    }
}
