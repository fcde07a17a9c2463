/*
 * Runs one step of a city conversation per call. Current picks the event, progress is the step,
 * and selection is the index of the choice made at the step before. A step shows text, a talker's
 * line or a choice list through gui, and may change stats, ring, army or the event's flags. Most
 * events reach EndEvent at the step after their last. Lasting data sits in PlayerPrefs under
 * i_unitdata, i_factiondata and i_basedata keys; Target1 to Target4 carry a list of lords from one
 * call to the next. Pay, Raised, Hired and the name lookups serve the shops.
 */
using UnityEngine;
using System.Collections;

public partial class CityScript
{
	public virtual IEnumerator Run(int progress, int selection)
	{
		// Rank, army and faction are read once, when the call starts. A write to the same keys
		// later in the call, such as a promotion at the castle, is not seen by these locals until
		// the next call.
		int rank = PlayerPrefs.GetInt("i_unitdata0_UnitRank");
		int army = PlayerPrefs.GetInt("i_unitdata0_Army");
		int playerFaction = PlayerPrefs.GetInt("i_unitdata0_UnitFaction");
		int cityFaction = @event.GetCityFaction();
		// num is scratch: a hire count at the bar, the first ult number at an ult shop, a fame
		// goal for the Pre events.
		int num = 0;
		// Status is five pages, progress 0 to 4: name, rank, fame, ring and army; the player's
		// stats; Midia's stats; ult and quest; goal. Progress 5 or more ends it.
		if ((int)CityEventID.Status == Current) {
			//ステータス
			if (progress == 0) {
				// Every text comes in four forms chosen by GetLanguage: 0 Japanese, 2 traditional
				// Chinese, 3 simplified Chinese, and any other value, 1 included, English.
				if(player.GetLanguage()==0) gui.ShowText(PlayerPrefs.GetString("i_unitdata0_UnitName") + "（" + RankName(rank) + "）\n名声 " + player.GetFame() + "　リング " + player.GetRing() + "　兵 " + army + "/" + player.GetMaxArmyStatus());
				else if(player.GetLanguage()==2) gui.ShowText(PlayerPrefs.GetString("i_unitdata0_UnitName") + "（" + RankName(rank) + "）\n名聲 " + player.GetFame() + "　金幣 " + player.GetRing() + "　士兵 " + army + "/" + player.GetMaxArmyStatus());
				else if(player.GetLanguage()==3) gui.ShowText(PlayerPrefs.GetString("i_unitdata0_UnitName") + "（" + RankName(rank) + "）\n名声 " + player.GetFame() + "　金币 " + player.GetRing() + "　士兵 " + army + "/" + player.GetMaxArmyStatus());
				else gui.ShowText(PlayerPrefs.GetString("i_unitdata0_UnitName") + " (" + RankName(rank) + ")\nFame " + player.GetFame() + "  Ring " + player.GetRing() + "  Army " + army + "/" + player.GetMaxArmyStatus());
			} else if (1 == progress) {
				// Most stats pass through GetNormalStatus; the player's HP and heal have their own
				// status getters, and Midia's HP another.
				if(player.GetLanguage()==0) gui.ShowText("攻撃 " + player.GetNormalStatus(player.GetAttack()) + "　近防御 " + player.GetNormalStatus(player.GetNearDefence()) + "　遠防御 " + player.GetNormalStatus(player.GetFarDefence()) + "　HP " + player.GetHPStatus() + "\n突撃 " + player.GetNormalStatus(player.GetCharge()) + "　速さ " + player.GetNormalStatus(player.GetSpeed()) + "　移動 " + player.GetNormalStatus(player.GetTravel()) + "　治癒 " + player.GetHealStatus());
				else if(player.GetLanguage()==2) gui.ShowText("攻擊 " + player.GetNormalStatus(player.GetAttack()) + "　近防 " + player.GetNormalStatus(player.GetNearDefence()) + "　遠防 " + player.GetNormalStatus(player.GetFarDefence()) + "　HP " + player.GetHPStatus() + "\n衝鋒 " + player.GetNormalStatus(player.GetCharge()) + "　速度 " + player.GetNormalStatus(player.GetSpeed()) + "　移動 " + player.GetNormalStatus(player.GetTravel()) + "　治癒 " + player.GetHealStatus());
				else if(player.GetLanguage()==3) gui.ShowText("攻击 " + player.GetNormalStatus(player.GetAttack()) + "　近防 " + player.GetNormalStatus(player.GetNearDefence()) + "　远防 " + player.GetNormalStatus(player.GetFarDefence()) + "　HP " + player.GetHPStatus() + "\n冲锋 " + player.GetNormalStatus(player.GetCharge()) + "　速度 " + player.GetNormalStatus(player.GetSpeed()) + "　移动 " + player.GetNormalStatus(player.GetTravel()) + "　治愈 " + player.GetHealStatus());
				else gui.ShowText("Attack " + player.GetNormalStatus(player.GetAttack()) + "  Near def " + player.GetNormalStatus(player.GetNearDefence()) + "  Far def " + player.GetNormalStatus(player.GetFarDefence()) + "  HP " + player.GetHPStatus() + "\nCharge " + player.GetNormalStatus(player.GetCharge()) + "  Speed " + player.GetNormalStatus(player.GetSpeed()) + "  Travel " + player.GetNormalStatus(player.GetTravel()) + "  Heal " + player.GetHealStatus());
			} else if (2 == progress) {
				// Face 21 goes with Midia's name everywhere in this method; face 25 goes with an
				// empty name for the system hints.
				if(player.GetLanguage()==0) gui.ShowTalkWithName(21, "ミディア", "攻撃 " + player.GetNormalStatus(player.GetMAttack()) + "　防御 " + player.GetNormalStatus(player.GetMDefence()) + "　HP " + player.GetMidiaHPStatus());
				else if(player.GetLanguage()==2) gui.ShowTalkWithName(21, "米狄亞", "攻擊 " + player.GetNormalStatus(player.GetMAttack()) + "　防禦 " + player.GetNormalStatus(player.GetMDefence()) + "　HP " + player.GetMidiaHPStatus());
				else if(player.GetLanguage()==3) gui.ShowTalkWithName(21, "美狄亚", "攻击 " + player.GetNormalStatus(player.GetMAttack()) + "　防御 " + player.GetNormalStatus(player.GetMDefence()) + "　HP " + player.GetMidiaHPStatus());
				else gui.ShowTalkWithName(21, "Medea", "Attack " + player.GetNormalStatus(player.GetMAttack()) + "  Defence " + player.GetNormalStatus(player.GetMDefence()) + "  HP " + player.GetMidiaHPStatus());
			} else if (3 == progress) {
				if(player.GetLanguage()==0) gui.ShowText("奥義：" + player.GetUltName() + "\nクエスト：" + player.GetQuestInfo());
				else if(player.GetLanguage()==2) gui.ShowText("奧義：" + player.GetUltName() + "\n任務：" + player.GetQuestInfo());
				else if(player.GetLanguage()==3) gui.ShowText("奥义：" + player.GetUltName() + "\n任务：" + player.GetQuestInfo());
				else gui.ShowText("Ult: " + player.GetUltName() + "\nQuest: " + player.GetQuestInfo());
			} else if (4 == progress) {
				if(player.GetLanguage()==0) gui.ShowText("目標：" + player.GetTargetInfo());
				else if(player.GetLanguage()==2) gui.ShowText("目標：" + player.GetTargetInfo());
				else if(player.GetLanguage()==3) gui.ShowText("目标：" + player.GetTargetInfo());
				else gui.ShowText("Goal: " + player.GetTargetInfo());
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Midia == Current) {
			//ミディアの衣装
			if (progress == 0) {
				// The four outfits are listed in one order in every language, so selection 0 to 3
				// at the next step names the same outfit whatever the language.
				if(player.GetLanguage()==0) {
					gui.ShowSelection("いつもの服", "普段着", "鎧", "バニー");
					gui.ShowTalkWithName(21, "ミディア", "ご主人様、どの服を着ましょうか？");
				} else if(player.GetLanguage()==2) {
					gui.ShowSelection("平常的衣服", "便服", "鎧甲", "兔女郎");
					gui.ShowTalkWithName(21, "米狄亞", "主人，要我穿哪一套衣服呢？");
				} else if(player.GetLanguage()==3) {
					gui.ShowSelection("平常的衣服", "便服", "铠甲", "兔女郎");
					gui.ShowTalkWithName(21, "美狄亚", "主人，要我穿哪件衣服呢？");
				} else {
					gui.ShowSelection("Usual dress", "Casual clothes", "Armor", "Bunny suit");
					gui.ShowTalkWithName(21, "Medea", "Master, what shall I wear?");
				}
			} else if (1 == progress) {
				// The chosen index, 0 to 3, goes straight to SetMidia.
				player.SetMidia(selection);
				if(player.GetLanguage()==0) gui.ShowTalkWithName(21, "ミディア", "着替えました！\n似合いますか？");
				else if(player.GetLanguage()==2) gui.ShowTalkWithName(21, "米狄亞", "換好了！適合我嗎？");
				else if(player.GetLanguage()==3) gui.ShowTalkWithName(21, "美狄亚", "换好了！合适吗？");
				else gui.ShowTalkWithName(21, "Medea", "I've changed!\nDoes it suit me?");
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Weapon == Current) {
			//武器屋
			if (progress == 0) {
				if(player.GetLanguage()==0) {
					// Each price is GetNeedMoney of the stat's current level, and Pay charges
					// GetNeedMoney of that same level, so the shown price is the one taken. Leave
					// is index 2, which matches no branch and ends the shop.
					gui.ShowSelection("攻撃力（" + player.GetNeedMoney(player.GetAttack()) + "リング）", "ミディアの攻撃力（" + player.GetNeedMoney(player.GetMAttack()) + "リング）", "やめる");
					gui.ShowText("武器屋です。\n何を鍛えますか？");
				} else if(player.GetLanguage()==2) {
					gui.ShowSelection("攻擊力（" + player.GetNeedMoney(player.GetAttack()) + "金幣）", "米狄亞的攻擊力（" + player.GetNeedMoney(player.GetMAttack()) + "金幣）", "離開");
					gui.ShowText("這裡是武器店。\n你想強化甚麼？");
				} else if(player.GetLanguage()==3) {
					gui.ShowSelection("攻击力（" + player.GetNeedMoney(player.GetAttack()) + "金币）", "美狄亚的攻击力（" + player.GetNeedMoney(player.GetMAttack()) + "金币）", "放弃");
					gui.ShowText("这里是武器店。\n要强化什么？");
				} else {
					gui.ShowSelection("Attack (" + player.GetNeedMoney(player.GetAttack()) + " ring)", "Medea's attack (" + player.GetNeedMoney(player.GetMAttack()) + " ring)", "Leave");
					gui.ShowText("This is the weapon shop.\nWhat shall we improve?");
				}
			} else if (1 == progress && selection == 0) {
				// The level rises by one only when Pay succeeds; on failure Pay has already shown
				// the price. A call with progress 2 matches no weapon branch, so each visit buys
				// at most one level.
				if (Pay(player.GetAttack())) {
					player.SetAttack(player.GetAttack() + 1);
					Raised(player.GetNormalStatus(player.GetAttack()));
				}
			} else if (1 == progress && 1 == selection) {
				if (Pay(player.GetMAttack())) {
					player.SetMAttack(player.GetMAttack() + 1);
					Raised(player.GetNormalStatus(player.GetMAttack()));
				}
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Armor == Current) {
			//防具屋
			if (progress == 0) {
				// A two-level menu: progress 1 picks whose armor, and the stat itself is bought at
				// the step after.
				if(player.GetLanguage()==0) {
					gui.ShowSelection("自分の防具", "ミディアの防具", "やめる");
					gui.ShowText("防具屋です。\n誰の防具を鍛えますか？");
				} else if(player.GetLanguage()==2) {
					gui.ShowSelection("自己的防具", "米狄亞的防具", "離開");
					gui.ShowText("這裡是防具店。\n要強化誰的防具？");
				} else if(player.GetLanguage()==3) {
					gui.ShowSelection("自己的防具", "美狄亚的防具", "放弃");
					gui.ShowText("这里是防具店。\n要强化谁的防具？");
				} else {
					gui.ShowSelection("Your armor", "Medea's armor", "Leave");
					gui.ShowText("This is the armor shop.\nWhose armor shall we improve?");
				}
			} else if (1 == progress && selection == 0) {
				// Choosing yourself offers near defence, far defence and HP; the branches that buy
				// them test progress 2, and Leave, index 3, ends the shop.
				if(player.GetLanguage()==0) gui.ShowSelection("近距離防御（" + player.GetNeedMoney(player.GetNearDefence()) + "リング）", "遠距離防御（" + player.GetNeedMoney(player.GetFarDefence()) + "リング）", "HP（" + player.GetNeedMoney(player.GetHP()) + "リング）", "やめる");
				else if(player.GetLanguage()==2) gui.ShowSelection("近距離防禦（" + player.GetNeedMoney(player.GetNearDefence()) + "金幣）", "遠距離防禦（" + player.GetNeedMoney(player.GetFarDefence()) + "金幣）", "HP（" + player.GetNeedMoney(player.GetHP()) + "金幣）", "離開");
				else if(player.GetLanguage()==3) gui.ShowSelection("近距离防御（" + player.GetNeedMoney(player.GetNearDefence()) + "金币）", "远距离防御（" + player.GetNeedMoney(player.GetFarDefence()) + "金币）", "HP（" + player.GetNeedMoney(player.GetHP()) + "金币）", "放弃");
				else gui.ShowSelection("Near defence (" + player.GetNeedMoney(player.GetNearDefence()) + " ring)", "Far defence (" + player.GetNeedMoney(player.GetFarDefence()) + " ring)", "HP (" + player.GetNeedMoney(player.GetHP()) + " ring)", "Leave");
			} else if (1 == progress && 1 == selection) {
				if(player.GetLanguage()==0) gui.ShowSelection("ミディアの防御（" + player.GetNeedMoney(player.GetMDefence()) + "リング）", "ミディアのHP（" + player.GetNeedMoney(player.GetMHP()) + "リング）", "やめる");
				else if(player.GetLanguage()==2) gui.ShowSelection("米狄亞的防禦（" + player.GetNeedMoney(player.GetMDefence()) + "金幣）", "米狄亞的HP（" + player.GetNeedMoney(player.GetMHP()) + "金幣）", "離開");
				else if(player.GetLanguage()==3) gui.ShowSelection("美狄亚的防御（" + player.GetNeedMoney(player.GetMDefence()) + "金币）", "美狄亚的HP（" + player.GetNeedMoney(player.GetMHP()) + "金币）", "放弃");
				else gui.ShowSelection("Medea's defence (" + player.GetNeedMoney(player.GetMDefence()) + " ring)", "Medea's HP (" + player.GetNeedMoney(player.GetMHP()) + " ring)", "Leave");
				// Moves progress to 10, the value Midia's purchase branches test, so her two
				// choices never meet the player's three at progress 2.
				@event.SetProgress(10);
			} else if (2 == progress && selection == 0) {
				if (Pay(player.GetNearDefence())) {
					player.SetNearDefence(player.GetNearDefence() + 1);
					Raised(player.GetNormalStatus(player.GetNearDefence()));
				}
			} else if (2 == progress && 1 == selection) {
				if (Pay(player.GetFarDefence())) {
					player.SetFarDefence(player.GetFarDefence() + 1);
					Raised(player.GetNormalStatus(player.GetFarDefence()));
				}
			} else if (2 == progress && 2 == selection) {
				// An HP purchase reports through GetHPStatus rather than GetNormalStatus.
				if (Pay(player.GetHP())) {
					player.SetHP(player.GetHP() + 1);
					Raised(player.GetHPStatus());
				}
			} else if (10 == progress && selection == 0) {
				if (Pay(player.GetMDefence())) {
					player.SetMDefence(player.GetMDefence() + 1);
					Raised(player.GetNormalStatus(player.GetMDefence()));
				}
			} else if (10 == progress && 1 == selection) {
				if (Pay(player.GetMHP())) {
					player.SetMHP(player.GetMHP() + 1);
					Raised(player.GetMidiaHPStatus());
				}
			} else {
				// Leave reaches this point from every menu: index 2 in the first menu, index 3 in
				// the player's sub-menu, and index 2 in Midia's.
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Horse == Current) {
			//馬屋
			if (progress == 0) {
				// Same pattern as the weapon shop, with three stats: charge, speed and travel.
				// Leave is index 3.
				if(player.GetLanguage()==0) {
					gui.ShowSelection("突撃（" + player.GetNeedMoney(player.GetCharge()) + "リング）", "速さ（" + player.GetNeedMoney(player.GetSpeed()) + "リング）", "移動力（" + player.GetNeedMoney(player.GetTravel()) + "リング）", "やめる");
					gui.ShowText("馬屋です。\n何を鍛えますか？");
				} else if(player.GetLanguage()==2) {
					gui.ShowSelection("衝鋒（" + player.GetNeedMoney(player.GetCharge()) + "金幣）", "速度（" + player.GetNeedMoney(player.GetSpeed()) + "金幣）", "移動力（" + player.GetNeedMoney(player.GetTravel()) + "金幣）", "離開");
					gui.ShowText("這裡是馬廄。\n你想強化甚麼？");
				} else if(player.GetLanguage()==3) {
					gui.ShowSelection("冲锋（" + player.GetNeedMoney(player.GetCharge()) + "金币）", "速度（" + player.GetNeedMoney(player.GetSpeed()) + "金币）", "移动力（" + player.GetNeedMoney(player.GetTravel()) + "金币）", "放弃");
					gui.ShowText("这里是马厩。\n要强化什么？");
				} else {
					gui.ShowSelection("Charge (" + player.GetNeedMoney(player.GetCharge()) + " ring)", "Speed (" + player.GetNeedMoney(player.GetSpeed()) + " ring)", "Travel (" + player.GetNeedMoney(player.GetTravel()) + " ring)", "Leave");
					gui.ShowText("This is the stable.\nWhat shall we improve?");
				}
			} else if (1 == progress && selection == 0) {
				if (Pay(player.GetCharge())) {
					player.SetCharge(player.GetCharge() + 1);
					Raised(player.GetNormalStatus(player.GetCharge()));
				}
			} else if (1 == progress && 1 == selection) {
				if (Pay(player.GetSpeed())) {
					player.SetSpeed(player.GetSpeed() + 1);
					Raised(player.GetNormalStatus(player.GetSpeed()));
				}
			} else if (1 == progress && 2 == selection) {
				if (Pay(player.GetTravel())) {
					player.SetTravel(player.GetTravel() + 1);
					Raised(player.GetNormalStatus(player.GetTravel()));
				}
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.School == Current) {
			//学校
			if (progress == 0) {
				// One stat, heal, with Leave as index 1. The price follows the current heal level.
				if(player.GetLanguage()==0) {
					gui.ShowSelection("治癒（" + player.GetNeedMoney(player.GetHeal()) + "リング）", "やめる");
					gui.ShowText("学校です。\n治癒の術を学びますか？");
				} else if(player.GetLanguage()==2) {
					gui.ShowSelection("治癒（" + player.GetNeedMoney(player.GetHeal()) + "金幣）", "離開");
					gui.ShowText("這裡是學校。\n要學習治癒術嗎？");
				} else if(player.GetLanguage()==3) {
					gui.ShowSelection("治愈（" + player.GetNeedMoney(player.GetHeal()) + "金币）", "放弃");
					gui.ShowText("这里是学校。\n要学习治愈术吗？");
				} else {
					gui.ShowSelection("Heal (" + player.GetNeedMoney(player.GetHeal()) + " ring)", "Leave");
					gui.ShowText("This is the school.\nWill you learn to heal?");
				}
			} else if (1 == progress && selection == 0) {
				if (Pay(player.GetHeal())) {
					player.SetHeal(player.GetHeal() + 1);
					Raised(player.GetHealStatus());
				}
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Castle == Current) {
			//城：叙任
			if (progress == 0) {
				// A promotion needs three things at once: the current rank, enough fame, and flag
				// 0 at one exact stage. Mercenary with 100 fame at stage 14 becomes Knight; Knight
				// with 500 at stage 21 becomes Lord; Lord with 1000 at stage 25 becomes King. Each
				// promotion moves flag 0 on, to 16, 22 or 27, so the same branch no longer
				// matches.
				if ((int)RankType.Mercenary == rank && player.GetFame() >= 100 && @event.GetFlag(0) == 14) {
					PlayerPrefs.SetInt("i_unitdata0_UnitRank", (int)RankType.Knight);
					// Knighthood also joins the city's faction, since UnitFaction takes
					// cityFaction. It sets the progress to ReadyForWar and the pay to the current
					// fame.
					PlayerPrefs.SetInt("i_unitdata0_UnitFaction", cityFaction);
					player.SetProgress(ProgressType.ReadyForWar);
					player.SetPay(player.GetFame());
					@event.SetFlag(0, 16);
					if(player.GetLanguage()==0) gui.ShowText(PlayerPrefs.GetString("i_factiondata" + cityFaction + "_FactionName") + "の騎士に\n叙任されました！");
					else if(player.GetLanguage()==2) gui.ShowText("你被冊封為" + PlayerPrefs.GetString("i_factiondata" + cityFaction + "_FactionName") + "的騎士！");
					else if(player.GetLanguage()==3) gui.ShowText("你被册封为" + PlayerPrefs.GetString("i_factiondata" + cityFaction + "_FactionName") + "的骑士！");
					else gui.ShowText("You have been knighted by\nthe " + PlayerPrefs.GetString("i_factiondata" + cityFaction + "_FactionName") + "!");
				} else if ((int)RankType.Knight == rank && player.GetFame() >= 500 && @event.GetFlag(0) == 21) {
					PlayerPrefs.SetInt("i_unitdata0_UnitRank", (int)RankType.Lord);
					@event.SetFlag(0, 22);
					if(player.GetLanguage()==0) gui.ShowText("領主に任じられました！");
					else if(player.GetLanguage()==2) gui.ShowText("你被任命為領主！");
					else if(player.GetLanguage()==3) gui.ShowText("你被任命为领主！");
					else gui.ShowText("You have been made a Lord!");
				} else if ((int)RankType.Lord == rank && player.GetFame() >= 1000 && @event.GetFlag(0) == 25) {
					PlayerPrefs.SetInt("i_unitdata0_UnitRank", (int)RankType.King);
					@event.SetFlag(0, 27);
					if(player.GetLanguage()==0) gui.ShowText("国王として即位しました！");
					else if(player.GetLanguage()==2) gui.ShowText("你登基成為國王！");
					else if(player.GetLanguage()==3) gui.ShowText("你登基成为国王！");
					else gui.ShowText("You have been crowned King!");
				} else {
					// Any other case, such as too little fame, another rank or another stage, gets
					// the guard's refusal with nothing changed.
					if(player.GetLanguage()==0) gui.ShowText("衛兵「名声を高めてから\nまた来なさい」");
					else if(player.GetLanguage()==2) gui.ShowText("衛兵「提高名聲之後再來吧」");
					else if(player.GetLanguage()==3) gui.ShowText("卫兵「提高名声之后再来吧」");
					else gui.ShowText("Guard: \"Come back when\nyou have more fame.\"");
				}
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Bar == Current) {
			//酒場
			if (progress == 0) {
				if(player.GetLanguage()==0) {
					// Both prices are GetNeedMoney of a head count, not of a stat level: one
					// soldier, or the gap between the cap and the current army.
					gui.ShowSelection("１人（" + player.GetNeedMoney(1) + "リング）", "上限まで（" + player.GetNeedMoney(player.GetMaxArmyStatus() - army) + "リング）", "やめる");
					gui.ShowText("酒場です。兵を雇いますか？\n兵 " + army + "/" + player.GetMaxArmyStatus());
				} else if(player.GetLanguage()==2) {
					gui.ShowSelection("１人（" + player.GetNeedMoney(1) + "金幣）", "直到上限（" + player.GetNeedMoney(player.GetMaxArmyStatus() - army) + "金幣）", "離開");
					gui.ShowText("這裡是酒館。要僱用士兵嗎？\n士兵 " + army + "/" + player.GetMaxArmyStatus());
				} else if(player.GetLanguage()==3) {
					gui.ShowSelection("１人（" + player.GetNeedMoney(1) + "金币）", "直到上限（" + player.GetNeedMoney(player.GetMaxArmyStatus() - army) + "金币）", "放弃");
					gui.ShowText("这里是酒馆。要雇佣士兵吗？\n士兵 " + army + "/" + player.GetMaxArmyStatus());
				} else {
					gui.ShowSelection("One (" + player.GetNeedMoney(1) + " ring)", "Up to the max (" + player.GetNeedMoney(player.GetMaxArmyStatus() - army) + " ring)", "Leave");
					gui.ShowText("This is the bar. Hire soldiers?\nArmy " + army + "/" + player.GetMaxArmyStatus());
				}
			} else if (1 == progress && selection < 2) {
				// Example with army 7 and cap 10: One gives num 1, and Up to the max gives num 3.
				// With the army at or above the cap, num is 0 or less, and the refusal shows with
				// nothing paid.
				num = player.GetMaxArmyStatus() - army;
				if (0 == selection && num > 1) num = 1;
				if (num <= 0) {
					if(player.GetLanguage()==0) gui.ShowText("これ以上は雇えません");
					else if(player.GetLanguage()==2) gui.ShowText("已經不能再僱用了");
					else if(player.GetLanguage()==3) gui.ShowText("不能再雇佣了");
					else gui.ShowText("You cannot hire any more");
				} else if (Pay(num)) {
					// Writes the new total straight to i_unitdata0_Army; Hired shows it against
					// the cap.
					PlayerPrefs.SetInt("i_unitdata0_Army", army + num);
					Hired(army + num);
				}
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Out == Current) {
			//街を出る
			if (progress == 0) {
				if(player.GetLanguage()==0) {
					gui.ShowSelection("出る", "やめる");
					gui.ShowText("街を出ますか？");
				} else if(player.GetLanguage()==2) {
					gui.ShowSelection("出去", "取消");
					gui.ShowText("要離開城鎮嗎？");
				} else if(player.GetLanguage()==3) {
					gui.ShowSelection("出去", "取消");
					gui.ShowText("要离开城镇吗？");
				} else {
					gui.ShowSelection("Leave", "Stay");
					gui.ShowText("Leave the city?");
				}
			} else if (1 == progress && selection == 0) {
				// Leaving hides the next marker, calls InstanceData and InstanceFlag, stores
				// i_StartMain 2 and starts the fade. The coroutine then yields one second before
				// the Main level loads, so the fade has time to play.
				gui.HideNext();
				player.InstanceData();
				@event.InstanceFlag();
				PlayerPrefs.SetInt("i_StartMain", 2);
				gui.FadeOut();
				yield return new WaitForSeconds(1);
				Application.LoadLevel("Main");
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Minister == Current) {
			//大臣：クエスト（城を与える任務は、自分の拠点の大臣で果たす）
			if (progress == 0 && (int)QuestType.GiveCastle == player.GetQuest() && 0 == @event.GetCityOwner()) {
				PlayerPrefs.SetInt("i_basedata" + player.GetInCity() + "_BaseOwner", player.GetQuestTarget());
				@event.uid = player.GetQuestTarget();
				if(player.GetLanguage()==0) gui.ShowText("大臣「" + PlayerPrefs.GetString("i_basedata" + player.GetInCity() + "_BaseName") + "を" + UnitName(player.GetQuestTarget()) + "に与えました」");
				else if(player.GetLanguage()==2) gui.ShowText("大臣「已把" + PlayerPrefs.GetString("i_basedata" + player.GetInCity() + "_BaseName") + "賜給" + UnitName(player.GetQuestTarget()) + "」");
				else if(player.GetLanguage()==3) gui.ShowText("大臣「已把" + PlayerPrefs.GetString("i_basedata" + player.GetInCity() + "_BaseName") + "赐给" + UnitName(player.GetQuestTarget()) + "」");
				else gui.ShowText("Minister: \"" + PlayerPrefs.GetString("i_basedata" + player.GetInCity() + "_BaseName") + " is granted\nto " + UnitName(player.GetQuestTarget()) + ".\"");
				player.EndQuest();
				// Progress 100 and above match no Minister branch, so the next call ends the event
				// after this message.
				@event.SetProgress(100);
			} else if (progress == 0 && player.GetQuest() != -1) {
				// A player who still holds a quest gets a reminder of it and no menu, then the
				// event ends.
				if(player.GetLanguage()==0) gui.ShowText("大臣「今の任務を先に果たしてください」\n" + player.GetQuestInfo());
				else if(player.GetLanguage()==2) gui.ShowText("大臣「請先完成現在的任務」\n" + player.GetQuestInfo());
				else if(player.GetLanguage()==3) gui.ShowText("大臣「请先完成现在的任务」\n" + player.GetQuestInfo());
				else gui.ShowText("Minister: \"Finish your current quest first.\"\n" + player.GetQuestInfo());
				@event.SetProgress(100);
			} else if (progress == 0) {
				if(player.GetLanguage()==0) gui.ShowText("大臣「任務を受けますか？」");
				else if(player.GetLanguage()==2) gui.ShowText("大臣「要接受任務嗎？」");
				else if(player.GetLanguage()==3) gui.ShowText("大臣「要接受任务吗？」");
				else gui.ShowText("Minister: \"Will you take a quest?\"");
				// The menu grows with rank. Anyone can take Defeat; Lords and above add Conquer
				// and Defend. A King's fourth choice grants a castle, where lower ranks get Leave.
				if ((int)RankType.King == rank) {
					//自国の生きている領主から、城を与える相手を選ぶ
					Target1 = -1; Target2 = -1; Target3 = -1; Target4 = -1;
					// Walks unit indices from the highest down to 1, skipping 0, and pushes each
					// living lord of the player's faction onto the front. Example: lords at 3, 8
					// and 12 give Target1 3, Target2 8, Target3 12 and Target4 -1. With more than
					// four lords, only the four lowest indices remain.
					for (i = unitdefs.GetMaxUnit() - 1; i > 0; i--) if (playerFaction == PlayerPrefs.GetInt("i_unitdata" + i + "_UnitFaction") && (int)RankType.Lord == PlayerPrefs.GetInt("i_unitdata" + i + "_UnitRank") && 0 != PlayerPrefs.GetInt("i_unitdata" + i + "_IsAlive")) {
						Target4 = Target3; Target3 = Target2; Target2 = Target1; Target1 = i;
					}
					if(player.GetLanguage()==0) gui.ShowSelection("敵兵の撃破", "拠点の攻略", "拠点の防衛", "城を与える");
					else if(player.GetLanguage()==2) gui.ShowSelection("擊敗敵兵", "攻略據點", "防衛據點", "賜予城堡");
					else if(player.GetLanguage()==3) gui.ShowSelection("击溃敌兵", "攻略据点", "防卫据点", "赐予城堡");
					else gui.ShowSelection("Defeat enemies", "Conquer a base", "Defend a base", "Grant a castle");
				} else if (rank >= (int)RankType.Lord) {
					if(player.GetLanguage()==0) gui.ShowSelection("敵兵の撃破", "拠点の攻略", "拠点の防衛", "やめる");
					else if(player.GetLanguage()==2) gui.ShowSelection("擊敗敵兵", "攻略據點", "防衛據點", "離開");
					else if(player.GetLanguage()==3) gui.ShowSelection("击溃敌兵", "攻略据点", "防卫据点", "放弃");
					else gui.ShowSelection("Defeat enemies", "Conquer a base", "Defend a base", "Leave");
				} else {
					if(player.GetLanguage()==0) gui.ShowSelection("敵兵の撃破", "やめる");
					else if(player.GetLanguage()==2) gui.ShowSelection("擊敗敵兵", "離開");
					else if(player.GetLanguage()==3) gui.ShowSelection("击溃敌兵", "放弃");
					else gui.ShowSelection("Defeat enemies", "Leave");
				}
			} else if (1 == progress && 3 == selection && (int)RankType.King == rank && -1 != Target1) {
				// Reached only by a King who picks Grant after at least one lord was found. The
				// list shows one to four names, and at progress 20 selection 0 to 3 maps to
				// Target1 to Target4.
				if(player.GetLanguage()==0) gui.ShowText("大臣「どの領主に城を与えますか？」");
				else if(player.GetLanguage()==2) gui.ShowText("大臣「要把城堡賜給哪位領主？」");
				else if(player.GetLanguage()==3) gui.ShowText("大臣「要把城堡赐给哪位领主？」");
				else gui.ShowText("Minister: \"To which lord will you\ngrant a castle?\"");
				if (-1 == Target2) gui.ShowSelection(UnitName(Target1));
				else if (-1 == Target3) gui.ShowSelection(UnitName(Target1), UnitName(Target2));
				else if (-1 == Target4) gui.ShowSelection(UnitName(Target1), UnitName(Target2), UnitName(Target3));
				else gui.ShowSelection(UnitName(Target1), UnitName(Target2), UnitName(Target3), UnitName(Target4));
				@event.SetProgress(20);
			} else if ((1 == progress && (selection == 0 || (rank >= (int)RankType.Lord && selection < 3) || (int)RankType.King == rank)) || 20 == progress) {
				if (20 == progress) {
					player.NewQuest((int)QuestType.GiveCastle, 0 == selection ? Target1 : (1 == selection ? Target2 : (2 == selection ? Target3 : Target4)), 0, 1);
				} else if (selection == 0) {
					Target1 = 0;
					// Scans factions 6 down to 1 and keeps the last match, so Target1 ends as the
					// lowest-numbered faction at war with the player's. If it stays 0, no quest is
					// made.
					for (i = 6; i > 0; i--) if (i != playerFaction && (int)RelationType.War == PlayerPrefs.GetInt("i_factiondata" + playerFaction + "_FactionRelation" + i)) Target1 = i;
					if (Target1 > 0) player.NewQuest((int)QuestType.Defeat, Target1, 100, 10);
				} else if (1 == selection && PlayerPrefs.GetInt("i_factiondata" + playerFaction + "_Conquest") != -1) {
					// A value of -1 in a faction's _Conquest or _Defend key means there is no
					// target, and no quest is made.
					player.NewQuest((int)QuestType.Conquest, PlayerPrefs.GetInt("i_factiondata" + playerFaction + "_Conquest"), 300, 1);
				} else if (2 == selection && PlayerPrefs.GetInt("i_factiondata" + playerFaction + "_Defend") != -1) {
					player.NewQuest((int)QuestType.Defend, PlayerPrefs.GetInt("i_factiondata" + playerFaction + "_Defend"), 300, 1);
				}
				// This test holds because the path is reached only with no quest held: at progress
				// 0 a quest holder is sent to progress 100.
				if (player.GetQuest() != -1) {
					if(player.GetLanguage()==0) gui.ShowText("任務を受けました：\n" + player.GetQuestInfo());
					else if(player.GetLanguage()==2) gui.ShowText("接受了任務：\n" + player.GetQuestInfo());
					else if(player.GetLanguage()==3) gui.ShowText("接受了任务：\n" + player.GetQuestInfo());
					else gui.ShowText("Quest taken:\n" + player.GetQuestInfo());
				} else {
					if(player.GetLanguage()==0) gui.ShowText("大臣「今はその任務はありません」");
					else if(player.GetLanguage()==2) gui.ShowText("大臣「現在沒有這個任務」");
					else if(player.GetLanguage()==3) gui.ShowText("大臣「现在没有这个任务」");
					else gui.ShowText("Minister: \"There is no such quest now.\"");
				}
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Army == Current) {
			//軍備
			if (progress == 0) {
				if(player.GetLanguage()==0) {
					// Each purchase adds 10 to the cap and is priced by GetNeedMoney of the cap
					// level before the raise.
					gui.ShowSelection("兵の上限 +10（" + player.GetNeedMoney(player.GetMaxArmy()) + "リング）", "やめる");
					gui.ShowText("軍備です。兵の上限を増やしますか？\n上限 " + player.GetMaxArmyStatus());
				} else if(player.GetLanguage()==2) {
					gui.ShowSelection("士兵上限 +10（" + player.GetNeedMoney(player.GetMaxArmy()) + "金幣）", "離開");
					gui.ShowText("這裡是軍備處。要增加士兵上限嗎？\n上限 " + player.GetMaxArmyStatus());
				} else if(player.GetLanguage()==3) {
					gui.ShowSelection("士兵上限 +10（" + player.GetNeedMoney(player.GetMaxArmy()) + "金币）", "放弃");
					gui.ShowText("这里是军备处。要增加士兵上限吗？\n上限 " + player.GetMaxArmyStatus());
				} else {
					gui.ShowSelection("Max army +10 (" + player.GetNeedMoney(player.GetMaxArmy()) + " ring)", "Leave");
					gui.ShowText("This is the armory. Raise your max army?\nMax " + player.GetMaxArmyStatus());
				}
			} else if (1 == progress && selection == 0) {
				if (Pay(player.GetMaxArmy())) {
					player.SetMaxArmy(player.GetMaxArmy() + 10);
					// The new cap is also copied to i_unitdata0_MaxArmy, so anything that reads
					// that key sees the raise.
					PlayerPrefs.SetInt("i_unitdata0_MaxArmy", player.GetMaxArmyStatus());
					Raised(player.GetMaxArmyStatus());
				}
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Diplomat == Current) {
			//外交官
			if (progress == 0) {
				// Lists the city's faction, then its relation to each of factions 1 to 4 other
				// than itself; RelationName turns each stored value into a word.
				string str = PlayerPrefs.GetString("i_factiondata" + cityFaction + "_FactionName");
				for (i = 1; i < 5; i++) if (i != cityFaction) str = str + "\n" + PlayerPrefs.GetString("i_factiondata" + i + "_FactionName") + " : " + RelationName(PlayerPrefs.GetInt("i_factiondata" + cityFaction + "_FactionRelation" + i));
				gui.ShowText(str);
				// Only a King visiting another faction's city gets a choice. Anyone else sees no
				// selection, and the next step ends the event.
				if ((int)RankType.King == rank && playerFaction != cityFaction) {
					if(player.GetLanguage()==0) gui.ShowSelection((int)RelationType.War == PlayerPrefs.GetInt("i_factiondata" + playerFaction + "_FactionRelation" + cityFaction) ? "和平を結ぶ" : "宣戦する", "やめる");
					else if(player.GetLanguage()==2) gui.ShowSelection((int)RelationType.War == PlayerPrefs.GetInt("i_factiondata" + playerFaction + "_FactionRelation" + cityFaction) ? "締結和平" : "宣戰", "離開");
					else if(player.GetLanguage()==3) gui.ShowSelection((int)RelationType.War == PlayerPrefs.GetInt("i_factiondata" + playerFaction + "_FactionRelation" + cityFaction) ? "缔结和平" : "宣战", "放弃");
					else gui.ShowSelection((int)RelationType.War == PlayerPrefs.GetInt("i_factiondata" + playerFaction + "_FactionRelation" + cityFaction) ? "Make peace" : "Declare war", "Leave");
				}
			} else if (1 == progress && selection == 0 && (int)RankType.King == rank && playerFaction != cityFaction) {
				// Toggles the relation: War becomes Peace, and any other relation becomes War.
				// Both directions are written, so the two factions' keys always agree.
				i = (int)RelationType.War == PlayerPrefs.GetInt("i_factiondata" + playerFaction + "_FactionRelation" + cityFaction) ? (int)RelationType.Peace : (int)RelationType.War;
				PlayerPrefs.SetInt("i_factiondata" + playerFaction + "_FactionRelation" + cityFaction, i);
				PlayerPrefs.SetInt("i_factiondata" + cityFaction + "_FactionRelation" + playerFaction, i);
				gui.ShowText(PlayerPrefs.GetString("i_factiondata" + cityFaction + "_FactionName") + " : " + RelationName(i));
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.UltRep <= Current && Current <= (int)CityEventID.UltHol) {
			//奥義の店（共和国 1-2、王国 3-4、帝国 5-6、皇国 7-8）
			num = (Current - (int)CityEventID.UltRep) * 2 + 1;
			// num comes from the shop's offset from UltRep. An offset of 2 gives num 5, so that
			// shop offers ults 5 and 6. Both cost GetNeedMoney(10), whatever the ult.
			if (progress == 0) {
				if(player.GetLanguage()==0) {
					gui.ShowSelection(UltName(num) + "（" + player.GetNeedMoney(10) + "リング）", UltName(num + 1) + "（" + player.GetNeedMoney(10) + "リング）", "やめる");
					gui.ShowText("奥義の店です。\n今の奥義：" + player.GetUltName());
				} else if(player.GetLanguage()==2) {
					gui.ShowSelection(UltName(num) + "（" + player.GetNeedMoney(10) + "金幣）", UltName(num + 1) + "（" + player.GetNeedMoney(10) + "金幣）", "離開");
					gui.ShowText("這裡是奧義店。\n現在的奧義：" + player.GetUltName());
				} else if(player.GetLanguage()==3) {
					gui.ShowSelection(UltName(num) + "（" + player.GetNeedMoney(10) + "金币）", UltName(num + 1) + "（" + player.GetNeedMoney(10) + "金币）", "放弃");
					gui.ShowText("这里是奥义店。\n现在的奥义：" + player.GetUltName());
				} else {
					gui.ShowSelection(UltName(num) + " (" + player.GetNeedMoney(10) + " ring)", UltName(num + 1) + " (" + player.GetNeedMoney(10) + " ring)", "Leave");
					gui.ShowText("This is the ult shop.\nYour ult: " + player.GetUltName());
				}
			} else if (1 == progress && selection < 2 && player.GetUlt() == num + selection && player.GetUltNum() >= 5) {
				if(player.GetLanguage()==0) gui.ShowText("この奥義はもう持てません（" + player.GetUltName() + "）");
				else if(player.GetLanguage()==2) gui.ShowText("這個奧義已經帶不了更多了（" + player.GetUltName() + "）");
				else if(player.GetLanguage()==3) gui.ShowText("这个奥义已经带不了更多了（" + player.GetUltName() + "）");
				else gui.ShowText("You cannot carry any more of this ult (" + player.GetUltName() + ")");
			} else if (1 == progress && selection < 2) {
				// Switching to the other ult, or buying from none, resets the count to 0 before
				// adding 1, so a switch always leaves a count of 1. Example: holding ult 3 with a
				// count of 2, buying ult 4 leaves ult 4 with a count of 1.
				if (Pay(10)) {
					//別の奥義に替えるときは数を数え直す
					if (player.GetUlt() != num + selection) player.SetUltNum(0);
					player.SetUlt(num + selection);
					player.AddUltNum(1);
					if(player.GetLanguage()==0) gui.ShowText("奥義：" + player.GetUltName());
					else if(player.GetLanguage()==2) gui.ShowText("奧義：" + player.GetUltName());
					else if(player.GetLanguage()==3) gui.ShowText("奥义：" + player.GetUltName());
					else gui.ShowText("Ult: " + player.GetUltName());
				}
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.NPC == Current) {
			//町の人
			if (progress < @event.GetTalkStringLength()) {
				// Shows one of the event's talk lines per call, with the face and name from the
				// event. An empty list ends the event at once.
				gui.ShowTalkWithName(@event.GetFaceID(), @event.GetName(), @event.GetTalkString(progress));
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Opening == Current) {
			//オープニング（OpeningMovie.StartPlayが進める）
			if (progress == 0) {
				// Progress 0 to 4 tell the introduction over background 0. Progress 4 stores
				// i_StartMain 0 and loads Main after a one-second fade. There is no else, so a
				// progress past 4 shows nothing and does not end the event.
				gui.HideNext();
				gui.ShowBackGround(0);
				if(player.GetLanguage()==0) gui.ShowText("大陸は四つの国に分かれ、\n覇を競っていた。");
				else if(player.GetLanguage()==2) gui.ShowText("大陸分裂為四個國家，\n互相爭奪霸權。");
				else if(player.GetLanguage()==3) gui.ShowText("大陆分裂为四个国家，\n互相争夺霸权。");
				else gui.ShowText("The continent was split into four nations,\nvying for supremacy.");
			} else if (1 == progress) {
				if(player.GetLanguage()==0) gui.ShowText("帝国、王国、共和国、皇国。\n盗賊がはびこり、民は苦しんでいる。");
				else if(player.GetLanguage()==2) gui.ShowText("帝國、王國、共和國、神聖帝國。\n強盜橫行，百姓受苦。");
				else if(player.GetLanguage()==3) gui.ShowText("帝国、王国、共和国、神圣帝国。\n强盗横行，百姓受苦。");
				else gui.ShowText("Empire, Kingdom, Republic and Holy Empire.\nBandits roam, and the people suffer.");
			} else if (2 == progress) {
				if(player.GetLanguage()==0) gui.ShowText("ここに、名もなき流れ者がひとり。");
				else if(player.GetLanguage()==2) gui.ShowText("這裡有一個無名的流浪者。");
				else if(player.GetLanguage()==3) gui.ShowText("这里有一个无名的流浪者。");
				else gui.ShowText("Here is a nameless mercenary.");
			} else if (3 == progress) {
				if(player.GetLanguage()==0) gui.ShowTalkWithName(21, "ミディア", "ご主人様、名を上げて\nいつか国王になりましょう！");
				else if(player.GetLanguage()==2) gui.ShowTalkWithName(21, "米狄亞", "主人，讓我們揚名天下，\n總有一天成為國王吧！");
				else if(player.GetLanguage()==3) gui.ShowTalkWithName(21, "美狄亚", "主人，让我们扬名天下，\n总有一天成为国王吧！");
				else gui.ShowTalkWithName(21, "Medea", "Master, let's make a name for ourselves\nand become King one day!");
			} else if (4 == progress) {
				gui.FadeOut();
				PlayerPrefs.SetInt("i_StartMain", 0);
				yield return new WaitForSeconds(1);
				Application.LoadLevel("Main");
			}
		} else if ((int)CityEventID.TalkTutoreal == Current) {
			//初めての会話
			if (progress == 0) {
				if(player.GetLanguage()==0) gui.ShowTalkWithName(25, string.Empty, "人の前で【会話ボタン】を押すと\n話をすることができます");
				else if(player.GetLanguage()==2) gui.ShowTalkWithName(25, string.Empty, "在別人面前點擊【對話按鈕】\n就可以和他對話。");
				else if(player.GetLanguage()==3) gui.ShowTalkWithName(25, string.Empty, "在别人面前点击【对话按钮】\n就可以和他对话。");
				else gui.ShowTalkWithName(25, string.Empty, "Press the 【Talk Button】 in front of someone\nto talk to them");
				// Flags 9, 10, 11, 12, 13, 18, 19 and 21 are each set to 1 by one hint event in
				// this method. Flag 0 instead holds a story stage that several events move
				// forward.
				@event.SetFlag(13, 1);
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Tutoreal == Current) {
			//案内人
			if (progress == 0) {
				// The guide moves flag 0 from 1 to 2 and from 2 to 3, one line per visit. At any
				// other stage he only says farewell and leaves the flag alone.
				if (@event.GetFlag(0) == 1) {
					if(player.GetLanguage()==0) gui.ShowTalkWithName(@event.GetFaceID(), "案内人", "ようこそ！　店ではリングを払って\nあなたやミディアを鍛えられます。");
					else if(player.GetLanguage()==2) gui.ShowTalkWithName(@event.GetFaceID(), "嚮導", "歡迎！在商店付金幣，\n就可以強化你和米狄亞。");
					else if(player.GetLanguage()==3) gui.ShowTalkWithName(@event.GetFaceID(), "向导", "欢迎！在商店付金币，\n就可以强化你和美狄亚。");
					else gui.ShowTalkWithName(@event.GetFaceID(), "Guide", "Welcome! In the shops, ring buys\ntraining for you and Medea.");
					@event.SetFlag(0, 2);
				} else if (@event.GetFlag(0) == 2) {
					if(player.GetLanguage()==0) gui.ShowTalkWithName(@event.GetFaceID(), "案内人", "酒場では兵を雇えます。城では\n名声のある者が騎士に取り立てられます。");
					else if(player.GetLanguage()==2) gui.ShowTalkWithName(@event.GetFaceID(), "嚮導", "在酒館可以僱用士兵。\n有名聲的人可以在城堡成為騎士。");
					else if(player.GetLanguage()==3) gui.ShowTalkWithName(@event.GetFaceID(), "向导", "在酒馆可以雇佣士兵。\n有名声的人可以在城堡成为骑士。");
					else gui.ShowTalkWithName(@event.GetFaceID(), "Guide", "The bar hires soldiers. At the castle,\nthose with fame are made knights.");
					@event.SetFlag(0, 3);
				} else {
					if(player.GetLanguage()==0) gui.ShowTalkWithName(@event.GetFaceID(), "案内人", "旅のご無事を！");
					else if(player.GetLanguage()==2) gui.ShowTalkWithName(@event.GetFaceID(), "嚮導", "祝你旅途平安！");
					else if(player.GetLanguage()==3) gui.ShowTalkWithName(@event.GetFaceID(), "向导", "祝你旅途平安！");
					else gui.ShowTalkWithName(@event.GetFaceID(), "Guide", "Safe travels!");
				}
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Tutoreal2 == Current) {
			//ミディアに話しかける
			if (progress == 0) {
				if(player.GetLanguage()==0) gui.ShowTalkWithName(21, "ミディア", "ご主人様、こちらです！\n私に話しかけてください！");
				else if(player.GetLanguage()==2) gui.ShowTalkWithName(21, "米狄亞", "主人，在這裡！\n請跟我說話！");
				else if(player.GetLanguage()==3) gui.ShowTalkWithName(21, "美狄亚", "主人，在这里！\n请跟我说话！");
				else gui.ShowTalkWithName(21, "Medea", "Master, over here!\nPlease talk to me!");
				// Stages set along the tutorial chain: 4 here, 5 at the first hire, 6 before
				// leaving, 11 after the shop hint and 13 after the rumour.
				@event.SetFlag(0, 4);
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Tutoreal2Sub == Current) {
			//酒場へ
			if (progress == 0) {
				if(player.GetLanguage()==0) gui.ShowTalkWithName(21, "ミディア", "私達の兵はわずかです。\n酒場で兵を雇いましょう！");
				else if(player.GetLanguage()==2) gui.ShowTalkWithName(21, "米狄亞", "我們的士兵太少了。\n去酒館僱用士兵吧！");
				else if(player.GetLanguage()==3) gui.ShowTalkWithName(21, "美狄亚", "我们的士兵太少了。\n去酒馆雇佣士兵吧！");
				else gui.ShowTalkWithName(21, "Medea", "We have only a few soldiers.\nLet's hire some at the bar!");
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Tutoreal3 == Current) {
			//酒場：最初の兵
			if (progress == 0) {
				// The first hire costs nothing: the army is filled to the cap with no call to Pay.
				PlayerPrefs.SetInt("i_unitdata0_Army", player.GetMaxArmyStatus());
				@event.SetFlag(0, 5);
				if(player.GetLanguage()==0) gui.ShowText("酒場の兵士たちが仲間に加わった！\n兵 " + player.GetMaxArmyStatus() + "/" + player.GetMaxArmyStatus());
				else if(player.GetLanguage()==2) gui.ShowText("酒館的士兵加入了你的隊伍！\n士兵 " + player.GetMaxArmyStatus() + "/" + player.GetMaxArmyStatus());
				else if(player.GetLanguage()==3) gui.ShowText("酒馆的士兵加入了你的队伍！\n士兵 " + player.GetMaxArmyStatus() + "/" + player.GetMaxArmyStatus());
				else gui.ShowText("Soldiers from the bar joined you!\nArmy " + player.GetMaxArmyStatus() + "/" + player.GetMaxArmyStatus());
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Tutoreal4 == Current) {
			//出発
			if (progress == 0) {
				if(player.GetLanguage()==0) gui.ShowTalkWithName(21, "ミディア", "準備は整いました！\n街の外へ出ましょう！");
				else if(player.GetLanguage()==2) gui.ShowTalkWithName(21, "米狄亞", "準備好了！\n我們出城吧！");
				else if(player.GetLanguage()==3) gui.ShowTalkWithName(21, "美狄亚", "准备好了！\n我们出城吧！");
				else gui.ShowTalkWithName(21, "Medea", "We're ready!\nLet's go out of the city!");
				@event.SetFlag(0, 6);
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Tutoreal5 == Current) {
			//店の案内
			if (progress == 0) {
				if(player.GetLanguage()==0) gui.ShowTalkWithName(21, "ミディア", "勝利で得たリングで、\n店で私達を鍛えましょう！");
				else if(player.GetLanguage()==2) gui.ShowTalkWithName(21, "米狄亞", "用勝利得來的金幣，\n到商店強化我們吧！");
				else if(player.GetLanguage()==3) gui.ShowTalkWithName(21, "美狄亚", "用胜利得来的金币，\n去商店强化我们吧！");
				else gui.ShowTalkWithName(21, "Medea", "Let's spend the ring we won\nin the shops to grow stronger!");
				@event.SetFlag(0, 11);
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Event1 == Current) {
			//噂
			if (progress == 0) {
				if(player.GetLanguage()==0) gui.ShowTalkWithName(21, "ミディア", "ご主人様の噂が広まっています！\nもっと名声を高めましょう！");
				else if(player.GetLanguage()==2) gui.ShowTalkWithName(21, "米狄亞", "大家都在談論主人了！\n讓我們提高名聲吧！");
				else if(player.GetLanguage()==3) gui.ShowTalkWithName(21, "美狄亚", "大家都在谈论主人了！\n让我们提高名声吧！");
				else gui.ShowTalkWithName(21, "Medea", "People are talking about you, master!\nLet's gain more fame!");
				@event.SetFlag(0, 13);
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.UltTutoreal == Current) {
			//奥義の店の案内
			if (progress == 0) {
				if(player.GetLanguage()==0) gui.ShowTalkWithName(25, string.Empty, "奥義の店では、戦闘で使える\n奥義を買うことができます");
				else if(player.GetLanguage()==2) gui.ShowTalkWithName(25, string.Empty, "在奧義店可以購買\n戰鬥時使用的奧義。");
				else if(player.GetLanguage()==3) gui.ShowTalkWithName(25, string.Empty, "在奥义店可以购买\n战斗时使用的奥义。");
				else gui.ShowTalkWithName(25, string.Empty, "Ult shops sell ults\nyou can use in battle");
				@event.SetFlag(21, 1);
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.PreKnight == Current || (int)CityEventID.PreLord == Current || (int)CityEventID.PreKing == Current) {
			//次の階級に必要なもの（訪れるたび）
			if (progress == 0) {
				// The fame goals here, 100, 500 and 1000, are the same numbers the castle checks.
				num = (int)CityEventID.PreKnight == Current ? 100 : ((int)CityEventID.PreLord == Current ? 500 : 1000);
				if(player.GetLanguage()==0) gui.ShowTalkWithName(21, "ミディア", "名声が" + num + "になったら、\n城の衛兵に話しかけましょう！");
				else if(player.GetLanguage()==2) gui.ShowTalkWithName(21, "米狄亞", "名聲達到" + num + "之後，\n去跟城堡的衛兵說話吧！");
				else if(player.GetLanguage()==3) gui.ShowTalkWithName(21, "美狄亚", "名声达到" + num + "之后，\n去跟城堡的卫兵说话吧！");
				else gui.ShowTalkWithName(21, "Medea", "Once your fame reaches " + num + ",\nlet's talk to the castle guard!");
				@event.SetFlag(12, 1);
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.AftKnight == Current || (int)CityEventID.AftLord == Current || (int)CityEventID.AftKing == Current) {
			//叙任のお祝い
			if (progress == 0) {
				// rank is read when this call starts, so it already shows a rank written by an
				// earlier castle promotion. Flag 0 then moves up by one from wherever it stands.
				if(player.GetLanguage()==0) gui.ShowTalkWithName(21, "ミディア", "おめでとうございます、\n" + RankName(rank) + "様！");
				else if(player.GetLanguage()==2) gui.ShowTalkWithName(21, "米狄亞", "恭喜你，" + RankName(rank) + "大人！");
				else if(player.GetLanguage()==3) gui.ShowTalkWithName(21, "美狄亚", "恭喜你，" + RankName(rank) + "大人！");
				else gui.ShowTalkWithName(21, "Medea", "Congratulations,\nmy " + RankName(rank) + "!");
				@event.SetFlag(0, @event.GetFlag(0) + 1);
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Event2 == Current) {
			//戦争
			if (progress == 0) {
				if(player.GetLanguage()==0) gui.ShowTalkWithName(21, "ミディア", "戦争が始まりました！\n手柄を立てて領主を目指しましょう！");
				else if(player.GetLanguage()==2) gui.ShowTalkWithName(21, "米狄亞", "戰爭開始了！\n建立戰功，成為領主吧！");
				else if(player.GetLanguage()==3) gui.ShowTalkWithName(21, "美狄亚", "战争开始了！\n建立战功，成为领主吧！");
				else gui.ShowTalkWithName(21, "Medea", "The war has begun!\nLet's win glory and become a Lord!");
				// Stage 21 is the stage the castle needs before it makes a Knight a Lord.
				@event.SetFlag(0, 21);
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.MyCastle == Current) {
			//自分の街
			if (progress == 0) {
				if(player.GetLanguage()==0) gui.ShowTalkWithName(21, "ミディア", "ここはご主人様の街です！\n大臣と軍備に話しかけてみましょう！");
				else if(player.GetLanguage()==2) gui.ShowTalkWithName(21, "米狄亞", "這是主人的城鎮！\n去跟大臣和軍備處說話吧！");
				else if(player.GetLanguage()==3) gui.ShowTalkWithName(21, "美狄亚", "这是主人的城镇！\n去跟大臣和军备处说话吧！");
				else gui.ShowTalkWithName(21, "Medea", "This is your own city, master!\nTry the minister and the armory!");
				@event.SetFlag(9, 1);
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.MyMinister == Current) {
			//大臣の初訪問
			if (progress == 0) {
				if(player.GetLanguage()==0) gui.ShowText("大臣「任務を与えます。\n果たせば報酬を払いましょう」");
				else if(player.GetLanguage()==2) gui.ShowText("大臣「我會給你任務，\n完成後會給你報酬」");
				else if(player.GetLanguage()==3) gui.ShowText("大臣「我会给你任务，\n完成后会给你报酬」");
				else gui.ShowText("Minister: \"I give quests,\nand pay for those fulfilled.\"");
				@event.SetFlag(10, 1);
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.MyArmy == Current) {
			//軍備の初訪問
			if (progress == 0) {
				if(player.GetLanguage()==0) gui.ShowText("軍備「リングを払えば、\n率いる兵の上限を増やせます」");
				else if(player.GetLanguage()==2) gui.ShowText("軍備處「付金幣就可以\n增加士兵的上限」");
				else if(player.GetLanguage()==3) gui.ShowText("军备处「付金币就可以\n增加士兵的上限」");
				else gui.ShowText("Armory: \"Pay ring to raise\nthe number of soldiers you lead.\"");
				@event.SetFlag(11, 1);
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Event3 == Current) {
			//領主として
			if (progress == 0) {
				if(player.GetLanguage()==0) gui.ShowTalkWithName(21, "ミディア", "ご主人様も城持ちの領主です！\n次は国王を目指しましょう！");
				else if(player.GetLanguage()==2) gui.ShowTalkWithName(21, "米狄亞", "主人已經是擁有城堡的領主了！\n下一步就是國王！");
				else if(player.GetLanguage()==3) gui.ShowTalkWithName(21, "美狄亚", "主人已经是拥有城堡的领主了！\n下一步就是国王！");
				else gui.ShowTalkWithName(21, "Medea", "You are a Lord with a castle now!\nNext, let's aim to be King!");
				// Stage 25 is the stage the castle needs before it crowns a Lord.
				@event.SetFlag(0, 25);
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.GiveTutoreal == Current) {
			//城を与える
			if (progress == 0) {
				if(player.GetLanguage()==0) gui.ShowText("大臣「国王は大臣を通じて、\n配下に城を与えることができます」");
				else if(player.GetLanguage()==2) gui.ShowText("大臣「國王可以透過大臣，\n把城堡賜給部下」");
				else if(player.GetLanguage()==3) gui.ShowText("大臣「国王可以通过大臣，\n把城堡赐给部下」");
				else gui.ShowText("Minister: \"Through a minister, a King\ncan grant castles to his lords.\"");
				@event.SetFlag(18, 1);
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.SQTutoreal == Current) {
			//国王の軍備
			if (progress == 0) {
				if(player.GetLanguage()==0) gui.ShowText("軍備「国王陛下、大軍を率いるため\n兵の上限をお増やしください」");
				else if(player.GetLanguage()==2) gui.ShowText("軍備處「國王陛下，為了率領大軍，\n請增加士兵上限」");
				else if(player.GetLanguage()==3) gui.ShowText("军备处「国王陛下，为了率领大军，\n请增加士兵上限」");
				else gui.ShowText("Armory: \"Your Majesty, raise your\nmax army to lead a great host.\"");
				@event.SetFlag(19, 1);
			} else {
				@event.EndEvent();
			}
		} else if ((int)CityEventID.Ending == Current) {
			//エンディング
			if (progress == 0) {
				// Uses background 1, where the opening uses 0. After two screens it fades and
				// loads Title; like the opening, it has no else.
				gui.ShowBackGround(1);
				if(player.GetLanguage()==0) gui.ShowText("すべての拠点がご主人様の国のものになり、\n大陸は統一された。");
				else if(player.GetLanguage()==2) gui.ShowText("所有據點都歸於你的國家，\n大陸統一了。");
				else if(player.GetLanguage()==3) gui.ShowText("所有据点都归于你的国家，\n大陆统一了。");
				else gui.ShowText("Every base belongs to your nation,\nand the continent is united.");
			} else if (1 == progress) {
				if(player.GetLanguage()==0) gui.ShowTalkWithName(21, "ミディア", "ご主人様、ずっとお供します！");
				else if(player.GetLanguage()==2) gui.ShowTalkWithName(21, "米狄亞", "主人，我會永遠跟隨你！");
				else if(player.GetLanguage()==3) gui.ShowTalkWithName(21, "美狄亚", "主人，我会永远跟随你！");
				else gui.ShowTalkWithName(21, "Medea", "Master, I'll be with you forever!");
			} else if (2 == progress) {
				gui.HideNext();
				gui.FadeOut();
				yield return new WaitForSeconds(1);
				Application.LoadLevel("Title");
			}
		} else {
			// Any event ID not handled above ends at once.
			@event.EndEvent();
		}
	}

	//リングを払う（足りなければ断る）
	private bool Pay(int level)
	{
		// The price is GetNeedMoney(level). When ring falls short, the price is shown and false is
		// returned with nothing charged; otherwise the price is subtracted. Callers change a stat
		// only on true. At the bar, level is a head count rather than a stat level.
		if (player.GetRing() < player.GetNeedMoney(level)) {
			if(player.GetLanguage()==0) gui.ShowText("リングが足りません（" + player.GetNeedMoney(level) + "リング）");
			else if(player.GetLanguage()==2) gui.ShowText("金幣不足（" + player.GetNeedMoney(level) + "金幣）");
			else if(player.GetLanguage()==3) gui.ShowText("金币不足（" + player.GetNeedMoney(level) + "金币）");
			else gui.ShowText("Not enough ring (" + player.GetNeedMoney(level) + " ring)");
			return false;
		}
		player.AddRing(-player.GetNeedMoney(level));
		return true;
	}

	private void Raised(int status)
	{
		// status is the value after the raise, already converted by the caller's status getter.
		if(player.GetLanguage()==0) gui.ShowText("強くなりました！（" + status + "）");
		else if(player.GetLanguage()==2) gui.ShowText("變強了！（" + status + "）");
		else if(player.GetLanguage()==3) gui.ShowText("变强了！（" + status + "）");
		else gui.ShowText("Improved! (" + status + ")");
	}

	/// <summary>
	/// num is the new army total, not the number just hired.
	/// </summary>
	private void Hired(int num)
	{
		if(player.GetLanguage()==0) gui.ShowText("兵を雇いました（兵 " + num + "/" + player.GetMaxArmyStatus() + "）");
		else if(player.GetLanguage()==2) gui.ShowText("僱用了士兵（士兵 " + num + "/" + player.GetMaxArmyStatus() + "）");
		else if(player.GetLanguage()==3) gui.ShowText("雇佣了士兵（士兵 " + num + "/" + player.GetMaxArmyStatus() + "）");
		else gui.ShowText("Soldiers hired (army " + num + "/" + player.GetMaxArmyStatus() + ")");
	}

	/// <summary>
	/// rank is used directly as an index into six names, so a value outside 0 to 5 throws
	/// IndexOutOfRangeException. The same holds for UltName with 0 to 8 and RelationName with 0 to
	/// 2.
	/// </summary>
	private string RankName(int rank)
	{
		string[] jp = { "市民", "盗賊", "流れ者", "騎士", "領主", "国王" };
		string[] tc = { "市民", "強盜", "流浪者", "騎士", "領主", "國王" };
		string[] sc = { "市民", "强盗", "流浪者", "骑士", "领主", "国王" };
		string[] en = { "Citizen", "Bandit", "Mercenary", "Knight", "Lord", "King" };
		if(player.GetLanguage()==0) return jp[rank];
		else if(player.GetLanguage()==2) return tc[rank];
		else if(player.GetLanguage()==3) return sc[rank];
		else return en[rank];
	}

	private string UltName(int ult)
	{
		// Index 0 is empty, for no ult; 1 to 8 are the pairs the ult shops offer as num and num +
		// 1.
		string[] jp = { "", "アローレイン", "アローショット", "ファランクス", "バレルマイン", "ファイアキャノン", "ヒールウィンド", "マイティガード", "センチネル" };
		string[] tc = { "", "萬箭齊發", "百步穿楊", "槍兵方陣", "雷霜炸彈", "霹靂火炮", "治癒之風", "火焰之牆", "無敵砲台" };
		string[] sc = { "", "箭雨", "射箭", "方阵", "地雷阵", "火力加农炮", "治愈之风", "加强守卫", "设置哨位" };
		string[] en = { "", "Arrow Rain", "Arrow Shot", "Phalanx", "Barrell Mines", "Fire Cannons", "Heal Wind", "Mighty Guard", "Sentinel" };
		if(player.GetLanguage()==0) return jp[ult];
		else if(player.GetLanguage()==2) return tc[ult];
		else if(player.GetLanguage()==3) return sc[ult];
		else return en[ult];
	}

	private string UnitName(int id)
	{
		// Unity's GetString returns an empty string for a key that is not set, so an unknown unit
		// id shows no name.
		return PlayerPrefs.GetString("i_unitdata" + id + "_UnitName");
	}

	private string RelationName(int relation)
	{
		string[] jp = { "味方", "中立", "敵対" };
		string[] tc = { "同盟", "中立", "敵對" };
		string[] sc = { "同盟", "中立", "敌对" };
		string[] en = { "Ally", "Peace", "War" };
		if(player.GetLanguage()==0) return jp[relation];
		else if(player.GetLanguage()==2) return tc[relation];
		else if(player.GetLanguage()==3) return sc[relation];
		else return en[relation];
	}
}
