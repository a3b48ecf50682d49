/*
 * Forwards UI drag and press events to PlayerCreatManager.singleTon: the horizontal drag delta
 * goes to OnFunctionDrag and the press state to OnFactionDrag.
 */
using UnityEngine;

[System.Serializable]
public class FactionDragger : MonoBehaviour
{
    public void OnDrag(Vector2 delta)
    {
        PlayerCreatManager.singleTon.OnFunctionDrag(delta.x);
    }
    public void OnPress(bool bol)
    {
        PlayerCreatManager.singleTon.OnFactionDrag(bol);
    }
    public void Main()
    {

    }
}
