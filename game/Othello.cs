using System.Collections;
using UnityEngine;

/// <summary>
/// Othello board: black moves first from the four centre stones, a move must flip at least one
/// line of the other colour, a side with no move passes, and the game ends when neither side can
/// move. In single play the player is black and the Cow plays white.
/// </summary>
public class Othello : MonoBehaviour
{
    public const int Empty = 0;
    public const int Black = 1;
    public const int White = 2;

    [SerializeField] public OthelloSelect OthelloSelectScript;
    /// <summary>
    /// The side of the board: the cursor's grid, OthelloSelect's maxCell.
    /// </summary>
    [SerializeField] private int size = 6;
    [SerializeField] private float cowThinkTime = 1f;

    /// <summary>
    /// Shown black side up, turned over for white. Cell (row, column) sits at local
    /// -cellSize * (row, 0, column), as the cursor steps from its start.
    /// </summary>
    [SerializeField] private GameObject stonePrefab;
    [SerializeField] private float cellSize = 3f;

    private static readonly int[] rowSteps = { -1, -1, -1, 0, 0, 1, 1, 1 };
    private static readonly int[] columnSteps = { -1, 0, 1, -1, 1, -1, 0, 1 };

    private int[,] board;
    private GameObject[,] stones;
    private bool single;
    private int turn;
    private bool isPlaying;

    private bool IsCowTurn => single && turn == White;

    /// <summary>
    /// Empty, Black or White.
    /// </summary>
    public int Cell(int row, int column)
    {
        return board[row, column];
    }

    public void Init(bool single)
    {
        StopAllCoroutines();
        if (stones != null)
        {
            foreach (GameObject stone in stones)
            {
                if (stone)
                {
                    Destroy(stone);
                }
            }
        }

        this.single = single;
        board = new int[size, size];
        stones = new GameObject[size, size];
        int c = size / 2;
        Put(c - 1, c - 1, White);
        Put(c, c, White);
        Put(c - 1, c, Black);
        Put(c, c - 1, Black);

        turn = Black;
        isPlaying = true;
        OthelloManager.Instance.CantPutTextClear();
        TextsUpdate();
    }

    /// <summary>
    /// Plays for the side to move; an illegal cell, the Cow's turn or a finished game is ignored.
    /// </summary>
    public void ClickCell(int row, int column)
    {
        if (!isPlaying || IsCowTurn)
        {
            return;
        }
        Play(row, column);
    }

    private void Play(int row, int column)
    {
        if (Flips(row, column, turn, false) == 0)
        {
            return;
        }
        Flips(row, column, turn, true);
        Put(row, column, turn);
        OthelloManager.Instance.CantPutTextClear();

        int next = Opponent(turn);
        if (HasMove(next))
        {
            turn = next;
        }
        else if (HasMove(turn))
        {
            // The other side passes, and the same side moves again.
            OthelloManager othelloManager = OthelloManager.Instance;
            (next == Black ? othelloManager.TextObj_CantPutBlack : othelloManager.TextObj_CantPutWhite).SetActive(true);
        }
        else
        {
            Finish();
            return;
        }

        TextsUpdate();
        if (IsCowTurn)
        {
            StartCoroutine(CowPlay());
        }
    }

    /// <summary>
    /// The Cow takes the move that flips the most stones, the first one from the top left on a tie.
    /// </summary>
    private IEnumerator CowPlay()
    {
        yield return new WaitForSeconds(cowThinkTime);

        int bestRow = 0;
        int bestColumn = 0;
        int bestFlips = 0;
        for (int row = 0; row < size; row++)
        {
            for (int column = 0; column < size; column++)
            {
                int flips = Flips(row, column, White, false);
                if (flips > bestFlips)
                {
                    bestFlips = flips;
                    bestRow = row;
                    bestColumn = column;
                }
            }
        }
        Play(bestRow, bestColumn);
    }

    private void Finish()
    {
        isPlaying = false;
        int black = Count(Black);
        int white = Count(White);
        OthelloManager othelloManager = OthelloManager.Instance;
        othelloManager.CountStonesTextUpdate(black, white);

        GameObject result = othelloManager.TextObj_Draw;
        if (black > white)
        {
            result = single ? othelloManager.TextObj_YouWin : othelloManager.TextObj_Player1Win;
        }
        else if (white > black)
        {
            result = single ? othelloManager.TextObj_CowWin : othelloManager.TextObj_Player2Win;
        }
        othelloManager.GoResult(result);
    }

    private void TextsUpdate()
    {
        OthelloManager othelloManager = OthelloManager.Instance;
        othelloManager.CountStonesTextUpdate(Count(Black), Count(White));
        if (single)
        {
            othelloManager.TurnTextUpdate(turn == Black ? othelloManager.TextObj_YouTurn : othelloManager.TextObj_CowTurn);
        }
        else
        {
            othelloManager.TurnTextUpdate(turn == Black ? othelloManager.TextObj_Player1Turn : othelloManager.TextObj_Player2Turn);
        }
    }

    /// <summary>
    /// Number of stones a stone of color at (row, column) would turn over; with flip they are
    /// turned. Zero means the move is not legal.
    /// </summary>
    private int Flips(int row, int column, int color, bool flip)
    {
        if (!Inside(row, column) || board[row, column] != Empty)
        {
            return 0;
        }

        int total = 0;
        for (int d = 0; d < rowSteps.Length; d++)
        {
            int r = row + rowSteps[d];
            int c = column + columnSteps[d];
            int count = 0;
            while (Inside(r, c) && board[r, c] == Opponent(color))
            {
                r += rowSteps[d];
                c += columnSteps[d];
                count++;
            }
            // A line counts only when it is closed by a stone of the player's own colour.
            if (count == 0 || !Inside(r, c) || board[r, c] != color)
            {
                continue;
            }
            total += count;
            if (flip)
            {
                for (int i = 1; i <= count; i++)
                {
                    Put(row + rowSteps[d] * i, column + columnSteps[d] * i, color);
                }
            }
        }
        return total;
    }

    private bool HasMove(int color)
    {
        for (int row = 0; row < size; row++)
        {
            for (int column = 0; column < size; column++)
            {
                if (Flips(row, column, color, false) > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private int Count(int color)
    {
        int count = 0;
        foreach (int cell in board)
        {
            if (cell == color)
            {
                count++;
            }
        }
        return count;
    }

    private bool Inside(int row, int column)
    {
        return 0 <= row && row < size && 0 <= column && column < size;
    }

    private static int Opponent(int color)
    {
        return color == Black ? White : Black;
    }

    private void Put(int row, int column, int color)
    {
        board[row, column] = color;
        if (!stonePrefab)
        {
            return;
        }
        if (!stones[row, column])
        {
            stones[row, column] = Instantiate(stonePrefab, transform);
            stones[row, column].transform.localPosition = -cellSize * new Vector3(row, 0, column);
        }
        stones[row, column].transform.localEulerAngles = color == Black ? Vector3.zero : new Vector3(180, 0, 0);
    }
}
