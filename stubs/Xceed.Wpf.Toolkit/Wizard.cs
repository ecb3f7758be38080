// Stand-in for the Extended WPF Toolkit's Wizard and WizardPage: the pages are shown in order in
// one scrolling panel, each under its title and description, above a Finish button.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.PropertyGrid")]

namespace Xceed.Wpf.Toolkit
{
    public enum WizardPageType
    {
        /// <summary>
        /// Only Interior is defined here, whereas the toolkit's WizardPageType also has Exterior
        /// and Blank.
        /// </summary>
        Interior
    }

    public class Wizard : ItemsControl
    {
        public static readonly RoutedEvent FinishEvent = EventManager.RegisterRoutedEvent("Finish", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Wizard));

        /// <summary>
        /// This starts false here, whereas the toolkit's wizard closes its window on Finish unless
        /// the property is set to false.
        /// </summary>
        private bool _finishButtonClosesWindow;

        public Wizard()
        {
            var finish = new FrameworkElementFactory(typeof(Button));
            finish.SetValue(DockPanel.DockProperty, Dock.Bottom);
            finish.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
            finish.SetValue(MarginProperty, new Thickness(5));
            finish.SetValue(ContentControl.ContentProperty, "Finish");
            finish.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(FinishClick));

            var pages = new FrameworkElementFactory(typeof(ScrollViewer));
            pages.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));

            var panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(finish);
            panel.AppendChild(pages);
            Template = new ControlTemplate(typeof(Wizard)) { VisualTree = panel };
        }

        public event RoutedEventHandler Finish
        {
            add { AddHandler(FinishEvent, value); }
            remove { RemoveHandler(FinishEvent, value); }
        }

        public bool FinishButtonClosesWindow
        {
            get { return _finishButtonClosesWindow; }
            set { _finishButtonClosesWindow = value; }
        }

        private void FinishClick(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(FinishEvent, this));
            var window = Window.GetWindow(this);
            if (_finishButtonClosesWindow && window != null)
            {
                window.Close();
            }
        }
    }

    public class WizardPage : ContentControl
    {
        private WizardPageType _pageType;
        private string _title;
        private string _description;
        private bool _canFinish;

        public WizardPage()
        {
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(HeaderLine("Title", FontWeights.Bold));
            panel.AppendChild(HeaderLine("Description", FontWeights.Normal));
            panel.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            Template = new ControlTemplate(typeof(WizardPage)) { VisualTree = panel };
        }

        private static FrameworkElementFactory HeaderLine(string property, FontWeight weight)
        {
            var line = new FrameworkElementFactory(typeof(TextBlock));
            line.SetValue(DockPanel.DockProperty, Dock.Top);
            line.SetValue(TextBlock.FontWeightProperty, weight);
            line.SetValue(MarginProperty, new Thickness(5, 5, 5, 0));
            line.SetBinding(TextBlock.TextProperty, new Binding(property) { RelativeSource = RelativeSource.TemplatedParent });
            return line;
        }

        public WizardPageType PageType
        {
            get { return _pageType; }
            set { _pageType = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// This is stored but never read, so the Finish button here is always active. The toolkit
        /// enables Finish only on a page that allows finishing.
        /// </summary>
        public bool CanFinish
        {
            get { return _canFinish; }
            set { _canFinish = value; }
        }
    }
}
