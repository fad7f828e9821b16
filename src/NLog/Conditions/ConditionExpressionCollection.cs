namespace NLog.Conditions
{
	using System;
	using System.Collections;

	/// <summary>
	/// List of configured event filters.
	/// </summary>
	internal class ConditionExpressionCollection: CollectionBase
	{
		/// <summary>
		/// Initializes a new empty instance of the FilterCollection class.
		/// </summary>
		public ConditionExpressionCollection()
		{
		}

		/// <summary>
		/// Initializes a new instance of the FilterCollection class containing elements copied from an array.
		/// </summary>
		/// <param name="items">The array whose elements are to be added to the new FilterCollection.</param>
		public ConditionExpressionCollection(ConditionExpression[] items)
		{
			// A null array makes the foreach throw NullReferenceException. Items are appended in
			// array order.
			AddRange(items);
		}

		/// <summary>
		/// Initializes a new instance of the FilterCollection class containing elements copied from another instance of FilterCollection
		/// </summary>
		/// <param name="items">The FilterCollection whose elements are to be added to the new FilterCollection.</param>
		public ConditionExpressionCollection(ConditionExpressionCollection items)
		{
			AddRange(items);
		}

		/// <summary>
		/// Add elements of an array to the end of the FilterCollection.
		/// </summary>
		/// <param name="items">The array whose elements are to be added to the end of the FilterCollection.</param>
		public virtual void AddRange(ConditionExpression[] items)
		{
			foreach (ConditionExpression item in items)
			{
				List.Add(item);
			}
		}

		/// <summary>
		/// Add elements of an another FilterCollection to the end of the current one.
		/// </summary>
		/// <param name="items">The FilterCollection whose elements are to be added to the end of the current FilterCollection.</param>
		public virtual void AddRange(ConditionExpressionCollection items)
		{
			// Passing this same collection changes the list while it is being enumerated, so the
			// wrapped enumerator throws InvalidOperationException.
			foreach (ConditionExpression item in items)
			{
				List.Add(item);
			}
		}

		/// <summary>
		/// Add an ConditionExpression to the end of the FilterCollection.
		/// </summary>
		public virtual void Add(ConditionExpression value)
		{
			// Adding through List rather than InnerList runs CollectionBase's OnValidate, which
			// rejects null with ArgumentNullException.
			List.Add(value);
		}

		/// <summary>
		/// Check if FilterCollection contains a specific ConditionExpression
		/// </summary>
		/// <param name="value">The ConditionExpression object to locate. The value cannot be null.</param>
		/// <returns>true if the FilterCollection contains the specified ConditionExpression; otherwise, false.</returns>
		public virtual bool Contains(ConditionExpression value)
		{
			// Matching uses Equals. The expression classes here don't override it, so this
			// compares references.
			return List.Contains(value);
		}

		/// <summary>
		/// Search for the index of a specific ConditionExpression.
		/// </summary>
		/// <param name="value">The ConditionExpression object to locate. The value cannot be null.</param>
		/// <returns>The index of the value parameter if found in the filters list; otherwise, -1.</returns>
		public virtual int IndexOf(ConditionExpression value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Insert a ConditionExpression into the FilterCollection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index where the ConditionExpression object should be inserted.</param>
		/// <param name="value">The ConditionExpression object to insert. The value cannot be null.</param>
		public virtual void Insert(int index, ConditionExpression value)
		{
			// Index may equal Count, which appends. Any index outside 0..Count throws
			// ArgumentOutOfRangeException.
			List.Insert(index, value);
		}

		/// <summary>
		/// Gets or sets a ConditionExpression object the list.
		/// Cannot set to null.
		/// </summary>
		public virtual ConditionExpression this[int index]
		{
			get { return (ConditionExpression) List[index]; } 
			set { List[index] = value; }
		}

		/// <summary>
		/// Remove a specific ConditionExpression object from the FilterCollection
		/// </summary>
		/// <param name="value">The ConditionExpression object to remove from the FilterCollection. The value cannot be null.</param>
		public virtual void Remove(ConditionExpression value)
		{
			// Only the first match is removed. CollectionBase throws ArgumentException when the
			// value is not in the list.
			List.Remove(value);
		}

		/// <summary>
		/// Returns an enumerator that can iterate through the FilterCollection.
		/// </summary>
		public new virtual Enumerator GetEnumerator()
		{
			// This hides CollectionBase.GetEnumerator so that foreach over this type yields typed
			// ConditionExpression items.
			return new Enumerator(this);
		}
		/// <summary>
		/// Supports simple iteration over a FilterCollection.
		/// </summary>
		public class Enumerator : System.Collections.IEnumerator
		{
			private System.Collections.IEnumerator wrapped;

			/// <summary>
			/// Initializes a new instance of the FilterCollection.Enumerator class.
			/// </summary>
			public Enumerator(ConditionExpressionCollection collection)
			{
				// The cast selects the base enumerator. Calling GetEnumerator on the collection
				// itself would reach the method above and keep constructing Enumerators.
				this.wrapped = ((System.Collections.CollectionBase)collection).GetEnumerator();
			}

			/// <summary>
			/// Gets the current element in the collection.
			/// </summary>
			public ConditionExpression Current
			{
				get { return (ConditionExpression) (wrapped.Current); }
			}

			object System.Collections.IEnumerator.Current
			{
				get { return (ConditionExpression) (wrapped.Current); }
			}

			/// <summary>
			/// Advances the enumerator to the next element of the collection.
			/// </summary>
			/// <returns>
			/// true if the enumerator was successfully advanced to the next element; 
			/// false if the enumerator has passed the end of the collection.
			/// </returns>
			/// <exception cref="InvalidOperationException">The collection was modified after the enumerator was created. </exception>
			public bool MoveNext()
			{
				return wrapped.MoveNext();
			}

			/// <summary>
			/// Sets the enumerator to its initial position, which is before the first element in the collection.
			/// </summary>
			/// <exception cref="InvalidOperationException">The collection was modified after the enumerator was created.</exception>
			public void Reset()
			{
				wrapped.Reset();
			}
		}
	}
}
