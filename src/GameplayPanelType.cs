/*
 * Tags a gameplay panel with a type set in the inspector, which other code reads through
 * CurrentGameplayType.
 */
using UnityEngine;

public class GameplayPanelType : MonoBehaviour
{
	public enum GameplayType
	{
		Default,
		GameplayOptionsMenu,
		BonusMenu,
		HelpMenu,
		HowToPlayMenu,
		ItemCollectionsStatus,
		MoreGamesMenu,
		RateMenu,
		WalkthroughsMenu
	}

	[SerializeField]
	private GameplayType _gameplayType;

	public GameplayType CurrentGameplayType => _gameplayType;
}
