/*
 * Every frame, sets the portrait sprite name to the player faction followed by the avatar index
 * plus one.
 */
using UnityEngine;

[System.Serializable]
public class BigPortaitDisplayer : MonoBehaviour
{
    public UISprite myProtait;
    public void Update()
    {
        // The leading empty string makes every + a string join, while the parentheses keep avatar
        // + 1 a numeric sum, so avatar 0 ends the name in "1".
        myProtait.spriteName = string.Empty + GlobalOption.playerFaction + (PlayerData.singleTon.playerAvatar + 1);
    }
    public void Main()
    {

    }
}
