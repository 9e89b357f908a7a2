/*
 * Hooks the Button on this GameObject to CC_Interface.Current.clickMoreGame. If there is no
 * Button, no listener is added, but On_ClickMoreGame can still be wired by hand.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreGameButton : MonoBehaviour
{
    private Button m_Button;

    private void Start ()
    {
        m_Button = GetComponent<Button> ();

        if ((bool)m_Button) {
            m_Button.onClick.AddListener (On_ClickMoreGame);
        }
    }

    public void On_ClickMoreGame ()
    {
        CC_Interface.Current.clickMoreGame ();
    }
}
