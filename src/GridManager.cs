using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board: 10 columns of 25 rows holding the landed blocks. Clears full rows and scores them
/// through GameController; comboNumber counts landings in a row that each cleared rows.
/// </summary>
public class GridManager : MonoBehaviour
{
    public Column[] gameGridcol;
    public int comboNumber;
    // Points for 1 to 4 rows cleared at once.
    static readonly int[] rowPoints = { 0, 100, 300, 500, 800 };
    const int comboBonus = 50;

    void Awake()
    {
        gameGridcol = new Column[10];
        for (int x = 0; x < gameGridcol.Length; x++)
        {
            gameGridcol[x] = new Column();
        }
    }

    public bool IsInsideBorder(Vector2 pos)
    {
        int x = Mathf.RoundToInt(pos.x), y = Mathf.RoundToInt(pos.y);
        return x >= 0 && x < gameGridcol.Length && y >= 0 && y < gameGridcol[0].row.Length;
    }

    /// <summary>
    /// True when every block of the shape lies inside the board on a free cell.
    /// </summary>
    public bool IsValidGridPosition(Transform shape)
    {
        foreach (Transform block in Blocks(shape))
        {
            if (!IsInsideBorder(block.position)) return false;
            if (CellAt(block.position) != null) return false;
        }
        return true;
    }

    Transform CellAt(Vector2 pos)
    {
        return gameGridcol[Mathf.RoundToInt(pos.x)].row[Mathf.RoundToInt(pos.y)];
    }

    static List<Transform> Blocks(Transform shape)
    {
        List<Transform> blocks = new List<Transform>();
        foreach (Transform child in shape)
        {
            if (child.GetComponent<SpriteRenderer>() != null) blocks.Add(child);
        }
        return blocks;
    }

    /// <summary>
    /// Puts a landed shape's blocks into the grid, clears the full rows and scores them.
    /// </summary>
    public void PlaceShape(Transform shape)
    {
        foreach (Transform block in Blocks(shape))
        {
            Vector2 pos = block.position;
            block.position = new Vector3(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y), 0);
            block.SetParent(Managers.Game.blockHolder, true);
            gameGridcol[Mathf.RoundToInt(pos.x)].row[Mathf.RoundToInt(pos.y)] = block;
        }
        Destroy(shape.gameObject);

        int cleared = 0, firstRow = -1;
        for (int y = 0; y < gameGridcol[0].row.Length; y++)
        {
            if (!IsRowFull(y)) continue;
            if (firstRow < 0) firstRow = y;
            DeleteRow(y);
            y--;
            cleared++;
        }
        if (cleared == 0)
        {
            comboNumber = 0;
            return;
        }
        comboNumber++;
        GameController.gc.AddScore(rowPoints[cleared], firstRow, "ScoreShow (" + cleared + ")");
        if (comboNumber > 1)
        {
            GameController.gc.AddScoreCombo(comboBonus * comboNumber);
            GameObject combo = ObjectPooler.sharedInstance.GetPooledObject("ComboShow", null);
            combo.transform.position = new Vector3(0, firstRow + 1, 0);
            combo.SetActive(true);
        }
        // The level is 1 + the number of score thresholds reached; the fall speed follows it.
        GameController.gc.level = 1;
        foreach (int threshold in ParsingLevel.dicScore.Values)
        {
            if (GameController.gc.score >= threshold) GameController.gc.level++;
        }
        GameController.gc.txtLevel.text = "" + GameController.gc.level;
    }

    bool IsRowFull(int y)
    {
        foreach (Column col in gameGridcol)
        {
            if (col.row[y] == null) return false;
        }
        return true;
    }

    /// <summary>
    /// Removes row y and moves every row above it down one.
    /// </summary>
    void DeleteRow(int y)
    {
        foreach (Column col in gameGridcol)
        {
            Destroy(col.row[y].gameObject);
            for (int i = y; i < col.row.Length - 1; i++)
            {
                col.row[i] = col.row[i + 1];
                if (col.row[i] != null) col.row[i].position += Vector3.down;
            }
            col.row[col.row.Length - 1] = null;
        }
    }
}
