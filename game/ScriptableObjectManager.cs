/*
 * Exposes the scene's serialized data assets through static properties, so other code can reach
 * settings, attack, enemy, effect, constant and TV man data without a reference. Every accessor
 * reads through Instance each time it is used.
 */
using UnityEngine;

public class ScriptableObjectManager : SingletonMonoBehaviour<ScriptableObjectManager>
{
    [SerializeField] DEEEERSettingScriptable dEEEERSetting;
    public static DEEEERSettingScriptable DEEEERSetting => Instance.dEEEERSetting;

    [SerializeField] DeerAttackDataScriptable deerAttackData;
    public static DeerAttackDataScriptable DeerAttackData => Instance.deerAttackData;

    [SerializeField] EnemyDataScriptable enemyData;
    public static EnemyDataScriptable EnemyData => Instance.enemyData;

    [SerializeField] EffectDataScriptable effectData;
    public static EffectDataScriptable EffectData => Instance.effectData;

    [SerializeField] ConstantScriptable constant;
    public static ConstantScriptable Constant => Instance.constant;

    [SerializeField] TVManData tvManData;
    public static TVManData TVManData => Instance.tvManData;
}
