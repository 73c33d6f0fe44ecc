/*
 * Builds a score sheet from labels and tiles cloned from templates found under the registered Data
 * and Objects transforms. DisplayScore looks up those templates and collects the playable holes of
 * the current session. It then derives grid spacing from the configured start and end coordinates,
 * and shifts and extends the sheet to fit the number of players. Last, it writes hole numbers,
 * pars, each player's strokes and gems, and the totals. Data and Objects must be assigned by the
 * register components before DisplayScore runs, and CreateLabel depends on the dynamicLabel
 * template that DisplayScore looks up.
 */
using UnityEngine;
using System.Collections;

public class ScoreSheetCalculator : MonoBehaviour
{
    /// <summary>
    /// These are local coordinates in the parent of each label or tile. Columns run from GridStartX
    /// to GridEndX in 18 steps, and player rows start at GridStartY.
    /// </summary>
    public float GridStartX;
    public float GridEndX;
    public float GridStartY;
    public float GridEndY;
    public float PlayerNameX;
    public float StrokeTotalX;
    public float HoleNumberY;
    public float ParValueY;
    public float RowTopOffsetY;
    public float RowStartY;
    public float RowEndY;
    public float BottomTileOffsetY;

    public float ScoreSheetMinY;
    public float ScoreSheetMaxY;

    public Transform Data;
    public Transform Objects;

    protected float gridOffsetX;
    protected float gridOffsetY;
    protected float rowOffsetY;
    protected float sheetOffsetY;
    protected GUIText dynamicLabel;
    protected GUIText courseParTotal;
    protected GameObject topTile;
    protected GameObject rowTile;
    protected GameObject bottomTile;

    /// <summary>
    /// Holds the component that woke last; Instance is null until an Awake has run.
    /// </summary>
    protected static ScoreSheetCalculator instance;

    public static ScoreSheetCalculator Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void DisplayScore()
    {
        // The template is hidden so that only its clones show; CreateLabel copies it and activates
        // each copy.
        dynamicLabel = Data.Find("Dynamic Label").gameObject.guiText;
        dynamicLabel.gameObject.active = false;

        // The par total sits under the bottom tile, so it moves along with the tile when
        // CreateRowTiles repositions it.
        courseParTotal = Objects.Find("Score Sheet Bottom").Find("Par Total").gameObject.guiText;
        topTile = Objects.Find("Score Sheet Top").gameObject;
        rowTile = Objects.Find("Score Sheet Row").gameObject;
        bottomTile = Objects.Find("Score Sheet Bottom").gameObject;

        if (GameManager.Instance != null && GameManager.Instance.CurrentSession != null)
        {
            GameSession session = GameManager.Instance.CurrentSession;

            ArrayList holeList = new ArrayList();

            // create a list of holes, where exitLevels won't appear
            for (int currentLevelIndex = 0; currentLevelIndex < session.Levels.Count; currentLevelIndex++)
            {
                // Only levels that are a Hole and IsPlayable are kept, so hole numbers are 1-based
                // positions in this filtered list, not indexes into session.Levels.
                Hole hole = session.Levels[currentLevelIndex] as Hole;

                if (hole != null && hole.IsPlayable)
                {
                    holeList.Add(hole);
                }
            }

            Quaternion angleZero = new Quaternion();
            angleZero.eulerAngles = new Vector3(0, 0, 0);

            // Find the variable offsets
            gridOffsetX = (GridEndX - GridStartX) / 17.0f;
            // Example: GridStartX 0 and GridEndX 17 give 1 unit per column, which puts the 18th
            // hole at 17. GridStartY 0 and GridEndY 8 give 1 unit per player row.
            gridOffsetY = (GridEndY - GridStartY) / 8.0f;
            rowOffsetY = (RowEndY - RowStartY) / 8.0f;
            sheetOffsetY = (ScoreSheetMaxY - ScoreSheetMinY) / 9.0f;

            // These calls must come after the offsets above, since the row placement uses
            // rowOffsetY and the sheet shift uses sheetOffsetY.
            CenterScoreSheet(session.Players.Count);
            CreateRowTiles(session.Players.Count);

            // Display Hole Labels and Data
            int coursePar = 0;
            // coursePar adds up the par of the filtered holes only; each hole's column comes from
            // its index in that list.
            for (int holeIndex = 0; holeIndex < holeList.Count; holeIndex++)
            {
                Hole currentHole = (Hole) holeList[holeIndex];
                int holeNumber = holeIndex + 1;
                CreateLabel(holeNumber.ToString(), GridStartX + holeIndex * gridOffsetX, HoleNumberY, Data);
                CreateLabel(currentHole.Par.ToString(), GridStartX + holeIndex * gridOffsetX, ParValueY, bottomTile.transform);
                coursePar += currentHole.Par;
            }

            // Update the total
            courseParTotal.text = coursePar.ToString();

            // Update the scores

            for (int playerIndex = 0; playerIndex < session.Players.Count; playerIndex++)
            {
                TikiPlayer player = (TikiPlayer) session.Players[playerIndex];

                CreateLabel(player.Name, PlayerNameX, GridStartY + playerIndex * gridOffsetY, Data);

                // Scores are placed by their position in ScoreList and are not matched to
                // holeList, so a player's k-th score lands in the k-th column.
                for (int holePos = 0; holePos < player.ScoreList.Count; holePos++)
                {
                    TikiScore score = (TikiScore) player.ScoreList[holePos];

                    CreateLabel(
                        score.Value.ToString(),
                        GridStartX + holePos * gridOffsetX,
                        GridStartY + playerIndex * gridOffsetY, 
                        Data);

                    // Gems go in the same column, half a row step away from the stroke value.
                    CreateLabel(
                        score.Gems.ToString(),
                        GridStartX + holePos * gridOffsetX,
                        GridStartY + gridOffsetY / 2.0f + playerIndex * gridOffsetY, 
                        Data);
                }

                // Totals use the fixed StrokeTotalX column, with gems again half a row step off.
                CreateLabel(player.TotalScore.ToString(), StrokeTotalX, GridStartY + playerIndex * gridOffsetY, Data);
                CreateLabel(player.TotalGems.ToString(), StrokeTotalX, GridStartY + gridOffsetY / 2.0f + playerIndex * gridOffsetY, Data);
            }
        }
    }

    protected GUIText CreateLabel(string text, float x, float y, Transform parent)
    {
        // The clone keeps the template's look and z depth; only x and y are set. Setting the
        // parent before localPosition makes the position count in the parent's space.
        GUIText newGuiText = ((GUIText) Instantiate(dynamicLabel));
        newGuiText.text = text;
        newGuiText.gameObject.active = true;
        newGuiText.transform.parent = parent;
        newGuiText.transform.localPosition = new Vector3(x, y, dynamicLabel.transform.localPosition.z);
        return newGuiText;
    }

    /// <summary>
    /// Row 0 reuses the existing row tile. Each further player gets a clone offset x times
    /// rowOffsetY from the template; for example, 3 players with rowOffsetY -1 put clones at
    /// template y -1 and -2. The bottom tile is then set to the last clone's y minus
    /// BottomTileOffsetY. With one player, no clone is made and the bottom tile stays where it is.
    /// </summary>
    protected void CreateRowTiles(int numPlayers)
    {
        for (int x = 0; x < numPlayers; x++)
        {
            if (x > 0)
            {
                GameObject newGO = ((GameObject) Instantiate(rowTile));
                newGO.transform.parent = Objects;
                newGO.transform.localPosition = new Vector3(rowTile.transform.localPosition.x, rowTile.transform.localPosition.y + x * rowOffsetY, rowTile.transform.localPosition.z);

                if (x == (numPlayers - 1))
                {
                    bottomTile.transform.localPosition = new Vector3(bottomTile.transform.localPosition.x, newGO.transform.localPosition.y - BottomTileOffsetY, bottomTile.transform.localPosition.z);
                }
            }
        }
    }

    /// <summary>
    /// Shifts Objects by numPlayers times sheetOffsetY from wherever it is now, so every call adds
    /// another shift.
    /// </summary>
    protected void CenterScoreSheet(int numPlayers)
    {
        // Center the Score Sheet
        Objects.transform.localPosition = new Vector3(
            Objects.transform.localPosition.x,
            Objects.transform.localPosition.y + numPlayers * sheetOffsetY,
            Objects.transform.localPosition.z);
    }

    // Use this for testing
    protected void DisplayTestScore(int numRows)
    {
        // Fills the sheet with fixed sample text. It relies on the offsets, the templates and
        // courseParTotal, which only DisplayScore assigns.
        CenterScoreSheet(numRows);
        CreateRowTiles(numRows);

        // Display Hole Numbers
        for (int x = 0; x < 18; x++)
        {
            int holeNum = x + 1;
            CreateLabel(holeNum.ToString(), GridStartX + x * gridOffsetX, HoleNumberY, Data);
        }

        // Display Players
        for (int x = 0; x < numRows; x++)
        {
            CreateLabel("WWWWWWWWW", PlayerNameX, GridStartY + x * gridOffsetY, Data);
        }

        // Display Score
        for (int x = 0; x < numRows; x++)
        {
            for (int y = 0; y < 18; y++)
            {
                CreateLabel("33", GridStartX + y * gridOffsetX, GridStartY + x * gridOffsetY, Data);
            }
        }

        // Display Par
        for (int x = 0; x < 18; x++)
        {
            CreateLabel("99", GridStartX + x * gridOffsetX, ParValueY, bottomTile.transform);
        }

        // Display Strokes
        for (int x = 0; x < numRows; x++)
        {
            CreateLabel("999", StrokeTotalX, GridStartY + x * gridOffsetY, Data);
        }

        // Display Above/Below Par
        for (int x = 0; x < numRows; x++)
        {
            for (int y = 0; y < 18; y++)
            {
                // The above/below par samples sit an eighth of a column back and half a row step
                // off the stroke position.
                CreateLabel("-9", GridStartX - gridOffsetX / 8.0f + y * gridOffsetX, GridStartY + gridOffsetY / 2.0f + x * gridOffsetY, Data);
            }
        }

        // Display Above/Below Strokes
        for (int x = 0; x < numRows; x++)
        {
            CreateLabel("-99", StrokeTotalX, GridStartY + gridOffsetY / 2.0f + x * gridOffsetY, Data);
        }

        // Update the total
        courseParTotal.text = "666";
    }
}
