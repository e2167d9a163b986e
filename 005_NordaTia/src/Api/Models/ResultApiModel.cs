/*
 * Defines the common envelope that API responses are parsed into. It holds a success flag, server
 * messages, an unauthorized flag, per-user feature switches and the network status, and a generic
 * subclass adds a typed Data payload. Newtonsoft.Json attributes set the JSON names for
 * MessageList and UserControls and control how nulls are handled for them.
 */
using System.Collections.Generic;
using Common.Enums;
using Newtonsoft.Json;

namespace NordaTia.Api.Models
{
    /// <summary>
    /// The typed variant that the service methods request from GetApiResultAsync. Callers read Data
    /// from it and still check the inherited Success and MessageList.
    /// </summary>
    public class ResultApiModel<TData> : ResultApiModel
    {
        /// <summary>
        /// Response data
        /// </summary>
        public TData Data { get; set; }
    }

    public class ResultApiModel
    {
        /// <summary>
        /// Starts as an empty list, so callers can enumerate it without a null check.
        /// NullValueHandling.Ignore leaves out a null value when serializing. When the JSON holds
        /// null, the empty default is kept.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IList<MessageApiModel> MessageList { get; set; } = new List<MessageApiModel>();

        /// <summary>
        /// Success result show that request filfilled successfully
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Read from the JSON name userControlsDto. It stays null when the response omits that
        /// property.
        /// </summary>
        [JsonProperty("userControlsDto", NullValueHandling = NullValueHandling.Ignore)]
        public UserControls UserControls { get; set; }

        public bool IsUnauthorized { get; set; }

        public NetworkStatus NetworkStatus { get; set; }

        public class MessageApiModel
        {
            /// <summary>
            /// Code
            /// </summary>
            public string Code { get; set; }

            /// <summary>
            /// Message Data param value
            /// </summary>
            public IList<string> DataParamValueList { get; set; }

            /// <summary>
            /// Related fields
            /// </summary>
            public IList<string> Fields { get; set; }

            /// <summary>
            /// Message unique identifier
            /// </summary>
            public string Key { get; set; }

            /// <summary>
            /// Text
            /// </summary>
            public string Text { get; set; }
        }
    }

    public class UserControls
    {
        /// <summary>
        /// Every switch except PreferredTimeEnabled defaults to true. A partial userControlsDto
        /// therefore leaves any missing feature on, while PreferredTimeEnabled stays false unless
        /// the server sends it.
        /// </summary>
        public UserControls()
        {
            MessageCenterEnabled = true;
            CowokersVisible = true;
            OptOutOfNotificationEnabled = true;
            ReplyEnabled = true;
            EmployeeMsgMgrsEnabled = true;
            EmployeeShiftAcknowledgeEnabled = true;
            FeedbackEnabled = true;
        }

        [JsonProperty("messageCenterEnabled")]
        public bool MessageCenterEnabled { get; set; }

        [JsonProperty("cowokersVisible")]
        public bool CowokersVisible { get; set; }

        [JsonProperty("optOutOfNotificationEnabled")]
        public bool OptOutOfNotificationEnabled { get; set; }

        [JsonProperty("preferredTimeEnabled")]
        public bool PreferredTimeEnabled { get; set; }

        [JsonProperty("replyEnabled")]
        public bool ReplyEnabled { get; set; }

        [JsonProperty("employeeMsgMgrsEnabled")]
        public bool EmployeeMsgMgrsEnabled { get; set; }

        [JsonProperty("employeeShiftAcknowledgeEnabled")]
        public bool EmployeeShiftAcknowledgeEnabled { get; set; }


        [JsonProperty("feedbackEnabled")]
        public bool FeedbackEnabled { get; set; }
    }
}
