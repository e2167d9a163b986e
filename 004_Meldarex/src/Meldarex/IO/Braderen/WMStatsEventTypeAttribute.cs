/*
 * An empty .NET attribute that the Android annotation links to a Java annotation type.
 */
namespace Meldarex.IO.Braderen {

	[global::Android.Runtime.Annotation ("meldarex.io.braderen.WMStatsEventType")]
	public class WMStatsEventTypeAttribute : global::System.Attribute {
	}
}
