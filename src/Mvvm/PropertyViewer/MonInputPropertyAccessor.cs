/*
 * Extends the base property accessor with an optional stream of commands. The notifier, getter,
 * setter and enabler go straight to the base constructor, and the command stream is only stored,
 * staying null when it is omitted.
 */
using System;
using System.Reactive;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer {
	public class MonInputPropertyAccessor<TSource, TTargetValue> : MonPropertyAccessor<TSource, TTargetValue> {
		public MonInputPropertyAccessor(Func<TSource, IObservable<Unit>> notifier, Func<TSource, TTargetValue> getSelector, Action<TSource, TTargetValue> set, IObservable<bool> enabler = null, IObservable<System.Windows.Input.ICommand> commandObservable = null) : base(notifier, getSelector, set, enabler) {
			CommandObservable = commandObservable;
		}

		public IObservable<System.Windows.Input.ICommand> CommandObservable { get; }
	}
}
