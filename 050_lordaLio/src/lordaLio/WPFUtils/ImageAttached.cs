/*
 * Declares the attached properties Image, Width and Height, which any DependencyObject can carry
 * and which are read and written through the static Get and Set pairs. The fields are assigned in
 * the static constructor, which runs before any accessor touches them. Image defaults to null and
 * both sizes to 0.0. The type itself only stores these values and never reads them.
 */
using System.Windows;
using System.Windows.Media;

namespace lordaLio.WPFUtils
{
    public class ImageAttached
    {
        public static readonly DependencyProperty ImageProperty;
        public static readonly DependencyProperty WidthProperty;
        public static readonly DependencyProperty HeightProperty;

        public static ImageSource GetImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(ImageProperty);
        }

        public static void SetImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(ImageProperty, value);
        }

        public static double GetWidth(DependencyObject obj)
        {
            // The unboxing cast always succeeds, because the property is registered as double with
            // a 0.0 default, so GetValue never returns null here.
            return (double)obj.GetValue(WidthProperty);
        }

        public static void SetWidth(DependencyObject obj, double value)
        {
            obj.SetValue(WidthProperty, value);
        }

        public static double GetHeight(DependencyObject obj)
        {
            return (double)obj.GetValue(HeightProperty);
        }

        public static void SetHeight(DependencyObject obj, double value)
        {
            obj.SetValue(HeightProperty, value);
        }
        static ImageAttached()
        {
            // Each property gets its own metadata instance, because WPF rejects a metadata object
            // that is already associated with another registration.
            FrameworkPropertyMetadata metadata = new FrameworkPropertyMetadata (null);
            ImageProperty = DependencyProperty.RegisterAttached("Image",
                typeof(ImageSource),
                typeof(ImageAttached),
                metadata);

            //---

            FrameworkPropertyMetadata metadataW = new FrameworkPropertyMetadata (0.0);
            // The default must be the double literal 0.0. An int 0 would fail registration,
            // because the default value has to match typeof(double).
            WidthProperty = DependencyProperty.RegisterAttached("Width",
                typeof(double),
                typeof(ImageAttached),
                metadataW);

            FrameworkPropertyMetadata metadataH = new FrameworkPropertyMetadata (0.0);
            HeightProperty = DependencyProperty.RegisterAttached("Height",
                typeof(double),
                typeof(ImageAttached),
                metadataH);
        }
    }
}
