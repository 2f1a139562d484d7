/*
 * Walks the user through one task's survey. Init copies the task's steps, Continue moves
 * CurrentStep forward and GoBack moves it back, and each move re-raises Progress and CanQuitFlow
 * for bound views. Answers land in the copied steps through the page's two-way binding. Continue
 * on the last step posts every answer, keyed by step Id, under the flow title and then pops the
 * page. GoBack on the first step pops the page instead.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Clinical6SDK;
using RalveRa.Models;
using Xamarin.Forms.Clinical6.Core;
using Xamarin.Forms.Clinical6.Core.Helpers;
using Xamarin.Forms.Clinical6.Core.Services;
using Xamarin.Forms.Clinical6.Core.ViewModels;

namespace RalveRa.ViewModels
{
    // Runs a task's survey one step at a time; after the last step its answers go to the server.
    public class FlowProcessFillViewModel : BaseViewModel
    {
        IList<FlowStep> _steps = new List<FlowStep>();
        string _flowTitle;
        FlowStep _currentStep;
        bool _displayContinue;

        public FlowProcessFillViewModel()
        {
            GoBackAction = new ViewModelAction(GoBack);
            ContinueAction = new ViewModelAction(Continue);
        }

        public override void Init(object parameter)
        {
            var task = (FlowTask)parameter;
            FlowTitle = task.Name;
            // Steps are copied, so answers never reach the FlowTask in the task list. Only the
            // copy at index 0 is marked IsFirstStep, and each Answer starts null.
            _steps = task.Steps.Select((step, index) => new FlowStep
            {
                Id = step.Id,
                Title = step.Title,
                Question = step.Question,
                IsFirstStep = index == 0
            }).ToList();
            // With no steps CurrentStep is null, which makes CanQuitFlow true.
            CurrentStep = _steps.FirstOrDefault();
        }

        public string FlowTitle
        {
            get { return _flowTitle; }
            set { SetProperty(ref _flowTitle, value); }
        }

        public FlowStep CurrentStep
        {
            get { return _currentStep; }
            set
            {
                // CanQuitFlow and Progress are computed from CurrentStep, so they are raised by
                // hand after each move.
                SetProperty(ref _currentStep, value);
                OnPropertyChanged(nameof(CanQuitFlow));
                OnPropertyChanged(nameof(Progress));
            }
        }

        public bool CanQuitFlow => CurrentStep == null || CurrentStep.IsFirstStep;

        public bool DisplayContinue
        {
            get { return _displayContinue; }
            set { SetProperty(ref _displayContinue, value); }
        }

        /// <summary>
        /// IndexOf matches by reference: the second of three steps gives "Step 2 of 3", and an
        /// empty list gives "Step 0 of 0".
        /// </summary>
        public string Progress => $"Step {_steps.IndexOf(CurrentStep) + 1} of {_steps.Count}";

        public ViewModelAction GoBackAction { get; }

        public ViewModelAction ContinueAction { get; }

        async Task GoBack()
        {
            var index = _steps.IndexOf(CurrentStep);
            // On the first step (index 0), or with no current step (index -1), the page is popped
            // instead.
            if (index > 0)
                CurrentStep = _steps[index - 1];
            else
                await Navigation.Pop();
        }

        async Task Continue()
        {
            var index = _steps.IndexOf(CurrentStep);
            // Any step but the last only advances, for example from index 1 of 3 to index 2. With
            // no steps, -1 is not below -1, so an empty answer set is sent.
            if (index < _steps.Count - 1)
            {
                CurrentStep = _steps[index + 1];
                return;
            }

            // A client is built for this one request from the configured API root and the cached
            // auth token.
            var clinical6 = new Clinical6Instance
            {
                BaseUrl = EnvironmentConfig.ApiRoot,
                AuthToken = await CacheExtensions.GetAuthToken(new CacheService())
            };
            // ToDictionary throws on two steps with the same Id or on a null Id, and unanswered
            // steps go as null. If the request throws, the page is not popped.
            await clinical6.SaveFlowAnswers(FlowTitle, _steps.ToDictionary(step => step.Id, step => step.Answer));
            await Navigation.Pop();
        }
    }
}
