/*
 * Window offering three update choices as image buttons, plus Cancel. Each choice closes the
 * dialog with DialogResult true, and the two flags tell the caller which one was picked. Neither
 * flag set means a plain update, ForceToUpdateAll means reinstall, and UpdateSpecificVersion means
 * a specific version. Cancel returns false.
 */
using dalvoFen.Buttons;
using System;
using System.Windows;
using System.Windows.Controls;

namespace selneLix.Update
{
    /// <summary>
    /// Interaction logic for WndUpdateOptions.xaml
    /// </summary>
    public partial class WndUpdateOptions : Window
    {
        /// <summary>
        /// Both flags start false, and each handler sets at most one of them.
        /// </summary>
        public bool ForceToUpdateAll { get; set; }
        public bool UpdateSpecificVersion { get; set; }

        public WndUpdateOptions()
        {
            InitializeComponent();
            Initialize();
        }

        /// <summary>
        /// A plain update leaves both flags false. That is how the caller tells it apart from the
        /// other two choices.
        /// </summary>
        void  Update(object sender, EventArgs e)
        {
            DialogResult = true;
            Close();
        }

        void Reinstall(object sender, EventArgs e)
        {
            ForceToUpdateAll = true;
            DialogResult = true;
            Close();
        }

        void InstallSpecificVersion(object sender, EventArgs e)
        {
            UpdateSpecificVersion = true;
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Icons and images are looked up by file name through ImageResourcesManager, which returns
        /// null when no matching resource exists. The Click handlers are attached here in code.
        /// </summary>
        void Initialize()
        {
            Icon = selneLix.Resources.ImageResourcesManager.Instance.GetBitmapFrame("talneNex.ico");
            dbuUpdate.Image = selneLix.Resources.ImageResourcesManager.Instance.GetBitmapFrame("talneNex.png");
            dbuReinstall.Image = selneLix.Resources.ImageResourcesManager.Instance.GetBitmapFrame("reinstall.png");
            dbuInstallSpecificVersion.Image = selneLix.Resources.ImageResourcesManager.Instance.GetBitmapFrame("installSpecificVersion.png");
            dbuUpdate.Click += Update;
            dbuReinstall.Click += Reinstall;
            dbuInstallSpecificVersion.Click += InstallSpecificVersion;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
