using UnityEngine;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class PokerUtil : MonoBehaviour
{
	public class Chips {
		public string color;
		public int amount;
	}


	public static string GetTypeOS()
	{
		#if UNITY_EDITOR
		return "cascade";
		#elif UNITY_STANDALONE_WIN
		return "cascade";
		#elif UNITY_IPHONE
		return "ios";
		#elif UNITY_ANDROID
		return "aos";
		#else
		return "cascade";
		#endif
	}

	public static bool IsValidEmail(string strIn)
	{
		// Return true if strIn is in valid e-mail format.
		return Regex.IsMatch(strIn, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
	}

	public static bool IsValidPassword(string strIn)
	{
		return Regex.IsMatch(strIn, @"^[a-zA-Z0-9~!@\#$%^&*\()\=+|\\/:;?""<>']*$");
	}

	public static string GetCurrentScene()
	{
		return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
	}

	public static string GetCardName(int suit, int rank) {
		string st = "d";

		if(suit == 1 )
			st = "h";
		else if(suit == 2)
			st = "c";
		else if(suit == 3)
			st = "s";

		if(rank == 14)
			rank = 1;

		string rn = string.Format("{0:00}", rank);
		return st + "_" + rn;
	}

	public static string GetRankString(int rank)
	{
		if(rank == 11 )
			return "J";
		else if(rank == 12)
			return "Q";
		else if(rank == 13)
			return "K";
		else if(rank == 14)	// ACE
			return "A";

		return string.Empty + rank;
	}

	public static string GetSuitString(int suit)
	{
		string st = "diamond";

		if(suit == 1 )
			st = "heart";
		else if(suit == 2)
			st = "clover";
		else if(suit == 3)
			st = "spade";
		return st;
	}

	public static string GetCardNameForStrength(int suit, int rank) {
		string st = "d";
		
		if(suit == 1 )
			st = "h";
		else if(suit == 2)
			st = "c";
		else if(suit == 3)
			st = "s";
		
		string rn = string.Empty + rank;
		if(rank == 10 )
			rn = "T";
		else if(rank == 11)
			rn = "J";
		else if(rank == 12)
			rn = "Q";
		else if(rank == 13)
			rn = "K";
		else if(rank == 14)
			rn = "A";
		return rn + st;
	}

	public static string GetRankPossible(int idx)
	{
		if(idx == 0)
			return "A";
		else if(idx == 1)
			return "2";
		else if(idx == 2)
			return "3";
		else if(idx == 3)
			return "4";
		else if(idx == 4)
			return "5";
		else if(idx == 5)
			return "6";
		else if(idx == 6)
			return "7";
		else if(idx == 7)
			return "8";
		else if(idx == 8)
			return "9";
		else if(idx == 9)
			return "10";
		else if(idx == 10)
			return "J";
		else if(idx == 11)
			return "Q";
		else if(idx == 12)
			return "K";
		else if(idx == 13)
			return "A";
		return string.Empty;
	}

	public static int GetPosition(int seat_id, int max, Api.GameInfo gameinfo = null)
    {
        int seatID = seat_id - GameInfoManager._center_seat_id;
        seatID = seatID - 1;

        if (gameinfo != null)
        {
            for (int i = 0; i < gameinfo.players.Count; i++)
            {
                if (gameinfo.players[i].user_id == PlayerManager.Instance._player.user_id)
                {
                    seatID = seat_id - gameinfo.players[i].seat_id;
                    break;
                }
            }
        }


        if (seatID < 0)
            seatID = seatID + max;

        return seatID;
    }

	public static int GetJoinPosition(int seat_id, int max)
	{
		int seatID = seat_id + 1 + GameInfoManager._center_seat_id;
		
		if(seatID > max)
			seatID = seatID - max;
		
		return seatID;
	}

	public static string FormatPercent(double v)
	{
		if(v == 0f)
			return "n/a";
		else if((v*100) >= 1)
			return string.Format("{0:##0.0}%",(v*100));
		return "<1%";
	}

	public static string ConvertDisplayNumber(long number)
    {
		if (number < 0)
		{
			number = number * -1;
		}
        string unit = "";
        string res;
        if (number < 1000)
        {
			res = string.Format("{0:N0}", number);
        }
		else if (number < 1000000)
        {
			string val1 = string.Format("{0:N2}", System.Math.Round(System.Math.Floor(number / 10f) / 100, 2)).Replace(".00", "");
			res = val1.Substring(0, Mathf.Min(4, val1.Length)) + "K";
			res = res.Replace(".K", "K");
			unit = "K";
		}
        else if (number < 1000000000)
        {
			string val1 = string.Format("{0:F2}", System.Math.Round(System.Math.Floor(number / 10000f) / 100, 2)).Replace(".00", "");
			res = val1.Substring(0, Mathf.Min(4, val1.Length)) + "M";
			res = res.Replace(".M", "M");
			unit = "M";
        }
        else
        {
	        string val = string.Format("{0:F2}", System.Math.Round(System.Math.Floor(number / 10000000f) / 100, 2)).Replace(".00", "");
	        res = val.Substring(0, Mathf.Min(4, val.Length)) + "B";
			res = res.Replace(".B", "B");
			unit = "B";
        }

        if (res.Contains(".") && res.Substring(res.Length - 1 - unit.Length, 1).Equals("0"))
        {
	        res = res.Substring(0, res.Length - 1 - unit.Length) + unit;
        }
		return res.Replace(".K", "K").Replace(".M", "M").Replace(".B", "B");
	}

	public static string ConvertDisplayNumberForComma(long number)
	{
		if (number < 0) {
			number = 0;
		}
		return string.Format("{0:N0}", number);
	}

	public static string ConvertDisplayNumberWithMax(long number, long max)
	{
		if (number < max) {
			return ConvertDisplayNumberForComma (number);
		}
		return ConvertDisplayNumber (number);
	}

	public static string TimeLeftToString(long timeLeft, string sel = "")
	{
		string rst = string.Empty;
		if (sel.Equals ("store")) {
			long seconds = timeLeft%60;
			long minutes = (timeLeft/60)%60;
			long hours = timeLeft/(60*60);

			if (timeLeft <= 0) {
				rst = string.Empty;
			} else {
				rst = hours.ToString ("00") + ":" + minutes.ToString ("00") + ":" + seconds.ToString ("00");
			}
		} else if(sel.Equals ("promo")) {
			long seconds = timeLeft%60;
			long minutes = (timeLeft/60)%60;
			long hours = (timeLeft/(60*60))%24;
			long day = (timeLeft/(60*60))/24;

			if (day > 0) {
				rst = day + " " + StringDataManager.GetString ("LOBBY", "DAYS") + " " + StringDataManager.GetString ("LOBBY", "TIME_LEFT");
			}
			else if (timeLeft <= 0) {
				rst = string.Empty;
			}
			else {
				rst = hours.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
			}
		}
		else {
			long seconds = timeLeft%60;
			long minutes = (timeLeft/60)%60;
			long hours = (timeLeft/(60*60))%24;
			long day = (timeLeft/(60*60))/24;

			if (day > 0) {
				rst = day + " " + StringDataManager.GetString ("LOBBY", "DAYS") + " " + StringDataManager.GetString ("LOBBY", "TIME_LEFT");
			}
			else if (timeLeft <= 0) {
				rst = string.Empty;
			}
			else {
				rst = hours.ToString("0") + StringDataManager.GetString ("LOBBY", "HOUR") + " " + minutes.ToString ("0") + StringDataManager.GetString ("LOBBY", "MIN")  + " " + seconds.ToString ("0") + StringDataManager.GetString ("LOBBY", "SEC") + " " + StringDataManager.GetString ("LOBBY", "TIME_LEFT");
			}
		}

		return rst;
	}

	public static string GetEmailForSettings(string email)
	{
		if (string.IsNullOrEmpty(email) || !IsValidEmail(email)) 
		{
			return string.Empty;
		}

		string[] arr = email.Split ('@');
		string st = string.Empty;
		if (arr[0].Length == 1) {
			st = arr[0].Substring(0, 1);
		} else {
			st = arr[0].Substring(0,2);
		}
		return st + "***";
	}

	public static string GetColorByDigit(int no)
	{
		string st = "red";

		if(no > 12)
			st = "chip_12platinum";
		else if(no == 12)
			st = "chip_11gold";
		else if(no == 11)
			st = "chip_10brown";
		else if(no == 10)
			st = "chip_09magenta";
		else if(no == 9)
			st = "chip_08purple";
		else if(no == 8)
			st = "chip_07orange";
		else if(no == 7)
			st = "chip_06black";
		else if(no == 6)
			st = "chip_05green";
		else if(no == 5)
			st = "chip_04blue";
		else if(no == 4)
			st = "chip_03red";
		else if(no == 3)
			st = "chip_02yellow";
		else if(no <= 2)
			st = "chip_01white";
		return st;

	}

	public static List<Chips> GetChipStacks(long amount)
	{
		List<Chips> list = new List<Chips>();

		string st = amount.ToString();
		int digit = st.Length;
		for(int i =0; i<st.Length; i++)
		{

			string v = st.Substring(i, 1);
			int n = int.Parse(v);
			if(n > 0)
			{
				if(digit < 3)
				{
					if(list.Count == 0)
					{
						Chips c = new Chips();
						c.color = GetColorByDigit(digit);
						c.amount = 1;
						list.Add(c);
					}
					else
					{
						list[list.Count-1].amount++;
					}
				}
				else if(digit > 12)
				{

					if(list.Count == 0)
					{
						Chips c = new Chips();
						c.color = GetColorByDigit(digit);
						c.amount = n;
						list.Add(c);

					}
					else
					{
						list[0].amount += n;
					}
			
				}
				else
				{
					Chips c = new Chips();
					c.color = GetColorByDigit(digit);
					c.amount = n;
					list.Add(c);
				}
			}
			digit = digit - 1;
			if(list.Count >= 6)
				break;
		}


		list.Sort(SortByAmount);
		return list;
	}


	private static int SortByAmount(Chips c1, Chips c2)
	{
		return c2.amount.CompareTo(c1.amount);
	}


	public static string GetPlaceString(int place)
	{
		string str = string.Empty + place + "th";

		if(place == 1)
			str = "1st";
		else if(place == 2)
			str = "2nd";
		else if(place == 3)
			str = "3rd";

		return str;
	}

	// t sec
	public static string GetShowingDateFormat(long t, string sel)
	{
		long calTime = t;
		long day, hours, minutes, seconds;

		day = calTime / (60*60*24);
		calTime %= (60*60*24);

		hours = calTime / (60*60);
		calTime %= (60*60);

		minutes = calTime / 60;
		calTime %= 60;

		seconds = calTime % 60;

		string st = string.Empty;

		if (!string.IsNullOrEmpty(sel)) {
			if(sel.Equals("min"))
			{
				if(day > 0) st = st + day + StringDataManager.GetString("POPUP", "FORMAT_DAY");
				if(hours > 0) st = st + " " + hours + StringDataManager.GetString("POPUP", "FORMAT_HOUR");
				if(minutes > 0) st = st + " " + minutes + StringDataManager.GetString("POPUP", "FORMAT_MIN");
			}
			else if(sel.Equals("store"))
			{
				if(day > 0) st = st + day + ":";
				if(hours > 0) st = st + hours + ":";
				if(minutes > 0) st = st + minutes;
			}
			else if(sel.Equals("showzero_min"))
			{
				string d = string.Empty + day;
				string h = string.Empty + hours;
				string m = string.Empty + minutes;
				if(day < 10)
					d = "0" + day;
				if(hours < 10)
					h = "0" + hours;
				if(minutes < 10)
					m = "0" + minutes;
				st = st + d + StringDataManager.GetString("POPUP", "FORMAT_DAY");
				st = st + " " + h + StringDataManager.GetString("POPUP", "FORMAT_HOUR");
				st = st + " " + m + StringDataManager.GetString("POPUP", "FORMAT_MIN");
			}
			else if(sel.Equals("showzero"))
			{
				string d = string.Empty + day;
				string h = string.Empty + hours;
				string m = string.Empty + minutes;
				string s = string.Empty + seconds;
				if(day < 10)
					d = "0" + day;
				if(hours < 10)
					h = "0" + hours;
				if(minutes < 10)
					m = "0" + minutes;
				if(seconds < 10)
					s = "0" + seconds;
				st = st + d + StringDataManager.GetString("POPUP", "FORMAT_DAY");
				st = st + " " + h +StringDataManager.GetString("POPUP", "FORMAT_HOUR");
				st = st + " " + m + StringDataManager.GetString("POPUP", "FORMAT_MIN");
				st = st + " " + s + StringDataManager.GetString("POPUP", "FORMAT_SEC");
			}
			else
			{
				string d = string.Empty + day;
				string h = string.Empty + hours;
				string m = string.Empty + minutes;
				string s = string.Empty + seconds;
				if(day < 10)
					d = "0" + day;
				if(hours < 10)
					h = "0" + hours;
				if(minutes < 10)
					m = "0" + minutes;
				if(seconds < 10)
					s = "0" + seconds;
				st = d + sel + h + sel + m + sel + s;
			}
		} else {
			if(day > 0) st = st + day + StringDataManager.GetString("POPUP", "FORMAT_DAY");
			if(hours > 0) st = st + " " + hours + StringDataManager.GetString("POPUP", "FORMAT_HOUR");
			if(minutes > 0) st = st + " " + minutes + StringDataManager.GetString("POPUP", "FORMAT_MIN");
			if(seconds > 0) st = st + " " + seconds + StringDataManager.GetString("POPUP", "FORMAT_SEC");
		}
		
		return st;



	}


	public static string GetVipIconName(int no)
	{
		if(no < 1)
			no = 1;
		return "vip_icons_0" + no;
	}


	public static string GetVipName(int no)
	{
		if(no < 1)
			no = 1;

		string rst = string.Empty;

		switch(no)
		{
			case 1:
				rst = StringDataManager.GetString ("COMMON", "VIP_BRONZE");
				break;
			case 2:
				rst = StringDataManager.GetString ("COMMON", "VIP_SILVER");
				break;
			case 3:
				rst = StringDataManager.GetString ("COMMON", "VIP_GOLD");
				break;
			case 4:
				rst = StringDataManager.GetString ("COMMON", "VIP_PLATINUM");
				break;
			case 5:
				rst = StringDataManager.GetString ("COMMON", "VIP_DIAMOND");
				break;
			case 6:
				rst = StringDataManager.GetString ("COMMON", "VIP_BLACK_DIAMOND");
				break;
			default:
				rst = StringDataManager.GetString ("COMMON", "VIP_BRONZE");
				break;
		}
		return rst;
	}


	public static string GetLeagueName(int no, bool needLeague = true)
	{
		if(no < 1)
			no = 1;

		string rst = string.Empty;
		
		switch(no)
		{
			case 1:
				rst = StringDataManager.GetString ("COMMON", "LEAGUE_AMATEUR");
				break;
			case 2:
				rst = StringDataManager.GetString ("COMMON", "LEAGUE_MINOR");
				break;
			case 3:
				rst = StringDataManager.GetString ("COMMON", "LEAGUE_PRO");
				break;
			case 4:
				rst = StringDataManager.GetString ("COMMON", "LEAGUE_MAJOR");
				break;
			case 5:
				rst = StringDataManager.GetString ("COMMON", "LEAGUE_ELITE");
				break;
            case 6:
                rst = StringDataManager.GetString("COMMON", "LEAGUE_ALL_STAR");
                break;
            case 7:
                rst = StringDataManager.GetString("COMMON", "LEAGUE_WORLD_CLASS");
                break;
            default:
				rst = StringDataManager.GetString ("COMMON", "LEAGUE_AMATEUR");
				break;
		}

		if (needLeague) {
			return rst + " " + StringDataManager.GetString ("COMMON", "LEAGUE");
		}

		return rst;
	}

	
	public static string GetLeagueSpriteName(int no)
	{
		if(no < 1)
			no = 1;
		
		string rst = string.Empty;
		
		switch(no)
		{
			case 1:
				rst = "amateur_icon";
				break;
			case 2:
                rst = "league_minor_icon";
				break;
			case 3:
                rst = "league_pro_icon";
				break;
			case 4:
                rst = "league_major_icon";
				break;
			case 5:
                rst = "league_elite_icon";
				break;
            case 6:
                rst = "league_allstar_icon";
                break;
            case 7:
                rst = "league_worldclass_icon";
                break;
            default:
                rst = "amateur_icon";
				break;
		}
		return rst;
	}


	public static string GetRingName(int no)
	{
		if(no < 1)
			no = 1;
		
		string rst = string.Empty;
		
		switch(no)
		{
			case 1:
				rst = "ring_01";
				break;
			case 2:
				rst = "ring_02";
				break;
			case 3:
				rst = "ring_03";
				break;
			case 4:
				rst = "ring_04";
				break;
			case 5:
				rst = "ring_05";
				break;
			case 6:
				rst = "ring_06";
				break;
			case 7:
				rst = "ring_07";
				break;
			default:
				rst = "ring_01";
				break;
		}
		return rst;
	}

	public static string GetCurrency()
	{
		string lang = StringDataManager.GetLang();
		string currency = "USD";
		if (lang.Equals ("ind")) {
			currency = "IDR";
		} else if (lang.Equals ("kor")) {
			currency = "KRW";
		}
		return currency;
	}


	public static string GetLang()
	{
		string lang = StringDataManager.GetLang();
		string rst = "eng";
		if (lang.Equals ("ind")) {
			rst = "ind";
		} else if (lang.Equals ("kor")) {
			rst = "kor";
		}
		return rst;
	}

	public static string GetStreamingAssetPath()
	{
		string st = string.Empty;
		#if UNITY_EDITOR || UNITY_STANDALONE
		st = Application.streamingAssetsPath;
		#elif UNITY_IPHONE
		st = "file://" +  Application.dataPath + "/Raw";
		#elif UNITY_ANDROID
		st = "jar:file://" + Application.dataPath + "!/assets";
		#else
		st = Application.streamingAssetsPath;
		#endif
		return st;
	}


	public static bool CheckBack()
	{
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				return true;
			}
		} else if (Application.platform == RuntimePlatform.WindowsEditor ||
		           Application.platform == RuntimePlatform.OSXEditor) {
			if (Input.GetKeyDown (KeyCode.Backspace)) {
				return true;
			}
		}

		return false;
	}

	public static void PlayVibrate()
	{
		#if UNITY_ANDROID || UNITY_IPHONE || UNITY_EDITOR
		Handheld.Vibrate();
		#endif
	}

	public static void LoadAtlas(string[] str)
	{
		UIAtlas[] atlases = Resources.FindObjectsOfTypeAll<UIAtlas>();
		for (int i=0; i<atlases.Length; i++) {
			UIAtlas atlas = atlases[i];
			for (int j=0; j<str.Length; j++) {
				if (atlas.name.Equals (str [j])) {
					atlas.spriteMaterial.mainTexture = Resources.Load<Texture2D>("Atlas/"+str[j]);
				}
			}

		}
	}

	public static void Unload(string[] str)
	{
		UIAtlas[] atlases = Resources.FindObjectsOfTypeAll<UIAtlas>();
		for (int i=0; i<atlases.Length; i++) {
			UIAtlas atlas = atlases[i];
			for (int j=0; j<str.Length; j++) {
				if (atlas.name.Equals (str [j])) {
					Resources.UnloadAsset(atlas.spriteMaterial.mainTexture);
					atlas.spriteMaterial.mainTexture = null;
				}
			}
		}
		UIDrawCall.ReleaseInactive ();
		Resources.UnloadUnusedAssets ();
	}

	public static string GetMade(string str)
	{
		if (str != null) {
			switch (str) {
			case "HIGH CARD":
				return StringDataManager.GetString ("INGAME", "HIGH_CARD");
			case "PAIR":
				return StringDataManager.GetString ("INGAME", "ONE_PAIR");
			case "TWO PAIR":
				return StringDataManager.GetString ("INGAME", "TWO_PAIR");
			case "TRIPLE":
				return StringDataManager.GetString ("INGAME", "TRIPLE");
			case "STRAIGHT":
				return StringDataManager.GetString ("INGAME", "STRAIGHT");
			case "FULLHOUSE":
				return StringDataManager.GetString ("INGAME", "FULL_HOUSE");
			case "FOUR OF A KIND":
				return StringDataManager.GetString ("INGAME", "FOUR_CARD");
			case "FLUSH":
				return StringDataManager.GetString ("INGAME", "FLUSH");
			case "STRAIGHT FLUSH":
				return StringDataManager.GetString ("INGAME", "STRAIGHT_FLUSH");
			case "ROYAL FLUSH":
				return StringDataManager.GetString ("INGAME", "ROYAL_FLUSH");
			}
		}
		return StringDataManager.GetString ("INGAME", "HIGH_CARD");
	}

	public static string GetStoreURL()
	{
		string result = "GooglePlay https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID";

		result += "\n";

		result += "AppStore https://itunes.apple.com/app/YOUR_APP_NAME/idYOUR_IOS_APP_ID";

		return result;
	}

	public static int GetEmoKeyImg(string key)
	{
		int result = 1;
		if (key != null)
		{
			switch (key)
			{
				case "angry":
					result = 3;
					break;
				case "clap":
					result = 1;
					break;
				case "cry":
					result = 3;
					break;
				case "heart":
					result = 3;
					break;
				case "horror":
					result = 3;
					break;
				case "laugh":
					result = 3;
					break;
				case "sad":
					result = 3;
					break;
				case "shock":
					result = 3;
					break;
				case "sleepy":
					result = 3;
					break;
				case "smile":
					result = 3;
					break;
				case "tongue":
					result = 4;
					break;
				case "wink":
					result = 3;
					break;
			}
		}
		return result + 1;
	}

	public static bool IsEmoKey(string key)
	{
		if (key.Equals ("angry") || key.Equals ("clap") || key.Equals ("cry") || key.Equals ("heart") || key.Equals ("horror") 
			|| key.Equals ("laugh") || key.Equals ("sad") || key.Equals ("shock") || key.Equals ("sleepy") || key.Equals ("smile")
			|| key.Equals ("tongue") || key.Equals ("wink") ) {
			return true;
		}


		return false;
	}

	public static void ShuffleList<T>(List<T>list)
	{
		for(int i=0; i < list.Count; i++)
		{
			int randomIndex1 = UnityEngine.Random.Range(0, list.Count);
			int randomIndex2 = UnityEngine.Random.Range(0, list.Count);
			T tmpValue = list[randomIndex1];
			list[randomIndex1] = list[randomIndex2];
			list[randomIndex2] = tmpValue;
		}
	}

	public static string GetFileFromUrl(string url)
	{
		if (url == null || string.IsNullOrEmpty (url)) {
			return string.Empty;
		}

		string[] ar = url.Split ('/');
		return ar [ar.Length - 1];
	}

	public static void DeleteCache()
	{
		string cacheDir = Application.temporaryCachePath;
		try
		{
			DirectoryInfo dir_info = new DirectoryInfo(cacheDir);
			foreach (FileInfo file in dir_info.GetFiles()){
				file.Delete();
			}
			
			foreach (DirectoryInfo subDir in dir_info.GetDirectories()){
				subDir.Delete(true);
			}
		}
		catch(System.Exception)
		{
		}
	}
}
