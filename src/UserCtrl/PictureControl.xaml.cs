/*
 * Shows a single picture from a file path or from bytes, and hands clicks on its rectangle to the
 * owner through ClosePictureAction. IsHiddenDeleteBtn decides whether the delete button is shown.
 */
using Norsavo.LabManageSystem.UI.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Norsavo.LabManageSystem.UI.UserCtrl
{
    /// <summary>
    /// PictureControl.xaml 的交互逻辑
    /// </summary>
    public partial class PictureControl : UserControl
    {
        public System.Action ClosePictureAction;

        public PictureControl()
        {
            InitializeComponent();
            // The button visibility is applied on Loaded rather than in the constructor, so a
            // value set after construction but before display still counts. Changes made after
            // loading are not picked up.
            Loaded += (s, e) =>
            {
                btnDelete.Visibility = IsHiddenDeleteBtn ? Visibility.Collapsed : Visibility.Visible;
            };
        }

        public void LoadImage(string filePath)
        {
            // RelativeOrAbsolute lets both full paths and relative URIs through.
            img.Source = new BitmapImage(new Uri(filePath, UriKind.RelativeOrAbsolute));

        }

        public void LoadImage(byte[] bytes)
        {
            img.Source = ConvertHelper.ByteArrayToBitmapImage(bytes);
        }

        private void Rectangle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ClosePictureAction();
        }

        public bool IsHiddenDeleteBtn { get; set; }
    }
}
