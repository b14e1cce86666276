/*
 * Holds an optional observable of enabled state; Default has none, and Dispose does nothing here
 * but can be overridden.
 */
using System;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model
{
	public class MonPropertyViewerControlModel : IDisposable
	{
		public IObservable<bool>? Enabler { get; }
		public static readonly MonPropertyViewerControlModel Default = new(null);

		public MonPropertyViewerControlModel(IObservable<bool>? enabler)
		{
			Enabler = enabler;
		}

		public virtual void Dispose()
		{ }
	}
}
