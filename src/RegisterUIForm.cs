/*
 * Registration form: at start it binds the register button's release to a handler and loads the
 * sensitive-word data. On release it checks the username's length and its sensitive-word result,
 * then either sends a default login request and hides itself, or shows a hint.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class RegisterUIForm :MonoBehaviour
{
    public InputField usernameIF;
    public GameObject registerBtn;
    public Text hintText;
    public Sensitive sensitive;
    private void Start()
    {
        EventTriggerListener.Get(registerBtn).onUp = OnRegisterUp;
        // LoadJson runs as a coroutine, so Start returns before loading finishes.
        StartCoroutine(sensitive.LoadJson());
    }
    void OnRegisterUp(GameObject go)
    {
        string username = usernameIF.text;
        // Length counts UTF-16 chars, so 1 to 10 passes; empty or 11+ shows the error hint.
        if (username.Length > 0 && username.Length <= 10)
        {
            // Only results 0, 1 and 2 are handled; any other value changes nothing.
            switch (sensitive.QuerySensitive(usernameIF.text))
            {
                case 0:
                    {
                        LabbyManager.Instance.loginRequest.username = username;
                        LabbyManager.Instance.loginRequest.DefaultRquest();
                        PlayerPrefs.SetString("Username",username);
                        gameObject.SetActive(false);
                        break;
                    }
                case 1:
                    {
                        hintText.text = "用户名存在敏感词汇";
                        break;
                    }
                case 2:
                    {
                        hintText.text = "异常";
                        break;
                    }
            }
        }
        else
        {
            SetHintText("用户名错误");
        }
    }
    public void SetHintText(string t)
    {
        hintText.text = t;
    }
}
