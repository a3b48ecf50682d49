using UnityEngine;

// An entry of the city hall to the city map in one of its modes (contralMap.style: 1 the cities'
// info, 2 the war with its rankings and attack), as the game sets the mode before the map shows:
// a tap sets the mode, shows that mode's window on a map that has started, and opens the map.
public class CityMapEntry : MonoBehaviour
{
	public GameObject map;
	public int style;

	void OnClick()
	{
		contralMap.style = style;
		if (contralMap.contralmap) contralMap.contralmap.WindowShow(style);
		map.SetActive(true);
	}
}
