/*
 * Survey page with its navigation bar hidden; the back button and a tap both run one guarded
 * routine that pops the page on the first step and otherwise runs the view model's go-back action,
 * which is also run after any error.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Clinical6.UI.Views;
using RalveRa.ViewModels;

namespace RalveRa.Views
{
	public partial class FlowProcessSurveyPage : BaseContentPage<FlowProcessFillViewModel>
	{
		/// <summary>
		/// Set while NavigateBack awaits, so extra back presses or taps during it are ignored.
		/// </summary>
		bool _isRunning;
		public FlowProcessSurveyPage()
		{
			InitializeComponent();

			NavigationPage.SetHasNavigationBar(this, false);
			UpdateBackButton();
			ViewModel.DisplayContinue = true;
			ViewModel.PropertyChanged += ViewModel_PropertyChanged;
		}

		private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "CanQuitFlow")
			{
				this.UpdateBackButton();
			}
		}

		void HandleTapped(object sender, EventArgs e)
		{
			this.NavigateBack();

		}

		void UpdateBackButton()
		{
			NavigationPage.SetHasBackButton(this, true);
		}

		protected override  bool OnBackButtonPressed()
        {
			this.NavigateBack();
			// True marks the press handled, so Xamarin.Forms does not also pop the page.
			return true;
        }

		async void NavigateBack()
		{
			if (_isRunning) { return; }
			try { 
				_isRunning = true;
				if(ViewModel == null)
				{
					await ViewModel.GoBackAction.Run();
                }
                else if(ViewModel.CurrentStep == null)
				{
					await ViewModel.GoBackAction.Run();
				}
				else if (ViewModel.CurrentStep.IsFirstStep)
				{
					
					await ViewModel.Navigation.Pop();
				}
				else
				{
					await ViewModel.GoBackAction.Run();
				}

			}
			catch
			{
				await ViewModel.GoBackAction.Run();
			}
			finally
			{
				// Cleared in finally so a failed navigation does not block later back presses.
				_isRunning = false;
			}
		}
	}
}
