/*
 * Measures page-opening and data-loading times and reports them, along with single one-off
 * metrics, as performance events to AnalyticsService. The nested PagePerformanceTracker shares one
 * stopwatch across OpenPageStarted, PageOpened, DataLoadingStarted, LoadingDataFinished and
 * OpenPageFinished, which are meant to be called in that order. The last of these hands both times
 * to the outer tracker, which turns the metrics into a name-to-value property dictionary. Steps
 * called before OpenPageStarted do nothing.
 */
using Common.Analytics;
using Common.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Common.Extensions;
using Xamarin.Forms;

namespace Common.Infrastructure.PerformanceMonitoring
{
    public class PerformanceTracker : IPerformanceTracker
    {
        #region Constructors

        public PerformanceTracker()
        {
            PageTracker = new PagePerformanceTracker(this);

            // AnalyticsService comes from the Xamarin.Forms DependencyService, so it must be
            // registered there before this constructor runs.
            AnalyticsService = DependencyService.Get<AnalyticsService>();
        }

        #endregion
        #region IPerformanceTracker Members

        /// <inheritdoc />
        public IPagePerformanceTracker PageTracker { get; }

        /// <inheritdoc />
        public void Track<TPerformanceMetric>(long value)
            where TPerformanceMetric : PerformanceMetric
        {
            // The metric type needs a public parameterless constructor.
            var metric = Activator.CreateInstance<TPerformanceMetric>();
            metric.Value = value;
            SendPerformanceEvent("Performance", new PerformanceMetric[] { metric });
        }
        #endregion
        #region Private fields

        protected AnalyticsService AnalyticsService { get; }

        #endregion

        #region Methods

        /// <summary>
        /// The page name becomes part of the event name, so a page named Login is sent as
        /// "PagePerformance_Login".
        /// </summary>
        private void SendPageMetrics(string pageName, IList<PerformanceMetric> pageMetrics) => SendPerformanceEvent($"PagePerformance_{pageName}", pageMetrics);

        private void SendPerformanceEvent(string name, IList<PerformanceMetric> metrics)
        {
            // ToDictionary throws if two metrics share a Name. ApproximateValue, not Value, is
            // sent, formatted with the invariant culture so the text does not change with the
            // user's language.
            var performanceEvent = new PerformanceEvent
            {
                Name = name,
                Properties = metrics.ToDictionary(m => m.Name, m => m.ApproximateValue.ToString(CultureInfo.InvariantCulture))
            };

            AnalyticsService.TrackPerformanceEvent(performanceEvent);
        }

        #endregion

        internal class PagePerformanceTracker : IPagePerformanceTracker
        {
            private readonly PerformanceTracker _performanceTracker;

            /// <summary>
            /// Started in OpenPageStarted and restarted after the page opens and when loading
            /// starts, so each recorded time covers only its own stage.
            /// </summary>
            private Stopwatch _stopwatch;

            /// <summary>
            /// A non-null value means a measurement is running, and it supplies the page name when
            /// results are sent.
            /// </summary>
            private Type _pageViewModel;

            #region Constructors

            public PagePerformanceTracker(PerformanceTracker performanceTracker)
            {
                _performanceTracker = performanceTracker;
            }

            #endregion
            #region IPagePerformanceTracker Members

            /// <inheritdoc />
            public long PageOpeningTime { get; private set; }

            /// <inheritdoc />
            public long DataLoadingTime { get; private set; }

            private bool PagePerformanceTrackingStarted => _pageViewModel != null;

            /// <inheritdoc />
            public IPagePerformanceTracker OpenPageStarted(Type pageViewModel)
            {
                // Calling this again mid-measurement drops the earlier start and begins a new
                // measurement for the new view model.
                _pageViewModel = pageViewModel;
                _stopwatch = Stopwatch.StartNew();

                return this;
            }

            /// <inheritdoc />
            public IPagePerformanceTracker PageOpened()
            {
                if (PagePerformanceTrackingStarted)
                {
                    PageOpeningTime = _stopwatch.ElapsedMilliseconds;
                    // Because of this restart, DataLoadingTime counts from page open even if
                    // DataLoadingStarted is never called.
                    _stopwatch.Restart();
                }

                return this;
            }

            /// <inheritdoc />
            public IPagePerformanceTracker DataLoadingStarted()
            {
                if (PagePerformanceTrackingStarted)
                {
                    _stopwatch.Restart();
                }

                return this;
            }

            /// <inheritdoc />
            public IPagePerformanceTracker LoadingDataFinished()
            {
                if (PagePerformanceTrackingStarted)
                {
                    // The stopwatch keeps running; only OpenPageFinished clears it.
                    DataLoadingTime = _stopwatch.ElapsedMilliseconds;
                }

                return this;
            }

            /// <inheritdoc />
            public void OpenPageFinished()
            {
                if (PagePerformanceTrackingStarted)
                {
                    var pageName = _pageViewModel?.GetPageName();

                    // A view model that yields no usable name is reported as "UnnamedPage".
                    pageName = string.IsNullOrWhiteSpace(pageName)
                        ? "UnnamedPage"
                        : pageName;

                    var pageMetrics = new PerformanceMetric[]
                    {
                        new PageOpeningMetric {Value = PageOpeningTime },
                        new DataLoadingMetric {Value = DataLoadingTime }
                    };

                    _performanceTracker.SendPageMetrics(pageName, pageMetrics);

                    // Clearing both fields ends the measurement, so later steps are ignored until
                    // the next OpenPageStarted. PageOpeningTime and DataLoadingTime are not reset
                    // and keep their last values.
                    _stopwatch = null;
                    _pageViewModel = null;
                }
            }

            #endregion
        }
    }
}
