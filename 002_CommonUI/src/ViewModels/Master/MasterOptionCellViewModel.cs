using System;
using System.Windows.Input;

namespace Common.UI.ViewModels.Master
{
	/// <summary>
	/// Master option cell view model
	/// </summary>
	public class MasterOptionCellViewModel : BaseCellViewModel
	{
		private string _text;
		private bool _isSelected;

		/// <summary>
		/// Gets or sets the text
		/// </summary>
		/// <value>The text</value>
		public string Text
		{
			get => _text;
			set => SetProperty(ref _text, value);
		}

		/// <summary>
		/// Gets or sets restoring state tag
		/// </summary>
		/// <value>The restoring state id</value>
		public string RestoringTag { get; set; }

		/// <summary>
		/// Gets or sets class id
		/// </summary>
		/// <value>Class id</value>
		public string ClassId { get; set; }

		/// <summary>
		/// Gets or sets the command
		/// </summary>
		/// <value>The command</value>
		public ICommand Command { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="MasterOptionCellViewModel"/> is sub menu
		/// </summary>
		/// <value><c>true</c> if is sub menu; otherwise, <c>false</c></value>
		public bool IsSubMenu { get; set; }

		/// <summary>
		/// Gets or sets a value that indicates if option cell needs to have visible separator line or not
		/// </summary>
		public bool IsSeparatorVisible { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="MasterOptionCellViewModel"/> is selected
		/// </summary>
		/// <value><c>true</c> if is selected; otherwise, <c>false</c></value>
		public bool IsSelected
		{
			get => _isSelected;
			set => SetProperty(ref _isSelected, value);
		}

		/// <summary>
		/// Gets or sets an action which invokes after cell tapping.
		/// </summary>
		/// <value>The tap action.</value>
		public Action TapAction { get; set; }
	}
}
