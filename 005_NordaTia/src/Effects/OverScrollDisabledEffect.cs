/*
 * Xamarin.Forms effect resolved on each platform through the id NordaTia.OverScrollDisabledEffect.
 */
using Xamarin.Forms;

namespace NordaTia.Effects
{
    public class OverScrollDisabledEffect : RoutingEffect
    {
        public OverScrollDisabledEffect() : base("NordaTia.OverScrollDisabledEffect")
        {
        }
    }
}
