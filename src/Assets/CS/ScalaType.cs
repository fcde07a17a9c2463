/*
 * Declares shared enumerations for unit behaviors, battle, city and story event IDs, factions,
 * ranks, soldier classes, languages and other game categories. None sets explicit values, so each
 * member's number is its position counted from 0. Inserting or reordering members therefore shifts
 * the integers Unity stores for serialized fields of these types.
 */
using UnityEngine; using System.Collections; 






[System.Serializable]
public enum AlgoType{
/// <summary>
/// Idle is 0 and Guard is 13, the last of the fourteen members.
/// </summary>
Idle,
Travel,
Secure,
Supply,
Recover,
Chase,
Battle,
Winner,
Conquest,
ConquestLeader,
Defend,
Defending,
Run,
Guard
}
[System.Serializable]
public enum BattleAlgoType{
/// <summary>
/// This is a separate type from AlgoType despite the shared names: BattleAlgoType.Guard is 1 while
/// AlgoType.Guard is 13, and Run is 3 here but 12 there.
/// </summary>
Wait,Guard,Attack,Run
}

[System.Serializable]
public enum BattleEventID{
test,
AttackTutoreal,
AttackTutoreal2,
HealTutoreal,
HorseTutoreal,
ChargeTutoreal,
Siege,
SiegeTutoreal,
UltTutoreal,
TryRun,
ResetRun
}
 
[System.Serializable]
public enum BattleType{
Field,
AttackSiege,
DefendSiege,
IB
}
 
[System.Serializable]
public enum CityEventID{
test,
Status,
Midia,
Weapon,
Armor,
Horse,
School,
Castle,
Bar,
Out,
Minister,
Army,
Diplomat,
UltRep,
UltKng,
UltEmp,
UltHol,
NPC,
Opening,
TalkTutoreal,
Tutoreal,
Tutoreal2,
Tutoreal2Sub,
Tutoreal3,
Tutoreal4,
Tutoreal5,
Event1,
UltTutoreal,
PreKnight,
AftKnight,
Event2,
PreLord,
AftLord,
MyCastle,
MyMinister,
MyArmy,
Event3,
PreKing,
AftKing,
GiveTutoreal,
SQTutoreal,
Ending
}
 
[System.Serializable]
public enum Difficulty{
Normal,
Hard,
VeryHard
}
[System.Serializable]
public enum EventID{
/// <summary>
/// As in the other two event ID enums, test takes the value 0.
/// </summary>
test,
TalkEvent,
EnterEvent,
StatusEvent,
MapEvent,
SetEvent,
Opening,
JoinBattleTutoreal,
JoinSiegeTutoreal,
UnitTutoreal,
EnterTutoreal,
EnterTutorealSub,
ReturnTutoreal,
MapTutoreal,
CityTutoreal,
ReadyWar,
WarHasBegun,
ConquestTutoreal,
DefendTutoreal,
ConquestSubTutoreal,
DefendSubTutoreal,
FiefTutoreal,
FiefSubTutoreal,
BecameKing,
KingTutoreal,
Ending,
BattleEnd,
Pay,
PayUp,
EndQuest,
StartWar,
EndWar,
StartConquest,
StartDefend,
WinSiege,
LoseSiege,
Attacked,
PlayerGetCastle,
NPCGetCastle,
System
}
[System.Serializable]
public enum FactionType{
/// <summary>
/// The rest count up from 1, so Empire is 1 and Player is 5.
/// </summary>
Mercenary,//0
Empire,
Kingdom,
Republic,
Holy,
Player,//Player
Burgler,//盗賊団
EMercenary,
Runaway
}
[System.Serializable]
public enum FavorType{
Weapon,
Jem,
Food
}
[System.Serializable]
public enum FontType{
/// <summary>
/// As member 0, none is what a new or unset FontType field holds.
/// </summary>
none,
ssmall,
small,
midium,
large
}
[System.Serializable]
public enum IBType{
Bandit,
Mercenary,
Runaway
}
[System.Serializable]
public enum LanguageType{
Japanese,//日本語
English,//英語
TraditionalChinese,
SimplifiedChinese
}
[System.Serializable]
public enum MidiaType{
Default,
Normal,
Armor,
Bunny
}
[System.Serializable]
public enum ProgressType{
Started,
ReadyForWar
}
[System.Serializable]
public enum QuestType{

Defeat,
Conquest,
Defend,
GiveCastle
}
[System.Serializable]
public enum RankType{
/// <summary>
/// Values rise from Citizen at 0 to King at 5 in the listed order.
/// </summary>
Citizen,//市民
Burgler,//盗賊
Mercenary,//流れ者
Knight,//騎士
Lord,//士爵
King//国王
}
[System.Serializable]
public enum RelationType{
Self,//味方
Peace,//中立
War//敵対
}
[System.Serializable]
public enum ResultType{
/// <summary>
/// Default is 0, the value a ResultType field holds before anything assigns it.
/// </summary>
Default,
Win,
Lose,
AttackSiegeWin,
AttackSiegeLose,
DefendSiegeWin,
DefendSiegeLose
}
[System.Serializable]
public enum SoldierType{
Bandit,
Runaway,
Mercenary,
Archer,
LightInfantry,
LightArcher,
HeavyInfantry,
HeavyArcher,
RoyalInfantry,
RoyalArcher
}
[System.Serializable]
public enum StartMain{
NewGame,Continue,inGame
}
[System.Serializable]
public enum TargetType{
Unit,//歩兵
Base,//拠点
Pos//ポジション
}
[System.Serializable]
public enum TitleEventID{
NewGame,
Continue,
Option,
Exit,
LanguageCheck,
TwitterPost,
DebugMode
}
[System.Serializable]
public enum UltType{
Default,//なし
ArrowRain,//アローレイン
ArrowShot,
ChargeShot,
Mine,
Canon,//砲弾
HealWind,
Guard,
Turret
}
