/*
 * Shift note as shown to the user, with every JSON name spelled out explicitly in camel case.
 */
using Newtonsoft.Json;
using System;

namespace NordaTia.Api.Models.ShiftNotes
{
    public class ShiftNoteApiModel
    {
        /// <summary>
        /// BusinessDate is a string here, unlike the DateTime in the message models, so it passes
        /// through unparsed.
        /// </summary>
        [JsonProperty("businessDate")]
        public string BusinessDate { get; set; }

        [JsonProperty("highImportance")]
        public bool HighImportance { get; set; }

        [JsonProperty("locationName")]
        public string LocationName { get; set; }

        [JsonProperty("messageText")]
        public string MessageText { get; set; }

        /// <summary>
        /// DateTimeOffset keeps the UTC offset that arrives in the JSON.
        /// </summary>
        [JsonProperty("sendDateTime")]
        public DateTimeOffset SendDateTime { get; set; }

        [JsonProperty("senderName")]
        public string SenderName { get; set; }

        [JsonProperty("subject")]
        public string Subject { get; set; }
    }
}
