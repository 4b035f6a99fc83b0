using System.Collections.Generic;
using System;

/// <summary>
/// ログインボーナス情報
/// </summary>
[Serializable]
public class LoginBonusData
{
	//-------------------------------------------------------
	//	constructor / destructor
	//-------------------------------------------------------

	/// <summary>
	/// Initializes a new instance of the <see cref="LoginBonusData"/> class.
	/// </summary>
	public LoginBonusData() {}

	/// <summary>
	/// Initializes a new instance of the <see cref="LoginBonusData"/> class.
	/// </summary>
	/// <param name='loginBonusId'>ログインボーナスID</param>
	/// <param name='addNo'>追加番号</param>
	/// <param name='masterData'>ログインボーナスマスター</param>
	/// <param name='infoMasterData'>ログインボーナス情報マスター</param>
	/// <param name='unitMaster'>ユニットマスター</param>
    public LoginBonusData(int loginBonusId, int addNo, Entity_LoginBonusMaster.Param masterData, Entity_LoginBonusInfoMaster.Param infoMasterData, UnitCharacterData unitMaster)
    {
        // The master objects are stored as given references, so this instance shares them with the
        // caller.
        this.loginBonusId = loginBonusId;
        this.addNo = addNo;
        this.masterData = masterData;
		this.infoMasterData = infoMasterData;
		this.unitCharacter = unitMaster;
    }

	//-------------------------------------------------------
	//	Members
	//-------------------------------------------------------
	#region MEMBER
	protected int loginBonusId;
	public int LoginBonusId {get{ return this.loginBonusId;}}
	
	protected int addNo;
	public int AddNo {get{ return this.addNo;}}

	protected Entity_LoginBonusMaster.Param masterData;
	public Entity_LoginBonusMaster.Param MasterData {get{ return this.masterData;}}

	protected Entity_LoginBonusInfoMaster.Param infoMasterData;
	public Entity_LoginBonusInfoMaster.Param InfoMasterData {get{ return this.infoMasterData; }}

	protected UnitCharacterData unitCharacter;
	public UnitCharacterData UnitCharacter {get{ return this.unitCharacter; }}
	
	#endregion

	//-------------------------------------------------------
	//	public
	//-------------------------------------------------------
	#region PUBLIC

	/// <summary>
	/// サーバーから受け取ったディクショナリからデシリアライズし、自身に値をセット
	/// </summary>
	/// <returns><c>true</c>, if response was deserialized, <c>false</c> otherwise.</returns>
	/// <param name='dic'>Dic.</param>
	public virtual bool DeserializeResponse(Dictionary<string, object> dic) {
		// A null dictionary fails. login_bonus_id is read before add_no, so if add_no is missing,
		// LoginBonusId has already been overwritten by the time false is returned.
		if(dic == null) {
			return false;
		}
		if(JsonConverter.TryParseInt(dic, "login_bonus_id", out this.loginBonusId) == false) {
			return false;
		}
		if(JsonConverter.TryParseInt(dic, "add_no", out this.addNo) == false) {
			return false;
		}
		return true;
	}

   /// <summary>
   /// 新しいインスタンスのコピーの作成
   /// </summary>
   public LoginBonusData LoginBonusDataCopy(Entity_LoginBonusMaster.Param masterData, Entity_LoginBonusInfoMaster.Param infoMasterData, UnitCharacterData unitMaster)
   {
		// Keeps this instance's id and addNo but takes all three master objects from the
		// arguments, not from this instance. This is how data filled by DeserializeResponse, which
		// sets only the two ids, gets its master data attached.
		return new LoginBonusData(
			this.loginBonusId,
			this.addNo,
			masterData,
			infoMasterData,
			unitMaster
		);
   }
	#endregion
}
