/// <summary>
/// A slot's number on the battle ready screen, held by ReadyToBattleSlot. No caller names a
/// member yet.
/// </summary>
public enum SLOTNUMBER
{
}
