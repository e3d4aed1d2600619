/*
 * Maps the friend-list answer between its keyed object and typed fields: the constructor fills the
 * two ProfileTiny lists and the optional referral policy from the object, and loadUp writes them
 * back under the same keys. Each list is read by appending to the list the field already holds, so
 * a missing array leaves it empty rather than null.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// The friend-list answer kept as PlayerManager._friendList: friends, friend requests and the referral
	/// policy.
	/// </summary>
	public class FriendListResponse : ApiBase
	{
		public List<ProfileTiny> friends = new List<ProfileTiny>();
		public List<ProfileTiny> requests = new List<ProfileTiny>();
		public ReferralPolicy referral;

		public FriendListResponse(ISFSObject packObj) : base(packObj)
		{
			this.friends = _get_friends("friends");
			this.requests = _get_requests("requests");
			// The referral object is optional; when _getObjMem yields null, referral stays null
			// and callers must check it.
			if(this._getObjMem("referral") != null)
			{
				this.referral = new ReferralPolicy(this._getObjMem("referral"));
			}
		}

		public FriendListResponse()
		{
		}

		protected override void loadUp()
		{
			_put_friends("friends", this.friends);
			_put_requests("requests", this.requests);
			if(this.referral != null)
			{
				this._putObjMem("referral", this.referral.toSFS());
			}
			else
			{
				// A null referral is still handed to _putObjMem rather than leaving the key out.
				this._putObjMem("referral", null);
			}
		}

		/// <summary>
		/// Appends into the field's own list and returns it, so the assignment in the constructor
		/// keeps the same list instance.
		/// </summary>
		private List<ProfileTiny> _get_friends(string key)
		{
			ISFSArray arr = this._packObj.GetSFSArray(key);
			if(arr == null)
			{
				return friends;
			}
			for(int i = 0; i < arr.Count; i++)
			{
				friends.Add(new ProfileTiny(arr.GetSFSObject(i)));
			}
			return friends;
		}

		private void _put_friends(string key, List<ProfileTiny> arr)
		{
			ISFSArray sfsArr = new SFSArray();
			for(int i = 0; i < arr.Count; i++)
			{
				sfsArr.AddSFSObject(arr[i].toSFS());
			}
			this._packObj.PutSFSArray(key, sfsArr);
		}

		private List<ProfileTiny> _get_requests(string key)
		{
			ISFSArray arr = this._packObj.GetSFSArray(key);
			if(arr == null)
			{
				return requests;
			}
			for(int i = 0; i < arr.Count; i++)
			{
				requests.Add(new ProfileTiny(arr.GetSFSObject(i)));
			}
			return requests;
		}

		private void _put_requests(string key, List<ProfileTiny> arr)
		{
			ISFSArray sfsArr = new SFSArray();
			for(int i = 0; i < arr.Count; i++)
			{
				sfsArr.AddSFSObject(arr[i].toSFS());
			}
			this._packObj.PutSFSArray(key, sfsArr);
		}

		public static string getCmd()
		{
			return "FriendList";
		}

		public string Cmd()
		{
			return getCmd();
		}
	}
}
