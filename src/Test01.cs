/*
 * Logs every sprite found under the Resources folder named Customers once at start; Update does
 * nothing.
 */
using UnityEngine;

public class Test01 : MonoBehaviour
{
    void Start()
    {
        // Load all sprites
        var spriteArray = Resources.LoadAll<Sprite>("Customers");

        foreach (Sprite sp in spriteArray)
        {
            Debug.Log(sp);
        }
    }
    void Update()
    {

    }
}
