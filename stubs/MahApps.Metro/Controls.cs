// Stand-in for the MahApps.Metro UI library (not served here): only the controls the client uses,
// built on plain WPF.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>A window whose flyouts lie over its content.</summary>
    public class MetroWindow : Window
    {
        public FlyoutsControl Flyouts { get; set; }

        /// <summary>
        /// Flyouts are placed only once, when the window initializes, by wrapping Content in a
        /// grid, so replacing Content later drops them. MahApps' MetroWindow instead presents
        /// Flyouts from its template, independent of Content.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            if (Flyouts == null)
                return;
            var content = Content as UIElement;
            Content = null;
            var grid = new Grid();
            if (content != null)
                grid.Children.Add(content);
            grid.Children.Add(Flyouts);
            Content = grid;
        }
    }

    public class FlyoutsControl : ItemsControl
    {
        public FlyoutsControl()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(Grid)));
        }
    }

    public enum Position { Left, Right, Top, Bottom }

    /// <summary>A panel at one side of the window, shown only while IsOpen.</summary>
    public class Flyout : ContentControl
    {
        /// <summary>
        /// Opening or closing only switches Visibility at once, with no slide animation, unlike the
        /// MahApps Flyout.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(bool), typeof(Flyout),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((Flyout)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public Flyout()
        {
            Visibility = Visibility.Collapsed;
            Background = SystemColors.WindowBrush;
            HorizontalAlignment = HorizontalAlignment.Right;
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        private Position position = Position.Right;
        public Position Position
        {
            get { return position; }
            set
            {
                position = value;
                HorizontalAlignment = value == Position.Left ? HorizontalAlignment.Left : value == Position.Right ? HorizontalAlignment.Right : HorizontalAlignment.Stretch;
                VerticalAlignment = value == Position.Top ? VerticalAlignment.Top : value == Position.Bottom ? VerticalAlignment.Bottom : VerticalAlignment.Stretch;
            }
        }
    }

    public class MetroProgressBar : ProgressBar
    {
    }

    /// <summary>Shows its selected item, with buttons to the previous and the next one.</summary>
    public class FlipView : Selector
    {
        public FlipView()
        {
            var dock = new FrameworkElementFactory(typeof(DockPanel));
            dock.AppendChild(NavigationButton("<", Dock.Left, -1));
            dock.AppendChild(NavigationButton(">", Dock.Right, 1));
            var presenter = new FrameworkElementFactory(typeof(ContentPresenter));
            presenter.SetBinding(ContentPresenter.ContentProperty, new Binding("SelectedItem") { RelativeSource = RelativeSource.TemplatedParent });
            dock.AppendChild(presenter);
            Template = new ControlTemplate(typeof(FlipView)) { VisualTree = dock };
        }

        private FrameworkElementFactory NavigationButton(string text, Dock dock, int step)
        {
            var button = new FrameworkElementFactory(typeof(Button));
            button.SetValue(ContentControl.ContentProperty, text);
            button.SetValue(DockPanel.DockProperty, dock);
            button.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) =>
            {
                if (Items.Count > 0)
                    SelectedIndex = (SelectedIndex + step + Items.Count) % Items.Count;
            }));
            return button;
        }
    }

    /// <summary>A text box that holds a number, not below Minimum.</summary>
    public class NumericUpDown : TextBox
    {
        /// <summary>
        /// Only Minimum is enforced, with no Maximum and no up and down buttons, unlike the MahApps
        /// NumericUpDown.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double?), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((NumericUpDown)d).ShowValue(), (d, v) => v == null ? null : (object)Math.Max((double)v, ((NumericUpDown)d).Minimum)));

        public double Minimum { get; set; } = double.MinValue;

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private void ShowValue()
        {
            var text = Value.HasValue ? Value.Value.ToString(CultureInfo.CurrentCulture) : "";
            if (Text != text)
                Text = text;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            double value;
            if (double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                Value = value;
            else if (Text.Length == 0)
                Value = null;
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            ShowValue();
        }
    }

    public static class TextboxHelper
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.RegisterAttached("Watermark", typeof(string), typeof(TextboxHelper),
            new PropertyMetadata(null, (d, e) => ((FrameworkElement)d).ToolTip = e.NewValue));

        /// <summary>The hint shows as the control's tool tip.</summary>
        public static void SetWatermark(DependencyObject obj, string value)
        {
            obj.SetValue(WatermarkProperty, value);
        }
    }
}
