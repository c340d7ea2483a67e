// Stand-in for the Extended WPF Toolkit's IntegerUpDown control, which the NuGet registry here
// does not serve. It holds only the members that ConfidenceStudy uses: it shows Value formatted
// with FormatString, and its up and down buttons step Value by 1 within Minimum and Maximum.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class IntegerUpDown : UserControl
    {
        /// <summary>
        /// Unlike the toolkit control, which has an editable text box, this stub shows the value
        /// read-only, so only the buttons change it.
        /// </summary>
        private readonly TextBlock text = new TextBlock();
        private int? current;
        private string formatString;

        public IntegerUpDown()
        {
            RepeatButton up = new RepeatButton { Content = "\u25B2" };
            RepeatButton down = new RepeatButton { Content = "\u25BC" };
            up.Click += (sender, e) => Step(1);
            down.Click += (sender, e) => Step(-1);

            StackPanel buttons = new StackPanel();
            buttons.Children.Add(up);
            buttons.Children.Add(down);
            DockPanel.SetDock(buttons, Dock.Right);

            text.VerticalAlignment = VerticalAlignment.Center;
            text.Margin = new Thickness(4, 0, 4, 0);

            DockPanel panel = new DockPanel();
            panel.Children.Add(buttons);
            panel.Children.Add(text);
            Content = new Border { BorderBrush = SystemColors.ControlDarkBrush, BorderThickness = new Thickness(1), Child = panel };
        }

        /// <summary>
        /// A plain event here, where the toolkit declares ValueChanged as a routed event.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<object> ValueChanged;

        public int Minimum { get; set; } = int.MinValue;
        public int Maximum { get; set; } = int.MaxValue;

        public string FormatString
        {
            get { return formatString; }
            set { formatString = value; ShowValue(); }
        }

        public int? Value
        {
            get { return current; }
            set
            {
                if (current == value)
                {
                    return;
                }
                int? oldValue = current;
                current = value;
                ShowValue();
                ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<object>(oldValue, value));
            }
        }

        private void Step(int amount)
        {
            Value = Math.Min(Maximum, Math.Max(Minimum, (current ?? 0) + amount));
        }

        private void ShowValue()
        {
            text.Text = current.HasValue ? current.Value.ToString(formatString) : "";
        }
    }
}
