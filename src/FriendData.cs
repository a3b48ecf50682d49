using UnityEngine;
using System.Collections;

/// <summary>
/// Another player as the friend, PvP, ally and slave screens show him: read from the server's
/// player table (the same keys as the login reply: nickname, element, job, level, pvp_level, elo)
/// and, once fetched, his army (tanks and formation).
/// </summary>
[System.Serializable]
public class FriendData {
	public string	userID;
	public string	nickName;
	public int		faction;
	public int		avatar;
	public int		level;
	public int		pvpLevel;
	public int		bp;
	public int		supportBp;
	public int		rank;
	public int		elo;
	public int		botScore;
	public int		role;
	public double	lastLogin;
	public bool		isAllie;
	public bool		isTurtFriend;
	public string	battleFormation;
	public Hashtable unitData;
	public Hashtable supportUnitData;
	public float	additionAttack;
	public float	additionHp;
	
	/// <summary>
	/// TryParse writes 0 for a missing field, so one table shape serves the friend, helper, rank,
	/// slave and city lists. "elo" is [rank, score] as in the login reply; "last_login" is the
	/// seconds since the friend's last login.
	/// </summary>
	public virtual void ImportFriendDataNew(string uid, Hashtable hash){
		userID = uid;
		nickName = hash["nickname"] as string;
		int.TryParse(hash["element"] as string, out avatar);
		int.TryParse(hash["job"] as string, out faction);
		int.TryParse(hash["level"] as string, out level);
		int.TryParse(hash["pvp_level"] as string, out pvpLevel);
		int.TryParse(hash["all_power"] as string, out bp);
		int.TryParse(hash["help_power"] as string, out supportBp);
		int.TryParse(hash["role"] as string, out role);
		int.TryParse(hash["robot_score"] as string, out botScore);
		double.TryParse(hash["last_login"] as string, out lastLogin);
		if(hash["elo"] is UnityScript.Lang.Array){
			int.TryParse((hash["elo"] as UnityScript.Lang.Array)[0] as string, out rank);
			int.TryParse((hash["elo"] as UnityScript.Lang.Array)[1] as string, out elo);
		}
		// "is_friend" is read as on the helper reply: a value containing "true" marks a friend.
		isAllie = hash["is_friend"] is string && (hash["is_friend"] as string).Contains("true");
		// The army is fetched again (friend/equip/) before it is shown.
		unitData = null;
	}
	
	/// <summary>
	/// data is [nickname, element, job], as the boss inviter list sends it.
	/// </summary>
	public virtual void ImportFriendNameAndAvatar(UnityScript.Lang.Array data){
		nickName = data[0] as string;
		int.TryParse(data[1] as string, out avatar);
		int.TryParse(data[2] as string, out faction);
	}
	
	/// <summary>
	/// The server's commas in the formation become "{n}", as for the player's own formation.
	/// </summary>
	public virtual void SetBattleData(Hashtable tanks, string formation, Hashtable hash){
		unitData = tanks;
		if(string.IsNullOrEmpty(formation))	battleFormation = "0{n}1{n}2{n}3{n}4{n}5{n}6{n}7{n}8{n}9{n}10{n}11";
		else battleFormation = formation.Replace(",","{n}");
		float.TryParse(hash["add_attack"] as string, out additionAttack);
		float.TryParse(hash["add_hp"] as string, out additionHp);
	}
	
	/// <summary>
	/// The helper brings one unit into the battle.
	/// </summary>
	public virtual void SetSupportData(Hashtable tank, Hashtable hash){
		supportUnitData = tank;
		float.TryParse(hash["add_attack"] as string, out additionAttack);
		float.TryParse(hash["add_hp"] as string, out additionHp);
	}
	
	/// <summary>
	/// Counts whole days since the last login, with the report list's wording.
	/// </summary>
	public virtual string GetLastLoginTime(){
		int days = (int)(lastLogin / 86400);
		if(days <= 0)	return LocLang.GetLocString("Report_TimeToday");
		if(days <= 1)	return LocLang.GetLocString("Report_TimeYesterday");
		return LocLang.GetLocString("Report_TimeLongAgo").Replace("{num}", "" + days);
	}
}
