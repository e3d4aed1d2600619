using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Sfs2X.Entities.Data;
using Xunit;

// Job 12: every packet writes its members under the keys its reading constructor uses, in the
// JSON format the servers and the client share.
public class PacketTests
{
	static ISFSObject Wire(ApiBase p)
	{
		return SFSObject.NewFromJsonData(p.toJson());
	}

	[Fact]
	public void RequestAndAnswerCrossTheWire()
	{
		Api.JoinFoundRoomRequest req = new Api.JoinFoundRoomRequest();
		req.room_id = 17;
		req.auto_max_buyin = true;
		Api.JoinFoundRoomRequest got = new Api.JoinFoundRoomRequest(Wire(req));
		Assert.Equal(17, got.room_id);
		Assert.True(got.auto_max_buyin);

		Api.JoinFoundRoomResponse res = new Api.JoinFoundRoomResponse();
		res.result = new Api.ResultObj();
		res.result.result_code = "0000";
		res.result.err_msg = "ok";
		Api.JoinFoundRoomResponse back = new Api.JoinFoundRoomResponse(Wire(res));
		Assert.Equal("0000", back.result.result_code);
		Assert.Equal("ok", back.result.err_msg);
		Assert.Equal(req.Cmd(), back.Cmd());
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
	public void VersionAnswerReadsItsAssetList()
	{
		string json = "{\"version_status\":\"latest\",\"service_status\":\"live\",\"sfs_addr\":\"127.0.0.1\",\"sfs_port\":9933,"
			+ "\"fb_signup_bonus\":5000000000,\"assetCodes\":[{\"code\":\"a1\",\"img_url\":\"http://x/a1.png\"},{\"code\":\"b2\",\"img_url\":\"http://x/b2.png\"}]}";
		Api.AuthVersionResponse res = new Api.AuthVersionResponse(SFSObject.NewFromJsonData(json));
		Assert.Equal(9933, res.sfs_port);
		Assert.Equal(5000000000L, res.fb_signup_bonus);
		Assert.Equal(new[] { "a1", "b2" }, res.assetCodes.Select(a => a.code));
		Assert.Equal("http://x/b2.png", res.assetCodes[1].img_url);
		// Keys the answer leaves out read as null and 0; a missing list is empty, not null.
		Assert.Null(res.maintenance_msg);
		Assert.Equal(0L, res.email_signup_bonus);
		Assert.Empty(new Api.AuthVersionResponse(SFSObject.NewFromJsonData("{}")).assetCodes);
	}

	[Fact]
	public void RoomListKeepsItsThreeListsApart()
	{
		string json = "{\"ringtables\":[{\"a\":1},{\"a\":2}],\"shootouts\":[{\"a\":3}]}";
		Api.RoomListResponse res = new Api.RoomListResponse(SFSObject.NewFromJsonData(json));
		Assert.Equal(2, res.ringtables.Count);
		Assert.Empty(res.sitngoes);
		Assert.Single(res.shootouts);

		// Sent again, all three keys are arrays, the missing one empty; the rooms keep their keys.
		ISFSObject again = Wire(res);
		Assert.Equal(0, again.GetSFSArray("sitngoes").Count);
		Assert.Equal(2, again.GetSFSArray("ringtables").GetSFSObject(1).GetInt("a"));
		Assert.Equal(3, again.GetSFSArray("shootouts").GetSFSObject(0).GetInt("a"));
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
