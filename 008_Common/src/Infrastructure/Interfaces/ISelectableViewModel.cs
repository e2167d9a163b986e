/*
 * A selectable item with read-only id and text; IsSelected carries [IgnoreMap], so AutoMapper
 * skips it.
 */
using AutoMapper;

namespace Common.Infrastructure.Interfaces
{
	public interface ISelectableViewModel
	{
		long Id { get; }

		string Text { get; }

		[IgnoreMap]
		bool IsSelected { get; set; }
	}
}
