/*
 * Builds one FormattedString from ordered text and style pairs, adding a styled Span for each pair
 * so a single label can mix styles. An empty sequence yields a string with no spans.
 */
using Common.UI.Extensions;
using static Common.Resources.AppResources;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace NordaTia.Infrastructure.Helpers
{
    public static class StyleHelper
    {
        public static FormattedString CreateFormattedString(IEnumerable<(string text, LabelStyle style)> models)
        {
            var formattedString = new FormattedString();

            foreach (var model in models)
            {
                var span = new Span {Text = model.text};
                span.SetStyle(model.style);

                formattedString.Spans.Add(span);
            }

            return formattedString;
        }
    }
}
