/*
 * Routed event arguments that carry a DataRoutedType value alongside the standard WPF routing
 * data.
 */
using System.Windows;
namespace Quabevo.Data.Service
{
	public class DataRoutedEventArgs : RoutedEventArgs
	{
		private DataRoutedType dataRoutedType;

		public DataRoutedType DataRoutedType
		{
			get
			{
				return this.dataRoutedType;
			}
			set
			{
				this.dataRoutedType = value;
			}
		}

		public DataRoutedEventArgs()
		{
		}
	}
}
