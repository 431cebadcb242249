/*
 * On Start shows "version : " followed by Application.version in the required Text.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class VersionText : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Text>().text = "version : " + Application.version;
    }
}
