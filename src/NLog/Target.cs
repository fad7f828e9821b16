using System;
using System.Collections;

namespace NLog
{
	/// <summary>
	/// Applies to classes only. The name is fixed at construction, and the flags can only be set as
	/// named arguments.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class TargetAttribute : Attribute
	{
		private string _name;
		private bool _ignoresLayout;
		private bool _isCompound;
		private bool _isWrapper;

		public TargetAttribute(string name)
		{
			_name = name;
		}

		public string Name
		{
			get { return _name; }
		}

		public bool IgnoresLayout
		{
			get { return _ignoresLayout; }
			set { _ignoresLayout = value; }
		}

		public bool IsWrapper
		{
			get { return _isWrapper; }
			set { _isWrapper = value; }
		}

		public bool IsCompound
		{
			get { return _isCompound; }
			set { _isCompound = value; }
		}
	}

	/// <summary>
	/// What a logger writes its events to.
	/// </summary>
	public abstract class Target
	{
		/// <summary>
		/// Writes one logging event.
		/// </summary>
		public abstract void Write(LogEventInfo logEvent);
	}

	/// <summary>
	/// A typed wrapper over CollectionBase. Every insert goes through List, so the base class's
	/// OnInsert and OnValidate hooks run for each item.
	/// </summary>
	public class TargetCollection : CollectionBase
	{
		/// <summary>
		/// Initializes a new instance of TargetCollection containing any array of 
		/// <see cref="Target"/> objects.
		/// </summary>
		/// <param name="items">
		/// A array of <see cref="Target"/> objects with which to intialize the collection
		/// </param>
		public TargetCollection(Target[] items)
		{
			this.AddRange(items);
		}

		/// <summary>
		/// Initializes a new instance of TargetCollection based on another TargetCollection.
		/// </summary>
		/// <param name="items">
		/// A <see cref="TargetCollection"/> from which the contents are copied
		/// </param>
		public TargetCollection(TargetCollection items)
		{
			this.AddRange(items);
		}
		/// <summary>
		/// Initializes a new instance of TargetCollection.
		/// </summary>
		public TargetCollection()
		{
		}
		/// <summary>
		/// Copies the elements of an array to the end of the TargetCollection.
		/// </summary>
		/// <param name="items">
		/// An array of type <see cref="Target"/> Objects containing the elements to be added to the collection.
		/// </param>
		public virtual void AddRange(Target[] items)
		{
			// A null array fails at the foreach, before anything is added. Items are appended in
			// array order.
			foreach (Target te in items)
			{
				this.List.Add(te);
			}
		}

		/// <summary>
		/// Copies the elements of another TargetCollection to the end of the TargetCollection.
		/// </summary>
		/// <param name="items">
		/// A <see cref="TargetCollection"/> containing the elements to be added to the collection.
		/// </param>
		public virtual void AddRange(TargetCollection items)
		{
			// The source is enumerated while this list grows, so passing this collection to itself
			// throws once the first item is added.
			foreach (Target te in items)
			{
				this.List.Add(te);
			}
		}

		/// <summary>
		/// Adds a <see cref="Target"/> with the specified value to the 
		/// <see cref="TargetCollection"/> .
		/// </summary>
		/// <param name="value">The <see cref="Target"/> to add.</param>
		public virtual void Add(Target value)
		{
			List.Add(value);
		}

		/// <summary>
		/// Determines whether a <see cref="Target"/> is in the TargetCollection.
		/// </summary>
		/// <param name="value">The <see cref="Target"/> to locate in the TargetCollection.</param>
		public virtual bool Contains(Target value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Retrieves the index of a specified <see cref="Target"/> object in the 
		/// TargetCollection.
		/// </summary>
		/// <param name="value">The <see cref="Target"/> to locate in the TargetCollection.</param>
		public virtual int IndexOf(Target value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Inserts a <see cref="Target"/> into the TargetCollection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index where <paramref name="value"/> should be inserted.</param>
		/// <param name="value">The <see cref="Target"/> to insert.</param>
		public virtual void Insert(int index, Target value)
		{
			List.Insert(index, value);
		}

		/// <summary>
		/// Gets or sets the <see cref="Target"/> at the given index in the 
		/// TargetCollection.
		/// </summary>
		public virtual Target this[int index]
		{
			// The cast throws InvalidCastException if a non-Target element reached the list
			// through the untyped IList interface.
			get { return (Target)List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// Removes the first occurrence of a specific <see cref="Target"/> from the 
		/// TargetCollection.
		/// </summary>
		/// <param name="value">The <see cref="Target"/> to remove from the TargetCollection.</param>
		public virtual void Remove(Target value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// Returns an enumerator that can iterate through the TargetCollection.
		/// </summary>
		/// <returns><see cref="Enumerator"/></returns>
		public virtual new Enumerator GetEnumerator()
		{
			// Because 'new' hides the base method, foreach over a TargetCollection variable yields
			// Target directly, while code holding it as IEnumerable or CollectionBase gets the
			// untyped base enumerator.
			return new Enumerator(this);
		}

		/// <summary>
		/// Type-specific enumeration class, used by TargetCollection.GetEnumerator.
		/// </summary>
		public class Enumerator : IEnumerator
		{
			private IEnumerator wrapped;

			public Enumerator(TargetCollection collection)
			{
				// The cast to CollectionBase calls the base enumerator; without it this would call
				// the hiding GetEnumerator, which builds a new Enumerator, and recurse until the
				// stack overflows.
				this.wrapped = ((CollectionBase)collection).GetEnumerator();
			}

			public Target Current
			{
				get { return (Target)(wrapped.Current); }
			}

			/// <summary>
			/// The untyped Current also casts, so a non-Target element fails here just as it does
			/// in the typed property.
			/// </summary>
			object IEnumerator.Current
			{
				get { return (Target)(wrapped.Current); }
			}

			public bool MoveNext()
			{
				return wrapped.MoveNext();
			}

			public void Reset()
			{
				wrapped.Reset();
			}
		}
	}
}
