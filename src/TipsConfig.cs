/*
 * Keeps one shared set of tip flags and loads and saves them as attributes of a per-user tips
 * element in tipsConfig.xml, matched by USER_ID. ReadCfg first sets every flag to true and then
 * overwrites those whose attribute exists in the matching element, so a missing user or a missing
 * attribute means enabled. WriteCfg updates or adds each attribute from the current fields and
 * stamps the current day. It creates an element for a user not yet present and saves the document
 * under the streaming-assets folder. Flags changed between the two calls are persisted as they
 * stand.
 */
using UnityEngine;
using System.Xml;
using System;

public class TipsConfig
{
	public bool mIsShow = false;
	public bool mFtHitedAnimal = false;
	public bool mFtFailedToGot = false;
	public bool mFtLittleLionAppear = false;
	public bool mFtLotteryFull = false;
	public bool mFtQcTips = false;
	public bool mFtRoomJackpot = false;
	public bool mFtSgCountdown = false;
	public bool mFtSpecialEnergy = false;
	public bool mFtSuccessToGot = false;
	public bool mFtlotteryCount = false;
	public bool mAddedJackpot = false;
	public bool mFtSyntheEnable = false;
	/// <summary>
	/// Created lazily on first access; the private constructor makes this the only instance.
	/// </summary>
	private static TipsConfig s_instance;
	public static TipsConfig instance {
		get{
			if( s_instance == null )
			{
				s_instance = new TipsConfig();
			}
			return s_instance;
		}
	}
	private TipsConfig()
	{
		mIsShow = false;
		mFtHitedAnimal = false;
		mFtFailedToGot = false;
		mFtLittleLionAppear = false;
		mFtlotteryCount = false;
		mFtLotteryFull = false;
		mFtQcTips = false;
		mFtRoomJackpot = false;
		mFtSgCountdown = false;
		mFtSpecialEnergy = false;
		mFtSuccessToGot = false;
		mAddedJackpot = false;
		mFtSyntheEnable = false;
	}

	public void ReadCfg(GlobalDef.tagUserData useData)
	{
		// A null user logs an error and leaves all flags unchanged.
		if( useData == null )
		{
			Debug.LogError("ReadGuideSetting usedata == null");
			return;
		}

		var doc = Com.GetXmlDocumentFromPack("tipsConfig.xml");
		var tips = doc.SelectSingleNode("Root");
		// Without a Root element nothing is changed, so the flags keep their previous values.
		if( tips != null )
		{
			var xtips = tips.SelectNodes("tips");
			// Every flag is turned on before the search, so a user with no tips element, or an
			// element lacking an attribute, reads as enabled.
			mIsShow = mFtHitedAnimal = mFtFailedToGot = mFtLittleLionAppear = mFtlotteryCount = true;
			mFtLotteryFull = mFtQcTips = mFtRoomJackpot = mFtSgCountdown = mFtSpecialEnergy = mFtSuccessToGot = mAddedJackpot = mFtSyntheEnable = true;
			foreach( XmlNode item in xtips )
			{
				if( item != null )
				{
					// If either local-player check fails, the method returns at the first non-null
					// element, leaving all flags true.
					if( GameStatics.instance.getLocalPlayer() == null )
					{
						Debug.LogError("GameStatics.instance.getLocalPlayer() == null");
						return;
					}
					if( GameStatics.instance.getLocalPlayer().userData == null )
					{
						Debug.LogError("GameStatics.instance.getLocalPlayer().userData == null");
						return;
					}
					// Every tips element must carry USER_ID, because its value is read without a
					// null check; it is compared with the decimal string of dwUserID.
					if( item.Attributes["USER_ID"].Value == useData.dwUserID.ToString() )
					{
						// Unlike the other flags, IS_SHOW is parsed as a float, and any value
						// above zero counts as on.
						mIsShow = float.Parse(item.Attributes["IS_SHOW"].Value) > 0 ? true : false;
						if( mIsShow )
						{
							DateTime now = DateTime.Now;
							// The date key joins year, month and day with no separators or zero
							// padding, the same format WriteCfg stores in DAY_TIME.
							string nowStr = now.Year.ToString() + now.Month.ToString() + now.Day.ToString();
							// A stored DAY_TIME equal to today turns display off, so a user
							// already stamped today does not see the tip again.
							mIsShow = nowStr == item.Attributes["DAY_TIME"].Value ? false : true;
						}
						// For each optional flag, a present attribute parsed to an integer above
						// zero is on, zero or below is off, and non-numeric text makes int.Parse
						// throw.
						if( item.Attributes["FT_HIT_ANIMAL"] != null )
						{
							mFtHitedAnimal = int.Parse(item.Attributes["FT_HIT_ANIMAL"].Value) > 0 ? true : false;
						}

						if( item.Attributes["FT_NOT_GOT"] != null )
						{
							mFtFailedToGot = int.Parse(item.Attributes["FT_NOT_GOT"].Value) > 0 ? true : false;
						}
						if( item.Attributes["FT_LION_APPEAR"] != null )
						{
							mFtLittleLionAppear = int.Parse(item.Attributes["FT_LION_APPEAR"].Value) > 0 ? true : false;
						}
						if( item.Attributes["FT_LOTTERY_COUNT"] != null )
						{
							mFtlotteryCount = int.Parse(item.Attributes["FT_LOTTERY_COUNT"].Value) > 0 ? true : false;
						}

						if( item.Attributes["FT_LOTTERY_FULL"] != null )
						{
							mFtLotteryFull = int.Parse(item.Attributes["FT_LOTTERY_FULL"].Value) > 0 ? true : false;
						}
						if( item.Attributes["FT_QC_TIPS"] != null )
						{
							mFtQcTips = int.Parse(item.Attributes["FT_QC_TIPS"].Value) > 0 ? true : false;
						}

						if( item.Attributes["FT_ROOM_JACKPOT"] != null )
						{
							mFtRoomJackpot = int.Parse(item.Attributes["FT_ROOM_JACKPOT"].Value) > 0 ? true : false;
						}
						if( item.Attributes["FT_CD"] != null )
						{
							mFtSgCountdown = int.Parse(item.Attributes["FT_CD"].Value) > 0 ? true : false;
						}

						if( item.Attributes["FT_SPECIAL_ENERGY"] != null )
						{
							mFtSpecialEnergy = int.Parse(item.Attributes["FT_SPECIAL_ENERGY"].Value) > 0 ? true : false;
						}

						if( item.Attributes["FT_GOT"] != null )
						{
							mFtSuccessToGot = int.Parse(item.Attributes["FT_GOT"].Value) > 0 ? true : false;
						}

						if( item.Attributes["ADD_JACKPOT"] != null )
						{
							mAddedJackpot = int.Parse(item.Attributes["ADD_JACKPOT"].Value) > 0 ? true : false;
						}

						if( item.Attributes["FT_SYNTHE_ENABLE"] != null )
						{
							mFtSyntheEnable = int.Parse(item.Attributes["FT_SYNTHE_ENABLE"].Value) > 0 ? true : false;
						}
						// Only the first element with a matching USER_ID is used; later duplicates
						// are ignored.
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Persists the current field values for the given user, not values re-read from disk.
	/// </summary>
	public void WriteCfg( GlobalDef.tagUserData useData )
	{
		if( useData == null )
		{
			Debug.LogWarning("ReadGuideSetting usedata == null");
			return;
		}
		var doc = Com.GetXmlDocumentFromPack("tipsConfig.xml");
		var tips = doc.SelectSingleNode("Root");

		// A missing Root logs an error and returns before anything is saved.
		if(tips == null)
		{
			Debug.LogError("load error.");
			return;
		}
		var xtips = tips.SelectNodes("tips");
		bool isWrited = false;
		foreach( XmlNode item in xtips )
		{
			// These checks return without saving if the local player or its user data is missing
			// when the first element is examined.
			if( GameStatics.instance.getLocalPlayer() == null )
			{
				Debug.LogError("GameStatics.instance.getLocalPlayer() == null");
				return;
			}
			if( GameStatics.instance.getLocalPlayer().userData == null )
			{
				Debug.LogError("GameStatics.instance.getLocalPlayer().userData == null");
				return;
			}
			// Only the first matching element is updated; the break stops the search, so
			// duplicates stay as they were.
			if( item.Attributes["USER_ID"].Value == useData.dwUserID.ToString())
			{
				// For each key, an existing attribute is overwritten and a missing one is
				// appended, so older files gain new keys on the next save.
				if( item.Attributes["IS_SHOW"] != null )
				{
					item.Attributes["IS_SHOW"].Value = mIsShow ? "1" : "0";
				}
				else
				{
					createAttribute(doc, item, "IS_SHOW", mIsShow ? "1" : "0");
				} 
				DateTime now = DateTime.Now;
				if( item.Attributes["DAY_TIME"] != null )
				{
					// DAY_TIME always becomes today, so a ReadCfg later the same day turns IS_SHOW
					// off even when it is stored as on.
					item.Attributes["DAY_TIME"].Value = now.Year.ToString() + now.Month.ToString() + now.Day.ToString();
				}
				else
				{
					createAttribute(doc, item, "DAY_TIME", now.Year.ToString() + now.Month.ToString() + now.Day.ToString());
				}

				if( item.Attributes["FT_HIT_ANIMAL"] != null )
				{
					item.Attributes["FT_HIT_ANIMAL"].Value = mFtHitedAnimal ? "1" : "0";
				}
				else
				{
					createAttribute(doc, item, "FT_HIT_ANIMAL", mFtHitedAnimal ? "1" : "0");
				}

				if( item.Attributes["FT_NOT_GOT"] != null )
				{
					item.Attributes["FT_NOT_GOT"].Value = mFtFailedToGot ? "1" : "0";
				}
				else
				{
					createAttribute(doc, item, "FT_NOT_GOT", mFtFailedToGot ? "1" : "0");
				}

				if( item.Attributes["FT_LION_APPEAR"] != null )
				{
					item.Attributes["FT_LION_APPEAR"].Value = mFtLittleLionAppear ? "1" : "0";
				}
				else
				{
					createAttribute(doc, item, "FT_LION_APPEAR", mFtLittleLionAppear ? "1" : "0");
				}

				if( item.Attributes["FT_LOTTERY_COUNT"] != null )
				{
					item.Attributes["FT_LOTTERY_COUNT"].Value = mFtlotteryCount ? "1" : "0";
				}
				else
				{
					createAttribute(doc, item, "FT_LOTTERY_COUNT", mFtlotteryCount ? "1" : "0");
				}

				if( item.Attributes["FT_LOTTERY_FULL"] != null )
				{
					item.Attributes["FT_LOTTERY_FULL"].Value = mFtLotteryFull ? "1" : "0";
				}
				else
				{
					createAttribute(doc, item, "FT_LOTTERY_FULL", mFtLotteryFull ? "1" : "0");
				}

				if( item.Attributes["FT_QC_TIPS"] != null )
				{
					item.Attributes["FT_QC_TIPS"].Value = mFtQcTips ? "1" : "0";
				}
				else
				{
					createAttribute(doc, item, "FT_QC_TIPS", mFtQcTips ? "1" : "0");
				}

				if( item.Attributes["FT_ROOM_JACKPOT"] != null )
				{
					item.Attributes["FT_ROOM_JACKPOT"].Value = mFtRoomJackpot ? "1" : "0";
				}
				else
				{
					createAttribute(doc, item, "FT_ROOM_JACKPOT", mFtRoomJackpot ? "1" : "0");
				}

				if( item.Attributes["FT_CD"] != null )
				{
					item.Attributes["FT_CD"].Value = mFtSgCountdown ? "1" : "0";
				}
				else
				{
					createAttribute(doc, item, "FT_CD", mFtSgCountdown ? "1" : "0");
				}

				if( item.Attributes["FT_SPECIAL_ENERGY"] != null )
				{
					item.Attributes["FT_SPECIAL_ENERGY"].Value = mFtSpecialEnergy ? "1" : "0";
				}
				else
				{
					createAttribute(doc, item, "FT_SPECIAL_ENERGY", mFtSpecialEnergy ? "1" : "0");
				}

				if( item.Attributes["FT_GOT"] != null )
				{
					item.Attributes["FT_GOT"].Value = mFtSuccessToGot ? "1" : "0";
				}
				else
				{
					createAttribute(doc, item, "FT_GOT", mFtSuccessToGot ? "1" : "0");
				}
				if( item.Attributes["ADD_JACKPOT"] != null )
				{
					item.Attributes["ADD_JACKPOT"].Value = mAddedJackpot ? "1" : "0";
				}
				else
				{
					createAttribute(doc, item, "ADD_JACKPOT", mAddedJackpot ? "1" : "0");
				}

				if( item.Attributes["FT_SYNTHE_ENABLE"] != null )
				{
					item.Attributes["FT_SYNTHE_ENABLE"].Value = mFtSyntheEnable ? "1" : "0";
				}
				else
				{
					createAttribute(doc, item, "FT_SYNTHE_ENABLE", mFtSyntheEnable ? "1" : "0");
				}
				isWrited = true;
				break;
			}
		} 
		// When no element matched, a new tips element with every key is built, using the local
		// player's user ID rather than useData's.
		if( !isWrited )
		{
			XmlElement element = doc.CreateElement("tips");
			element.SetAttribute("USER_ID", GameStatics.instance.getLocalPlayer().userData.dwUserID.ToString());
			element.SetAttribute("IS_SHOW", mIsShow ? "1" : "0");
			DateTime now = DateTime.Now;
			element.SetAttribute("DAY_TIME", now.Year.ToString() + now.Month.ToString() + now.Day.ToString());
			element.SetAttribute("FT_HIT_ANIMAL", mFtHitedAnimal ? "1" : "0");
			element.SetAttribute("FT_NOT_GOT", mFtFailedToGot ? "1" : "0");
			element.SetAttribute("FT_LION_APPEAR", mFtLittleLionAppear ? "1" : "0");
			element.SetAttribute("FT_LOTTERY_COUNT", mFtlotteryCount ? "1" : "0");
			element.SetAttribute("FT_LOTTERY_FULL", mFtLotteryFull ? "1" : "0");
			element.SetAttribute("FT_QC_TIPS", mFtQcTips ? "1" : "0");
			element.SetAttribute("FT_ROOM_JACKPOT", mFtRoomJackpot ? "1" : "0");
			element.SetAttribute("FT_CD", mFtSgCountdown ? "1" : "0");
			element.SetAttribute("FT_SPECIAL_ENERGY", mFtSpecialEnergy ? "1" : "0");
			element.SetAttribute("FT_GOT", mFtSuccessToGot ? "1" : "0");

			element.SetAttribute("ADD_JACKPOT", mAddedJackpot ? "1" : "0");
			element.SetAttribute("FT_SYNTHE_ENABLE", mFtSyntheEnable ? "1" : "0");
			// DocumentElement is the Root node selected above, so the new element joins the
			// existing tips siblings.
			doc.DocumentElement.AppendChild(element);
		}
		// The whole document is written to a file under the streaming-assets folder, overwriting
		// any file at that path.
		string path = Application.streamingAssetsPath + "/tipsConfig.xml";
		doc.Save(path);
	}

	/// <summary>
	/// The attribute is created by the document that owns the node, which
	/// XmlAttributeCollection.Append requires, and is added after the node's existing attributes.
	/// </summary>
	private void createAttribute( XmlDocument doc, XmlNode node, string name, string val )
	{
		var att = doc.CreateAttribute(name);
		att.Value = val;
		node.Attributes.Append(att);
	}
}
