/*
 * Opens and closes the SLMenu panel, slowing time to 1% while it is open. IsSLActive guards both
 * calls, so a repeated open or close does nothing.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SLManager : MonoBehaviour
{
    public GameObject SLMenu;
    bool IsSLActive;

    #region Functions
    public void StartSL()
    {
        if (!IsSLActive)
        {
            Time.timeScale = 0.01f;
            SLMenu.SetActive(!SLMenu.activeSelf);
            IsSLActive = !IsSLActive;
        }
    }
    public void EndSL()
    {
        if (IsSLActive)
        {
            Time.timeScale = 1f;
            SLMenu.SetActive(!SLMenu.activeSelf);
            IsSLActive = !IsSLActive;
        }
    }
    #endregion
}
