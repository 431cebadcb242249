/*
 * Moves a board cursor over a maxCell by maxCell grid, three units per cell from its starting
 * local position, and sends the current cell to the Othello board on OK. OthelloManager calls
 * Update_Select on each Battle frame. After each move, stick input is blocked until the stick
 * returns near its center.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class OthelloSelect : UpdateFromEx
{
    [SerializeField, ReadOnly] bool canInput = true;
    Vector3 startPos;
    private void Start()
    {
        startPos = transform.localPosition;
        // Starting from (0,0), this places the cursor at cell (4,2).
        MoveFromCurrentPosition(4, 2);
    }
    Vector2Int currentPosition = Vector2Int.zero;
    [SerializeField] int maxCell = 6;

    public void Update_Select()
    {
        if (InputUtility.GetButtonDown_OK(true))
        {
            Click();
        }

        float horizontal = InControl.InputManager.ActiveDevice.LeftStick.X;
        float vertical = -InControl.InputManager.ActiveDevice.LeftStick.Y;
        // OK is read before this check, so a click still works while movement is blocked; both
        // axes must fall below 0.3 to unblock.
        if (!canInput)
        {
            if (Mathf.Abs(horizontal) < 0.3f && Mathf.Abs(vertical) < 0.3f) { canInput = true; }
            return;
        }

        if (StickInputManager.IsPressed_LeftStick_Right)
        {
            MoveFromCurrentPosition(1, 0);
        }
        if (StickInputManager.IsPressed_LeftStick_Left)
        {
            MoveFromCurrentPosition(-1, 0);
        }
        if (StickInputManager.IsPressed_LeftStick_Down)
        {
            MoveFromCurrentPosition(0, 1);
        }
        if (StickInputManager.IsPressed_LeftStick_Up)
        {
            MoveFromCurrentPosition(0, -1);
        }
    }

    public void Move(int x, int y)
    {
        var nextPosition = new Vector2Int(x, y);
        // Any out-of-range value wraps to the opposite edge; with maxCell 6, -1 becomes 5 and 6
        // becomes 0.
        if (nextPosition.x < 0)
        {
            nextPosition.x = maxCell - 1;
        }
        if (nextPosition.y < 0)
        {
            nextPosition.y = maxCell - 1;
        }
        if (nextPosition.x >= maxCell)
        {
            nextPosition.x = 0;
        }
        if (nextPosition.y >= maxCell)
        {
            nextPosition.y = 0;
        }
        currentPosition = nextPosition;

        canInput = false;

        // y moves along local X and x along local Z, so x=2, y=1 sits at startPos minus (3,0,6).
        transform.localPosition = startPos - (3 * new Vector3(nextPosition.y, 0, nextPosition.x));
    }
    public void MoveFromCurrentPosition(int x, int y)
    {
        Vector2Int pos = currentPosition + new Vector2Int(x, y);
        Move(pos.x, pos.y);
    }

    void Click()
    {
        // Passes y first, then x.
        OthelloManager.Instance.othello.ClickCell(currentPosition.y, currentPosition.x);
    }
}
