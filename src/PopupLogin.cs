/*
 * Handles login screen buttons by object name. "btn_login" runs CloudDataManager's LoginCheck.
 * "btn_guest" asks for confirmation, and Yes calls GameStart, which hides the popup and pushes the
 * Main scene. Buttons with any other name are ignored, and Cancel does nothing.
 */
using UnityEngine;
using SA.Common.Pattern;

public class PopupLogin : MonoBehaviour
{

	void Start () {
		
	}

    public void onClick(GameObject _button)
    {
        if (_button.name.Equals("btn_login"))
        {
            Singleton<CloudDataManager>.Instance.LoginCheck();
        }
        else if (_button.name.Equals("btn_guest"))
        {
            SceneBase.Instance.popupOKCancel.popupAnimation(Localization.Get("FACE_BOOK_LOGIN_6"), 
                                                                 () => {
										GameStart();
										Cancel();
                                    }, 
                                    null,
                                    Localization.Get("TEXT_YES"), Localization.Get("TEXT_NO"));
        }
    }
    
    public void GameStart()
    {
        gameObject.SetActive( false );
        Singleton<SceneManager>.Instance.action(SceneManager.ACTION_PUSH, "Main", null);
    }

    public void     Cancel()
    {
    }
}
