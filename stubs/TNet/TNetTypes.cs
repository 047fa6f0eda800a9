// Stand-in for TNet's list and server list types (namespace TNet).
using System.Net;

namespace TNet
{
	public class List<T>
	{
		readonly System.Collections.Generic.List<T> items = new System.Collections.Generic.List<T>();

		public int size { get { return items.Count; } }

		/// <summary>
		/// Read-only here, unlike TNet's own list, whose indexer also sets items.
		/// </summary>
		public T this[int i] { get { return items[i]; } }

		public void Add(T item) { items.Add(item); }

		public bool Remove(T item) { return items.Remove(item); }
	}

	public class ServerList
	{
		public class Entry
		{
			public IPEndPoint externalAddress;
			public IPEndPoint internalAddress;
		}

		public List<Entry> list = new List<Entry>();
	}
}
