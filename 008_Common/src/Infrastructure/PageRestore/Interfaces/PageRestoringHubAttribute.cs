using System;

namespace Common.Infrastructure.PageRestore.Interfaces
{
	/// <summary>
	/// Names the hub that a page reached from a list belongs to when its stack is restored.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class PageRestoringHubAttribute : Attribute
	{
		public PageRestoringHubAttribute(Type hubType) => HubType = hubType;

		public Type HubType { get; }
	}

	/// <summary>
	/// The hub shared by the pages that restore through the common page stack.
	/// </summary>
	public class CommonPageRestoringHub
	{
	}
}
