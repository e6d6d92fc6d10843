/*
 * A shop entry for one role: clicking it selects the role if the player owns it, or buys and
 * selects it if the lobby money covers the price. Ownership comes from the lobby's role list.
 * Purchases are saved to PlayerPrefs as the chosen "Role" and appended to a comma list in
 * "HaveRole". The label switches between the price and a select label to match ownership.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleItem : MonoBehaviour
{
    public int roleID;
    public int price;
    private Text itemText;
    void Start()
    {
        itemText = transform.Find("Text").GetComponent<Text>();

        this.UpdateItemInfo();

        // Seeds HaveRole with "0" when absent, so a later purchase of role 3 yields "0,3".
        if (!PlayerPrefs.HasKey("HaveRole"))
        {
            PlayerPrefs.SetString("HaveRole", "0");
        }

        EventTriggerListener.Get(this.gameObject).onUp = this.OnSelect;
    }

    #region select
    /// <summary>
    /// 点击操作
    /// </summary>
    private void OnSelect(GameObject go)
    {
        if (MonoSingleton<LabbyManager>.Instance.myRoleList.Contains(roleID))
        {
            if (roleID != PlayerPrefs.GetInt("Role"))
            {
                PlayerPrefs.SetInt("Role", roleID);
                MonoSingleton<LabbyManager>.Instance.skinController.UpdateMesh(roleID);
                MonoSingleton<LabbyManager>.Instance.SetRole(roleID);
            }
        }
        else
        {
            // Money equal to the price is enough: 50 money buys a price-50 role and leaves 0.
            if (MonoSingleton<LabbyManager>.Instance.money >= price)
            {
                int currMoney = MonoSingleton<LabbyManager>.Instance.money - price;
                MonoSingleton<LabbyManager>.Instance.StoreMoney(currMoney);

                // A bought role is selected at once, as reselecting it later does nothing.
                PlayerPrefs.SetInt("Role", roleID);
                MonoSingleton<LabbyManager>.Instance.skinController.UpdateMesh(roleID);
                MonoSingleton<LabbyManager>.Instance.SetRole(roleID);
                MonoSingleton<LabbyManager>.Instance.myRoleList.Add(roleID);
                PlayerPrefs.SetString("HaveRole", PlayerPrefs.GetString("HaveRole") + "," + roleID);

                MonoSingleton<LabbyManager>.Instance.labbyUIForm.PopupHint("购买成功", Color.white);
                MonoSingleton<LabbyManager>.Instance.labbyUIForm.SetStoreMoney();

                // Switches this entry's label from the price to the select label, now that the
                // role is in the list.
                this.UpdateItemInfo();
            }
            else
            {
                MonoSingleton<LabbyManager>.Instance.labbyUIForm.PopupHint("金币不足", Color.red);
            }
        }
    }

    /// <summary>
    /// 刷新商品显示信息
    /// </summary>
    private void UpdateItemInfo()
    {
        if (MonoSingleton<LabbyManager>.Instance.myRoleList.Contains(roleID))
        {
            // Only this branch sets bold white text; the price branch leaves style and color as
            // they are.
            itemText.text = "选择";
            itemText.fontSize = 50;
            itemText.alignment = TextAnchor.MiddleCenter;
            itemText.fontStyle = FontStyle.Bold;
            itemText.color = Color.white;
        }
        else
        {
            itemText.text = "$" + price;
            itemText.fontSize = 80;
            itemText.alignment = TextAnchor.MiddleRight;
        }
    }
    #endregion
}
