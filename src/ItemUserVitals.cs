/*
 * On use, grants the player increaseSanity sanity after the base call.
 */
using UnityEngine;

public class ItemUserVitals : ItemUser
{
    public float increaseSanity =0f;

    public override void UseItem()
    {
        base.UseItem();
        PlayerController.main.playerVitalsComponent.GrantSanity(increaseSanity);
    }
	
}
