// Stand-in for the platform library Xamarin.Forms.Clinical6 (not served): the string markup extension
// and the two text effects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms.Clinical6.UI.MarkupExtensions
{
    // The string named ResourceName from the app's resx.
    [ContentProperty(nameof(ResourceName))]
    public class Localized : IMarkupExtension<string>
    {
        public string ResourceName { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider)
        {
            var assembly = Application.Current.GetType().Assembly;
            var resources = assembly.GetManifestResourceNames().Single(name => name.EndsWith(".resources"));
            var manager = new ResourceManager(resources.Substring(0, resources.Length - ".resources".Length), assembly);
            return manager.GetString(ResourceName) ?? throw new KeyNotFoundException("No string resource " + ResourceName);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}

namespace Xamarin.Forms.Clinical6.UI.Effects
{
    public class CenterTextEffect : RoutingEffect
    {
        public CenterTextEffect() : base("Clinical6.CenterTextEffect")
        {
        }
    }

    public class UnderlineEffect : RoutingEffect
    {
        public UnderlineEffect() : base("Clinical6.UnderlineEffect")
        {
        }
    }
}
