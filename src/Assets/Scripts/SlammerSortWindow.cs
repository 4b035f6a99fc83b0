/*
 * Shows a sort-and-filter panel. ShowWindow copies DataManager's attribute flags, type flags and
 * sort type into the toggles and keeps them as a snapshot. The toggle handlers keep the OK button
 * enabled only while at least one attribute toggle and one type toggle are on. OkButtonTapped
 * rebuilds the values from the toggles and updates DataManager only when they differ from the
 * snapshot, then hides the panel and tells the stored callback whether anything changed.
 * ShowWindow must run before OK, since it sets both the snapshot and the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlammerSortWindow : MonoBehaviour {
  public delegate void onButtonTapped(bool isChange);

  /// <summary>
  /// Snapshot of the settings taken in ShowWindow; OkButtonTapped compares against these to decide
  /// isChange.
  /// </summary>
  AttributeFlags beforeAttrFlag = AttributeFlags.None;
  TypeFlags beforeTypeFlags = TypeFlags.None;
  SortTypes beforeSortType;
  private onButtonTapped buttonCallback;
  /// <summary>
  /// Whether any attribute toggle, and whether any type toggle, is on. Each change handler
  /// refreshes only its own group and combines it with the other group's cached value to set the OK
  /// button.
  /// </summary>
  bool attr_flag;
  bool type_flag;



  /*======================================================
   * INSPECTOR FIELDS
   *=======================================================*/
  [SerializeField]
  private Button okButton;
  [SerializeField]
  private Button defaultButton;
  [SerializeField]
  private Toggle attributeSeiryu;
  [SerializeField]
  private Toggle attributeByakko;
  [SerializeField]
  private Toggle attributeSuzaku;
  [SerializeField]
  private Toggle attributeGenbu;
  [SerializeField]
  private Toggle attributeKirin;
  [SerializeField]
  private Toggle type0;
  [SerializeField]
  private Toggle type1;
  [SerializeField]
  private Toggle type2;
  [SerializeField]
  private Toggle sortAttribute;
  [SerializeField]
  private Toggle sortLevel;
  [SerializeField]
  private Toggle sortRare;
  [SerializeField]
  private Toggle sortHp;
  [SerializeField]
  private Toggle sortAttack;
  [SerializeField]
  private Toggle sortHeal;
  [SerializeField]
  private Toggle sortAmbition;
  [SerializeField]
  private Toggle sortType;
  [SerializeField]
  private Toggle sortNumber;

  /*======================================================
   * PUBLIC FUNCTIONS
   *=======================================================*/
  public void ShowWindow(onButtonTapped callback){
    //フィルタ
    beforeAttrFlag = Singleton<DataManager>.Instance.AttributeFlag;
    // Each toggle is on when its bit is set, so a stored flag of Seiryu | Genbu turns on just
    // those two attribute toggles.
    attributeSeiryu.isOn = ((beforeAttrFlag & AttributeFlags.Seiryu) == AttributeFlags.Seiryu);
    attributeByakko.isOn = ((beforeAttrFlag & AttributeFlags.Byakko) == AttributeFlags.Byakko);
    attributeSuzaku.isOn = ((beforeAttrFlag & AttributeFlags.Suzaku) == AttributeFlags.Suzaku);
    attributeGenbu.isOn = ((beforeAttrFlag & AttributeFlags.Genbu) == AttributeFlags.Genbu);
    attributeKirin.isOn = ((beforeAttrFlag & AttributeFlags.Kirin) == AttributeFlags.Kirin);
    beforeTypeFlags = Singleton<DataManager>.Instance.TypeFlag;
    type0.isOn = ((beforeTypeFlags & TypeFlags.Type0) == TypeFlags.Type0);
    type1.isOn = ((beforeTypeFlags & TypeFlags.Type1) == TypeFlags.Type1);
    type2.isOn = ((beforeTypeFlags & TypeFlags.Type2) == TypeFlags.Type2);
    //ソート
    beforeSortType = Singleton<DataManager>.Instance.SortType;
    sortAttribute.isOn = (beforeSortType == SortTypes.Attribute);
    sortLevel.isOn = (beforeSortType == SortTypes.Level);
    sortRare.isOn = (beforeSortType == SortTypes.Rare);
    sortHp.isOn = (beforeSortType == SortTypes.Hp);
    sortAttack.isOn = (beforeSortType == SortTypes.Attack);
    sortHeal.isOn = (beforeSortType == SortTypes.Heal);
    sortAmbition.isOn = (beforeSortType == SortTypes.Ambition);
    sortType.isOn = (beforeSortType == SortTypes.Type);
    sortNumber.isOn = (beforeSortType == SortTypes.Number);

    // Recomputed from the toggles just set, so the OK button matches the loaded settings before
    // any user input.
    attr_flag = (attributeSeiryu.isOn | attributeByakko.isOn | attributeSuzaku.isOn | attributeGenbu.isOn | attributeKirin.isOn);
    type_flag = (type0.isOn | type1.isOn | type2.isOn);
    okButton.interactable = (attr_flag && type_flag);

    buttonCallback = callback;
    this.gameObject.SetActive(true);
  }

  public void OnValueChangedAttribute(bool value){
    Singleton<NLSoundManager>.Instance.SEButtonPlay();

    attr_flag = (attributeSeiryu.isOn | attributeByakko.isOn | attributeSuzaku.isOn | attributeGenbu.isOn | attributeKirin.isOn);
    okButton.interactable = (attr_flag && type_flag);
  }

  public void OnValueChangedType(bool value){
    Singleton<NLSoundManager>.Instance.SEButtonPlay();

    type_flag = (type0.isOn | type1.isOn | type2.isOn);
    okButton.interactable = (attr_flag && type_flag);
  }

  public void OnValueChangedButton(bool value){
    Singleton<NLSoundManager>.Instance.SEButtonPlay();
  }

  public void OkButtonTapped(){
    Singleton<NLSoundManager>.Instance.SEButtonPlay();

    AttributeFlags attr_flags = AttributeFlags.None;
    if (attributeSeiryu.isOn)
      attr_flags |= AttributeFlags.Seiryu;
    if (attributeByakko.isOn)
      attr_flags |= AttributeFlags.Byakko;
    if (attributeSuzaku.isOn)
      attr_flags |= AttributeFlags.Suzaku;
    if (attributeGenbu.isOn)
      attr_flags |= AttributeFlags.Genbu;
    if (attributeKirin.isOn)
      attr_flags |= AttributeFlags.Kirin;

    TypeFlags type_flags = TypeFlags.None;
    if (type0.isOn)
      type_flags |= TypeFlags.Type0;
    if (type1.isOn)
      type_flags |= TypeFlags.Type1;
    if (type2.isOn)
      type_flags |= TypeFlags.Type2;

    // Attribute is the fallback when no sort toggle is on. If several are on, the last check wins,
    // so Level and Hp both on gives Hp.
    SortTypes sort = SortTypes.Attribute;
    if (sortAttribute.isOn)
      sort = SortTypes.Attribute;
    if (sortLevel.isOn)
      sort = SortTypes.Level;
    if (sortRare.isOn)
      sort = SortTypes.Rare;
    if (sortHp.isOn)
      sort = SortTypes.Hp;
    if (sortAttack.isOn)
      sort = SortTypes.Attack;
    if (sortHeal.isOn)
      sort = SortTypes.Heal;
    if (sortAmbition.isOn)
      sort = SortTypes.Ambition;
    if (sortType.isOn)
      sort = SortTypes.Type;
    if (sortNumber.isOn)
      sort = SortTypes.Number;

    // Compared with the snapshot as a whole rather than toggle by toggle, so turning Seiryu off
    // and back on yields the same flags and no update.
    bool isChange = (beforeAttrFlag != attr_flags
                      || beforeTypeFlags != type_flags) 
                      || beforeSortType != sort;
    if (isChange) {
      Singleton<DataManager>.Instance.UpdateSortFilter(sort, attr_flags, type_flags);
    }

    //パネル消して終了
    this.gameObject.SetActive(false);
    // The panel is hidden before the callback runs. The callback is then cleared so a repeated OK
    // tap without a new ShowWindow does not call it again.
    if (buttonCallback != null)
      buttonCallback(isChange);
    buttonCallback = null;
  }

  public void DefaultButtonTapped(){
    Singleton<NLSoundManager>.Instance.SEButtonPlay();

    //フィルターをデフォルトにしてOKボタン押したら設定を消す
    attributeSeiryu.isOn = true;
    attributeByakko.isOn = true;
    attributeSuzaku.isOn = true;
    attributeGenbu.isOn = true;
    attributeKirin.isOn = true;
    type0.isOn = true;
    type1.isOn = true;
    type2.isOn = true;
    //ソート
    sortAttribute.isOn = true;

    // Enabled directly because every attribute and type toggle is now on, which satisfies the rule
    // the change handlers enforce.
    okButton.interactable = true;
  }
}
