using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Sfs2X.Entities.Data;
using Xunit;

// Every packet writes its members under the keys its reading constructor uses, in the
// JSON format the servers and the client share.
public class PacketTests
{
	static ISFSObject Wire(ApiBase p)
	{
		return SFSObject.NewFromJsonData(p.toJson());
	}

	// Every packet class: members filled with distinct values, sent, and read back by its own
	// reading constructor must come back equal.
	[Fact]
	public void EveryPacketReadsBackWhatItWrites()
	{
		Type[] types = typeof(ApiBase).Assembly.GetTypes()
			.Where(t => t.IsSubclassOf(typeof(ApiBase)) && !t.IsAbstract).ToArray();
		Assert.True(types.Length > 100);
		List<string> bad = new List<string>();
		foreach (Type t in types)
		{
			int n = 0;
			ApiBase sent = Fill(t, ref n);
			ConstructorInfo ctor = t.GetConstructor(new[] { typeof(ISFSObject) });
			Assert.True(ctor != null, t.Name);
			ApiBase read = (ApiBase)ctor.Invoke(new object[] { Wire(sent) });
			Same(sent, read, t.Name, bad);
		}
		Assert.Empty(bad);
	}

	static ApiBase Fill(Type t, ref int n)
	{
		ApiBase p = (ApiBase)Activator.CreateInstance(t);
		foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
			f.SetValue(p, Value(f.FieldType, ref n));
		return p;
	}

	static object Value(Type ft, ref int n)
	{
		n++;
		if (ft == typeof(int)) return n;
		if (ft == typeof(long)) return 10000000000L + n;
		if (ft == typeof(float)) return n + 0.5f;
		if (ft == typeof(bool)) return true;
		if (ft == typeof(string)) return "v" + n;
		if (ft.IsArray)
		{
			Array a = Array.CreateInstance(ft.GetElementType(), 2);
			a.SetValue(Value(ft.GetElementType(), ref n), 0);
			a.SetValue(Value(ft.GetElementType(), ref n), 1);
			return a;
		}
		if (typeof(ApiBase).IsAssignableFrom(ft)) return Fill(ft, ref n);
		IList list = (IList)Activator.CreateInstance(ft);
		list.Add(Value(ft.GetGenericArguments()[0], ref n));
		return list;
	}

	static void Same(object a, object b, string where, List<string> bad)
	{
		if (a is ApiBase && b != null)
		{
			foreach (FieldInfo f in a.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				Same(f.GetValue(a), f.GetValue(b), where + "." + f.Name, bad);
		}
		else if (a is IList && b != null && ((IList)a).Count == ((IList)b).Count)
		{
			IList la = (IList)a, lb = (IList)b;
			for (int i = 0; i < la.Count; i++)
				Same(la[i], lb[i], where + "[" + i + "]", bad);
		}
		else if (!Equals(a, b))
			bad.Add(where + ": " + a + " != " + b);
	}

	[Fact]
	public void KeysLeftOutReadAsNullZeroOrEmpty_AndAnEmptyListGoesOutAsAnArray()
	{
		Api.AuthVersionResponse res = new Api.AuthVersionResponse(SFSObject.NewFromJsonData("{\"sfs_port\":9933}"));
		Assert.Null(res.maintenance_msg);
		Assert.Equal(0L, res.email_signup_bonus);
		Assert.Empty(res.assetCodes);

		// Each list is read on its own; sent again, the missing one goes out as an empty array.
		Api.RoomListResponse rooms = new Api.RoomListResponse(SFSObject.NewFromJsonData("{\"ringtables\":[{\"a\":1}]}"));
		Assert.Single(rooms.ringtables);
		Assert.Empty(rooms.sitngoes);
		Assert.Equal(0, Wire(rooms).GetSFSArray("sitngoes").Count);
	}

	[Fact]
	public void NullsAreSentAsNullsAndEmptiesStayEmpty()
	{
		Api.EtcPushkeysResponse res = new Api.EtcPushkeysResponse();
		res.result_code = null;
		res.filterkey = "";
		res.keys = null;
		ISFSObject obj = Wire(res);
		Assert.True(obj.ContainsKey("result_code") && obj.IsNull("result_code"));
		Assert.True(obj.ContainsKey("keys") && obj.IsNull("keys"));
		Api.EtcPushkeysResponse back = new Api.EtcPushkeysResponse(obj);
		Assert.Null(back.result_code);
		Assert.Equal("", back.filterkey);
		Assert.Null(back.keys);

		res.keys = new string[0];
		Assert.Empty(new Api.EtcPushkeysResponse(Wire(res)).keys);

		// A null nested object goes out as an explicit null and comes back null.
		Api.ManualRoomJoinResponse join = new Api.ManualRoomJoinResponse();
		ISFSObject jobj = Wire(join);
		Assert.True(jobj.ContainsKey("result") && jobj.IsNull("result"));
		Assert.Null(new Api.ManualRoomJoinResponse(jobj).result);
	}

	[Fact]
	public void ReadPacketWritesIntoTheObjectItWasReadFrom()
	{
		ISFSObject received = SFSObject.NewFromJsonData("{\"room_id\":5,\"extra\":\"kept\"}");
		Api.ManualRoomJoinRequest req = new Api.ManualRoomJoinRequest(received);
		req.room_id = 6;
		// A member change reaches the object only through toSFS, which returns that same object.
		Assert.Equal(5, received.GetInt("room_id"));
		Assert.Same(received, req.toSFS());
		Assert.Equal(6, received.GetInt("room_id"));
		Assert.Equal("kept", received.GetUtfString("extra"));
		string[] keys = received.GetKeys();
		req.toSFS();
		Assert.Equal(keys, received.GetKeys());
	}
}
