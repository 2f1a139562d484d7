// Stand-in for FFImageLoading (not served): its cached image, shown as a plain Forms image.
namespace FFImageLoading.Forms
{
    public class CachedImage : Xamarin.Forms.Image
    {
    }
}
