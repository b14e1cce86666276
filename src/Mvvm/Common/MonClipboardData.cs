/*
 * Holds one clipboard payload for a container in one of two forms: a list of items, or a span
 * given by a start index, a count and a stamp checker. The constructor used picks the form. Only
 * the span constructor sets Index, which otherwise stays at -1, so IsSpan tells the forms apart.
 * Count then reads from the matching source.
 */
using System;
using System.Collections.Generic;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
	public class MonClipboardData<TContainer, TItem>
	{
		private readonly int _count;

		public MonClipboardData(TContainer containerPath, IList<TItem> data, MonClipboardOperation operation, IDictionary<string,object> bag)
		{
			ContainerPath = containerPath ?? throw new ArgumentNullException(nameof(containerPath));
			// A null list becomes an empty array, so Count in list form returns 0 instead of
			// throwing.
			Data = data ?? (IList<TItem>) Array.Empty<TItem>();
			Operation = operation;
			Bag = bag ?? new Dictionary<string, object>();
		}

		public MonClipboardData(TContainer containerPath, int index, int count, MonObjectStamp checker, MonClipboardOperation operation, IDictionary<string, object> bag)
		{
			if (containerPath == null)
				throw new ArgumentNullException(nameof(containerPath));
			if (index < 0)
				throw new ArgumentOutOfRangeException(nameof(index));
			if (count < 1)
				throw new ArgumentOutOfRangeException(nameof(count));
			_count = count;
			ContainerPath = containerPath;
			Index = index;
			Checker = checker ?? throw new ArgumentNullException(nameof(checker));
			Operation = operation;
			Bag = bag ?? new Dictionary<string, object>();
		}

		public TContainer ContainerPath { get; }

		/// <summary>
		/// -1 marks list form. The span constructor rejects negative indexes, so any value of 0 or
		/// more means span form, in which Data stays null.
		/// </summary>
		public int Index { get; } = -1;

		public IList<TItem> Data { get; private set; }

		public MonClipboardOperation Operation { get; private set; }

		public IDictionary<string,object> Bag { get; private set; }

		public MonObjectStamp Checker { get; }

		public bool IsSpan => Index > -1;

		public int Count => IsSpan ? _count : Data.Count;
	}
}
