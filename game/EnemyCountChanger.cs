/*
 * Binds one numeric input field to the spawn count for a fixed disaster level and enemy type. On
 * enable it shows the saved override from EnemyEditorManager, or the spawn data's default when
 * none is saved. Each edit is parsed, clamped, written back to the field and passed to the
 * manager, which saves it.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TMP_InputField))]
public class EnemyCountChanger : MonoBehaviour
{
    [SerializeField] DisasterLevel disasterLevel;
    [SerializeField] EnemyType enemyType;
    TMP_InputField _inputField;
    TMP_InputField inputField
    {
        get
        {
            if (!_inputField)
            {
                _inputField = GetComponent<TMP_InputField>();
            }
            return _inputField;
        }
    }

    void OnEnable()
    {
        Setup();
    }

    public void Setup()
    {
        int count = ScriptableObjectManager.EnemyData.EnemySpawnList[(int)disasterLevel].EnemySpawnCount(enemyType);
        count = SingletonMonoBehaviour<EnemyEditorManager>.Instance.Count(count, disasterLevel, enemyType);
        SetValueText(count);
    }

    public void SetValueText(int count)
    {
        inputField.text = $"{count}";
    }
    public void ValueChanged(string s)
    {
        // The limit is 99, lowered to 50 for Car_Panda and 20 for Rabbit. For example, typing 75
        // for Rabbit shows 20.
        int limitCount = 99;
        if (enemyType == EnemyType.Car_Panda)
        {
            limitCount = 50;
        }
        if (enemyType == EnemyType.Rabbit)
        {
            limitCount = 20;
        }
        int count = 0;
        if (int.TryParse(s, out count))
        {
            count = Mathf.Clamp(count, 0, limitCount);
        } else
        {
            // Unparsable text, including an empty field, becomes 0.
            count = 0;
        }
        inputField.text = $"{count}";
        SingletonMonoBehaviour<EnemyEditorManager>.Instance.ValueChanged(disasterLevel, enemyType, count);
    }
}
