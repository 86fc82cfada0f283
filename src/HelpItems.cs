/*
 * Fills itemArray on Awake with every HelpItem found under this object.
 */
using UnityEngine;

public class HelpItems : MonoBehaviour
{
    public HelpItem[] itemArray;

    private void Awake()
    {
        itemArray = GetComponentsInChildren<HelpItem>();
    }


    private void Update()
    {

    }
}
