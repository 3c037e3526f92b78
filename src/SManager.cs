/*
 * Runs an in-game shop and its store purchases. Each object type id in sList pairs, by index, with
 * a row in sData (title, description, amount, category, price, currency kind) and a slot in
 * savedP. Store prices for hard-currency rows go from SmartIAP into savedP through CheckData, and
 * UpdateData then copies them into sData. CheckInv can also fill savedP for non-acorn rows from an
 * encrypted server reply to the request built by GetInvData. Real-money purchases start in B/Bu
 * and are settled by the store callbacks PComp, Sver and PC, which rely on the static key,
 * lastItem, lastItemS and oid set by the most recent Bu call; Ba instead charges acorns against
 * GetP prices.
 */
using SmartIAPLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Every member is static, so the catalog, prices and purchase state belong to the process rather
/// than to any one component instance.
/// </summary>
public class SManager : MonoBehaviour {
	internal static bool dataReady = false;
	internal static bool dataUpdated = false;
	internal static bool invDataReady = false;
	internal static bool invDataUpdated = false;
	/// <summary>
	/// gotSver is set by Sver2 when the decrypted verification passes, and gotVer is set by SpCW
	/// when the store reports an order; both Bu overloads reset them before each purchase.
	/// </summary>
	internal static bool gotSver = false;
	internal static bool gotVer = false;
	internal static SmartIAPStoreType storeType = SmartIAPStoreType.GooglePlay;
	/// <summary>
	/// Developer payload for the purchase in progress; PC2 only credits an item if the store echoes
	/// this exact value, and clears it on a match.
	/// </summary>
	internal static string key = null;
	private static string keyP = null;
	/// <summary>
	/// Created fresh by InvString for each inventory request; CheckInvKey expects the reply to
	/// carry invKey encrypted with invKeyP, and CheckInv clears both after applying a reply.
	/// </summary>
	private static string invKey = null;
	private static string invKeyP = null;
	/// <summary>
	/// Type id of the item being bought, or -1 when none is set or the product name did not parse;
	/// PC2 rejects any completion while this is negative.
	/// </summary>
	private static int lastItem = -1;
	internal static string lastItemS = null;
	/// <summary>
	/// Order id stored by SpCW and consumed by CheckK during server verification.
	/// </summary>
	private static string oid = null;
	internal static string currency = "$";
	internal static string savedCurrency = null;
	internal static int sale = 0;
	/// <summary>
	/// Cryptographic generator shared by NextRandom, so payloads, request keys and IVs all come
	/// from it.
	/// </summary>
	private static RandomNumberGenerator _random = RandomNumberGenerator.Create();
	/// <summary>
	/// Encrypted inventory-price reply; CheckInv reads it only once invDataReady is set.
	/// </summary>
	internal static string invData = null;
	internal static Hashtable invDataTable = new Hashtable();
	/// <summary>
	/// Order matters: position i here matches sData[i] and savedP[i], and each of the three arrays
	/// holds 37 entries, so adding an item means inserting at the same index in all of them.
	/// </summary>
	internal static readonly int[] sList = new int[]{
		objectTypes.acorn200.GetHashCode(),
		objectTypes.acorn800.GetHashCode(),
		objectTypes.acorn2400.GetHashCode(),
		objectTypes.acorn3900.GetHashCode(),
		objectTypes.acorn7000.GetHashCode(),
		objectTypes.acorn15000.GetHashCode(),
		objectTypes.leaf250.GetHashCode(),
		objectTypes.leaf420.GetHashCode(),
		objectTypes.leaf1000.GetHashCode(),
		objectTypes.leaf1800.GetHashCode(),
		objectTypes.leaf4200.GetHashCode(),
		objectTypes.leaf7000.GetHashCode(),
		63,
		64,
		62,
		65,
		objectTypes.bagBundleO.GetHashCode(),
		50,
		51,
		67,
		52,
		53,
		54,
		14,
		1,
		5,
		26,
		25,
		3,
		2,
		21,
		23,
		24,
		81,
		82,
		83,
		84
	};
	/// <summary>
	/// Values are boxed, and readers unbox them with exact casts: "p" as float, "amount" as int,
	/// "cat" as Scat, "curr" as int. A price stored as an int literal would make the (float) casts
	/// throw.
	/// </summary>
	internal static Hashtable[] sData = new Hashtable[]{
		new Hashtable(){
			{"title", "200 Acorns"},
			{"desc", "Acorns! Acorns!\nA bunch of acorns!"},
			{"amount", 200},
			{"cat", Scat.a},
			{"p", 1.99f},
			{"curr", Curr.hard}
		},
		new Hashtable(){
			{"title", "800 Acorns"},
			{"desc", "More acorns, extra good quality!"},
			{"amount", 800},
			{"cat", Scat.a},
			{"p", 6.99f},
			{"curr", Curr.hard}
		},
		new Hashtable(){
			{"title", "2400 Acorns"},
			{"desc", "You can never have too many acorns!"},
			{"amount", 2400},
			{"cat", Scat.a},
			{"p", 19.99f},
			{"curr", Curr.hard}
		},
		new Hashtable(){
			{"title", "3900 Acorns"},
			{"desc", "Acorns can buy you love, squirrel love!"},
			{"amount", 3900},
			{"cat", Scat.a},
			{"p", 29.99f},
			{"curr", Curr.hard}
		},
		new Hashtable(){
			{"title", "7000 Acorns"},
			{"desc", "Wonderful acorns, the more the better!"},
			{"amount", 7000},
			{"cat", Scat.a},
			{"p", 49.99f},
			{"curr", Curr.hard}
		},
		new Hashtable(){
			{"title", "15000 Acorns"},
			{"desc", "Everyone likes acorns! Get them here!"},
			{"amount", 15000},
			{"cat", Scat.a},
			{"p", 99.99f},
			{"curr", Curr.hard}
		},
		new Hashtable(){
			{"title", "250 Leaf"},
			{"desc", "Acorns! Acorns!\nA bunch of acorns!"},
			{"amount", 400},
			{"cat", Scat.l},
			{"p", 200f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "420 Leaf"},
			{"desc", "More acorns, extra good quality!"},
			{"amount", 1100},
			{"cat", Scat.l},
			{"p", 500f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "1000 Leaf"},
			{"desc", "You can never have too many acorns!"},
			{"amount", 2300},
			{"cat", Scat.l},
			{"p", 1000f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "1800 Leaf"},
			{"desc", "Acorns can buy you love, squirrel love!"},
			{"amount", 7200},
			{"cat", Scat.l},
			{"p", 3000f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "4200 Leaf"},
			{"desc", "Wonderful acorns, the more the better!"},
			{"amount", 12500},
			{"cat", Scat.l},
			{"p", 5000f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "7000 Leaf"},
			{"desc", "Everyone likes acorns! Get them here!"},
			{"amount", 23400},
			{"cat", Scat.l},
			{"p", 9000f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Animal Slot"},
			{"desc", "An extra animal slot for your team!"},
			{"amount", 1},
			{"cat", Scat.u},
			{"p", 650f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Skill Slot"},
			{"desc", "An extra skill slot for your skills!"},
			{"amount", 1},
			{"cat", Scat.u},
			{"p", 950f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Lumber Cap"},
			{"desc", "Survive by wearing\na fashionable\nlumberjack cap!\n(+1 life)"},
			{"amount", 1},
			{"cat", Scat.u},
			{"p", 50f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Pathfinder"},
			{"desc", "Show the location of rewards on the first continent!"},
			{"amount", 1},
			{"cat", Scat.u},
			{"p", 50f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Survival Bag"},
			{"desc", "One of each consumable and powerup!"},
			{"amount", 1},
			{"cat", Scat.i},
			{"p", 0.99f},
			{"curr", Curr.hard}
		},
		new Hashtable(){
			{"title", "5 Melon Mend"},
			{"desc", "Heal all your animals at once with melon love!"},
			{"amount", 5},
			{"cat", Scat.i},
			{"p", 100f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "5 Fatal Fungi"},
			{"desc", "Inflict damage & slow down all enemies for 10 sec."},
			{"amount", 5},
			{"cat", Scat.i},
			{"p", 120f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Teleport"},
			{"desc", "Koko instantly teleport between the trees."},
			{"amount", 1},
			{"cat", Scat.i},
			{"p", 40f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "L.W. Burger"},
			{"desc", "Lumberjacks drop tasty burgers (+food)."},
			{"amount", 1},
			{"cat", Scat.i},
			{"p", 40f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Time Trick"},
			{"desc", "Double refresh speed on all animal & skill buttons."},
			{"amount", 1},
			{"cat", Scat.i},
			{"p", 40f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Hot Pepper"},
			{"desc", "All animals attack, heal and walk much faster."},
			{"amount", 1},
			{"cat", Scat.i},
			{"p", 40f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Toughen Up"},
			{"desc", "The Ape attack and throw coconuts\nmuch faster!\nPow! Pow!"},
			{"amount", 1},
			{"cat", Scat.u},
			{"p", 260f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Wild Champion"},
			{"desc", "The Gorillas attack have a chance to Knockback!\nNuff said!"},
			{"amount", 1},
			{"cat", Scat.u},
			{"p", 300f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Sharpen Teeth"},
			{"desc", "The Gators attacks reduce enemies walk speed by half!\nChomp! Chomp!"},
			{"amount", 1},
			{"cat", Scat.u},
			{"p", 340f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Hurried Heal"},
			{"desc", "Cure bleed and heal your animals significantly faster!"},
			{"amount", 1},
			{"cat", Scat.u},
			{"p", 380f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Mega Roar"},
			{"desc", "Boost animals a great deal more and deflect knockback & stun!"},
			{"amount", 1},
			{"cat", Scat.u},
			{"p", 420f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Infection"},
			{"desc", "Enemies affected by the Cobras poison will attack much slower!"},
			{"amount", 1},
			{"cat", Scat.u},
			{"p", 460f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Shape Shift"},
			{"desc", "Greatly faster run speed and bleed damage to attacks!\nGo! Goo!"},
			{"amount", 1},
			{"cat", Scat.u},
			{"p", 500f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Protection"},
			{"desc", "Deflect bleed and increase the Pandas health significantly more!"},
			{"amount", 1},
			{"cat", Scat.u},
			{"p", 540f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Stunning Boots"},
			{"desc", "Powerful stun effect on the Kickaroos knockback attacks! Ouch!"},
			{"amount", 1},
			{"cat", Scat.u},
			{"p", 580f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Enraged 3001"},
			{"desc", "Insane Increase to attack speed & damage when below 60% health!"},
			{"amount", 1},
			{"cat", Scat.u},
			{"p", 620f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Production Rate"},
			{"desc", "Increase the food production rate."},
			{"amount", 1},
			{"cat", Scat.s},
			{"p", 10f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Production Limit"},
			{"desc", "Increase the max food limit."},
			{"amount", 1},
			{"cat", Scat.s},
			{"p", 10f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Tree Health"},
			{"desc", "Increases the health of all trees."},
			{"amount", 1},
			{"cat", Scat.s},
			{"p", 10f},
			{"curr", Curr.soft}
		},
		new Hashtable(){
			{"title", "Hometree Health"},
			{"desc", "Increases the health of the Hometree."},
			{"amount", 1},
			{"cat", Scat.s},
			{"p", 10f},
			{"curr", Curr.soft}
		},
	};
	internal static float[] p = new float[sList.Length];
	/// <summary>
	/// -1 marks "no external price yet"; UpdateData and CheckInv only ever write or copy values
	/// above zero.
	/// </summary>
	internal static float[] savedP = new float[]{
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1
	};
	internal static Dictionary<int, string> hardCurrFormatedPrice = new Dictionary<int, string>(){
		{objectTypes.acorn200.GetHashCode(), string.Empty},
		{objectTypes.acorn800.GetHashCode(), string.Empty},
		{objectTypes.acorn2400.GetHashCode(), string.Empty},
		{objectTypes.acorn3900.GetHashCode(), string.Empty},
		{objectTypes.acorn7000.GetHashCode(), string.Empty},
		{objectTypes.acorn15000.GetHashCode(), string.Empty},
		{objectTypes.bagBundleO.GetHashCode(), string.Empty}
	};
	/// <summary>
	/// Only hard-currency rows are queried, by the enum name of their type id. A positive store
	/// price that differs from savedP[i] replaces it. The currency text is taken only after some
	/// price has changed during this pass, and dataChanged stays true for later rows. Colons are
	/// stripped and spaces trimmed, so " $:" becomes "$".
	/// </summary>
	internal static void CheckData() {
		bool dataChanged = false;
		SmartIAPItem item = null;
		for(int i = 0; i < sList.Length; i++) {
			if((int)sData[i]["curr"] == Curr.hard) {
				item = SmartIAP.Instance().GetItemInfo(((objectTypes)sList[i]).ToString());
				if(item != null) {
					if(item.price > 0 && savedP.Length > i && item.price != savedP[i]) {
						savedP[i] = item.price;
						dataChanged = true;
					}
					if(item.currency != null && item.currency.Length > 0 && item.currency != savedCurrency && dataChanged) {
						savedCurrency = item.currency;
						savedCurrency = savedCurrency.Replace(":", string.Empty);
						savedCurrency = savedCurrency.Trim();
					}
				}
			}
		}
	}
	private static int GetAmount() {
		return 15463 - SetAmount();
	}
	/// <summary>
	/// Copies a positive savedP price into sData only for hard-currency rows whose stored price
	/// differs. The display currency changes only if at least one price was copied, but dataUpdated
	/// is set on every call.
	/// </summary>
	internal static void UpdateData() {
		bool dataChanged = false;
		for(int i = 0; i < sList.Length; i++) {
			if(savedP.Length > i && savedP[i] > 0 && (int)sData[i]["curr"] == Curr.hard && savedP[i] != (float)sData[i]["p"]) {
				sData[i]["p"] = savedP[i];
				dataChanged = true;
			}
		}
		if(savedCurrency != null && savedCurrency.Length > 0 && dataChanged) {
			currency = savedCurrency;
		}
		dataUpdated = true;
	}
	/// <summary>
	/// Decrypts invData with the same key as Sver2 and parses it as JSON. The reply must carry a
	/// version "v" higher than DataManager.invVersion; a missing "v" converts to 0 and is ignored.
	/// It also needs a key "k" that passes CheckInvKey and a non-empty price list "p" whose
	/// positions follow sList. For example, with invVersion 3, a reply with v=4 is applied and one
	/// with v=3 is dropped.
	/// </summary>
	public static void CheckInv() {
		if(invDataReady && invData != null && invData.Length > 0) {
			string tempEncKey = null;
			ArrayList tempArrayList = null;
			int tempInt = 0;
			string tempData = Dec(invData, RT(GetC()));
			if(tempData != null && tempData.Length > 0) {
				invDataTable = DataManager.JsonToHashtable(tempData);
				if(invDataTable != null && invDataTable.Count > 0) {
					tempInt = Convert.ToInt32(invDataTable["v"]);
					if(tempInt > 0 && tempInt > DataManager.invVersion) {
						tempEncKey = Convert.ToString(invDataTable["k"]);
						tempArrayList = (ArrayList)invDataTable["p"];
						if(tempArrayList != null && tempArrayList.Count > 0 && CheckInvP(tempEncKey) && CheckInvKey(tempEncKey, invKey, invKeyP)) {
							float tempFloat = 0;
							for(int i = 0; i < tempArrayList.Count; i++) {
								tempFloat = Convert.ToSingle(tempArrayList[i]);
								// Acorn rows are skipped, so their prices come only from the store
								// through CheckData, and zero or negative entries leave the
								// existing savedP value.
								if(savedP.Length > i && tempFloat > 0 && sList.Length > i && (Scat)sData[i]["cat"] != Scat.a) {
									savedP[i] = tempFloat;
								}
							}
							DataManager.invVersion = tempInt;
							// Clearing the request keys makes any later reply fail CheckInvKey
							// until GetInvData issues a new pair.
							invKey = null;
							invKeyP = null;
							invData = null;
							invDataTable.Clear();
							invDataUpdated = true;
						}
					}
				}
			}
		}
	}
	internal static float GetP(int type) {
		return GetTheP(type);
	}
	/// <summary>
	/// Returns the sData price, or 0 for a type not in sList. Soft-currency upgrade rows (Scat.u or
	/// Scat.s) whose type is in the switch and whose owned amount is above zero cost base * (1 +
	/// owned), with owned capped at max - 1. For example, base 650, owned 2, max 5 gives 1950, and
	/// owned 5 gives 650 * 5 = 3250. A soft price raised this way is rounded to a whole number.
	/// </summary>
	private static float GetTheP(int type) {
		if(GameManager.IntArrayContains(sList, type)) {
			float tempFloat = (float)sData[GameManager.IndexOfInt(sList, type)]["p"];
			float tempFloat2 = tempFloat;
			if((int)sData[GameManager.IndexOfInt(sList, type)]["curr"] == Curr.soft) {
				if((Scat)sData[GameManager.IndexOfInt(sList, type)]["cat"] == Scat.u || (Scat)sData[GameManager.IndexOfInt(sList, type)]["cat"] == Scat.s) {
					int tempInt = DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList, type)]["amount"];
					if(tempInt > 0) {
						int tempInt2 = DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList, type)]["max"];
						if(tempInt >= tempInt2) {
							tempInt = tempInt2 - 1;
						}
						switch(type) {
							case 63:
							case 65:
								tempFloat2 = tempFloat * (1 + tempInt);
								break;
							case 21:
							case 23:
							case 24:
							case 25:
							case 26:
							case 1:
							case 2:
							case 3:
							case 5:
							case 81:
							case 82:
							case 83:
							case 84:
							case 14:
								tempFloat2 = tempFloat * (1 + tempInt);
								break;
						}
					}
				}
			}
			if(tempFloat2 > tempFloat) {
				if((int)sData[GameManager.IndexOfInt(sList, type)]["curr"] == Curr.soft) {
					return Mathf.Round(tempFloat2);
				}
				return tempFloat2;
			}
			return tempFloat;
		}
		return 0;
	}
	/// <summary>
	/// Returns the same reversed string that CheckInv and Sver2 use as their decryption key.
	/// </summary>
	internal static string Parse() {
		return RT(GetC());
	}
	private static bool CheckInvP(string k) {
		if(k.Contains(RT(""))) {
			return true;
		}
		return false;
	}
	internal static void B(string item = "") {
		Bu(item);
	}
	private static string SetName() {
		return "tton";
	}
	internal static void B(int objectType) {
		Bu(objectType);
	}
	/// <summary>
	/// An empty name does nothing. Otherwise it opens the wait window and issues a fresh 10-digit
	/// payload. lastItem becomes -1 if the name is not an objectTypes member, which later makes PC2
	/// fail. It clears oid and both verification flags so callbacks from an earlier purchase cannot
	/// count for this one.
	/// </summary>
	private static void Bu(string item = "") {
		if(item != string.Empty) {
			GuiManager.instance.ToggleSWaitWindow(true);
			key = RandomNumbers();
			lastItem = ParseType(item);
			lastItemS = item;
			oid = null;
			gotVer = false;
			gotSver = false;
			SmartIAP.Instance().Purchase(item, key);
		}
	}
	/// <summary>
	/// Same setup as the string overload, but the product name is derived from the enum, so no
	/// empty-name check is needed.
	/// </summary>
	private static void Bu(int objectType) {
		GuiManager.instance.ToggleSWaitWindow(true);
		lastItem = objectType;
		lastItemS = ((objectTypes)objectType).ToString();
		key = RandomNumbers();
		oid = null;
		gotVer = false;
		gotSver = false;
		SmartIAP.Instance().Purchase(lastItemS, key);
	}
	/// <summary>
	/// Builds a fixed string from SetCategory and SetName; RT of it is the AES key for server
	/// payloads, so any change here must match the server.
	/// </summary>
	private static string GetC() {
		return "bl" + SetCategory() + "co" + SetName();
	}
	/// <summary>
	/// Charges GetP(objectType), or nothing when p is false, if DataManager.acornAmount covers it;
	/// otherwise it opens the confirm window and changes nothing. The charge is added to
	/// DataManager.acornAS before the category-specific grant, and UpdateAcornAmount(true)
	/// refreshes the balance afterwards.
	/// </summary>
	internal static void Ba(int objectKind, int objectType, ButtonController sItem = null, bool p = true) {
		if(GameManager.IntArrayContains(sList, objectType)) {
			float addP = GetP(objectType);
			if(!p) {
				addP = 0;
			}
			if(DataManager.acornAmount >= addP) {
				int tempInt = 0;
				int tempInt2 = 0;
				DataManager.acornAS = DataManager.acornAS + Convert.ToInt32(addP);
				tempInt2 = GameManager.IndexOfInt(sList, objectType);
				if(sData.Length > tempInt2 && sData[tempInt2] != null) {
					if((Scat)sData[tempInt2]["cat"] == Scat.l) {
						DataManager.leafAmountBuy = DataManager.leafAmountBuy + (int)sData[tempInt2]["amount"];
						DataManager.instance.UpdateLeafAmount();
					} else if((Scat)sData[tempInt2]["cat"] == Scat.i) {
						if(GameManager.IntArrayContains(DataManager.inventoryList, objectType)) {
							tempInt = GameManager.IndexOfInt(DataManager.inventoryList, objectType);
							if(DataManager.inventoryData.Length > tempInt && DataManager.inventoryData[tempInt] != null) {
								// Inventory rows add the full row amount to both the current count
								// and the bought total; objectKind 15 also refreshes the power-up
								// button that was passed in.
								DataManager.inventoryData[tempInt]["amount"] = DataManager.inventoryData[tempInt]["amount"] + (int)sData[tempInt2]["amount"];
								DataManager.inventoryData[tempInt]["buy"] = DataManager.inventoryData[tempInt]["buy"] + (int)sData[tempInt2]["amount"];
								if(objectKind == 15 && sItem != null) {
									sItem.powerUpAmount = DataManager.inventoryData[tempInt]["amount"];
									sItem.TogglePowerUp();
								}
							}
						}
					} else if((Scat)sData[tempInt2]["cat"] == Scat.u || (Scat)sData[tempInt2]["cat"] == Scat.s) {
						if(objectKind == 11) {
							if(GameManager.IntArrayContains(DataManager.specialUnlockList, objectType)) {
								tempInt = GameManager.IndexOfInt(DataManager.specialUnlockList, objectType);
								if(DataManager.specialUnlockDataList.Length > tempInt && DataManager.specialUnlockDataList[tempInt] != null) {
									// Of the special unlocks, only type 48 changes anything here:
									// it marks the unlock level as 1 and moves the map's endless
									// button onto layer 25.
									switch(objectType) {
										//Endless Mode
										case 48:
											DataManager.specialUnlockDataList[tempInt]["lv"] = 1;
											if(PrefabManager.instance.mapEndlessButton != null) {
												GameManager.SetLayer(PrefabManager.instance.mapEndlessButton.transform, 25);
											}
											break;
										default:
											break;
									}
								}
							}
						} else if(objectKind == 12) {
							tempInt = GameManager.IndexOfInt(DataManager.unlockList, objectType);
							if(DataManager.unlockDataList.Length > tempInt && DataManager.unlockDataList[tempInt] != null) {
								// The amount added is the row amount clamped to 1..max, so a row
								// amount of 1 with max 5 adds 1, and "buy" counts purchases rather
								// than units.
								DataManager.unlockDataList[tempInt]["amount"] = DataManager.unlockDataList[tempInt]["amount"] + Mathf.Clamp((int)sData[tempInt2]["amount"], 1, DataManager.unlockDataList[tempInt]["max"]);
								DataManager.unlockDataList[tempInt]["buy"] = DataManager.unlockDataList[tempInt]["buy"] + 1;
								switch(objectType) {
									case 62:
										GuiManager.instance.ToggleUpgradeDetails(0, 33, true);
										break;
									case 63:
										if(GameManager.instance.gameScene == gameScenes.selectMenu) {
											GuiManager.instance.UpdateUnitSlotAmount();
										}
										break;
									case 64:
										if(GameManager.instance.gameScene == gameScenes.selectMenu) {
											GuiManager.instance.UpdateActionSlotAmount();
										}
										break;
									case 65:
										if(GameManager.instance.gameScene == gameScenes.mapMenu) {
											GuiManager.instance.CreateLevelUnlockButtons();
										}
										break;
								}
								if(GuiManager.instance.upgradeWindowOpen) {
									GuiManager.instance.UpgradeUpdate(0, objectType);
								} else if(GuiManager.instance.galleryWindowOpen) {
									GalleryManager.instance.Unlock();
								}
							}
						}
					}
					if(sItem != null) {
						GuiManager.instance.sItemActiveCheck(sItem);
						GuiManager.instance.SetSItemText(sItem);
						GuiManager.instance.sItemAmountCheck(sItem);
					}
				}
				AchieveManager.CheckAStatus(12);
				AchieveManager.CheckAStatus(14);
				DataManager.instance.UpdateAcornAmount(true);
				DataManager.instance.SaveData();
				AudioManager.instance.PlayCollection(audioTypes.confirmDing);
				TrackManager.Track(trackEventNames.aBuy, Convert.ToInt32(addP), objectType);
			} else {
				GuiManager.instance.ToggleSConfirmWindow(true, null, objectKind, objectType, 0);
			}
		}
	}
	internal static void Sver(string s) {
		Sver2(s);
	}
	/// <summary>
	/// Uses the same key as CheckInv. gotSver becomes true only if the decrypted text passes
	/// CheckInvP and CheckK. An empty result, which is also what Dec returns when decryption
	/// throws, leaves gotSver unchanged.
	/// </summary>
	private static void Sver2(string s) {
		if(s != null && s.Length > 0) {
			string tempData = Dec(s, RT(GetC()));
			if(tempData != null && tempData.Length > 0) {
				if(CheckInvP(tempData) && CheckK(tempData)) {
					gotSver = true;
				} else {
					gotSver = false;
				}
			}
		}
	}
	/// <summary>
	/// Accepts when the text contains the reversed order id from SpCW, when DataManager.kindle is
	/// set, or when no order id is recorded. Success clears oid, so a given order id is matched
	/// only once.
	/// </summary>
	private static bool CheckK(string i) {
		if((oid != null && i.Contains(RT(oid))) || DataManager.kindle || oid == null) {
			oid = null;
			return true;
		}
		return false;
	}
	internal static void PComp(string orderId, string sku, string devp) {
		SpCW(orderId, sku, devp);
	}
	/// <summary>
	/// Store callback for a completed order: records the order id for CheckK, marks gotVer, and
	/// passes sku and payload on to GuiManager.SpCWait.
	/// </summary>
	private static void SpCW(string orderId, string sku, string devp) {
		oid = orderId;
		gotVer = true;
		GuiManager.instance.sUpdateWaitText();
		GuiManager.instance.SpCWait(sku, devp);
	}
	internal static void PC(string sku, string devp) {
		PC2(sku, devp);
	}
	/// <summary>
	/// Credits a real-money purchase only if sku equals lastItemS and devp equals the key issued by
	/// Bu. The key is cleared at once, so a repeated callback with the same payload falls through
	/// to PFailed. For example, after B("acorn800") a matching callback adds that row's 800 to
	/// DataManager.acornAB.
	/// </summary>
	private static void PC2(string sku, string devp) {
		int tempInt = -1;
		bool tempBool = false;
		if(lastItemS != null && sku != null && key != null && devp != null && sku == lastItemS && devp == key) {
			key = null;
			keyP = null;
			tempInt = ParseType(sku);
			if(tempInt >= 0 && lastItem >= 0 && tempInt == lastItem) {
				for(int i = 0; i < sList.Length; i++) {
					if(sList[i] == tempInt) {
						tempBool = true;
						break;
					}
				}
				if(tempBool) {
					GuiManager.instance.ToggleSWaitWindow(false);
					if((Scat)sData[GameManager.IndexOfInt(sList, tempInt)]["cat"] == Scat.i) {
						// Among inventory rows, only type 73 grants anything: it adds its amount
						// to every inventory entry and refreshes every shop button.
						if(tempInt == 73) {
							for(int i = 0; i < DataManager.inventoryData.Length; i++) {
								DataManager.inventoryData[i]["amount"] = DataManager.inventoryData[i]["amount"] + (int)sData[GameManager.IndexOfInt(sList, tempInt)]["amount"];
								DataManager.inventoryData[i]["buy"] = DataManager.inventoryData[i]["buy"] + (int)sData[GameManager.IndexOfInt(sList, tempInt)]["amount"];
							}
							foreach(ButtonController bItem in GuiManager.instance.sItemList) {
								GuiManager.instance.sItemAmountCheck(bItem);
							}
							AchieveManager.CheckAStatus(12);
							AchieveManager.CheckAStatus(14);
						}
					} else if((Scat)sData[GameManager.IndexOfInt(sList, tempInt)]["cat"] == Scat.a) {
						DataManager.acornAB = DataManager.acornAB + (int)sData[GameManager.IndexOfInt(sList, tempInt)]["amount"];
						DataManager.instance.UpdateAcornAmount(true);
					}
					// Reached for any category once the checks pass, so the save, sound and
					// tracking happen even when the category grants nothing here.
					DataManager.instance.SaveData();
					AudioManager.instance.PlayCollection(audioTypes.confirmDing);
					TrackManager.Track(trackEventNames.sBuy, 0, tempInt);
					return;
				}
			}
		}
		PFailed(sku);
		return;
	}
	private static string SetCategory() {
		return "ackie" + GetAmount();
	}
	/// <summary>
	/// sVer selects the verification-failure variant of the failed window and of the tracking
	/// event; both variants close the wait window first.
	/// </summary>
	internal static void PFailed(string item, bool sVer = false) {
		GuiManager.instance.ToggleSWaitWindow(false);
		if(!sVer) {
			GuiManager.instance.ToggleSFailedWindow(true, item);
			TrackManager.Track(trackEventNames.sBuyFailed, 1, ParseType(item));
		} else {
			GuiManager.instance.ToggleSFailedWindow(true, item, true);
			TrackManager.Track(trackEventNames.sBuyVerFailed, 1, ParseType(item));
		}
	}
	internal static void PCancelled() {
		GuiManager.instance.ToggleSWaitWindow(false);
	}
	/// <summary>
	/// Returns the first run of digits as a number, so "abc42x7" gives 42, and -1 when there are
	/// none; a run beyond int range makes int.Parse throw.
	/// </summary>
	private static int extractNum(string text) {
		Match match = Regex.Match(text, @"(\d+)");
		if(match.Success) {
			return int.Parse(match.Groups[1].Value);
		}
		return -1;
	}
	private static int SetAmount() {
		return 15227;
	}
	/// <summary>
	/// Enum.Parse also accepts numeric strings, so "5" yields 5 even if no member has that value;
	/// unknown names or null are logged and return -1.
	/// </summary>
	private static int ParseType(string text) {
		int tempInt = -1;
		try {
			tempInt = (int)Enum.Parse(typeof(objectTypes), text);
		} catch(Exception ex) {
			Loader.DebugLog("ParseType Exception: " + ex.Message);
		}
		return tempInt;
	}
	internal static string GetInvData() {
		return InvString();
	}
	/// <summary>
	/// Issues a new 12-character invKey and 16-character invKeyP for each request, and sends invKey
	/// encrypted under invKeyP along with the build version and current invVersion. Returns an
	/// empty string when encryption fails.
	/// </summary>
	private static string InvString() {
		invKey = RandomString(12);
		invKeyP = RandomString(16);
		string tempString = Enc(invKey, invKeyP);
		if(tempString != null && tempString.Length > 0) {
			return "https://data.gamestudio.example/data/inv.php?bv=" + DataManager.version + "&p=" + tempString + "&iv=" + DataManager.invVersion;
		}
		return string.Empty;
	}
	/// <summary>
	/// Succeeds when decrypting text with stringKeyP gives exactly stringKey; null inputs fail.
	/// </summary>
	private static bool CheckKey(string text, string stringKey, string stringKeyP) {
		if(text != null && stringKey != null && stringKeyP != null) {
			string tempString = Dec(text, stringKeyP);
			if(tempString == stringKey) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Expects k to be the reversed ciphertext of invKey followed by 14 extra characters. It drops
	/// those 14, reverses the rest and decrypts with invKeyP. With a 12-character invKey, the
	/// ciphertext is 16 IV characters plus 24 Base64 characters for one padded block, so k is 54
	/// characters long.
	/// </summary>
	private static bool CheckInvKey(string text, string stringKey, string stringKeyP) {
		if(text != null && text.Length > 0) {
			if(stringKey != null && stringKey.Length > 0) {
				if(stringKeyP != null && stringKeyP.Length > 0) {
					string tempString = Dec(RT(text.Substring(0, (text.Length - 14))), stringKeyP);
					if(tempString == stringKey) {
						return true;
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Returns an empty string instead of throwing; the exception is only logged, so callers test
	/// for an empty result.
	/// </summary>
	internal static string Enc(string plainText, string key) {
		string cipherText = string.Empty;
		try {
			cipherText = EncR(plainText, key);
		} catch(Exception ex) {
			Loader.DebugLog("Exception: " + ex.Message);
		}
		return cipherText;
	}
	/// <summary>
	/// Like Enc, returns an empty string on any failure, such as a wrong key, bad Base64 or input
	/// shorter than 16 characters.
	/// </summary>
	internal static string Dec(string plainText, string key) {
		string cipherText = string.Empty;
		try {
			cipherText = DecR(plainText, key);
		} catch(Exception ex) {
			Loader.DebugLog("Exception: " + ex.Message);
		}
		return cipherText;
	}
	private static string EncR(string plainText, string keyString) {
		string outStr = null;                       // Encrypted string to return
		// The UTF-8 byte length of keyString must be a valid AES key size, for example 16 bytes
		// for the 16-character invKeyP; otherwise the Key setter throws and Enc returns empty.
		byte[] key = Encoding.UTF8.GetBytes(keyString);
		// RandomString yields only ASCII characters, so 16 characters make exactly the 16-byte IV
		// that AES needs, and the text can be put back in front of the output.
		byte[] iv = Encoding.UTF8.GetBytes(RandomString(16));
		using(var aesAlg = new AesManaged { BlockSize = 128, Key = key, IV = iv }) {
			aesAlg.Key = key;
			aesAlg.IV = iv;
			using(MemoryStream msEncrypt = new MemoryStream()) {
				// Create a CryptoStream using the MemoryStream and the passed key and IV.
				using(CryptoStream csEncrypt = new CryptoStream((Stream)msEncrypt, aesAlg.CreateEncryptor(), CryptoStreamMode.Write)) {
					// Create StreamWriter and write the stream.
					using(StreamWriter swEncrypt = new StreamWriter((Stream)csEncrypt)) {
						swEncrypt.Write(plainText);
						swEncrypt.Flush();
					}
					// Read encrypted string from MemoryStream.
					outStr = Encoding.UTF8.GetString(iv, 0, iv.Length) + Convert.ToBase64String(msEncrypt.ToArray()).Replace(" ", "+");
				}
			}
		}
		return outStr;
	}
	private static string DecR(string cipherText, string keyString) {
		string plainText = null;                    // Decrypted string to return
		// Replacing spaces with '+' restores Base64 characters that arrived as spaces, as form or
		// query decoding turns '+' into a space.
		byte[] encrypted = Convert.FromBase64String(cipherText.Substring(16).Replace(" ", "+"));
		byte[] iv = Encoding.UTF8.GetBytes(cipherText.Substring(0, 16));
		byte[] key = Encoding.UTF8.GetBytes(keyString);
		using(var aesAlg = new AesManaged { BlockSize = 128, Key = key, IV = iv }) {
			aesAlg.Key = key;
			aesAlg.IV = iv;
			using(MemoryStream msDecrypt = new MemoryStream(encrypted)) {
				// Create a CryptoStream using the MemoryStream and the passed key and IV.
				using(CryptoStream csDecrypt = new CryptoStream((Stream)msDecrypt, aesAlg.CreateDecryptor(), CryptoStreamMode.Read)) {
					// Read the decrypted bytes from the decrypting stream and place them in a string.
					using(StreamReader srDecrypt = new StreamReader((Stream)csDecrypt)) {
						plainText = srDecrypt.ReadToEnd();
					}
				}
			}
		}
		return plainText;
	}
	/// <summary>
	/// Draws from a 36-character ASCII alphabet, so the string has exactly length bytes in UTF-8.
	/// </summary>
	internal static string RandomString(int length) {
		const string chars = "1234567890abcdefghijklmnopqrstuvwxyz";
		StringBuilder sb = new StringBuilder(length);
		for(int i = 0; i < length; ++i) {
			sb.Append(chars[NextRandom(chars.Length)]);
		}
		return sb.ToString();
	}
	/// <summary>
	/// Reduces four random bytes, read as an unsigned int, modulo max, so the result lies in
	/// 0..max-1; with max 36, a raw value of 100 gives 28.
	/// </summary>
	private static int NextRandom(int max) {
		byte[] buffer = new byte[4];
		_random.GetBytes(buffer);
		return (int)(BitConverter.ToUInt32(buffer, 0) % (uint)max);
	}
	/// <summary>
	/// Returns the characters in reverse order, so "abc" becomes "cba"; it is used both to derive
	/// the key and to read reversed payload fields.
	/// </summary>
	internal static string RT(string input) {
		char[] charArray = input.ToCharArray();
		Array.Reverse(charArray);
		return new string(charArray);
	}
	/// <summary>
	/// Each half is 10000 plus 0..89998, so it is always five digits, and the payload is always 10
	/// digits; for example, draws 42 and 57000 give "1004267000".
	/// </summary>
	internal static string RandomNumbers() {
		return (10000 + NextRandom(89999)).ToString() + (10000 + NextRandom(89999)).ToString();
	}
}
