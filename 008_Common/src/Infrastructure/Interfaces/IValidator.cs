/*
 * Collects checks with messages; AddValidation returns IValidator so calls chain, and Validate
 * reports errors through a callback.
 */
using System;

namespace Common.Infrastructure.Interfaces
{
	public interface IValidator
	{
		IValidator AddValidation(Func<bool> validation, string message);
		bool Validate(Action<string> displayError);
	}
}
