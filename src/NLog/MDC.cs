using System;
using System.Collections;
using System.Threading;

namespace NLog 
{
	/// <summary>
	/// A thread-local structure with string keys and values.
	/// </summary>   
	/// <seealso href="http://nlog-project.org/wiki/MDC">Documentation on NLog Wiki</seealso>
	public sealed class MDC
	{
		private MDC()
		{ /* Nothing to construct, only static properties */ }

		/// <summary>
		/// Adds a new entry to the Mapped Diagnostics Context object for this thread.
		/// Since MDC entries are serialised per-thread, there is no need for locking here.
		/// </summary>
		/// <param name="item">The key portion of the entry to add.</param>
		/// <param name="value">The value portion of the entry to add.</param>
		public static void Set(string item, string value)
		{
			IDictionary dictionary = GetThreadDictionary();
			// The indexer overwrites an existing key instead of throwing like Add would. A null
			// key throws ArgumentNullException.
			dictionary[item] = value;
		}

		/// <summary>
		/// Retrieves a given item from the Mapped Dictionary Context for this thread.
		/// </summary>
		/// <param name="item">The key of the context item to retrieve.</param>
		/// <returns>The context item, or an empty string if the key text could not be matched.</returns>
		/// <remarks>While mapping contexts are thread-specific, this method returns empty strings rather than raising exceptions to match other diagnostic contexts.</remarks>
		public static string Get(string item)
		{
			IDictionary dictionary = GetThreadDictionary();
			// The Hashtable indexer returns null for a missing key, and for a key stored with a
			// null value. Both come back as an empty string, so only Contains can tell them apart.
			string output = (string) dictionary[item];

			// return empty string rather than a null reference if the key could not be matched
			if (output == null)
				return string.Empty;

			return output;
		}

		/// <summary>
		/// Determines if a given key exists in the Mapped Diagnostics Context for this thread.
		/// </summary>
		/// <param name="item">The key of the context item to search for.</param>
		/// <returns>true if the key is defined within this thread; false otherwise.</returns>
		public static bool Contains(string item)
		{
			IDictionary dictionary = GetThreadDictionary();
			return dictionary.Contains(item);
		}

		/// <summary>
		/// Removes a given key and its associated value from the Mapped Diagnostics Context.
		/// </summary>
		/// <param name="item">The key of the context item to remove.</param>
		public static void Remove(string item)
		{
			IDictionary dictionary = GetThreadDictionary();
			dictionary.Remove(item);
		}

		/// <summary>
		/// Clears all mapped diagnostics context data for this thread.
		/// </summary>
		public static void Clear()
		{
			IDictionary dictionary = GetThreadDictionary();
			dictionary.Clear();
		}

		/// <summary>
		/// Each thread has its own Hashtable in the data slot, created on first use. Every public
		/// method therefore works on a thread that never called Set, and no lock is needed.
		/// </summary>
		internal static IDictionary GetThreadDictionary()
		{
			IDictionary data = (IDictionary)Thread.GetData(_dataSlot);

			// Lazy initialise a new dictionary for this thread if the slot was empty.
			if (data == null)
			{
				data = new Hashtable();
				Thread.SetData(_dataSlot, data);
			}
			return data;
		}

		/// <summary>
		/// Thread-specific storage for mapped diagnostics context.
		/// </summary>
		private static LocalDataStoreSlot _dataSlot = Thread.AllocateDataSlot();
	}
}
