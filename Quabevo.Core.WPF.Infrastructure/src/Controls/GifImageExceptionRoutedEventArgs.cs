using System;
using System.Windows;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
	/// <summary>
	/// An exception that occurs whilst loading a GIF.
	/// </summary>
	public class GifImageExceptionRoutedEventArgs : RoutedEventArgs
	{
		/// <summary>
		/// Null unless the code raising the event assigns it after construction.
		/// </summary>
		public Exception ErrorException;

		public GifImageExceptionRoutedEventArgs(RoutedEvent routedEvent, object obj) : base(routedEvent, obj)
		{
		}
	}
}
