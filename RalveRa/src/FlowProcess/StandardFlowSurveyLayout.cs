/*
 * Shows one survey step from a FlowProcessFillViewModel: the step count, the current step's title
 * and question, an entry for its answer and a Continue button. Setting ViewModel makes the view
 * model the binding context of the inner stack. Every binding without its own source therefore
 * follows the view model and re-reads CurrentStep's fields whenever CurrentStep is raised as
 * changed. ShowProgress alone is bound to this view itself.
 */
using RalveRa.ViewModels;
using Xamarin.Forms;

namespace RalveRa.FlowProcess
{
    // A survey step: the progress, the step's title and question, the answer and Continue.
    public class StandardFlowSurveyLayout : ContentView
    {
        public static readonly BindableProperty ShowProgressProperty =
            BindableProperty.Create(nameof(ShowProgress), typeof(bool), typeof(StandardFlowSurveyLayout), false);

        /// <summary>
        /// The handler hands the new view model to Content, the stack built in the constructor, as
        /// its binding context; the constructor always runs first, so Content is set by then.
        /// </summary>
        public static readonly BindableProperty ViewModelProperty =
            BindableProperty.Create(nameof(ViewModel), typeof(FlowProcessFillViewModel), typeof(StandardFlowSurveyLayout),
                propertyChanged: (bindable, oldValue, newValue) => ((StandardFlowSurveyLayout)bindable).Content.BindingContext = newValue);

        public StandardFlowSurveyLayout()
        {
            // Styles are looked up by key in the running application's resources, so
            // Application.Current must be set and a missing key throws KeyNotFoundException here.
            var progress = new Label { Style = (Style)Application.Current.Resources["loginTextThird"] };
            progress.SetBinding(Label.TextProperty, nameof(FlowProcessFillViewModel.Progress));
            // The source is this view rather than the view model, and ShowProgress defaults to
            // false, so the step count stays hidden unless a page turns it on.
            progress.SetBinding(IsVisibleProperty, new Binding(nameof(ShowProgress), source: this));

            var title = new Label { Style = (Style)Application.Current.Resources["loginTextPrimary"] };
            title.SetBinding(Label.TextProperty, "CurrentStep.Title");

            var question = new Label { Style = (Style)Application.Current.Resources["loginTextSecondary"] };
            question.SetBinding(Label.TextProperty, "CurrentStep.Question");

            var answer = new Entry();
            // Two-way, so text typed here is written into the current FlowStep's Answer, which
            // Continue later sends.
            answer.SetBinding(Entry.TextProperty, "CurrentStep.Answer", BindingMode.TwoWay);

            var continueButton = new Button { Text = "Continue", Style = (Style)Application.Current.Resources["flowButtonLight"] };
            continueButton.SetBinding(Button.CommandProperty, "ContinueAction.Command");
            // The button shows only while DisplayContinue is true, and that starts false.
            continueButton.SetBinding(IsVisibleProperty, nameof(FlowProcessFillViewModel.DisplayContinue));

            Content = new StackLayout
            {
                Padding = new Thickness(20),
                Children = { progress, title, question, answer, continueButton }
            };
        }

        public bool ShowProgress
        {
            get { return (bool)GetValue(ShowProgressProperty); }
            set { SetValue(ShowProgressProperty, value); }
        }

        public FlowProcessFillViewModel ViewModel
        {
            get { return (FlowProcessFillViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }
    }
}
