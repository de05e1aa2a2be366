using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace calvaTra.Support.ViewModels
{
    /// <summary>
    /// Base of the view models of the support tools: the title and description of the tool and the
    /// size of its drawing.
    /// </summary>
    public abstract class SupportToolUCVM : INotifyPropertyChanged
    {
        private double m_dDrawingBrushHeight = 48;
        private double m_dDrawingBrushWidth = 48;

        public event PropertyChangedEventHandler PropertyChanged;

        public abstract string Title { get; }
        public abstract string Description { get; }

        public double DrawingBrushHeight
        {
            get { return m_dDrawingBrushHeight; }
            set { m_dDrawingBrushHeight = value; NotifyPropertyChanged(); }
        }

        public double DrawingBrushWidth
        {
            get { return m_dDrawingBrushWidth; }
            set { m_dDrawingBrushWidth = value; NotifyPropertyChanged(); }
        }

        protected void NotifyPropertyChanged([CallerMemberName] string strPropertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strPropertyName));
        }
    }
}
