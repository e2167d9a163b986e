/*
 * Builds one comma-separated formatted string of recipient names, showing unread recipients in
 * bold and read ones in regular weight.
 */
using System.Collections.Generic;
using static Common.Resources.AppResources;
using Common.UI.Extensions;
using NordaTia.Models.Message;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NordaTia.Infrastructure.Helpers
{
    public static class RecipientHelper
    {
        public static FormattedString CreateString(IEnumerable<RecipientModel> recipients, LabelStyle style)
        {
            var result = new FormattedString();

            var fontSize = style.FontSize;
            // The separator span is created once, and its text size is half the style size; for a
            // style size of 28 the comma is 14.
            var commaSpan = new Span { Text = ", ", FontSize = fontSize / 2, TextColor = style.Text };

            // A null collection yields an empty string, and the separator goes before every name
            // except the first.
            recipients?.ForEach(recipient =>
            {
                if (result.Spans.Count > 0)
                {
                    result.Spans.Add(commaSpan);
                }

                var span = new Span { Text = recipient.Name, TextColor = style.Text };

                if (Device.RuntimePlatform == Device.iOS)
                {
                    // Read recipients show regular weight and unread ones bold.
                    span.Font = recipient.IsRead ? FontType.Regular.GetFont(fontSize) : FontType.Bold.GetFont(fontSize);
                }
                else
                {
                    // Outside iOS the name uses half the style size, 14 for a style size of 28,
                    // while on iOS the full size is passed to GetFont.
                    span.FontSize = fontSize / 2;
                    span.FontAttributes = recipient.IsRead ? FontAttributes.None : FontAttributes.Bold;
                }

                result.Spans.Add(span);
            });

            return result;
        }
    }
}
