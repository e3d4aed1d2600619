// Stands in for Sfs2X.Entities.Data.SFSArray of the SmartFoxServer 2X client: list of values, numbers read back as the asked type.
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
	public class SFSArray : ISFSArray
	{
		internal readonly List<object> _items = new List<object>();

		public static SFSArray NewInstance()
		{
			return new SFSArray();
		}

		public int Count { get { return _items.Count; } }
		public int Size() { return _items.Count; }
		public bool IsNull(int index) { return _items[index] == null; }
		public object GetElementAt(int index) { return _items[index]; }

		public void AddNull() { _items.Add(null); }
		public void AddInt(int val) { _items.Add(val); }
		public void AddLong(long val) { _items.Add(val); }
		public void AddFloat(float val) { _items.Add(val); }
		public void AddDouble(double val) { _items.Add(val); }
		public void AddBool(bool val) { _items.Add(val); }
		public void AddUtfString(string val) { _items.Add(val); }
		public void AddSFSObject(ISFSObject val) { _items.Add(val); }
		public void AddSFSArray(ISFSArray val) { _items.Add(val); }

		public int GetInt(int index) { return SFSObject.ToInt(_items[index]); }
		public long GetLong(int index) { return SFSObject.ToLong(_items[index]); }
		public float GetFloat(int index) { return (float)SFSObject.ToDouble(_items[index]); }
		public double GetDouble(int index) { return SFSObject.ToDouble(_items[index]); }
		public bool GetBool(int index) { return SFSObject.ToBool(_items[index]); }
		public string GetUtfString(int index) { return _items[index] as string; }
		public ISFSObject GetSFSObject(int index) { return _items[index] as ISFSObject; }
		public ISFSArray GetSFSArray(int index) { return _items[index] as ISFSArray; }

		public string ToJson()
		{
			return SFSObject.WriteJson(this);
		}
	}
}
