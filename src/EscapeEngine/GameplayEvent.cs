namespace EscapeEngine
{
    /// <summary>
    /// When a GameplayOperation runs. AnyClick operations also run on SimpleClick and alongside
    /// every combination; FirstClick and NotFirstClick follow SimpleClick on a plain click.
    /// </summary>
    public enum GameplayEvent
    {
        SimpleClick,
        AnyClick,
        FirstClick,
        NotFirstClick,
        ClickWithInventoryObject,
        ClickWithGameplayObject
    }
}
