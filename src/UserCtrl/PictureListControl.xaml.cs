/*
 * Builds a picture carousel for one lab or device. Load gets the record's pictures through
 * PictureViewModel and wraps each one in a PictureControl. The showAddCtrl flag picks between view
 * mode and edit mode. In edit mode, an added file becomes a new model in the view model's list,
 * and deleting a stored picture flags it rather than dropping it. The carousel items and the
 * view-model lists are kept in step by the delete actions that each PictureControl carries.
 */
using MahApps.Metro.Controls;
using Microsoft.Win32;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.ViewModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Norsavo.LabManageSystem.UI.UserCtrl
{
    /// <summary>
    /// PictureListControl.xaml 的交互逻辑
    /// </summary>
    public partial class PictureListControl : UserControl
    {
        /// <summary>
        /// When true, Load keeps the pictures already in the carousel and each picture gets a
        /// delete action, and the add control shows. When false, the carousel is cleared first and
        /// the delete buttons and the add control are hidden.
        /// </summary>
        private bool isAdd;

        public PictureViewModel VM { get; set; }
        public PictureType PicType { get; set; }
        public int Id { get; set; }


        #region Init
        public PictureListControl()
        {
            InitializeComponent();
            VM = new PictureViewModel();
            this.DataContext = VM;

        }

        /// <summary>
        /// PicType and Id are stored so that later file additions know which view-model list to
        /// extend. Any PictureType other than Lab or Device loads nothing and leaves addCtrl as it
        /// was.
        /// </summary>
        public async void Load(PictureType pictureType, int id, bool showAddCtrl)
        {
            isAdd = showAddCtrl;
            this.PicType = pictureType;
            this.Id = id;
            // Only view mode clears the carousel before binding.
            if (!isAdd)
            {
                flipImage.Items.Clear();
            }
            switch (PicType)
            {
                case PictureType.Lab:
                    await VM.LoadLabPic(Id);
                    BindImage(VM.LabPicList);
                    addCtrl.Visibility = isAdd ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case PictureType.Device:
                    await VM.LoadDevicePic(Id);
                    BindImage(VM.DevicePicList);
                    addCtrl.Visibility = isAdd ? Visibility.Visible : Visibility.Collapsed;
                    break;
            }
        }

        #endregion

        #region 绑定图片
        /// <summary>
        /// Each picture is inserted at index 0, so the list ends up reversed. For example, [A, B,
        /// C] becomes items [C, B, A], and index 0 shows C.
        /// </summary>
        private void BindImage(List<LabPicModel> list)
        {
            foreach (var model in list)
            {
                this.flipImage.Items.Insert(0, CreatePicImageByBytes(model));
            }
            this.flipImage.SelectedIndex = 0;
        }

        private void BindImage(List<DevicePicModel> list)
        {
            foreach (var model in list)
            {
                this.flipImage.Items.Insert(0, CreatePicImageByBytes(model));
            }
            this.flipImage.SelectedIndex = 0;
        }

        /// <summary>
        /// The model is captured by the delete closure. In edit mode a stored picture is only
        /// flagged with IsDeleted and stays in the view-model list, so whoever saves the list can
        /// see what was removed.
        /// </summary>
        private PictureControl CreatePicImageByBytes(PicBaseModel model)
        {
            var ctrl = new PictureControl();
            if (isAdd)
            {
                ctrl.ClosePictureAction = () =>
                {
                    model.IsDeleted = true;
                    flipImage.Items.Remove(ctrl);
                    flipImage.SelectedIndex = 0;
                };
            }
            else
            {
                // In view mode no delete action is set, and the button is hidden instead.
                ctrl.IsHiddenDeleteBtn = true;
            }
            ctrl.LoadImage(model.ImgBytes);
            return ctrl;
        }

        #endregion


        /// <summary>
        /// Opens the picture dialog. If a file was chosen, the new picture goes to the front of the
        /// carousel and is selected.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var fileName = OpenImage();
            if (fileName != null)
            {
                this.flipImage.Items.Insert(0, CreatePicImageByFile(fileName));
                this.flipImage.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Wraps a file from disk in a new model with a fresh GUID and IsNew set, and adds it to
        /// the list that matches PicType. Unlike stored pictures, deleting a new one removes it
        /// from the list outright. For any other PictureType only the image is shown, and no model
        /// or delete action is created.
        /// </summary>
        private PictureControl CreatePicImageByFile(string filePath)
        {
            var ctrl = new PictureControl();
            switch (PicType)
            {
                case PictureType.Device:
                    var devicePic = new DevicePicModel()
                    {
                        Id = Guid.NewGuid().ToString(),
                        IsNew = true,
                        ImgBytes = ConvertHelper.FileToBytes(filePath),
                        FileExtension = Path.GetExtension(filePath)
                    };
                    VM.DevicePicList.Add(devicePic);
                    ctrl.ClosePictureAction = () =>
                    {
                        VM.DevicePicList.Remove(devicePic);
                        RemovePicFromFlipImage(ctrl);
                    };
                    break;
                case PictureType.Lab:
                    var labPic = new LabPicModel()
                    {
                        Id = Guid.NewGuid().ToString(),
                        IsNew = true,
                        ImgBytes = ConvertHelper.FileToBytes(filePath),
                        FileExtension = Path.GetExtension(filePath)
                    };
                    VM.LabPicList.Add(labPic);
                    ctrl.ClosePictureAction = () =>
                    {
                        VM.LabPicList.Remove(labPic);
                        RemovePicFromFlipImage(ctrl);
                    };
                    break;
            }
            // The display reads the file by path, while the model keeps its own copy of the bytes
            // read through ConvertHelper.
            ctrl.LoadImage(filePath);
            return ctrl;
        }

        private void RemovePicFromFlipImage(PictureControl ctrl)
        {
            this.flipImage.Items.Remove(ctrl);
            this.flipImage.SelectedIndex = 0;
        }


        #region Func


        /// <summary>
        /// Returns the chosen path, or null when the dialog is cancelled. Only FileName is read.
        /// </summary>
        private string OpenImage()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = true;
            openFileDialog.Title = "请选择图片";
            openFileDialog.Filter = "JPEG|*.jpg;*.jpeg|PNG|*.png|BMP|*.bmp";
            if (openFileDialog.ShowDialog() == true)
            {
                return openFileDialog.FileName;
            }
            return null;
        }

        #endregion


    }
}
