/*
 * On start, outside the Windows editor, asks CheckApkInstall whether gameID is installed. On
 * NotInstallError or WebError it shows checkObj with the result message. Only NotInstallError also
 * shows viewObj, whose release opens the result's link.
 */
using AppCheck;
using UnityEngine;
using UnityEngine.UI;

public class CheckControl : MonoBehaviour
{
    public string gameID;
    public GameObject checkObj;
    public Text hintText;
    public GameObject viewObj;

    private CheckApkInstallResult checkApkInstallResult;
    void Start()
    {
        //不为Windows编辑器
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            checkApkInstallResult = CheckApkInstall.checkIsInstall(gameID);
            if (checkApkInstallResult.status == Status.NotInstallError || checkApkInstallResult.status == Status.WebError)
            {
                checkObj.SetActive(true);
                hintText.text = checkApkInstallResult.msg;
                if (checkApkInstallResult.status == Status.NotInstallError)
                {
                    viewObj.SetActive(true);
                    EventTriggerListener.Get(viewObj).onUp = OnView;
                }
            }
        }
    }

    private void OnView(GameObject go)
    {
        // Uses the result stored in Start; this is bound only when the status was NotInstallError.
        Application.OpenURL(checkApkInstallResult.link);
    }
}
