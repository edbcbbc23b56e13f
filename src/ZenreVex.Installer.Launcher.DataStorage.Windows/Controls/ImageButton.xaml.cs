/*
 * Code-behind for a user control that exposes an icon canvas, an image path, a text and an
 * image-only flag as dependency properties for XAML binding. Each CLR wrapper writes through
 * SetValue and then raises PropertyChanged under its own name via CallerMemberName. Clicks are
 * re-raised as a bubbling routed Click event owned by this control, so parents can handle it with
 * ordinary routed handlers.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Installer.Launcher.DataStorage.Windows.Controls
{
    public partial class ImageButton : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            "Icon", typeof(Canvas), typeof(ImageButton), new FrameworkPropertyMetadata(null));

        public Canvas Icon
        {
            get => (Canvas)GetValue(IconProperty);
            // PropertyChanged fires only when a value goes through this setter; bindings, styles
            // and XAML attributes call SetValue directly and skip it.
            set
            {
                SetValue(IconProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text",
            typeof(string),
            typeof(ImageButton),
            new FrameworkPropertyMetadata(null));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                SetValue(TextProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly DependencyProperty ImagePathProperty = DependencyProperty.Register(
            "ImagePath",
            typeof(string),
            typeof(ImageButton),
            new FrameworkPropertyMetadata(null));

        public string ImagePath
        {
            get => (string)GetValue(ImagePathProperty);
            set
            {
                SetValue(ImagePathProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly DependencyProperty IsImageOnlyProperty = DependencyProperty.Register(
            "IsImageOnly",
            typeof(bool),
            typeof(ImageButton),
            new FrameworkPropertyMetadata(false));

        /// <summary>
        /// While true the text is collapsed and only the image shows.
        /// </summary>
        public bool IsImageOnly
        {
            get => (bool)GetValue(IsImageOnlyProperty);
            set
            {
                SetValue(IsImageOnlyProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Bubble routing lets an ancestor catch Click from any ImageButton inside it and read
        /// e.Source to tell which one was pressed.
        /// </summary>
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            "Click",
            RoutingStrategy.Bubble,
            typeof(RoutedEventHandler),
            typeof(ImageButton));

        public event RoutedEventHandler Click
        {
            add => AddHandler(ClickEvent, value);
            remove => RemoveHandler(ClickEvent, value);
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, for example Text when called from
        /// the Text setter.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string memberName = "") =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(memberName));

        public ImageButton() => InitializeComponent();

        /// <summary>
        /// Raises a new Click whose source is this control, so listeners see the ImageButton rather
        /// than whatever raised the incoming click.
        /// </summary>
        private void OnButtonClick(object sender, RoutedEventArgs e) =>
            RaiseEvent(new RoutedEventArgs(ClickEvent, this));

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
