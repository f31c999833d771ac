/*
 * Plays on a second tk2d animator each clip name that the linked BattleCharacterSprite plays, by
 * subscribing to its OnPlayAnimation.
 */
using UnityEngine;

//Animatorの独立化
public class BattleCharacterSpriteAnimator : MonoBehaviour
{
    [SerializeField]
    private BattleCharacterSprite sprite;
    [SerializeField]
    private tk2dSpriteAnimator animator;

    void Awake()
    {
        sprite.OnPlayAnimation += HandleOnPlayAnimation;
    }

    private void HandleOnPlayAnimation(string name)
    {
        animator.Play(name);
    }

    void Update ()
    {
	}
}
