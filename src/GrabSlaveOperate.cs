/*
 * Routes a click on an operate button to the GrabSlaveManager singleton, picking the call by
 * btnType and passing factoryIndex so one manager serves every factory's buttons.
 */
using UnityEngine;

[System.Serializable]
public class GrabSlaveOperate : MonoBehaviour{
    public ButtonType btnType;
    public int factoryIndex;
    void OnClick(){
        switch(btnType){
        case ButtonType.GrabSlave:
            GrabSlaveManager.singleTon.GrabSlave(factoryIndex);
            break;
        case ButtonType.BlackmailSlave:
            // BlackmailSlave is a coroutine, so it runs on this button's component.
            StartCoroutine(GrabSlaveManager.singleTon.BlackmailSlave(factoryIndex));
            break;
        case ButtonType.BleedWhiteSlave:
            GrabSlaveManager.singleTon.BleedWhiteSlave(factoryIndex);
            break;
        case ButtonType.ReleaseSlave:
            GrabSlaveManager.singleTon.ReleaseSlave(factoryIndex);
            break;
        case ButtonType.HideOperateBtns:
            GrabSlaveManager.singleTon.Matte(factoryIndex);
            break;
        }
    }
}
