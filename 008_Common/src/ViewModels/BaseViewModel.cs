/*
 * Implements property change notification for view models. SetProperty stores a value and raises
 * PropertyChanged only when the value differs, using the calling property's name.
 */
using AutoMapper;
using Common.Enums;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Common.ViewModels
{
	public class BaseViewModel : INotifyPropertyChanged
	{
		private PageOrientation _orientation;

		/// <summary>
		/// IgnoreMap keeps AutoMapper from mapping this property.
		/// </summary>
		[IgnoreMap]
		public PageOrientation Orientation
		{
			get => _orientation;
			// Raises PropertyChanged on every set, even when the value is unchanged, unlike
			// SetProperty.
			set
			{
				_orientation = value;
				OnPropertyChanged(nameof(Orientation));
			}
		}

		public virtual string PageName => string.Empty;

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Compares with the default equality comparer for T, so setting 5 over 5 returns false and
		/// raises nothing.
		/// </summary>
		protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			if (!EqualityComparer<T>.Default.Equals(field, value))
			{
				field = value;
				OnPropertyChanged(propertyName);
				return true;
			}
			return false;
		}
	}
}
