using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OthelloTests : HostTest
{
    OthelloManager manager;
    Othello othello;
    SelectableButtonParent choice, result;
    Text black, white;

    void Build()
    {
        othello = MenuHost.Make<Othello>("OthelloSelectScript", MenuHost.Make<OthelloSelect>());
        MenuHost.Make<MenuManagerWithoutUIManager>("MenuParent", MenuHost.Panel());
        black = MenuHost.Make<Text>();
        white = MenuHost.Make<Text>();
        choice = MenuHost.Panel();
        result = MenuHost.Panel();
        object[] labels = new[] { "YouWin", "CowWin", "Player1Win", "Player2Win", "Draw", "YouTurn", "CowTurn", "Player1Turn", "Player2Turn", "CantPutBlack", "CantPutWhite" }
            .SelectMany(n => new object[] { "TextObj_" + n, new GameObject(n) }).ToArray();
        manager = MenuHost.Make<OthelloManager>(labels.Concat(new object[] { "DiscrptionObject", new GameObject(), "BattleChoiceObject", choice,
            "ResultObject", result, "othello", othello, "CowCountText_Black", black, "CowCountText_White", white,
            "DiscriptionObjList", new[] { new GameObject("Rules") } }).ToArray());
        EngineHost.Step();
    }

    // Rules, mode, the cursor plays a move, the Cow answers, Menu pauses.
    [Fact]
    public void CursorPlaysAMoveTheCowAnswersAndMenuPauses()
    {
        Build();
        MenuHost.Press("Jump"); // past the only rules page
        Assert.True(choice.IsOpen);
        manager.ChooseMode(true);
        EngineHost.Step(2);
        Assert.Equal(("2", "2", true), (black.text, white.text, manager.TextObj_YouTurn.activeSelf));

        MenuHost.Press(KeyCode.DownArrow); // (4,2) -> (4,3)
        MenuHost.Press("Jump"); // ClickCell(3, 4) flips (3,3)
        Assert.Equal(Othello.Black, othello.Cell(3, 3));
        Assert.Equal(("4", "1", true), (black.text, white.text, manager.TextObj_CowTurn.activeSelf));
        EngineHost.Step(70); // the Cow thinks for a second, then takes the first best move
        Assert.Equal(Othello.White, othello.Cell(2, 4));
        Assert.Equal(("3", "3", true), (black.text, white.text, manager.TextObj_YouTurn.activeSelf));

        MenuHost.Press("Menu");
        Assert.Equal((0f, true), (Time.timeScale, MenuManagerWithoutUIManager.IsOpen));
    }

    // An unclosed line is no move, a side with no move passes, and no moves at all ends the game.
    [Fact]
    public void UnclosedLineIsNoMoveNoMovePassesAndNeitherEnds()
    {
        Build();
        othello.Init(false);
        var board = new int[6, 6];
        board[0, 0] = board[2, 0] = Othello.Black;
        board[0, 1] = board[2, 1] = Othello.White;
        EngineHost.SetField(othello, "board", board);

        othello.ClickCell(1, 2); // touches white at (0,1), but the edge closes that line
        Assert.Equal(Othello.Empty, othello.Cell(1, 2));
        othello.ClickCell(0, 2); // white has no move left: it passes
        Assert.Equal(Othello.Black, othello.Cell(0, 1));
        Assert.True(manager.TextObj_CantPutWhite.activeSelf && manager.TextObj_Player1Turn.activeSelf);
        othello.ClickCell(2, 2); // the last white stone: neither side can move
        Assert.Equal(("6", "0"), (black.text, white.text));
        Assert.True(manager.TextObj_Player1Win.activeSelf && result.IsOpen);
        Assert.False(manager.TextObj_Player1Turn.activeSelf || manager.TextObj_CantPutWhite.activeSelf);
    }
}
