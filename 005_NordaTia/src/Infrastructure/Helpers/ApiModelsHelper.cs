/*
 * Turns an API message into display text by preferring a localized label found by its code.
 */
using Common.Infrastructure;
using NordaTia.Api.Models;
using NordaTia.Resources.Multilingual;

namespace NordaTia.Infrastructure.Helpers
{
    public static class ApiModelsHelper
    {
        public static string GetErrorMessage(this ResultApiModel.MessageApiModel msg)
        {
            // Hyphens become underscores before the lookup, so code "a-b" is looked up as "a_b". A
            // null code or a missing resource falls back to the message's own Text.
            var resString = msg.Code != null ? Labels.ResourceManager.GetString(msg.Code.Replace("-", "_")) : null;
            return resString ?? msg.Text;
        }
    }
}
