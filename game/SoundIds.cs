// Sound ids for SoundManager.PlaySound: each indexes EffectDataScriptable.SFXList. Indexes 0 and 1
// are played by number (menu cursor, death), so the named ids start at 2.

public static class SEType
{
    public const int FormChange_Human = 2;
    public const int DeerRevival = 3;
    public const int Deer_Equip = 4;
    public const int Deer_Unequip = 5;
    public const int ClickAttack = 6;
    public const int AttackCharged = 7;
}

public static class ESound
{
    public const int Friend_Add = 8;
    public const int Friend_Remove = 9;
    public const int Speech_Friends = 10;
}

public static class SFXType
{
    public const int SE_shinilu = 11;
}

public static class SE
{
    /// <summary>Tutorial sounds: Cr a cleared step, WaveLoad the finished tutorial.</summary>
    public static class BefEveType
    {
        public const int Cr = 12;
        public const int WaveLoad = 13;
    }
}
