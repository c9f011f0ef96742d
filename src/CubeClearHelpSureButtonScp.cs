/*
 * Closes the rules panel by deactivating this button's parent.
 */
using UnityEngine;

/// <summary>
/// 规则界面确认按钮
/// </summary>
public class CubeClearHelpSureButtonScp : MonoBehaviour
{
    public void Click()
    { 
        transform.parent.gameObject.SetActive(false);
    }
}
