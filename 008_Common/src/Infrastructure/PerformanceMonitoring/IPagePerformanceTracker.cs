/*
 * Tracks the stages of opening a page for a given view model type; each stage returns the tracker
 * so calls chain, and OpenPageFinished returns void, ending the chain.
 */
using System;

namespace Common.Infrastructure.PerformanceMonitoring
{
	public interface IPagePerformanceTracker
	{
		IPagePerformanceTracker OpenPageStarted(Type pageViewModel);
		IPagePerformanceTracker PageOpened();
		IPagePerformanceTracker DataLoadingStarted();
		IPagePerformanceTracker LoadingDataFinished();
		void OpenPageFinished();
	}
}
