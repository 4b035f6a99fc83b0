// Stand-in for the game server's master data: the unit and character masters that the server serves the game
// (master/unit and master/character in the asset bundle folder), joined as the game's DataManager joins them, so
// that the answers reckon a unit's growth by the game's own rules (UnitData) rather than by a second copy of them.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace SlammerServer
{
	public sealed partial class GameServer
	{
		/// <summary>The masters by mst_unit_id, read at the first use (under the request lock; nothing of the client's is read or changed).</summary>
		Dictionary<int, UnitCharacterData> unitCharacters;

		static readonly JsonSerializerOptions MasterOptions = new JsonSerializerOptions { IncludeFields = true, NumberHandling = JsonNumberHandling.AllowReadingFromString };

		/// <summary>A unit as the game's UnitData with its masters (type and skill: not needed by the growth rules; unknown unit: Parameter error).</summary>
		UnitData GameUnit(Unit u)
		{
			if (unitCharacters == null)
			{
				List<Entity_CharacterMaster.Param> characters = MasterParams<Entity_CharacterMaster.Param>("character", "CharacterMaster");
				unitCharacters = MasterParams<Entity_UnitMaster.Param>("unit", "UnitMaster")
					.Where(x => characters.Exists(c => c.character_id == x.character_id))
					.ToDictionary(x => x.mst_unit_id, x => new UnitCharacterData(x.mst_unit_id, x, characters.Find(c => c.character_id == x.character_id), null, null));
			}
			UnitCharacterData master;
			if (!unitCharacters.TryGetValue(u.MstUnitId, out master))
			{
				throw new ApiError(ErrorCodes.Parameter);
			}
			return new UnitData(u.UnitId, u.Exp, u.Locked, u.MstUnitId, u.TypeId, u.Level, u.Hp, u.Atk, u.Heal, u.HpAdd, u.AtkAdd, u.HealAdd, u.Ambition, master);
		}

		/// <summary>The rows of a master bundle as the game reads them: {"assets": {asset: {"param": [...]}}}.</summary>
		List<T> MasterParams<T>(string bundle, string asset)
		{
			string path = AssetFile(Utility.GetPlatformName() + "/master/" + bundle) ?? throw new FileNotFoundException("master " + bundle + " not found under " + assetRoot);
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
			{
				return doc.RootElement.GetProperty("assets").GetProperty(asset).GetProperty("param").Deserialize<List<T>>(MasterOptions);
			}
		}
	}
}
