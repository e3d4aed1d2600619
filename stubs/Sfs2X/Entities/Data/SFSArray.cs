// Stands in for Sfs2X.Entities.Data.SFSArray of the SmartFoxServer 2X client: a list of objects (one read from JSON may hold numbers, read back by SFSObject's typed array getters).
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
	public class SFSArray : ISFSArray
	{
		internal readonly List<object> _items = new List<object>();

		public int Count { get { return _items.Count; } }
		public int Size() { return _items.Count; }

		public void AddSFSObject(ISFSObject val) { _items.Add(val); }

		public ISFSObject GetSFSObject(int index) { return _items[index] as ISFSObject; }
	}
}
