/*
 * Gives town objects a shared touchEnable(bool) hook that does nothing by default.
 */
using UnityEngine;

public class TownObject : MonoBehaviour
{


    #region Getter and Setter
    public virtual void touchEnable(bool flag)
    {
    }
    #endregion
}
