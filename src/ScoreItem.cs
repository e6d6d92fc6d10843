/*
 * References one score-board row's portrait, username and score; GameUIForm.ShowScore fills these.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreItem : MonoBehaviour
{
    public Image Portrait;
    public Text UsernameText;
    public Text ScoreText;
}
