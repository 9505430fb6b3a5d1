/*
 * Tapping loads level loadLevel at spawn point loadLevelSpawn, with transition 1.
 */
using UnityEngine;

public class InteractiveQuestWindowBreak : Interactive
{
    public int loadLevel;
    public int loadLevelSpawn;

    public override void Interact()
    {
        base.Interact();
        PlayerController.main.LoadLevel(loadLevel, loadLevelSpawn, 1);
    }
}
