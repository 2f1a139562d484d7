/*
 * Displays one alert as a list cell: a title, a message, a formatted creation date, and a tap
 * gesture that runs a bindable command. Every bindable property registers the same change handler,
 * OnDataChanged. Whichever property changes, the handler copies the current values of all of them
 * onto the named child controls from the XAML layout. So the order in which bindings arrive does
 * not matter, and the controls always show the latest full state.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using Clinical6SDK.Models;

using Autofac;

using System.Windows.Input;

namespace RalveRa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertsViewCell : ViewCell
    {
        /// <summary>
        /// The gesture receives this value as its CommandParameter, so it is what the archive
        /// command gets when the cell is tapped.
        /// </summary>
        public static readonly BindableProperty ArchiveCommandParameterProperty =
            BindableProperty.Create(
                propertyName: "ArchiveCommandParameter",
                returnType: typeof(object),
                declaringType: typeof(AlertsViewCell),
                defaultValue: default(object)
                , propertyChanged: OnDataChanged);

        public object ArchiveCommandParameter
        {
            get { return GetValue(ArchiveCommandParameterProperty); }
            set { SetValue(ArchiveCommandParameterProperty, value); }
        }

        /// <summary>
        /// This command becomes the tap gesture's Command, so tapping the alert runs it. A null
        /// value leaves the tap with no effect.
        /// </summary>
        public static readonly BindableProperty ArchiveCommandProperty =
            BindableProperty.Create(
                propertyName: "ArchiveCommand",
                returnType: typeof(ICommand),
                declaringType: typeof(AlertsViewCell),
                defaultValue: default(ICommand)
                , propertyChanged: OnDataChanged);

        public ICommand ArchiveCommand
        {
            get { return (ICommand)GetValue(ArchiveCommandProperty); }
            set { SetValue(ArchiveCommandProperty, value); }
        }

        /// <summary>
        /// A change to this string triggers a refresh, but the displayed date is not read from it.
        /// It comes from Item instead.
        /// </summary>
        public static readonly BindableProperty CreatedAtProperty =
            BindableProperty.Create(
                propertyName: "CreatedAt",
                returnType: typeof(string),
                declaringType: typeof(AlertsViewCell),
                defaultValue: string.Empty
                , propertyChanged: OnDataChanged);

        public string CreatedAt
        {
            get { return (string)GetValue(CreatedAtProperty); }
            set { SetValue(CreatedAtProperty, value); }
        }

        public static readonly BindableProperty MessageProperty =
            BindableProperty.Create(
                propertyName: "Message",
                returnType: typeof(string),
                declaringType: typeof(AlertsViewCell),
                defaultValue: string.Empty
                , propertyChanged: OnDataChanged);

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(
                propertyName: "Title",
                returnType: typeof(string),
                declaringType: typeof(AlertsViewCell),
                defaultValue: string.Empty
                , propertyChanged: OnDataChanged);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Item must be a Notification for a date to appear. A null value or any other type shows
        /// an empty date.
        /// </summary>
        public static readonly BindableProperty ItemProperty =
            BindableProperty.Create(
                propertyName: "Item",
                returnType: typeof(object),
                declaringType: typeof(AlertsViewCell),
                defaultValue: default(object),
                defaultBindingMode: BindingMode.OneWay
                , propertyChanged: OnDataChanged);

        public object Item
        {
            get { return GetValue(ItemProperty); }
            set { SetValue(ItemProperty, value); }
        }

        public AlertsViewCell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each property change rewrites all five control values, not only the one that changed. A
        /// cell whose properties are bound one after another is therefore correct once the last
        /// binding lands.
        /// </summary>
        static void OnDataChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var view = bindable as AlertsViewCell;

            if (view != null)
            {
                view.AlertTapGesture.Command = view.ArchiveCommand;
                view.AlertTapGesture.CommandParameter = view.ArchiveCommandParameter;
                // The "as" cast yields null for non-Notification items, which GetFormattedDate
                // turns into an empty string.
                view.AlertCreatedAt.Text = GetFormattedDate(view.Item as Notification);
                view.AlertMessage.Text = view.Message;
                view.AlertTitle.Text = view.Title;
            }
        }

        private static string GetFormattedDate(Notification notification)
        {
            if (notification == null)
                return string.Empty;

            // CreatedAt must hold a value, or reading Value throws. In en-US, a 14:07 timestamp on
            // the 5th of March becomes "05 MAR <year> | 2:07 PM" after ToUpper. The month name and
            // AM/PM designator follow the current UI culture.
            return notification.CreatedAt.Value.ToString("dd MMM yyyy '|' h:mm tt", CultureInfo.CurrentUICulture).ToUpper();
        }
    }
}
