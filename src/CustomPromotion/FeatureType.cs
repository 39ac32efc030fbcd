/*
 * Identifies where a promotion feature appears: main menu or a more-games slot.
 */
namespace CustomPromotion
{
    public enum FeatureType
    {
        MainMenuFeature,
        MoreGamesFirstFeature,
        MoreGamesSecondFeature
    }
}
