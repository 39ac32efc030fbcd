/*
 * Turns on a particle effect each frame while the tap object lines up with this object
 * horizontally and the menu is hidden. The particle controller and widget then follow the target
 * sprite's enabled state.
 */
using UnityEngine;

public class UiTapHidder : MonoBehaviour
{
    [SerializeField]
    private Transform tapObject;

    [SerializeField]
    private GameObject menuObject;

    [SerializeField]
    private UIWidget thisWidget;

    [SerializeField]
    private ParticleController thisParticleController;

	[SerializeField]
	private UISprite targetSprite;

	void Update ()
    {
		// Positions count as lined up when their world x values differ by less than 0.01.
		bool isHidden = Mathf.Abs(tapObject.position.x - transform.position.x) < 0.01;
		isHidden = isHidden && !menuObject.activeInHierarchy;

		// Checking that the controller is still off makes the particle system restart, children
		// included, only on the frame it switches on.
		if(isHidden && targetSprite.enabled && !thisParticleController.enabled)
		{
			ParticleSystem particle = thisParticleController.GetComponent<ParticleSystem>();
			particle.Play(true);
			particle.enableEmission = true;
		}

		thisParticleController.enabled = isHidden;

        // Once on, the widget and particle controller take the target sprite's enabled state, so a
        // disabled sprite turns both off again.
        if (thisParticleController.enabled)
        {
            thisWidget.enabled = targetSprite.enabled;
            thisParticleController.enabled = targetSprite.enabled;
        }
	}
}
