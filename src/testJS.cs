/*
 * Lays out picShu copies of item on uipanel as a grid of four columns, one row per four items. It
 * then sizes the label, button, background and clip area to the row count. LineShu computes that
 * row count once in Start and passes it to both the sizing step and the placement step.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class testJS : UnityEngine.MonoBehaviour
{
    public int picShu;
    public UnityEngine.GameObject item;
    public UnityEngine.GameObject drgCollider;
    public UnityEngine.Transform lablePos;
    public UnityEngine.Transform buttonPos;
    public UnityEngine.Transform BJPos;
    public UIPanel uipanel;
    public float width;
    public float hight;
    public float lineHight;
    public float line;
    public int yuShu;

    public testJS()
    {
        this.width = 80f;
        this.lineHight = 80f;
    }

    public void Start()
    {
        this.LineShu(this.picShu);
    }

    public void Update()
    {
    }

    public void paiLie(float line)
    {
        this.hight = 40f * (UnityEngine.Mathf.Min(4f, line) - 1);
        int rowCount = (int)line;
        for (int row = rowCount; row > 0; row--)
        {
            // row counts down from the last row; row equal to line is the top row.
            if (row == line)
            {
                // A single row holds all picShu items at y 0, since hight is 0 when line is 1.
                if (row == 1)
                {
                    int column = 0;
                    for (int bound = this.picShu; column < bound; column++)
                    {
                        UnityEngine.GameObject newItem = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.item);
                        newItem.transform.parent = this.uipanel.transform;
                        newItem.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                        newItem.transform.localPosition = new UnityEngine.Vector3(-120f + column * this.width, 0f, 0f);
                    }
                }
                else
                {
                    int column = 0;
                    while (column < 4)
                    {
                        UnityEngine.GameObject newItem = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.item);
                        newItem.transform.parent = this.uipanel.transform;
                        newItem.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                        newItem.transform.localPosition = new UnityEngine.Vector3(-120f + column * this.width, this.hight, 0f);
                        column++;
                    }
                }
            }
            else if (row == 1)
            {
                // Only the bottom row can be partial; a multiple of four still fills it with four.
                if (this.picShu % 4 == 0)
                {
                    this.yuShu = 4;
                }
                else
                {
                    this.yuShu = this.picShu % 4;
                }
                int column = 0;
                while (column < this.yuShu)
                {
                    UnityEngine.GameObject newItem = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.item);
                    newItem.transform.parent = this.uipanel.transform;
                    newItem.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                    newItem.transform.localPosition = new UnityEngine.Vector3(-120f + column * this.width, this.hight - 80f * (line - 1), 0f);
                    column++;
                }
            }
            else
            {
                int column = 0;
                while (column < 4)
                {
                    UnityEngine.GameObject newItem = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.item);
                    newItem.transform.parent = this.uipanel.transform;
                    newItem.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                    newItem.transform.localPosition = new UnityEngine.Vector3(-120f + column * this.width, this.hight - 80f * (row - 1), 0f);
                    column++;
                }
            }
        }
    }

    public void LineShu(float count)
    {
        // count is a float, so the division is not truncated: 5 items give ceil(1.25) = 2 rows,
        // and 0 items give 0 rows and place nothing.
        this.line = UnityEngine.Mathf.Ceil(count / 4);
        UnityEngine.Debug.Log(this.line);
        this.lableButtonPos1(this.line);
        this.paiLie(this.line);
    }

    public void lableButtonPos1(float num)
    {
        // Up to four rows the frame grows with num. For 3 rows the label sits at y 180, the button
        // at -180, the background is 550 high and the clip is 255 high.
        if (num < 5)
        {
            this.lablePos.localPosition = new UnityEngine.Vector3(0f, 60 + num * 40, 0f);
            this.buttonPos.localPosition = new UnityEngine.Vector3(0f, -60 + num * -40, 0f);
            this.BJPos.localScale = new UnityEngine.Vector3(346f, 250 + 100 * num, 1f);
            this.uipanel.clipRange = new UnityEngine.Vector4(0f, 0f, 320f, 15 + num * 80f);
        }
        else
        {
            // From five rows on, the frame and clip height stay fixed and drgCollider is enabled.
            this.drgCollider.SetActive(true);
            this.lablePos.localPosition = new UnityEngine.Vector3(0f, 220f, 0f);
            this.buttonPos.localPosition = new UnityEngine.Vector3(0f, -220f, 0f);
            this.BJPos.localScale = new UnityEngine.Vector3(346f, 650f, 1f);
            this.uipanel.clipRange = new UnityEngine.Vector4(0f, 0f, 320f, 335f);
        }
    }
}
