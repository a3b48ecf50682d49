/*
 * Fills an item-detail popup from an item key and reports a single tap back to the manager.
 * Reflesh reads the item from the item manager and shows its icon, name and count. It then clones
 * a row template for each level that can drop the item, placing normal levels before elite ones.
 * Next it grows the window and shifts the groups to make room for those rows. Finally it either
 * sizes the description area and shifts the layout again, or hides it when there is no
 * description.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupItem : MonoBehaviour
{

    public PopupManager manager;
    /// <summary>
    /// Set on the first Confirm or Close so that later taps do not reach the manager again.
    /// </summary>
    public bool messageSent;

    public ConsumeItem myItem;

    public UITexture icon;
    public UILabel myNameLabel;
    public UILabel myInfoLabel;

    public GameObject upGroup;
    public GameObject noGotoGroup;
    public GameObject dropGroup;

    public Transform window;
    public UILabel gotoInfoLabel;
    public Transform gotoInfoWindow;


    public UILabel descTextMesh;
    public Transform descWindow;

    /// <summary>
    /// Inactive template row; clones are placed under its parent and offset from its position.
    /// </summary>
    public PopupEquipDeluxeLevelDrop gotoLevelPrefab;
    [System.NonSerialized]
    public static int i;

    public void Confirm()
    {
        if (this.messageSent)
            return;

        this.messageSent = true;

        // Confirm and Close both send the same empty string, so the manager gets no hint of which
        // button was pressed.
        this.manager.ButtonTap(string.Empty);

    }

    public void Close()
    {
        if (this.messageSent)
            return;

        this.messageSent = true;

        this.manager.ButtonTap(string.Empty);
    }

    public void Reflesh(string text)
    {

        // The dictionary indexer throws KeyNotFoundException if the key is missing, before any of
        // the UI is touched.
        this.myItem = ItemManager.singleTon.myItemDic[text];

        this.icon.material.mainTexture = this.myItem.GetIcon();

        this.myNameLabel.text = this.myItem.GetName();

        // The localized template must contain "{1}", which is replaced by the held count.
        this.myInfoLabel.text = LocLang.GetLocString("ItemBox_Num").Replace("{1}", this.myItem.count.ToString());

        List<LevelData> containList = LevelManager.singleTon.CheckDropContain(text);

        if(containList.Count > 0)
        {
            PopupEquipDeluxeLevelDrop levelDropItem = null;
            int itemcount = 0;

            this.dropGroup.SetActive(true);

            // First pass: non-elite levels only, so they are listed above the elite ones.
            PopupItem.i = 0;

            while (PopupItem.i < containList.Count)
            {
                if (!containList[PopupItem.i].isEliteLevel)
                {
                    itemcount++;

                    levelDropItem = (PopupEquipDeluxeLevelDrop)(Instantiate(this.gotoLevelPrefab));

                    levelDropItem.transform.parent = this.gotoLevelPrefab.transform.parent;

                    levelDropItem.transform.localScale = this.gotoLevelPrefab.transform.localScale;

                    // Each row goes 60 units below the previous one; itemcount is shared by both
                    // passes. With three rows, they sit at offsets 0, -60 and -120 from the
                    // template.
                    levelDropItem.transform.localPosition = this.gotoLevelPrefab.transform.localPosition - new Vector3(0, 60, 0) * (itemcount - 1);

                    levelDropItem.Inti(containList[PopupItem.i]);

                    levelDropItem.gameObject.SetActive(true);
                }

                ++PopupItem.i;
            }

            PopupItem.i = 0;

            // Second pass: elite levels, continuing the same row numbering.
            while (PopupItem.i < containList.Count)
            {
                if (containList[PopupItem.i].isEliteLevel)
                {
                    itemcount++;

                    levelDropItem = (PopupEquipDeluxeLevelDrop)(Instantiate(this.gotoLevelPrefab));

                    levelDropItem.transform.parent = this.gotoLevelPrefab.transform.parent;

                    levelDropItem.transform.localScale = this.gotoLevelPrefab.transform.localScale;

                    levelDropItem.transform.localPosition = this.gotoLevelPrefab.transform.localPosition - new Vector3(0, 60, 0) * (itemcount - 1);

                    levelDropItem.Inti(containList[PopupItem.i]);

                    levelDropItem.gameObject.SetActive(true);
                }

                ++PopupItem.i;
            }


            // Half the extra height needed for the rows. For example, 3 rows give 30*3+35 = 125,
            // so the window grows by 250 and gotoInfoWindow is set to 240.
            int diff = 30 * itemcount + 35;

            this.upGroup.transform.localPosition = new Vector3(this.upGroup.transform.localPosition.x, upGroup.transform.localPosition.y + diff, this.upGroup.transform.localPosition.z);
            this.noGotoGroup.transform.localPosition = new Vector3(this.noGotoGroup.transform.localPosition.x, noGotoGroup.transform.localPosition.y - diff, this.noGotoGroup.transform.localPosition.z);
            this.dropGroup.transform.localPosition = new Vector3(this.dropGroup.transform.localPosition.x, dropGroup.transform.localPosition.y + diff, this.dropGroup.transform.localPosition.z);

            this.window.transform.localScale = new Vector3(this.window.transform.localScale.x, this.window.transform.localScale.y + diff * 2, this.window.transform.localScale.z);

            int heightdiff = (diff * 2) - 10;

            this.gotoInfoWindow.localScale = new Vector3(this.gotoInfoWindow.localScale.x, heightdiff, this.gotoInfoWindow.localScale.z);


            this.descTextMesh.transform.parent.localPosition = new Vector3(this.descTextMesh.transform.parent.localPosition.x, this.descTextMesh.transform.parent.localPosition.y - diff, this.descTextMesh.transform.parent.localPosition.z);

        }


        // Looks up the same key again; by this point it is known to exist.
        string descript = ItemManager.singleTon.myItemDic[text].GetInfo();

        if (!string.IsNullOrEmpty(descript))
        {
            this.descTextMesh.text = descript;

            // Height grows with the label's line count. For example, relativeSize.y = 2 gives 67 +
            // 24*2 = 115.
            float height = 67 + (30 - 6) * this.descTextMesh.relativeSize.y;

            this.descWindow.localScale = new Vector3(this.descWindow.localScale.x, height, this.descWindow.localScale.z);

            // This local hides the static field PopupItem.i inside this block.
            float i;

            // Half the description height plus a 5-unit margin. For a height of 115 this is 62.5,
            // and the window grows by 125. The offset adds to the shift from the drop rows.
            i = (this.descWindow.localScale.y) / 2f + 5f;

            this.upGroup.transform.localPosition = new Vector3(this.upGroup.transform.localPosition.x, upGroup.transform.localPosition.y + i, this.upGroup.transform.localPosition.z);
            this.noGotoGroup.transform.localPosition = new Vector3(this.noGotoGroup.transform.localPosition.x, noGotoGroup.transform.localPosition.y - i, this.noGotoGroup.transform.localPosition.z);
            this.dropGroup.transform.localPosition = new Vector3(this.dropGroup.transform.localPosition.x, dropGroup.transform.localPosition.y + i, this.dropGroup.transform.localPosition.z);

            this.window.transform.localScale = new Vector3(this.window.transform.localScale.x, this.window.transform.localScale.y + i * 2, this.window.transform.localScale.z);

            this.descTextMesh.transform.parent.localPosition = new Vector3(this.descTextMesh.transform.parent.localPosition.x, this.descTextMesh.transform.parent.localPosition.y + i, this.descTextMesh.transform.parent.localPosition.z);

        }
        else
            this.descTextMesh.transform.parent.gameObject.SetActive(false);
    }

    public void ChangeTitle(string text)
    {

    }

    public void ChangeInfo(string text)
    {

    }

    public void Main()
    {
    }
}
