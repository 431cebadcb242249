using UnityEngine;

/// <summary>
/// Enables one random child model and disables all the others.
/// </summary>
public class ModelSwitcher : UpdateFromEx
{
    // Start is called before the first frame update
    void Start()
    {
        // With no children the range returns 0 and the loop does nothing.
        int random = Random.Range(0,transform.childCount);
        for (int i = 0; i < transform.childCount; i++)
        {
            if (i == random)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }else
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    public override void UpdateMe()
    {
        
    }
}
