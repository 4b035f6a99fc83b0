// Stand-in for the game server's data: the seed file's shape (seed.json) and the state kept in memory, which the
// server saves to a JSON file (the state file) and reads back at its next start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace SlammerServer
{
	/// <summary>seed.json: settings, master ids the answers name, the new player's start and the default users.</summary>
	public sealed class Seed
	{
		public string AppVersion { get; set; } = "1.0";
		public string ReviewAppVersion { get; set; } = "1.0";
		public string AssetBundleVersion { get; set; } = "1";
		public string MaintenanceMessage { get; set; } = "";
		public int ExpPerLevel { get; set; } = 100;
		public int StaminaRecoveryPoint { get; set; } = 1;
		public int ContinuePoint { get; set; } = 1;
		/// <summary>One unit box extension's diamonds and places, and the largest box (as master/setting names them).</summary>
		public int SlammerBoxExtensionPoint { get; set; } = 1;
		public int SlammerBoxExtensionCount { get; set; } = 5;
		public int SlammerBoxMaxExtension { get; set; } = 300;
		/// <summary>Friend points that a quest cleared with a friend's (or another player's) help gives the player and the helper (invented amounts).</summary>
		public int FriendHelperPoint { get; set; } = 20;
		public int OtherHelperPoint { get; set; } = 10;
		/// <summary>How many players who aren't friends GetQuestFriend offers besides the friends (invented).</summary>
		public int OtherHelperCount { get; set; } = 10;
		public List<UnitMaster> UnitMaster { get; set; } = new List<UnitMaster>();
		public List<Evolution> Evolutions { get; set; } = new List<Evolution>();
		public SeedPlayer NewPlayer { get; set; } = new SeedPlayer();
		public List<SeedPlayer> Users { get; set; } = new List<SeedPlayer>();
		public List<Gacha> Gachas { get; set; } = new List<Gacha>();
		public List<Area> Areas { get; set; } = new List<Area>();
		public List<SeedBattle> Battles { get; set; } = new List<SeedBattle>();
		public List<GameEvent> Events { get; set; } = new List<GameEvent>();
		public List<LoginBonus> LoginBonuses { get; set; } = new List<LoginBonus>();

		static readonly JsonSerializerOptions Options = new JsonSerializerOptions
		{
			PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
			ReadCommentHandling = JsonCommentHandling.Skip,
			AllowTrailingCommas = true,
		};

		public static Seed Load(string path)
		{
			return JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), Options);
		}
	}

	public sealed class UnitMaster
	{
		public int UnitId { get; set; }
		public int TypeId { get; set; }
		public int Hp { get; set; } = 1000;
		public int Atk { get; set; } = 300;
		public int Heal { get; set; } = 200;
	}

	public sealed class Evolution
	{
		public int UnitEvolutionId { get; set; }
		public int BaseId { get; set; }
		public int EvolutionId { get; set; }
	}

	/// <summary>A player as the seed gives it: units by master id, decks by 1-based position in Units (0 = empty).</summary>
	public sealed class SeedPlayer
	{
		public string UserId { get; set; }
		public string Nickname { get; set; } = "";
		public int Level { get; set; } = 1;
		public int Exp { get; set; }
		public int Money { get; set; }
		public int FreePoint { get; set; }
		public int PaidPoint { get; set; }
		public int FriendPoint { get; set; }
		public int Stamina { get; set; } = 20;
		public int MaxStamina { get; set; } = 20;
		public int UpdateStaminaSec { get; set; } = 180;
		public int MaxUnitCount { get; set; } = 60;
		public int MaxFriendCount { get; set; } = 20;
		public int TutorialStatus { get; set; }
		public int SelectedDeck { get; set; } = 1;
		public int HelpFriendPoint { get; set; }
		public int LoginBonusId { get; set; }
		public List<int> Units { get; set; } = new List<int>();
		public List<List<int>> Decks { get; set; } = new List<List<int>>();
		public List<SeedPresent> Presents { get; set; } = new List<SeedPresent>();
		public List<Mission> Missions { get; set; } = new List<Mission>();
		public List<string> Friends { get; set; } = new List<string>();
		public List<string> Requests { get; set; } = new List<string>();
		public List<string> Confirms { get; set; } = new List<string>();
	}

	public sealed class SeedPresent
	{
		public string Title { get; set; } = "";
		public string Comment { get; set; } = "";
		public int Type { get; set; }
		public int Id { get; set; }
		public int Num { get; set; }
	}

	public sealed class Mission
	{
		public int MissionId { get; set; }
		public int MissionType { get; set; }
		public int Count { get; set; }
		public int Status { get; set; }
	}

	public sealed class Gacha
	{
		public int GachaId { get; set; }
		public string Name { get; set; } = "";
		public int GachaType { get; set; }
		public int CostType { get; set; }
		public int CostNum { get; set; }
		public int LotteryCount { get; set; } = 1;
		public string BannerId { get; set; } = "";
		public List<int> Units { get; set; } = new List<int>();
	}

	public sealed class Area
	{
		public int AreaId { get; set; }
		public List<School> Schools { get; set; } = new List<School>();
	}

	public sealed class School
	{
		public int SchoolId { get; set; }
		public List<Quest> Quests { get; set; } = new List<Quest>();
	}

	public sealed class Quest
	{
		public int QuestId { get; set; }
		public int NeedStamina { get; set; }
		public int Exp { get; set; }
		public int Money { get; set; }
		/// <summary>The battle that QuestStart answers (Battles' battle_id; missing: the first battle).</summary>
		public int BattleId { get; set; }
	}

	/// <summary>A quest's battle as QuestStartResponse reads it: music, background and the stages of enemies.</summary>
	public sealed class SeedBattle
	{
		public int BattleId { get; set; }
		public string NmlBgm { get; set; } = "";
		public string BossBgm { get; set; } = "";
		public string QuestBg { get; set; } = "";
		public List<SeedStage> Stages { get; set; } = new List<SeedStage>();
	}

	public sealed class SeedStage
	{
		public List<SeedEnemy> Enemies { get; set; } = new List<SeedEnemy>();
	}

	/// <summary>An enemy: a master unit id, its place on the board and its stats, actions and drops.</summary>
	public sealed class SeedEnemy
	{
		public int UnitId { get; set; }
		public double X { get; set; }
		public double Y { get; set; }
		public int Size { get; set; } = 1;
		public int Hp { get; set; } = 1000;
		public int Atk { get; set; } = 100;
		public int HealCount { get; set; }
		public List<SeedEnemyAction> Actions { get; set; } = new List<SeedEnemyAction>();
		public List<SeedDrop> DropUnits { get; set; } = new List<SeedDrop>();
		public bool IsBoss { get; set; }
		public string BossName { get; set; } = "";
	}

	/// <summary>An enemy action: type is an EnemyActionTypes value (1 = Action1 …), turn its recast in turns.</summary>
	public sealed class SeedEnemyAction
	{
		public int Type { get; set; }
		public int Turn { get; set; }
	}

	/// <summary>A unit an enemy may drop, with the chance (0-1) that the battle rolls.</summary>
	public sealed class SeedDrop
	{
		public int UnitId { get; set; }
		public double Rate { get; set; }
	}

	public sealed class GameEvent
	{
		public int EventId { get; set; }
		/// <summary>Seconds the event lasts from the server's start.</summary>
		public int RestTime { get; set; }
		public List<Quest> Quests { get; set; } = new List<Quest>();
	}

	public sealed class LoginBonus
	{
		public int LoginBonusId { get; set; }
		public List<LoginBonusReward> Rewards { get; set; } = new List<LoginBonusReward>();
	}

	public sealed class LoginBonusReward
	{
		public int AddNo { get; set; }
		/// <summary>Present type: 0 unit (Id = unit id), 1 money, 2 diamonds, 3 friend points.</summary>
		public int Type { get; set; }
		public int Id { get; set; }
		public int Num { get; set; }
	}

	public sealed class Unit
	{
		public long UnitId;
		public int MstUnitId, TypeId, Level = 1, Hp, Atk, Heal, HpAdd, AtkAdd, HealAdd, Exp, Ambition;
		public bool Locked;
	}

	public sealed class Deck
	{
		public long? Unit1, Unit2, Unit3, Leader;
	}

	public sealed class Present
	{
		public int PresentId;
		public string Title, Comment;
		public int Type, Id, Num;
		public DateTime Date;
	}

	/// <summary>A quest that QuestStart began and QuestResultClear/Failed end, named by its identifier.</summary>
	public sealed class QuestPlay
	{
		public string Identifier;
		public int QuestId, DeckNo, HelperPlayerId, FriendPoint;
		public bool IsEvent;
	}

	public sealed class Player
	{
		public int PlayerId;
		public string UserId, Nickname, Comment = "";
		public int Level, Exp, Money, FreePoint, PaidPoint, FriendPoint, Stamina, MaxStamina, UpdateStaminaSec;
		public int MaxUnitCount, MaxFriendCount, SelectedDeck, TutorialStatus, BillingAmount, HelpFriendPoint;
		public int LoginBonusId, LoginDays;
		public DateTime? LastDailyCheck;
		public DateTime LastLogin;
		/// <summary>While stamina is below the maximum: when the next point began to recover.</summary>
		public DateTime StaminaAt;
		public string TransferPassword;
		/// <summary>The quest being played, if any.</summary>
		public QuestPlay Playing;
		public List<Unit> Units = new List<Unit>();
		public Deck[] Decks = { new Deck(), new Deck(), new Deck(), new Deck(), new Deck() };
		public List<Present> Presents = new List<Present>();
		public HashSet<int> ReceivedPresents = new HashSet<int>();
		public List<Mission> Missions = new List<Mission>();
		public HashSet<int> Friends = new HashSet<int>(), Requests = new HashSet<int>(), Confirms = new HashSet<int>();
		/// <summary>Cleared quests (normal and event) and their best achievement.</summary>
		public Dictionary<int, int> ClearedQuests = new Dictionary<int, int>(), ClearedEventQuests = new Dictionary<int, int>();

		[JsonIgnore]
		public int Point { get { return FreePoint + PaidPoint; } }
		public Unit FindUnit(long id) { return Units.Find(u => u.UnitId == id); }

		/// <summary>Spends diamonds, free ones first.</summary>
		public void SpendPoint(int n)
		{
			int free = Math.Min(n, FreePoint);
			FreePoint -= free;
			PaidPoint -= n - free;
		}

		/// <summary>Recovers a stamina point every UpdateStaminaSec up to the maximum, as the client counts it.</summary>
		public void UpdateStamina(DateTime now)
		{
			if (Stamina >= MaxStamina || UpdateStaminaSec <= 0)
			{
				return;
			}
			int points = (int)Math.Max(0, (now - StaminaAt).TotalSeconds / UpdateStaminaSec);
			Stamina = Math.Min(MaxStamina, Stamina + points);
			StaminaAt = StaminaAt.AddSeconds((double)points * UpdateStaminaSec);
		}

		/// <summary>Seconds until the next stamina point (0 at the maximum).</summary>
		public int NextStaminaSec(DateTime now)
		{
			return Stamina >= MaxStamina ? 0 : Math.Max(1, (int)Math.Ceiling(UpdateStaminaSec - (now - StaminaAt).TotalSeconds));
		}

		public void SpendStamina(int n, DateTime now)
		{
			UpdateStamina(now);
			if (Stamina >= MaxStamina)
			{
				StaminaAt = now;
			}
			Stamina -= n;
		}
	}

	/// <summary>The state file: the state less the seed, which each start reads again.</summary>
	public sealed class StateFile
	{
		public DateTime Started { get; set; }
		public long NextUnitId { get; set; }
		public int NextPresentId { get; set; }
		public int NextUserNo { get; set; }
		public List<Player> Players { get; set; } = new List<Player>();
	}

	/// <summary>Everything the server knows, in memory.</summary>
	public sealed class GameState
	{
		public readonly Seed Seed;
		public readonly List<Player> Players = new List<Player>();
		/// <summary>The first start (events run from it); a start from the state file keeps it.</summary>
		public readonly DateTime Started = DateTime.Now;
		long nextUnitId = 1;
		int nextPresentId = 1;
		int nextUserNo = 100000001;

		static readonly JsonSerializerOptions FileOptions = new JsonSerializerOptions
		{
			IncludeFields = true,
			WriteIndented = true,
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
		};

		/// <summary>A new state: the seed's users.</summary>
		public GameState(Seed seed)
		{
			Seed = seed;
			foreach (SeedPlayer user in seed.Users)
			{
				CreatePlayer(user, user.Nickname, user.UserId).LastLogin = Started;
			}
		}

		/// <summary>The state that a state file saved (the seed's users are in it already).</summary>
		GameState(Seed seed, StateFile saved)
		{
			Seed = seed;
			Started = saved.Started;
			nextUnitId = saved.NextUnitId;
			nextPresentId = saved.NextPresentId;
			nextUserNo = saved.NextUserNo;
			Players.AddRange(saved.Players ?? new List<Player>());
		}

		/// <summary>The state saved in the file at path, or a new one when there is no file.</summary>
		public static GameState Load(Seed seed, string path)
		{
			if (!File.Exists(path))
			{
				return new GameState(seed);
			}
			return new GameState(seed, JsonSerializer.Deserialize<StateFile>(File.ReadAllText(path), FileOptions)
				?? throw new InvalidDataException(path + " is empty"));
		}

		/// <summary>The state as the state file holds it.</summary>
		public string ToJson()
		{
			var file = new StateFile { Started = Started, NextUnitId = nextUnitId, NextPresentId = nextPresentId, NextUserNo = nextUserNo, Players = Players };
			return JsonSerializer.Serialize(file, FileOptions);
		}

		public Player FindPlayer(int playerId) { return Players.Find(p => p.PlayerId == playerId); }
		public Player FindUser(string userId) { return Players.Find(p => p.UserId == userId); }

		public string NewUserId()
		{
			while (FindUser(nextUserNo.ToString()) != null)
			{
				nextUserNo++;
			}
			return (nextUserNo++).ToString();
		}

		public Player CreatePlayer(SeedPlayer from, string nickname, string userId = null)
		{
			var p = new Player
			{
				PlayerId = Players.Count == 0 ? 1 : Players.Max(x => x.PlayerId) + 1,
				UserId = string.IsNullOrEmpty(userId) ? NewUserId() : userId,
				Nickname = nickname,
				Level = from.Level, Exp = from.Exp, Money = from.Money, FreePoint = from.FreePoint, PaidPoint = from.PaidPoint,
				FriendPoint = from.FriendPoint, Stamina = from.Stamina, MaxStamina = from.MaxStamina, UpdateStaminaSec = from.UpdateStaminaSec,
				MaxUnitCount = from.MaxUnitCount, MaxFriendCount = from.MaxFriendCount, SelectedDeck = from.SelectedDeck,
				TutorialStatus = from.TutorialStatus, HelpFriendPoint = from.HelpFriendPoint, LoginBonusId = from.LoginBonusId,
				LastLogin = DateTime.Now, StaminaAt = DateTime.Now,
			};
			foreach (int mstId in from.Units)
			{
				p.Units.Add(NewUnit(mstId));
			}
			for (int i = 0; i < from.Decks.Count && i < p.Decks.Length; i++)
			{
				List<int> d = from.Decks[i];
				Func<int, long?> at = n => n >= 1 && n <= p.Units.Count ? p.Units[n - 1].UnitId : (long?)null;
				p.Decks[i] = new Deck { Unit1 = at(d.ElementAtOrDefault(0)), Unit2 = at(d.ElementAtOrDefault(1)), Unit3 = at(d.ElementAtOrDefault(2)), Leader = at(d.ElementAtOrDefault(3)) };
			}
			foreach (SeedPresent s in from.Presents)
			{
				AddPresent(p, s.Title, s.Comment, s.Type, s.Id, s.Num);
			}
			foreach (Mission m in from.Missions)
			{
				p.Missions.Add(new Mission { MissionId = m.MissionId, MissionType = m.MissionType, Count = m.Count, Status = m.Status });
			}
			Players.Add(p);
			foreach (Player other in from.Friends.Select(FindUser).Where(x => x != null))
			{
				p.Friends.Add(other.PlayerId);
				other.Friends.Add(p.PlayerId);
			}
			foreach (Player other in from.Requests.Select(FindUser).Where(x => x != null))
			{
				p.Requests.Add(other.PlayerId);
				other.Confirms.Add(p.PlayerId);
			}
			foreach (Player other in from.Confirms.Select(FindUser).Where(x => x != null))
			{
				p.Confirms.Add(other.PlayerId);
				other.Requests.Add(p.PlayerId);
			}
			return p;
		}

		/// <summary>A new unit of the master id at level 1, with the stats seed.json gives it.</summary>
		public Unit NewUnit(int mstUnitId)
		{
			UnitMaster m = Seed.UnitMaster.Find(x => x.UnitId == mstUnitId) ?? new UnitMaster { UnitId = mstUnitId };
			return new Unit { UnitId = nextUnitId++, MstUnitId = mstUnitId, TypeId = m.TypeId, Hp = m.Hp, Atk = m.Atk, Heal = m.Heal };
		}

		public void AddPresent(Player p, string title, string comment, int type, int id, int num)
		{
			p.Presents.Add(new Present { PresentId = nextPresentId++, Title = title, Comment = comment, Type = type, Id = id, Num = num, Date = DateTime.Now });
		}

		/// <summary>The normal quests in the order they open, with their school and area.</summary>
		public IEnumerable<(Area area, School school, Quest quest)> NormalQuests()
		{
			foreach (Area a in Seed.Areas)
			{
				foreach (School s in a.Schools)
				{
					foreach (Quest q in s.Quests)
					{
						yield return (a, s, q);
					}
				}
			}
		}

		public int EventRestTime(GameEvent e)
		{
			return Math.Max(0, (int)(Started.AddSeconds(e.RestTime) - DateTime.Now).TotalSeconds);
		}
	}
}
