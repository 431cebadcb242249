/*
 * Sorts CharacterState values into three overlapping groups through extension methods; GoSchool,
 * GoMyDesk and Sumo each belong to two of them.
 */
using UnityEngine;

public static class EnumExtend {
    public static bool isChaseState(this CharacterState state) {
        return state == CharacterState.Sumo || state == CharacterState.Soccer;
    }

    /// <summary>
    /// True for exactly these four states; any other member returns false.
    /// </summary>
    public static bool isGoDestination(this CharacterState state) {
        return state == CharacterState.GoSchool
            || state == CharacterState.GoLunch
            || state == CharacterState.GoMyDesk
            || state == CharacterState.GoShopping;
    }

    public static bool isPeace(this CharacterState state) {
        return state == CharacterState.GoSchool
            || state == CharacterState.InClass
            || state == CharacterState.GoMyDesk
            || state == CharacterState.Sumo;
    }
}
