// Stand-in for the game server's API: one method per HTTPConnection.RetryRequest<Name>, each answering the keys
// that the game's <Name>Response.DeserializeResponse reads, computed from the form and the state in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Security.Cryptography;

namespace SlammerServer
{
	public sealed partial class GameServer
	{
		Seed seed { get { return state.Seed; } }

		/// <summary>The answer to POST /api/name, or null for an unknown name.</summary>
		Dictionary<string, object> Call(string name, NameValueCollection form)
		{
			Func<NameValueCollection, Dictionary<string, object>> api = name switch
			{
				"AppInfo" => AppInfo,
				"UserEntry" => UserEntry,
				"UserLogin" => UserLogin,
				"UserInfo" => UserInfo,
				"UserUpdate" => UserUpdate,
				"DailyCheck" => DailyCheck,
				"MissionList" => MissionList,
				"PresentList" => PresentList,
				"PresentAllGet" => PresentAllGet,
				"PresentGet" => PresentGet,
				"GachaList" => GachaList,
				"QuestList" => QuestList,
				"EventQuestList" => EventQuestList,
				"FriendList" => FriendList,
				"FriendSearch" => FriendSearch,
				"UnitList" => UnitList,
				"UnitDeckList" => UnitDeckList,
				"UnitDeckEdit" => UnitDeckEdit,
				"UnitMixed" => UnitMixed,
				"UnitEvolution" => UnitEvolution,
				"RecoveryPtAct" => RecoveryPtAct,
				"SlammerBoxExtension" => SlammerBoxExtension,
				"TransferPassword" => TransferPassword,
				"Transfer" => Transfer,
				"TutorialEnd" => TutorialEnd,
				"QuestContinue" => QuestContinue,
				"QuestResultClear" => QuestResultClear,
				"QuestResultFailed" => QuestResultFailed,
				"QuestStart" => QuestStart,
				"GetQuestFriend" => GetQuestFriend,
				"GachaPlay" => GachaPlay,
				"FriendRequest" => FriendRequest,
				"FriendPermit" => FriendPermit,
				"FriendRelease" => FriendRelease,
				"FriendCancel" => FriendCancel,
				"UnitSell" => UnitSell,
				_ => null,
			};
			if (api == null)
			{
				return null;
			}
			try
			{
				if (InMaintenance && name != "AppInfo")
				{
					throw new ApiError(ErrorCodes.Maintenance);
				}
				return api(form);
			}
			catch (ApiError e)
			{
				return new Dictionary<string, object> { ["result"] = 1, ["error_cd"] = e.Code };
			}
		}

		static bool InMaintenance { get { return Environment.GetEnvironmentVariable("SLAMMER_MAINTENANCE") == "1"; } }

		static Dictionary<string, object> Ok()
		{
			return new Dictionary<string, object> { ["result"] = 0, ["error_cd"] = "" };
		}

		static int Flag(bool b) { return b ? 1 : 0; }
		static string Time(DateTime t) { return t.ToString("yyyy-MM-dd HH:mm:ss"); }

		/// <summary>The player named by the form's player_id (unknown: Login error).</summary>
		Player Me(NameValueCollection form)
		{
			return state.FindPlayer(Int(form, "player_id")) ?? throw new ApiError(ErrorCodes.Login);
		}

		#region account
		Dictionary<string, object> AppInfo(NameValueCollection form)
		{
			bool maintenance = InMaintenance;
			var a = Ok();
			a["app_version"] = seed.AppVersion;
			a["review_app_version"] = seed.ReviewAppVersion;
			a["asset_bundle_version"] = seed.AssetBundleVersion;
			a["is_maintenance"] = Flag(maintenance);
			a["maintenance"] = maintenance ? new Dictionary<string, object> { ["message"] = seed.MaintenanceMessage, ["start_time"] = Time(state.Started), ["end_time"] = "" } : null;
			a["server_time"] = Time(DateTime.Now);
			a["quest_disabled"] = 0;
			a["gacha_disabled"] = 0;
			a["purchase_disabled"] = 0;
			return a;
		}

		Dictionary<string, object> UserEntry(NameValueCollection form)
		{
			string name = (form["name"] ?? "").Trim();
			if (name.Length == 0)
			{
				throw new ApiError(ErrorCodes.Parameter);
			}
			Player p = state.CreatePlayer(seed.NewPlayer, name);
			var a = Ok();
			a["player_id"] = p.PlayerId;
			a["user_id"] = p.UserId;
			return a;
		}

		Dictionary<string, object> UserLogin(NameValueCollection form)
		{
			Player p = state.FindUser(form["user_id"] ?? "") ?? throw new ApiError(ErrorCodes.Login);
			p.LastLogin = DateTime.Now;
			var a = Ok();
			a["player_id"] = p.PlayerId;
			a["nickname"] = p.Nickname;
			return a;
		}

		Dictionary<string, object> UserInfo(NameValueCollection form)
		{
			Player p = Me(form);
			DateTime now = DateTime.Now;
			p.UpdateStamina(now);
			var a = Ok();
			a["nickname"] = p.Nickname;
			a["level"] = p.Level;
			a["money"] = p.Money;
			a["free_point"] = p.FreePoint;
			a["paid_point"] = p.PaidPoint;
			a["point"] = p.Point;
			a["friend_point"] = p.FriendPoint;
			a["stamina"] = p.Stamina;
			a["next_update_stamina_sec"] = p.NextStaminaSec(now);
			a["max_stamina"] = p.MaxStamina;
			a["update_stamina_sec"] = p.UpdateStaminaSec;
			a["max_unit_count"] = p.MaxUnitCount;
			a["max_friend_count"] = p.MaxFriendCount;
			a["selected_deck"] = p.SelectedDeck;
			a["tutorial_status"] = p.TutorialStatus;
			a["exp"] = p.Exp;
			a["next_exp"] = p.Level * seed.ExpPerLevel - p.Exp;
			a["server_time"] = Time(DateTime.Now);
			a["billing_amount"] = p.BillingAmount;
			return a;
		}

		Dictionary<string, object> UserUpdate(NameValueCollection form)
		{
			Player p = Me(form);
			string name = (form["name"] ?? "").Trim();
			if (name.Length == 0)
			{
				throw new ApiError(ErrorCodes.Parameter);
			}
			p.Nickname = name;
			p.Comment = form["comment"] ?? "";
			return Ok();
		}

		Dictionary<string, object> TransferPassword(NameValueCollection form)
		{
			Player p = Me(form);
			p.TransferPassword = Convert.ToHexString(RandomNumberGenerator.GetBytes(7)).ToLowerInvariant().Substring(0, 13);
			var a = Ok();
			a["password"] = p.TransferPassword;
			return a;
		}

		/// <summary>Moves the account whose password this is to the asking device: a new user_id, the old one no longer logs in.</summary>
		Dictionary<string, object> Transfer(NameValueCollection form)
		{
			string password = form["password"] ?? "";
			Player p = password.Length == 0 ? null : state.Players.Find(x => x.TransferPassword == password);
			if (p == null)
			{
				throw new ApiError(ErrorCodes.Inconsistent);
			}
			p.UserId = state.NewUserId();
			p.TransferPassword = null;
			var a = Ok();
			a["player_id"] = p.PlayerId;
			a["user_id"] = p.UserId;
			return a;
		}

		Dictionary<string, object> TutorialEnd(NameValueCollection form)
		{
			Player p = Me(form);
			p.TutorialStatus = Int(form, "tutorial_status");
			return Ok();
		}

		/// <summary>The first call of a day counts a login day, puts that day's bonus in the presents and hands over the helper friend points.</summary>
		Dictionary<string, object> DailyCheck(NameValueCollection form)
		{
			Player p = Me(form);
			var bonuses = new List<object>();
			if (p.LastDailyCheck == null || p.LastDailyCheck.Value.Date != DateTime.Today)
			{
				p.LastDailyCheck = DateTime.Now;
				LoginBonus bonus = seed.LoginBonuses.Find(b => b.LoginBonusId == p.LoginBonusId);
				if (bonus != null && bonus.Rewards.Count > 0)
				{
					p.LoginDays++;
					int addNo = (p.LoginDays - 1) % bonus.Rewards.Max(r => r.AddNo) + 1;
					LoginBonusReward reward = bonus.Rewards.Find(r => r.AddNo == addNo);
					if (reward != null)
					{
						state.AddPresent(p, "ログインボーナス", addNo + "日目のログインボーナスです。", reward.Type, reward.Id, reward.Num);
						bonuses.Add(new Dictionary<string, object> { ["login_bonus_id"] = bonus.LoginBonusId, ["add_no"] = addNo });
					}
				}
			}
			int help = p.HelpFriendPoint;
			p.FriendPoint += help;
			p.HelpFriendPoint = 0;
			var a = Ok();
			a["help_friend_point"] = help;
			a["login_bonus_list"] = bonuses;
			return a;
		}

		Dictionary<string, object> RecoveryPtAct(NameValueCollection form)
		{
			Player p = Me(form);
			p.UpdateStamina(DateTime.Now);
			if (p.Stamina >= p.MaxStamina)
			{
				throw new ApiError(ErrorCodes.StaminaMax);
			}
			if (p.Point < seed.StaminaRecoveryPoint)
			{
				throw new ApiError(ErrorCodes.DiaShortage);
			}
			p.SpendPoint(seed.StaminaRecoveryPoint);
			p.Stamina = p.MaxStamina;
			var a = Ok();
			a["free_point"] = p.FreePoint;
			a["paid_point"] = p.PaidPoint;
			a["rest_point"] = p.Point;
			a["stamina"] = p.Stamina;
			return a;
		}

		/// <summary>Spends SlammerBoxExtensionPoint diamonds for SlammerBoxExtensionCount more unit places, up to SlammerBoxMaxExtension; answers as UserInfo.</summary>
		Dictionary<string, object> SlammerBoxExtension(NameValueCollection form)
		{
			Player p = Me(form);
			if (p.MaxUnitCount >= seed.SlammerBoxMaxExtension)
			{
				throw new ApiError(ErrorCodes.FrameMax);
			}
			if (p.Point < seed.SlammerBoxExtensionPoint)
			{
				throw new ApiError(ErrorCodes.DiaShortage);
			}
			p.SpendPoint(seed.SlammerBoxExtensionPoint);
			p.MaxUnitCount = Math.Min(seed.SlammerBoxMaxExtension, p.MaxUnitCount + seed.SlammerBoxExtensionCount);
			return UserInfo(form);
		}
		#endregion

		#region lists
		Dictionary<string, object> MissionList(NameValueCollection form)
		{
			Player p = Me(form);
			var a = Ok();
			a["mission_list"] = p.Missions.Select(m => (object)new Dictionary<string, object>
			{
				["mission_id"] = m.MissionId, ["mission_type"] = m.MissionType, ["count"] = m.Count, ["status"] = m.Status,
			}).ToList();
			return a;
		}

		Dictionary<string, object> PresentList(NameValueCollection form)
		{
			Player p = Me(form);
			var a = Ok();
			a["present_list"] = p.Presents.Select(x => (object)new Dictionary<string, object>
			{
				["present_id"] = x.PresentId, ["title"] = x.Title, ["comment"] = x.Comment, ["type"] = x.Type, ["id"] = x.Id, ["num"] = x.Num, ["date"] = Time(x.Date),
			}).ToList();
			return a;
		}

		Dictionary<string, object> PresentAllGet(NameValueCollection form)
		{
			Player p = Me(form);
			return Receive(p, p.Presents.ToList());
		}

		/// <summary>Receives the present of the form's present_id (one received before: ReceivePresent, else unknown: InvalidPresentId).</summary>
		Dictionary<string, object> PresentGet(NameValueCollection form)
		{
			Player p = Me(form);
			int id = Int(form, "present_id");
			Present present = p.Presents.Find(x => x.PresentId == id);
			if (present == null)
			{
				throw new ApiError(p.ReceivedPresents.Contains(id) ? ErrorCodes.ReceivePresent : ErrorCodes.InvalidPresentId);
			}
			return Receive(p, new List<Present> { present });
		}

		/// <summary>Receives the presents: type 0 adds num units of unit id, 1 money, 2 (free) diamonds, 3 friend points.</summary>
		Dictionary<string, object> Receive(Player p, List<Present> presents)
		{
			int money = 0, point = 0, friendPoint = 0;
			var units = new List<object>();
			foreach (Present x in presents)
			{
				switch (x.Type)
				{
					case 0:
						for (int i = 0; i < Math.Max(1, x.Num); i++)
						{
							Unit u = state.NewUnit(x.Id);
							p.Units.Add(u);
							units.Add(UnitJson(u));
						}
						break;
					case 1: money += x.Num; break;
					case 2: point += x.Num; break;
					case 3: friendPoint += x.Num; break;
				}
			}
			p.Presents.RemoveAll(presents.Contains);
			p.ReceivedPresents.UnionWith(presents.Select(x => x.PresentId));
			p.Money += money;
			p.FreePoint += point;
			p.FriendPoint += friendPoint;
			var a = Ok();
			a["money"] = p.Money;
			a["free_point"] = p.FreePoint;
			a["paid_point"] = p.PaidPoint;
			a["point"] = p.Point;
			a["friend_point"] = p.FriendPoint;
			a["present_list"] = new Dictionary<string, object> { ["money"] = money, ["point"] = point, ["friend_point"] = friendPoint, ["unit"] = units };
			return a;
		}

		Dictionary<string, object> GachaList(NameValueCollection form)
		{
			Me(form);
			var a = Ok();
			a["gacha_list"] = seed.Gachas.Select(g => (object)new Dictionary<string, object>
			{
				["gacha_id"] = g.GachaId, ["name"] = g.Name, ["gacha_type"] = g.GachaType, ["cost_type"] = g.CostType,
				["cost_num"] = g.CostNum, ["lottery_count"] = g.LotteryCount, ["banner_id"] = g.BannerId,
			}).ToList();
			return a;
		}

		/// <summary>Areas, schools and quests in seed order; a quest opens when the one before it is cleared, a school or area with its first quest.</summary>
		Dictionary<string, object> QuestList(NameValueCollection form)
		{
			Player p = Me(form);
			var areas = new List<object>();
			foreach (Area area in seed.Areas)
			{
				var schools = new List<object>();
				foreach (School school in area.Schools)
				{
					var quests = school.Quests.Select(q => (object)QuestJson(q, p.ClearedQuests, IsReleased(p, q.QuestId))).ToList();
					schools.Add(new Dictionary<string, object>
					{
						["school_id"] = school.SchoolId, ["release_flag"] = Flag(school.Quests.Count > 0 && IsReleased(p, school.Quests[0].QuestId)), ["quest"] = quests,
					});
				}
				bool areaOpen = area.Schools.Count > 0 && area.Schools[0].Quests.Count > 0 && IsReleased(p, area.Schools[0].Quests[0].QuestId);
				areas.Add(new Dictionary<string, object> { ["area_id"] = area.AreaId, ["release_flag"] = Flag(areaOpen), ["school"] = schools });
			}
			var a = Ok();
			a["quest_list"] = areas;
			return a;
		}

		Dictionary<string, object> EventQuestList(NameValueCollection form)
		{
			Player p = Me(form);
			var a = Ok();
			a["quest_list"] = seed.Events.Where(e => state.EventRestTime(e) > 0).Select(e => (object)new Dictionary<string, object>
			{
				["event_id"] = e.EventId,
				["rest_time"] = state.EventRestTime(e) / 60, // minutes, as the client reads it
				["quest"] = e.Quests.Select(q => (object)QuestJson(q, p.ClearedEventQuests, null)).ToList(),
			}).ToList();
			return a;
		}

		Dictionary<string, object> FriendList(NameValueCollection form)
		{
			Player p = Me(form);
			Func<IEnumerable<int>, List<object>> list = ids => ids.Select(state.FindPlayer).Where(x => x != null).Select(x => (object)FriendJson(x)).ToList();
			var a = Ok();
			a["friend_list"] = list(p.Friends);
			a["request_list"] = list(p.Requests);
			a["confirm_list"] = list(p.Confirms);
			return a;
		}

		Dictionary<string, object> FriendSearch(NameValueCollection form)
		{
			Player p = Me(form);
			Player found = state.FindUser(form["user_id"] ?? "");
			if (found == null || found == p)
			{
				throw new ApiError(ErrorCodes.InvalidUser);
			}
			var a = Ok();
			a["friend_info"] = FriendJson(found);
			return a;
		}

		Dictionary<string, object> UnitList(NameValueCollection form)
		{
			Player p = Me(form);
			var a = Ok();
			a["unit_count"] = p.Units.Count;
			a["unit"] = p.Units.Select(u => (object)UnitJson(u)).ToList();
			return a;
		}

		Dictionary<string, object> UnitDeckList(NameValueCollection form)
		{
			return DeckAnswer(Me(form));
		}
		#endregion

		#region units
		/// <summary>Form: deck_no (1-5, the selected deck) and deck{1-5}_unit1/_unit2/_unit3/_leader (unit_id or empty).</summary>
		Dictionary<string, object> UnitDeckEdit(NameValueCollection form)
		{
			Player p = Me(form);
			int deckNo = Int(form, "deck_no");
			var decks = new Deck[5];
			for (int i = 0; i < decks.Length; i++)
			{
				string prefix = "deck" + (i + 1) + "_";
				var d = new Deck { Unit1 = NullableLong(form, prefix + "unit1"), Unit2 = NullableLong(form, prefix + "unit2"), Unit3 = NullableLong(form, prefix + "unit3"), Leader = NullableLong(form, prefix + "leader") };
				long?[] members = { d.Unit1, d.Unit2, d.Unit3 };
				if (members.Any(id => id.HasValue && p.FindUnit(id.Value) == null))
				{
					throw new ApiError(ErrorCodes.InvalidUnitUniqueId);
				}
				if (d.Leader.HasValue && !members.Contains(d.Leader))
				{
					throw new ApiError(ErrorCodes.Parameter);
				}
				d.Leader = d.Leader ?? d.Unit1 ?? d.Unit2 ?? d.Unit3;
				decks[i] = d;
			}
			if (deckNo < 1 || deckNo > 5 || !decks[0].Unit1.HasValue)
			{
				throw new ApiError(ErrorCodes.Parameter);
			}
			p.Decks = decks;
			p.SelectedDeck = deckNo;
			return DeckAnswer(p);
		}

		/// <summary>Form: base_unit_id, material_unit_ids (comma-separated), price. The base grows as the game forecasts it (UnitData.GetAttainedParameter).</summary>
		Dictionary<string, object> UnitMixed(NameValueCollection form)
		{
			Player p = Me(form);
			Unit baseUnit = p.FindUnit(Long(form, "base_unit_id")) ?? throw new ApiError(ErrorCodes.InvalidUnitUniqueId);
			List<Unit> materials = Materials(p, baseUnit, Longs(form, "material_unit_ids"));
			if (materials.Count == 0)
			{
				throw new ApiError(ErrorCodes.Parameter);
			}
			int price = Int(form, "price");
			if (price < 0)
			{
				throw new ApiError(ErrorCodes.Parameter);
			}
			if (p.Money < price)
			{
				throw new ApiError(ErrorCodes.MoneyShortage);
			}
			UnitData before = GameUnit(baseUnit);
			List<UnitData> materialData = materials.Select(GameUnit).ToList();
			AttainedParameter attained = before.GetAttainedParameter(materialData.Sum(m => m.GetGainExp(before.UnitCharacter.CharacterParam.attribute)), materialData);
			if (attained.IsError)
			{
				throw new ApiError(ErrorCodes.Parameter);
			}
			p.Money -= price;
			RemoveUnits(p, materials);
			baseUnit.Exp = attained.Exp;
			baseUnit.Level = attained.Level;
			baseUnit.Hp += attained.Hp;
			baseUnit.Atk += attained.Attack;
			baseUnit.Heal += attained.Heal;
			baseUnit.HpAdd += attained.HpAdd;
			baseUnit.AtkAdd += attained.AttackAdd;
			baseUnit.HealAdd += attained.HealAdd;
			baseUnit.Ambition = attained.Ambition;
			var a = Ok();
			a["money"] = p.Money;
			a["result_type"] = 1;
			a["unit"] = UnitJson(baseUnit);
			return a;
		}

		/// <summary>Form: unit_evolution_id, base_unit_id, material_unit_ids (comma-separated), cost. The base becomes a new unit of the evolution's unit id.</summary>
		Dictionary<string, object> UnitEvolution(NameValueCollection form)
		{
			Player p = Me(form);
			int evolutionId = Int(form, "unit_evolution_id");
			Evolution evolution = seed.Evolutions.Find(e => e.UnitEvolutionId == evolutionId) ?? throw new ApiError(ErrorCodes.Parameter);
			Unit baseUnit = p.FindUnit(Long(form, "base_unit_id")) ?? throw new ApiError(ErrorCodes.InvalidUnitUniqueId);
			if (baseUnit.MstUnitId != evolution.BaseId)
			{
				throw new ApiError(ErrorCodes.Parameter);
			}
			List<Unit> materials = Materials(p, baseUnit, Longs(form, "material_unit_ids"));
			int cost = Int(form, "cost");
			if (cost < 0)
			{
				throw new ApiError(ErrorCodes.Parameter);
			}
			if (p.Money < cost)
			{
				throw new ApiError(ErrorCodes.MoneyShortage);
			}
			p.Money -= cost;
			Unit evolved = state.NewUnit(evolution.EvolutionId);
			evolved.Locked = baseUnit.Locked;
			// what EvolutionContent shows as kept: the bonuses and the ambition
			evolved.HpAdd = baseUnit.HpAdd;
			evolved.AtkAdd = baseUnit.AtkAdd;
			evolved.HealAdd = baseUnit.HealAdd;
			evolved.Ambition = baseUnit.Ambition;
			p.Units.Add(evolved);
			foreach (Deck d in p.Decks)
			{
				d.Unit1 = d.Unit1 == baseUnit.UnitId ? evolved.UnitId : d.Unit1;
				d.Unit2 = d.Unit2 == baseUnit.UnitId ? evolved.UnitId : d.Unit2;
				d.Unit3 = d.Unit3 == baseUnit.UnitId ? evolved.UnitId : d.Unit3;
				d.Leader = d.Leader == baseUnit.UnitId ? evolved.UnitId : d.Leader;
			}
			RemoveUnits(p, materials.Append(baseUnit));
			var a = Ok();
			a["money"] = p.Money;
			a["unit"] = UnitJson(evolved);
			return a;
		}

		/// <summary>
		/// Form: unit_ids (comma-separated), price (the sum of the units' UnitData.GetSellMoney, which the client reckons
		/// from the masters, as UnitMixed's price). Removes the units and adds the price to the money. Locks live on the
		/// device (UnitLockData), so a locked unit is refused only when the server knows the lock (Unit.Locked); a unit
		/// in a deck that UnitDeckEdit sent is refused.
		/// </summary>
		Dictionary<string, object> UnitSell(NameValueCollection form)
		{
			Player p = Me(form);
			List<long> ids = Longs(form, "unit_ids");
			int price = Int(form, "price");
			if (ids.Count == 0 || price < 0)
			{
				throw new ApiError(ErrorCodes.Parameter);
			}
			if (ids.Distinct().Count() != ids.Count)
			{
				throw new ApiError(ErrorCodes.InvalidUnitUniqueId);
			}
			List<Unit> units = ids.Select(id => p.FindUnit(id) ?? throw new ApiError(ErrorCodes.InvalidUnitUniqueId)).ToList();
			if (units.Any(u => u.Locked || InDeck(p, u.UnitId)))
			{
				throw new ApiError(ErrorCodes.InvalidUnitUniqueId);
			}
			RemoveUnits(p, units);
			p.Money = (int)Math.Min(int.MaxValue, (long)p.Money + price);
			var a = Ok();
			a["price"] = price;
			a["money"] = p.Money;
			return a;
		}

		static bool InDeck(Player p, long unitId)
		{
			return p.Decks.Any(d => d.Unit1 == unitId || d.Unit2 == unitId || d.Unit3 == unitId || d.Leader == unitId);
		}

		/// <summary>The player's units of these ids: each owned, once, and not the base.</summary>
		static List<Unit> Materials(Player p, Unit baseUnit, List<long> ids)
		{
			if (ids.Distinct().Count() != ids.Count || ids.Contains(baseUnit.UnitId))
			{
				throw new ApiError(ErrorCodes.InvalidUnitUniqueId);
			}
			return ids.Select(id => p.FindUnit(id) ?? throw new ApiError(ErrorCodes.InvalidUnitUniqueId)).ToList();
		}

		/// <summary>Removes units from the player and from the decks (a deck's leader moves to its first remaining member).</summary>
		static void RemoveUnits(Player p, IEnumerable<Unit> units)
		{
			var ids = new HashSet<long>(units.Select(u => u.UnitId));
			p.Units.RemoveAll(u => ids.Contains(u.UnitId));
			foreach (Deck d in p.Decks)
			{
				Func<long?, long?> keep = id => id.HasValue && ids.Contains(id.Value) ? null : id;
				d.Unit1 = keep(d.Unit1);
				d.Unit2 = keep(d.Unit2);
				d.Unit3 = keep(d.Unit3);
				d.Leader = keep(d.Leader) ?? d.Unit1 ?? d.Unit2 ?? d.Unit3;
			}
		}
		#endregion

		#region gacha
		/// <summary>
		/// Form: gacha_id. Spends the gacha's cost (cost_type 1: friend points, short: GachaPoint; 2: diamonds, free ones
		/// first, short: DiaShortage) and adds lottery_count units drawn evenly from its line-up; no room for them in the
		/// unit box: FrameMax; an unknown gacha: GachaTimeout.
		/// </summary>
		Dictionary<string, object> GachaPlay(NameValueCollection form)
		{
			Player p = Me(form);
			int gachaId = Int(form, "gacha_id");
			Gacha g = seed.Gachas.Find(x => x.GachaId == gachaId);
			if (g == null || g.Units.Count == 0)
			{
				throw new ApiError(ErrorCodes.GachaTimeout);
			}
			int count = Math.Max(1, g.LotteryCount);
			if (p.Units.Count + count > p.MaxUnitCount)
			{
				throw new ApiError(ErrorCodes.FrameMax);
			}
			switch (g.CostType)
			{
				case 1:
					if (p.FriendPoint < g.CostNum)
					{
						throw new ApiError(ErrorCodes.GachaPoint);
					}
					p.FriendPoint -= g.CostNum;
					break;
				case 2:
					if (p.Point < g.CostNum)
					{
						throw new ApiError(ErrorCodes.DiaShortage);
					}
					p.SpendPoint(g.CostNum);
					break;
				default:
					throw new ApiError(ErrorCodes.Parameter);
			}
			var units = new List<object>();
			for (int i = 0; i < count; i++)
			{
				Unit u = state.NewUnit(g.Units[Random.Shared.Next(g.Units.Count)]);
				p.Units.Add(u);
				units.Add(UnitJson(u));
			}
			var a = Ok();
			a["unit_count"] = count;
			a["effect_type"] = 0;
			a["free_point"] = p.FreePoint;
			a["paid_point"] = p.PaidPoint;
			a["rest_point"] = p.Point;
			a["friend_point"] = p.FriendPoint;
			a["unit"] = units;
			return a;
		}
		#endregion

		#region friends
		/// <summary>The other player that friend_player_id names (unknown, or the player: InvalidUser).</summary>
		Player Other(Player p, NameValueCollection form)
		{
			Player o = state.FindPlayer(Int(form, "friend_player_id"));
			if (o == null || o == p)
			{
				throw new ApiError(ErrorCodes.InvalidUser);
			}
			return o;
		}

		/// <summary>
		/// Form: friend_player_id. Asks them to be friends (a second ask changes nothing). Friends already: AlreadyFriend;
		/// they asked first: PermitFriend (invented: permit theirs instead; the client reloads the friend lists).
		/// Invented: only friends count against max_friend_count (own full: FriendFrameMax, theirs: OppFriendFrameMax).
		/// </summary>
		Dictionary<string, object> FriendRequest(NameValueCollection form)
		{
			Player p = Me(form);
			Player o = Other(p, form);
			if (p.Friends.Contains(o.PlayerId))
			{
				throw new ApiError(ErrorCodes.AlreadyFriend);
			}
			if (p.Confirms.Contains(o.PlayerId))
			{
				throw new ApiError(ErrorCodes.PermitFriend);
			}
			if (!p.Requests.Contains(o.PlayerId))
			{
				CheckFriendFrames(p, o);
				p.Requests.Add(o.PlayerId);
				o.Confirms.Add(p.PlayerId);
			}
			return Ok();
		}

		/// <summary>Form: friend_player_id. Permits their ask: friends both ways. Friends already: AlreadyFriend; no ask (withdrawn): OppCancelFriend.</summary>
		Dictionary<string, object> FriendPermit(NameValueCollection form)
		{
			Player p = Me(form);
			Player o = Other(p, form);
			if (p.Friends.Contains(o.PlayerId))
			{
				throw new ApiError(ErrorCodes.AlreadyFriend);
			}
			if (!p.Confirms.Contains(o.PlayerId))
			{
				throw new ApiError(ErrorCodes.OppCancelFriend);
			}
			CheckFriendFrames(p, o);
			p.Confirms.Remove(o.PlayerId);
			o.Requests.Remove(p.PlayerId);
			p.Friends.Add(o.PlayerId);
			o.Friends.Add(p.PlayerId);
			var a = Ok();
			a["friend_info"] = FriendJson(o);
			return a;
		}

		/// <summary>Form: friend_player_id. Ends a friendship both ways, or else rejects their ask; neither: nothing to do.</summary>
		Dictionary<string, object> FriendRelease(NameValueCollection form)
		{
			Player p = Me(form);
			Player o = Other(p, form);
			if (p.Friends.Remove(o.PlayerId))
			{
				o.Friends.Remove(p.PlayerId);
			}
			else if (p.Confirms.Remove(o.PlayerId))
			{
				o.Requests.Remove(p.PlayerId);
			}
			return Ok();
		}

		/// <summary>Form: friend_player_id. Withdraws the player's ask. They permitted it already: PermitFriend; no ask (rejected): nothing to do.</summary>
		Dictionary<string, object> FriendCancel(NameValueCollection form)
		{
			Player p = Me(form);
			Player o = Other(p, form);
			if (p.Requests.Remove(o.PlayerId))
			{
				o.Confirms.Remove(p.PlayerId);
			}
			else if (p.Friends.Contains(o.PlayerId))
			{
				throw new ApiError(ErrorCodes.PermitFriend);
			}
			return Ok();
		}

		static void CheckFriendFrames(Player p, Player o)
		{
			if (p.Friends.Count >= p.MaxFriendCount)
			{
				throw new ApiError(ErrorCodes.FriendFrameMax);
			}
			if (o.Friends.Count >= o.MaxFriendCount)
			{
				throw new ApiError(ErrorCodes.OppFriendFrameMax);
			}
		}
		#endregion

		#region quests
		/// <summary>
		/// Helpers for a quest: the player's friends, then the players who aren't (invented: the OtherHelperCount who
		/// logged in last), each with the leader of their selected deck and the friend points that clearing with them
		/// gives (invented: FriendHelperPoint from a friend, OtherHelperPoint from another). Players with no unit are left out.
		/// </summary>
		Dictionary<string, object> GetQuestFriend(NameValueCollection form)
		{
			Player p = Me(form);
			IEnumerable<Player> friends = p.Friends.Select(state.FindPlayer).Where(x => x != null);
			IEnumerable<Player> others = state.Players.Where(x => x != p && !p.Friends.Contains(x.PlayerId)).OrderByDescending(x => x.LastLogin).Take(seed.OtherHelperCount);
			var a = Ok();
			a["friend_list"] = friends.Concat(others).Where(x => Leader(x) != null).Select(x => (object)new Dictionary<string, object>
			{
				["player_id"] = x.PlayerId, ["name"] = x.Nickname, ["level"] = x.Level, ["is_friend"] = Flag(p.Friends.Contains(x.PlayerId)),
				["friend_point"] = HelperFriendPoint(p, x), ["leader_unit"] = UnitJson(Leader(x)),
			}).ToList();
			return a;
		}

		int HelperFriendPoint(Player p, Player helper)
		{
			return p.Friends.Contains(helper.PlayerId) ? seed.FriendHelperPoint : seed.OtherHelperPoint;
		}

		/// <summary>
		/// Form: quest_id, deck_no (1-5), helper_player_id, is_event (0/1). Spends the quest's need_stamina (short:
		/// StaminaShortage; stamina recovers with time first) and answers the quest's battle from the seed with a new
		/// identifier, which QuestResultClear/Failed take back. An empty deck: Parameter; an unknown helper: InvalidUser.
		/// </summary>
		Dictionary<string, object> QuestStart(NameValueCollection form)
		{
			Player p = Me(form);
			bool isEvent = Int(form, "is_event") == 1;
			Quest quest = FindQuest(p, Int(form, "quest_id"), isEvent);
			int deckNo = Int(form, "deck_no");
			if (deckNo < 1 || deckNo > p.Decks.Length)
			{
				throw new ApiError(ErrorCodes.Parameter);
			}
			Deck deck = p.Decks[deckNo - 1];
			if (!(deck.Unit1 ?? deck.Unit2 ?? deck.Unit3).HasValue)
			{
				throw new ApiError(ErrorCodes.Parameter);
			}
			Player helper = state.FindPlayer(Int(form, "helper_player_id"));
			if (helper == null || helper == p || Leader(helper) == null)
			{
				throw new ApiError(ErrorCodes.InvalidUser);
			}
			SeedBattle battle = seed.Battles.Find(b => b.BattleId == quest.BattleId) ?? seed.Battles.FirstOrDefault() ?? throw new ApiError(ErrorCodes.InvalidQuestId);
			DateTime now = DateTime.Now;
			p.UpdateStamina(now);
			if (p.Stamina < quest.NeedStamina)
			{
				throw new ApiError(ErrorCodes.StaminaShortage);
			}
			p.SpendStamina(quest.NeedStamina, now);
			p.Playing = new QuestPlay
			{
				Identifier = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant(),
				QuestId = quest.QuestId, IsEvent = isEvent, DeckNo = deckNo, HelperPlayerId = helper.PlayerId, FriendPoint = HelperFriendPoint(p, helper),
			};

			var stages = new List<object>();
			for (int i = 0; i < battle.Stages.Count; i++)
			{
				stages.Add(new Dictionary<string, object>
				{
					["battle_no"] = i + 1,
					["units"] = battle.Stages[i].Enemies.Select(e => (object)new Dictionary<string, object>
					{
						["unit_id"] = e.UnitId, ["position"] = new Dictionary<string, object> { ["x"] = e.X, ["y"] = e.Y }, ["size"] = e.Size,
						["hp"] = e.Hp, ["atk"] = e.Atk, ["heal_count"] = e.HealCount,
						["actions"] = e.Actions.Select(x => (object)new Dictionary<string, object> { ["type"] = x.Type, ["turn"] = x.Turn }).ToList(),
						["drop_units"] = e.DropUnits.Select(x => (object)new Dictionary<string, object> { ["unit_id"] = x.UnitId, ["rate"] = x.Rate }).ToList(),
						["is_boss"] = Flag(e.IsBoss), ["boss_name"] = e.BossName ?? "",
					}).ToList(),
				});
			}
			var a = Ok();
			a["quest_id"] = quest.QuestId;
			a["mode"] = 0;
			a["nml_bgm"] = battle.NmlBgm;
			a["boss_bgm"] = battle.BossBgm;
			a["quest_bg"] = battle.QuestBg;
			a["battle_count"] = stages.Count;
			a["identifier"] = p.Playing.Identifier;
			a["parameters"] = stages;
			return a;
		}

		/// <summary>Ends the quest that QuestStart began: the form's identifier must be the one it gave for this quest (else InvalidQuestId).</summary>
		static QuestPlay EndPlay(Player p, NameValueCollection form, int questId, bool isEvent)
		{
			QuestPlay play = p.Playing;
			if (play == null || play.Identifier != (form["identifier"] ?? "") || play.QuestId != questId || play.IsEvent != isEvent)
			{
				throw new ApiError(ErrorCodes.InvalidQuestId);
			}
			p.Playing = null;
			return play;
		}

		Dictionary<string, object> QuestContinue(NameValueCollection form)
		{
			Player p = Me(form);
			int questId = Int(form, "quest_id");
			if (!seed.Areas.SelectMany(x => x.Schools).SelectMany(x => x.Quests).Concat(seed.Events.SelectMany(e => e.Quests)).Any(q => q.QuestId == questId))
			{
				throw new ApiError(ErrorCodes.InvalidQuestId);
			}
			if (p.Point < seed.ContinuePoint)
			{
				throw new ApiError(ErrorCodes.DiaShortage);
			}
			p.SpendPoint(seed.ContinuePoint);
			var a = Ok();
			a["free_point"] = p.FreePoint;
			a["paid_point"] = p.PaidPoint;
			a["rest_point"] = p.Point;
			return a;
		}

		/// <summary>
		/// Form: quest_id, turn, mode, reserved, continue_count, ambition, is_event (0/1), identifier (QuestStart's), drop_unit_ids (comma-separated unit ids).
		/// Gives the quest's exp and money and a unit per drop; the achievement is gold without a continue, bronze with one.
		/// Invented: the helper's friend points go to the player, and as many to the helper (handed over at their DailyCheck).
		/// </summary>
		Dictionary<string, object> QuestResultClear(NameValueCollection form)
		{
			Player p = Me(form);
			bool isEvent = Int(form, "is_event") == 1;
			Quest quest = FindQuest(p, Int(form, "quest_id"), isEvent);
			int achievement = Int(form, "continue_count") == 0 ? 3 : 1;
			List<long> drops = Longs(form, "drop_unit_ids");
			QuestPlay play = EndPlay(p, form, quest.QuestId, isEvent);
			p.FriendPoint += play.FriendPoint;
			Player helper = state.FindPlayer(play.HelperPlayerId);
			if (helper != null)
			{
				helper.HelpFriendPoint += play.FriendPoint;
			}
			Dictionary<int, int> cleared = isEvent ? p.ClearedEventQuests : p.ClearedQuests;
			bool firstClear = !cleared.ContainsKey(quest.QuestId);
			int old;
			cleared[quest.QuestId] = cleared.TryGetValue(quest.QuestId, out old) ? Math.Max(old, achievement) : achievement;

			int levelBefore = p.Level;
			p.Exp += quest.Exp;
			while (p.Exp >= p.Level * seed.ExpPerLevel)
			{
				p.Exp -= p.Level * seed.ExpPerLevel;
				p.Level++;
			}
			p.Money += quest.Money;
			var units = new List<object>();
			foreach (long mstId in drops.Where(id => id > 0))
			{
				Unit u = state.NewUnit((int)mstId);
				p.Units.Add(u);
				units.Add(UnitJson(u));
			}

			int nextArea = -1, nextSchool = -1, nextQuest = -1;
			if (!isEvent && firstClear)
			{
				var order = state.NormalQuests().ToList();
				int i = order.FindIndex(x => x.quest.QuestId == quest.QuestId) + 1;
				if (i < order.Count)
				{
					var next = order[i];
					nextQuest = next.quest.QuestId;
					if (next.school.Quests[0] == next.quest)
					{
						nextSchool = next.school.SchoolId;
						if (next.area.Schools[0] == next.school)
						{
							nextArea = next.area.AreaId;
						}
					}
				}
			}

			var a = Ok();
			a["quest_id"] = quest.QuestId;
			a["mode"] = int.TryParse(form["mode"], out int mode) ? mode : 0;
			a["exp"] = quest.Exp;
			a["money"] = quest.Money;
			a["achievement"] = achievement;
			a["level_before"] = levelBefore;
			a["level_after"] = p.Level;
			a["stamina_add"] = 0;
			a["friend_frame_add"] = 0;
			a["units"] = units;
			a["next_area_id"] = nextArea;
			a["next_school_id"] = nextSchool;
			a["next_quest_id"] = nextQuest;
			return a;
		}

		/// <summary>Form: quest_id, continue_count, ambition, is_event (0/1), identifier (QuestStart's).</summary>
		Dictionary<string, object> QuestResultFailed(NameValueCollection form)
		{
			Player p = Me(form);
			bool isEvent = Int(form, "is_event") == 1;
			Quest quest = FindQuest(p, Int(form, "quest_id"), isEvent);
			EndPlay(p, form, quest.QuestId, isEvent);
			return Ok();
		}

		/// <summary>A normal quest that is open, or a quest of a running event.</summary>
		Quest FindQuest(Player p, int questId, bool isEvent)
		{
			if (isEvent)
			{
				GameEvent e = seed.Events.Find(x => x.Quests.Any(q => q.QuestId == questId)) ?? throw new ApiError(ErrorCodes.InvalidQuestId);
				if (state.EventRestTime(e) <= 0)
				{
					throw new ApiError(ErrorCodes.EventQuestTimeout);
				}
				return e.Quests.Find(q => q.QuestId == questId);
			}
			Quest quest = state.NormalQuests().Select(x => x.quest).FirstOrDefault(q => q.QuestId == questId);
			if (quest == null || !IsReleased(p, questId))
			{
				throw new ApiError(ErrorCodes.InvalidQuestId);
			}
			return quest;
		}

		bool IsReleased(Player p, int questId)
		{
			var order = state.NormalQuests().Select(x => x.quest.QuestId).ToList();
			int i = order.IndexOf(questId);
			return i == 0 || (i > 0 && p.ClearedQuests.ContainsKey(order[i - 1]));
		}
		#endregion

		#region json
		static Dictionary<string, object> QuestJson(Quest q, Dictionary<int, int> cleared, bool? released)
		{
			int achievement;
			bool clear = cleared.TryGetValue(q.QuestId, out achievement);
			var json = new Dictionary<string, object>
			{
				["quest_id"] = q.QuestId, ["need_stamina"] = q.NeedStamina, ["achievement"] = clear ? achievement : 0, ["is_clear"] = Flag(clear),
			};
			if (released.HasValue)
			{
				json["release_flag"] = Flag(released.Value);
			}
			return json;
		}

		static Dictionary<string, object> UnitJson(Unit u)
		{
			return new Dictionary<string, object>
			{
				["mst_unit_id"] = u.MstUnitId, ["unit_id"] = u.UnitId, ["type_id"] = u.TypeId, ["level"] = u.Level,
				["hp"] = u.Hp, ["atk"] = u.Atk, ["heal"] = u.Heal, ["hp_add"] = u.HpAdd, ["atk_add"] = u.AtkAdd, ["heal_add"] = u.HealAdd,
				["exp"] = u.Exp, ["locked"] = Flag(u.Locked), ["ambition"] = u.Ambition,
			};
		}

		/// <summary>The leader of a player's selected deck (or their first unit; none: null).</summary>
		static Unit Leader(Player o)
		{
			Deck deck = o.Decks[Math.Clamp(o.SelectedDeck, 1, 5) - 1];
			return (deck.Leader.HasValue ? o.FindUnit(deck.Leader.Value) : null) ?? o.Units.FirstOrDefault();
		}

		/// <summary>Another player as FriendData reads them, with their leader (Leader).</summary>
		static Dictionary<string, object> FriendJson(Player o)
		{
			Unit leader = Leader(o);
			return new Dictionary<string, object>
			{
				["player_id"] = o.PlayerId, ["user_id"] = o.UserId, ["name"] = o.Nickname, ["level"] = o.Level,
				["elapsed_time"] = (int)(DateTime.Now - o.LastLogin).TotalMinutes, // minutes, as the client reads it
				["leader_unit"] = leader == null ? null : UnitJson(leader),
			};
		}

		static Dictionary<string, object> DeckAnswer(Player p)
		{
			Func<long?, object> id = x => x.HasValue ? (object)x.Value : "";
			var decks = new Dictionary<string, object>();
			for (int i = 0; i < p.Decks.Length; i++)
			{
				Deck d = p.Decks[i];
				decks[(i + 1).ToString()] = new Dictionary<string, object> { ["unit1"] = id(d.Unit1), ["unit2"] = id(d.Unit2), ["unit3"] = id(d.Unit3), ["leader"] = id(d.Leader) };
			}
			var a = Ok();
			a["selected_deck"] = p.SelectedDeck;
			a["deck_list"] = decks;
			return a;
		}
		#endregion
	}
}
