/*
 * Runs a password-change window. The constructor registers messenger handlers for this window and
 * binds a RegisterViewModel. When Save is clicked, the form is checked locally: an error is shown
 * in a dialog, and only valid input reaches the view model. Error messages received over the
 * messenger are also shown as dialogs, and a close message shuts the window.
 */
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Norsavo.LabManageSystem.UI.Common;
using Norsavo.LabManageSystem.UI.Messages;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Norsavo.LabManageSystem.UI.View
{
	/// <summary>
	/// ChangePsd.xaml 的交互逻辑
	/// </summary>
	public partial class ChangePsd : MetroWindow
	{
		private RegisterViewModel vm = new RegisterViewModel();
		public ChangePsd()
		{
			this.InitializeComponent();
			this.RegisterMessage();
			CustomExtension.InitDialogWindowStyle(this);
			base.DataContext = this.vm;
			// Removes every handler registered with this window as recipient, so later messages no
			// longer reach it.
			base.Closed += delegate { Messenger.Default.Unregister(this); };
		}
		private void RegisterMessage()
		{
			Messenger.Default.Register<ChangePsdErrorInfo>(this, async delegate(ChangePsdErrorInfo e)
			{
				MetroDialogSettings dialogSettings = new MetroDialogSettings
				{
					AffirmativeButtonText = "确定"
				};
				await DialogManager.ShowMessageAsync(this, e.ErrorTitle, e.ErrorDetail, MessageDialogStyle.Affirmative, dialogSettings);
			});
			Messenger.Default.Register<CloseWindowMessage>(this, delegate(CloseWindowMessage e)
			{
				base.Close();
			});
		}
		private async void btnSave_Click(object sender, RoutedEventArgs e)
		{
			// A non-null result is the first failed check's message and blocks the update.
			string text = this.InputValid();
			if (text != null)
			{
				MetroDialogSettings dialogSettings = new MetroDialogSettings
				{
					AffirmativeButtonText = "确定"
				};
				await DialogManager.ShowMessageAsync(this, "温馨提示", text, MessageDialogStyle.Affirmative, dialogSettings);
			}
			else
			{
				this.vm.UpdatePsd(this.txtNewPsd.Password);
			}
		}
		private string InputValid()
		{
			string result;
			// Checks run in order and stop at the first failure. For example, with a correct old
			// password, new "abc" and confirmation "abd", the result is the mismatch message.
			if (!object.Equals(this.txtOldPsd.Password, Cache.CurrentUser.LoginPsd))
			{
				result = "您输入的旧密码不正确，请重新输入";
			}
			else
			{
				if (this.txtNewPsd.Password.Length == 0)
				{
					result = "请输入您的新密码";
				}
				else
				{
					if (!object.Equals(this.txtNewPsd.Password, this.txtReNewPsd.Password))
					{
						result = "您输入的两次密码不一样，请重新输入";
					}
					else
					{
						result = null;
					}
				}
			}
			return result;
		}
	}
}
