/*
 * Hosts a picture list in a window and shows error messages as dialogs. The constructor subscribes
 * to PicViewErrorInfo on the shared MVVM Light messenger and shows each message in a one-button
 * MahApps dialog. Init passes the picture type, id and add-control flag to the list control.
 */
using MahApps.Metro.Controls.Dialogs;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Messages;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.ViewModel;
using System;
using System.Windows;

namespace Norsavo.LabManageSystem.UI.View
{
    public partial class PictureView
    {
        public PictureView()
        {
            InitializeComponent();
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<PicViewErrorInfo>(this, async e =>
            {
                var metroDialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "确定"
                };
                await this.ShowMessageAsync(e.ErrorTitle, e.ErrorDetail, MessageDialogStyle.Affirmative, metroDialogSettings);
            });
            // Dropping the subscription on close stops the default messenger from calling into a
            // closed window.
            this.Closed += (s, e) => GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(this);
        }

        public void Init(PictureType pictureType, int id, bool showAddCtrl)
        {
            picListCtrl.Load(pictureType, id, showAddCtrl);
        }
    }
}
