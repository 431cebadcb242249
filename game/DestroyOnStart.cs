/*
 * On Start, makes sure an ExploderOption exists, sets its cross-section UV, then hands this object
 * to the Exploder singleton.
 */
using UnityEngine;

using Exploder;

using Exploder.Utils;



public class DestroyOnStart : UpdateFromEx

{

    private void Start()

    {

        var option = GetComponent<ExploderOption>();

        if (!option)

        {

            option = gameObject.AddComponent<ExploderOption>();

        }



        option.CrossSectionUV = new Vector4(1, 1, 1, 1);

        ExploderSingleton.Instance.ExplodeObject(gameObject);

    }

}
