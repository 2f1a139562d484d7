// Stand-in for the platform library Xamarin.Forms.Clinical6 (not served): the controls that the pages use.
using System;
using System.Windows.Input;
using Xamarin.Forms.Clinical6.Core.ViewModels;

namespace Xamarin.Forms.Clinical6.UI.Controls
{
    // Shows its form, and a busy indicator while the action in FormBusy runs.
    public class ActionForm : ContentView
    {
        public static readonly BindableProperty FormContentProperty =
            BindableProperty.Create(nameof(FormContent), typeof(View), typeof(ActionForm),
                propertyChanged: (bindable, oldValue, newValue) => ((ActionForm)bindable)._form.Content = (View)newValue);

        public static readonly BindableProperty FormBusyProperty =
            BindableProperty.Create(nameof(FormBusy), typeof(ViewModelAction), typeof(ActionForm));

        readonly ContentView _form = new ContentView();

        public ActionForm()
        {
            var busy = new ActivityIndicator();
            busy.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("FormBusy.IsBusy", source: this));
            busy.SetBinding(IsVisibleProperty, new Binding("FormBusy.IsBusy", source: this));
            Content = new Grid { Children = { _form, busy } };
        }

        public View FormContent
        {
            get { return (View)GetValue(FormContentProperty); }
            set { SetValue(FormContentProperty, value); }
        }

        public ViewModelAction FormBusy
        {
            get { return (ViewModelAction)GetValue(FormBusyProperty); }
            set { SetValue(FormBusyProperty, value); }
        }
    }

    // The app's version, and the privacy text that runs Command when tapped.
    public class VersionPrivacyLabel : StackLayout
    {
        public static readonly BindableProperty VersionTextProperty =
            BindableProperty.Create(nameof(VersionText), typeof(string), typeof(VersionPrivacyLabel));

        public static readonly BindableProperty PrivacyTextProperty =
            BindableProperty.Create(nameof(PrivacyText), typeof(string), typeof(VersionPrivacyLabel));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(VersionPrivacyLabel));

        public VersionPrivacyLabel()
        {
            var version = new Label { HorizontalTextAlignment = TextAlignment.Center };
            version.SetBinding(Label.TextProperty, new Binding(nameof(VersionText), source: this));
            var privacy = new Label { HorizontalTextAlignment = TextAlignment.Center, TextDecorations = TextDecorations.Underline };
            privacy.SetBinding(Label.TextProperty, new Binding(nameof(PrivacyText), source: this));
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(Command), source: this));
            privacy.GestureRecognizers.Add(tap);
            Children.Add(version);
            Children.Add(privacy);
        }

        public string VersionText
        {
            get { return (string)GetValue(VersionTextProperty); }
            set { SetValue(VersionTextProperty, value); }
        }

        public string PrivacyText
        {
            get { return (string)GetValue(PrivacyTextProperty); }
            set { SetValue(PrivacyTextProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
    }

    // An entry in a bordered frame; LostFocusAndBlank is set when it loses focus with no text.
    public class MaterialTextbox : Frame
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(MaterialTextbox), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty PlaceHolderTextProperty =
            BindableProperty.Create(nameof(PlaceHolderText), typeof(string), typeof(MaterialTextbox));

        public static readonly BindableProperty KeyboardTypeProperty =
            BindableProperty.Create(nameof(KeyboardType), typeof(Keyboard), typeof(MaterialTextbox), Keyboard.Default);

        public static readonly BindableProperty ReturnKeyTypeProperty =
            BindableProperty.Create(nameof(ReturnKeyType), typeof(ReturnType), typeof(MaterialTextbox), ReturnType.Default);

        public static readonly BindableProperty IOSTextBoxHeightProperty =
            BindableProperty.Create(nameof(IOSTextBoxHeight), typeof(double), typeof(MaterialTextbox), -1d);

        public static readonly BindableProperty DroidTextBoxHeightProperty =
            BindableProperty.Create(nameof(DroidTextBoxHeight), typeof(double), typeof(MaterialTextbox), -1d);

        public static readonly BindableProperty MatBorderColorProperty =
            BindableProperty.Create(nameof(MatBorderColor), typeof(Color), typeof(MaterialTextbox), Color.Silver);

        public static readonly BindableProperty LostFocusAndBlankProperty =
            BindableProperty.Create(nameof(LostFocusAndBlank), typeof(bool), typeof(MaterialTextbox), false);

        public MaterialTextbox()
        {
            var entry = new Entry();
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(PlaceHolderText), source: this));
            entry.SetBinding(InputView.KeyboardProperty, new Binding(nameof(KeyboardType), source: this));
            entry.SetBinding(Entry.ReturnTypeProperty, new Binding(nameof(ReturnKeyType), source: this));
            entry.Unfocused += (sender, args) => LostFocusAndBlank = string.IsNullOrWhiteSpace(Text);
            SetBinding(BorderColorProperty, new Binding(nameof(MatBorderColor), source: this));
            SetBinding(HeightRequestProperty, new Binding(Device.RuntimePlatform == Device.iOS ? nameof(IOSTextBoxHeight) : nameof(DroidTextBoxHeight), source: this));
            Content = entry;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string PlaceHolderText
        {
            get { return (string)GetValue(PlaceHolderTextProperty); }
            set { SetValue(PlaceHolderTextProperty, value); }
        }

        public Keyboard KeyboardType
        {
            get { return (Keyboard)GetValue(KeyboardTypeProperty); }
            set { SetValue(KeyboardTypeProperty, value); }
        }

        public ReturnType ReturnKeyType
        {
            get { return (ReturnType)GetValue(ReturnKeyTypeProperty); }
            set { SetValue(ReturnKeyTypeProperty, value); }
        }

        public double IOSTextBoxHeight
        {
            get { return (double)GetValue(IOSTextBoxHeightProperty); }
            set { SetValue(IOSTextBoxHeightProperty, value); }
        }

        public double DroidTextBoxHeight
        {
            get { return (double)GetValue(DroidTextBoxHeightProperty); }
            set { SetValue(DroidTextBoxHeightProperty, value); }
        }

        public Color MatBorderColor
        {
            get { return (Color)GetValue(MatBorderColorProperty); }
            set { SetValue(MatBorderColorProperty, value); }
        }

        public bool LostFocusAndBlank
        {
            get { return (bool)GetValue(LostFocusAndBlankProperty); }
            set { SetValue(LostFocusAndBlankProperty, value); }
        }
    }

    // A title with a back button (shown per ButtonIsVisible) that raises Clicked.
    public class CustomNavigationBar : StackLayout
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(CustomNavigationBar));

        public static readonly BindableProperty ButtonTextProperty =
            BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(CustomNavigationBar));

        public static readonly BindableProperty ButtonIsVisibleProperty =
            BindableProperty.Create(nameof(ButtonIsVisible), typeof(bool), typeof(CustomNavigationBar), true);

        public CustomNavigationBar()
        {
            Orientation = StackOrientation.Horizontal;
            var button = new Button();
            button.SetBinding(Button.TextProperty, new Binding(nameof(ButtonText), source: this));
            button.SetBinding(IsVisibleProperty, new Binding(nameof(ButtonIsVisible), source: this));
            button.Clicked += (sender, args) => Clicked?.Invoke(this, args);
            var title = new Label { VerticalTextAlignment = TextAlignment.Center };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            Children.Add(button);
            Children.Add(title);
        }

        public event EventHandler Clicked;

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string ButtonText
        {
            get { return (string)GetValue(ButtonTextProperty); }
            set { SetValue(ButtonTextProperty, value); }
        }

        public bool ButtonIsVisible
        {
            get { return (bool)GetValue(ButtonIsVisibleProperty); }
            set { SetValue(ButtonIsVisibleProperty, value); }
        }
    }
}
