/*
 * Builds analytics events that capture the server URL, current location and signed-in user id when
 * each one is constructed, and turns them into string property maps for reporting. The base class
 * holds this shared context and the dictionary conversion. Each subclass fixes the event name and
 * may change which value GetLabel returns. AnalyticsPageAttribute gives page classes a name for
 * analytics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Common.Api.Abstract;
using Common.Infrastructure;
using Common.Infrastructure.DataServices.Interfaces;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Common.Analytics
{
    public class AnalyticsEvent
    {
        /// <summary>
        /// Excluded from JSON, so the event name never appears among the properties GetProperties
        /// returns.
        /// </summary>
        [JsonIgnore]
        public string Name { get; }

        public string ServerUrl { get; set; }

        public string LocationName { get; set; }

        public string UserId { get; set; }

        /// <summary>
        /// Resolved from the Autofac container on every access; with no signed-in user, UserId
        /// stays null.
        /// </summary>
        private static Models.UserModel CurrentUser => IoC.Container.Resolve<ILoginService>().CurrentUser;

        /// <summary>
        /// Protected, so events are created only through subclasses, which supply the name.
        /// </summary>
        protected AnalyticsEvent(string name)
        {
            Name = name;
            ServerUrl = BaseApiService.ServerUrl;
            LocationName = BaseAppSettings.Instance.CurrentLocation.Value;
            UserId = CurrentUser?.UserId.ToString();
        }

        public Dictionary<string, string> GetProperties()
        {
            // A JSON round trip collects every serializable public property as string pairs,
            // including subclass properties such as BarcodeFormat.
            var json = JsonConvert.SerializeObject(this);
            var properties = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
            // Keys are copied into a list first, because removing entries while enumerating the
            // dictionary would throw; null, empty and whitespace values are all dropped.
            var nulls = properties.Where(p => string.IsNullOrWhiteSpace(p.Value)).Select(p => p.Key).ToList();
            nulls.ForEach(p => properties.Remove(p));
            return properties;
        }

        public virtual string GetLabel() => UserId;

        public virtual long GetValue() => 0;
    }

    public class LogInEvent : AnalyticsEvent
    {
        /// <summary>
        /// Produces "LogIn" on success and "LogInFailed" otherwise.
        /// </summary>
        public LogInEvent(bool isSuccess) : base("LogIn" + (isSuccess ? string.Empty : "Failed"))
        {
        }
    }

    public class ZenvaVoUrlChangedEvent : AnalyticsEvent
    {
        public ZenvaVoUrlChangedEvent() : base("ZenvaVoUrlChanged")
        {
        }

        public override string GetLabel() => ServerUrl;
    }

    public class LocationEvent : AnalyticsEvent
    {
        public LocationEvent() : base("Location")
        {
        }

        public override string GetLabel() => LocationName;
    }

    public class MemoryWarningEvent : AnalyticsEvent
    {
        public MemoryWarningEvent() : base("MemoryWarning")
        {
        }
    }

    public class ButtonPressedEvent : AnalyticsEvent
    {
        /// <summary>
        /// For example, "Save" gives the event name "SaveButtonPressed".
        /// </summary>
        public ButtonPressedEvent(string name) : base(name + "ButtonPressed")
        {
        }
    }

    public class ScanEvent : AnalyticsEvent
    {
        public string BarcodeFormat { get; }

        public ScanEvent(string barcodeFormat) : base("Scan")
        {
            BarcodeFormat = barcodeFormat;
        }

        public override string GetLabel() => BarcodeFormat;
    }

    public class TakePhotoEvent : AnalyticsEvent
    {
        public TakePhotoEvent() : base("TakePhoto")
        {
        }
    }

    public class TemperatureDeviceUsedEvent : AnalyticsEvent
    {
        public TemperatureDeviceUsedEvent() : base("TemperatureDeviceUsed")
        {
        }
    }

    /// <summary>
    /// Not inherited, so a subclass of a tagged page has no name unless it is tagged itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class AnalyticsPageAttribute : Attribute
    {
        public string Name { get; }

        public AnalyticsPageAttribute(string name)
        {
            Name = name;
        }
    }
}
