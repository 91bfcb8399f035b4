using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Norsavo.LabManageSystem.UI.Common
{
    /// <summary>
    /// 右键菜单项
    /// </summary>
    public class ContextMenuModel
    {
        /// <summary>
        /// A model without a header stands for a separator.
        /// </summary>
        public string Header { get; set; }

        public bool IsVisiable { get; set; } = true;

        public Action ClickAction { get; set; }
    }

    public static class CtrlHelper
    {
        /// <summary>
        /// The data item of the row under the point, or null where no row is.
        /// </summary>
        public static object GetElementFromPoint(ItemsControl itemsControl, Point point)
        {
            var element = itemsControl.InputHitTest(point) as DependencyObject;
            while (element != null && element != itemsControl)
            {
                var item = itemsControl.ItemContainerGenerator.ItemFromContainer(element);
                if (item != DependencyProperty.UnsetValue)
                {
                    return item;
                }
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            return null;
        }

        /// <summary>
        /// Gives the element a context menu with an item for each model.
        /// </summary>
        public static void CreateContextMenu(FrameworkElement element, List<ContextMenuModel> models)
        {
            var menu = new ContextMenu();
            foreach (var model in models)
            {
                if (model.Header == null)
                {
                    menu.Items.Add(new Separator());
                    continue;
                }
                var menuItem = new MenuItem
                {
                    Header = model.Header,
                    Visibility = model.IsVisiable ? Visibility.Visible : Visibility.Collapsed
                };
                menuItem.Click += (s, e) => model.ClickAction();
                menu.Items.Add(menuItem);
            }
            element.ContextMenu = menu;
        }
    }
}
