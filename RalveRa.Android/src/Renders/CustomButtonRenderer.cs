/*
 * Replaces the Android renderer for every Xamarin.Forms Button and recolors its text from app
 * resources. This happens when the native control is created and whenever IsEnabled or
 * BackgroundColor changes. The enabled state picks the base text color, and the background checks
 * that follow can override it.
 */
using System.ComponentModel;
using Android.Content;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Clinical6.Core.Helpers;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Xamarin.Forms.Button), typeof(RalveRa.Android.Renders.CustomButtonRenderer))]

namespace RalveRa.Android.Renders
{
	public class CustomButtonRenderer : ButtonRenderer
	{
		public CustomButtonRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> args)
		{
			base.OnElementChanged(args);

			if (Control != null)
			{
				SetColors();
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			base.OnElementPropertyChanged(sender, args);

			if (args.PropertyName == "IsEnabled")
			{
				SetColors();
			}
			else if (args.PropertyName == "BackgroundColor")
			{
				SetColors(true);
			}
		}

		private void SetColors(bool checkBackgroundColor = false)
		{
			if (Element == null) return;

			var disabledTextColor = AppHelpers.GetResource<Color>("DisabledTextColor").ToAndroid();
			var enabledTextColor = AppHelpers.GetResource<Color>("ButtonLightText").ToAndroid();
			// Later assignments win. A white background replaces this with the back-item color,
			// and a background equal to the DisabledColor resource forces the disabled text color
			// even on an enabled button.
			Control.SetTextColor(Element.IsEnabled ? enabledTextColor : disabledTextColor);

			if (Element.BackgroundColor == Color.White)
			{
				var color = AppHelpers.GetResource<Color>("NavigationColorBackItem").ToAndroid();
				Control.SetTextColor(color);
			}

			if (Element.BackgroundColor == AppHelpers.GetResource<Color>("DisabledColor"))
			{
				Control.SetTextColor(disabledTextColor);
			}						
		}
	}
}
